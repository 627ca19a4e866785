/*
 * Builds CNAB 400 remittance files for bank codes 237, 341 and 756 by filling header, transaction
 * and trailer objects through LoadStruct and passing them to Remessa, then checks fixed columns of
 * each line. Linhas requires exactly three lines of 400 characters: header, one transaction,
 * trailer. The expectations show text uppercased without accents, numbers zero-padded, money as
 * cents, dates as six-digit day-month-year, punctuation stripped from tax ids and postal codes,
 * and a sequence number in columns 395 to 400. Two further tests expect LoadStruct to reject a
 * payer with no address and an over-long company code.
 */
using System;
using System.Collections.Generic;
using Utils.Classes.Cobranca;
using Utils.Classes.Cobranca.Bradesco;
using Utils.Classes.Cobranca.Itau;
using Utils.Classes.Cobranca.Sicoob;
using Xunit;

namespace Utils.Tests
{
    public class RemessaTests
    {
        const EnumCobranca.CNAB C400 = EnumCobranca.CNAB.CNAB_400;
        static readonly DateTime Gravacao = new DateTime(2026, 3, 1), Vencto = new DateTime(2026, 3, 10);

        // Colunas numeradas de 1, como nos layouts CNAB.
        static string Col(string linha, int de, int ate) { return linha.Substring(de - 1, ate - de + 1); }

        static string[] Linhas(string arquivo)
        {
            // RemoveEmptyEntries drops the empty piece after a final line break, so a trailing
            // newline does not count as a fourth line.
            string[] l = arquivo.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(3, l.Length);
            foreach (string s in l) Assert.Equal(400, s.Length);
            return l;
        }

        [Fact]
        public void RemessaBradesco()
        {
            var h = new Remessa_Header_Bradesco();
            // The company name comes out uppercased and without accents, padded to 30 columns.
            h.LoadStruct(C400, 0, 0, "", "", "", "4321", "Empresa Ação", "237", "Bradesco", Gravacao, "", 7, 1);
            var t = new Remessa_Transacao_Bradesco();
            // The amounts 123.45 and 0.5 appear as 13-digit cent counts, and the tax id loses its
            // punctuation and is preceded by its type code 02.
            t.LoadStruct(C400, 0, "00090123400123456", "Controle", "000", true, 2m, "1234567", "P", 0, 2, false,
                "DOC1234567890", Vencto, 123.45m, "01", Gravacao, "00", "00", 0.5m, 0, 0, 0, "02", "12.345.678/0001-90",
                "José Açaí", "Rua São João 10", "", "01234", "567", "", 2);
            var tr = new Remessa_Trailler_Bradesco();
            tr.LoadStruct(C400, 0, 3);

            string[] l = Linhas(new Remessa().GetConteudoArquivoRemessaBradesco(h, new List<Remessa_Transacao_Bradesco> { t }, tr));
            Assert.Equal("01REMESSA01COBRANCA", Col(l[0], 1, 19));
            Assert.Equal("00000000000000004321", Col(l[0], 27, 46));
            Assert.Equal("EMPRESA ACAO".PadRight(30), Col(l[0], 47, 76));
            Assert.Equal("237BRADESCO", Col(l[0], 77, 87));
            Assert.Equal("010326", Col(l[0], 95, 100));
            // The 7 passed to the header comes out after MX, zero-padded to seven digits.
            Assert.Equal("MX0000007", Col(l[0], 109, 117));
            Assert.Equal("000001", Col(l[0], 395, 400));

            Assert.Equal("1", Col(l[1], 1, 1));
            Assert.Equal("00090123400123456", Col(l[1], 21, 37));
            Assert.Equal("20200", Col(l[1], 66, 70));
            Assert.Equal("00001234567P", Col(l[1], 71, 82));
            // The occurrence code 01 precedes the document number cut to ten characters
            // (DOC1234567890 becomes DOC1234567), followed by the due date.
            Assert.Equal("01DOC1234567100326", Col(l[1], 109, 126));
            Assert.Equal("0000000012345", Col(l[1], 127, 139));
            Assert.Equal("0000000000050", Col(l[1], 161, 173));
            Assert.Equal("0212345678000190", Col(l[1], 219, 234));
            Assert.Equal("JOSE ACAI".PadRight(40), Col(l[1], 235, 274));
            // Only the first 15 columns of the address field are checked, since the rest is
            // padding.
            Assert.Equal("RUA SAO JOAO 10", Col(l[1], 275, 289));
            // The postal code is stored as its five-digit part followed by the three-digit suffix.
            Assert.Equal("01234567", Col(l[1], 327, 334));
            Assert.Equal("000002", Col(l[1], 395, 400));

            // The trailer holds only the record type 9, blanks and its sequence number 3.
            Assert.Equal("9" + new string(' ', 393) + "000003", l[2]);
        }

        [Fact]
        public void RemessaItau()
        {
            var h = new Remessa_Header_Itau();
            // Agency, account and account check digit go to the header as separate values and are
            // checked together in columns 27 to 38.
            h.LoadStruct(C400, 0, 0, "", "", "", "1234", "12345", "6", "Empresa Ação", "341", "Banco Itaú SA", Gravacao, 7, 1);
            var t = new Remessa_Transacao_Itau();
            t.LoadStruct(C400, 0, 2, "12.345.678/0001-90", "1234", "12345", "6", 0, "Controle", "1234567", 0, "109", "I", 1,
                "DOC1", Vencto, 123.45m, "341", 0, "01", "N", Gravacao, "00", "00", 0.5m, Vencto, 1m, 0, 0,
                1, "111.222.333-44", "José Açaí", "Rua São João 10", "Centro", "01234-567", "São Paulo", "SP", "", Vencto, 0, 2);
            var tr = new Remessa_Trailler_Itau();
            tr.LoadStruct(C400, 0, 3);

            string[] l = Linhas(new Remessa().GetConteudoArquivoRemessaItau(h, new List<Remessa_Transacao_Itau> { t }, tr));
            Assert.Equal("01REMESSA01COBRANCA", Col(l[0], 1, 19));
            Assert.Equal("12340012345" + "6", Col(l[0], 27, 38));
            Assert.Equal("EMPRESA ACAO".PadRight(30), Col(l[0], 47, 76));
            Assert.Equal("341BANCO ITAU SA", Col(l[0], 77, 92));
            Assert.Equal("010326", Col(l[0], 95, 100));
            Assert.Equal("000001", Col(l[0], 395, 400));

            // Record type 1, tax id type 02, the 14 tax id digits, agency 1234, a 00 filler, then
            // account 12345 and its digit 6.
            Assert.Equal("10212345678000190123400123456", Col(l[1], 1, 29));
            Assert.Equal("01234567", Col(l[1], 63, 70));
            Assert.Equal("109", Col(l[1], 84, 86));
            Assert.Equal("I01DOC1      100326", Col(l[1], 108, 126));
            Assert.Equal("0000000012345341", Col(l[1], 127, 142));
            Assert.Equal("01N010326", Col(l[1], 148, 156));
            // The due date is followed by the 1.00 value in cents.
            Assert.Equal("100326" + "0000000000100", Col(l[1], 174, 192));
            // The CPF is stripped to 11 digits and zero-padded to 14 after type code 01.
            Assert.Equal("0100011122233344", Col(l[1], 219, 234));
            Assert.Equal("JOSE ACAI".PadRight(30), Col(l[1], 235, 264));
            Assert.Equal("RUA SAO JOAO 10", Col(l[1], 275, 289));
            // District in 12 columns, postal code as eight digits without the hyphen, city in 15
            // and state in 2.
            Assert.Equal("CENTRO      01234567SAO PAULO      SP", Col(l[1], 315, 351));
            Assert.Equal("100326", Col(l[1], 386, 391));
            Assert.Equal("000002", Col(l[1], 395, 400));

            Assert.Equal("9" + new string(' ', 393) + "000003", l[2]);
        }

        [Fact]
        public void RemessaSicoob()
        {
            var h = new Remessa_Header_Sicoob();
            // This header takes the company name before the agency, account and code values, an
            // order unlike the other two banks.
            h.LoadStruct(C400, 0, 0, "", "", "", "Empresa Ação", "1234", "5", "54321", "9", "123456", Gravacao, 7, 1);
            var t = new Remessa_Transacao_Sicoob();
            t.LoadStruct(C400, 0, "02", "12.345.678/0001-90", "1234", "5", "12345", "6", "123456", "Controle", "1234567", "8",
                "01", "", "", "", "", "", "01", "01", "DOC1", Vencto, 123.45m, "756", "1234", "5", "01", "0", Gravacao,
                "00", "00", 0.5m, 2m, 0, 0, "01", "111.222.333-44", "José Açaí", "Rua São João 10", "Centro", "01234-567",
                "São Paulo", "SP", "Obs", "", 2);
            var tr = new Remessa_Trailler_Sicoob();
            tr.LoadStruct(C400, 0, 3);

            string[] l = Linhas(new Remessa().GetConteudoArquivoRemessaSicoob(h, new List<Remessa_Transacao_Sicoob> { t }, tr));
            Assert.Equal("01REMESSA01COBRANCA", Col(l[0], 1, 19));
            // Agency and digit make 12345, code 54321 is zero-padded to eight digits, then its
            // digit 9 and the 123456 value follow.
            Assert.Equal("12345" + "00054321" + "9" + "123456", Col(l[0], 27, 46));
            Assert.Equal("EMPRESA ACAO".PadRight(30), Col(l[0], 47, 76));
            Assert.Equal("756BANCOOBCED".PadRight(18), Col(l[0], 77, 94));
            Assert.Equal("0103260000007", Col(l[0], 95, 107));
            Assert.Equal("000001", Col(l[0], 395, 400));

            // Account 12345 with digit 6 is zero-padded to nine digits, followed by the 123456
            // value.
            Assert.Equal("10212345678000190" + "12345" + "000123456" + "123456", Col(l[1], 1, 37));
            // The number 1234567 and its digit 8 are zero-padded to twelve digits.
            Assert.Equal("000012345678" + "01", Col(l[1], 63, 76));
            Assert.Equal("0101DOC1      100326", Col(l[1], 107, 126));
            Assert.Equal("0000000012345" + "756" + "12345", Col(l[1], 127, 147));
            // The two rates 0.5 and 2 are written as six-digit hundredths: 000050 and 000200.
            Assert.Equal("000050000200", Col(l[1], 161, 172));
            Assert.Equal("JOSE ACAI".PadRight(40), Col(l[1], 235, 274));
            Assert.Equal("RUA SAO JOAO 10", Col(l[1], 275, 289));
            // Here the district takes 15 columns, unlike the 12 columns in the other layout.
            Assert.Equal("CENTRO         01234567SAO PAULO      SP", Col(l[1], 312, 351));
            Assert.Equal("000002", Col(l[1], 395, 400));

            Assert.Equal("9" + new string(' ', 393) + "000003", l[2]);
        }

        [Fact]
        public void SacadoSemEnderecoERecusado()
        {
            var t = new Remessa_Transacao_Bradesco();
            // Blank address fields make LoadStruct throw, and the message quotes the payer name.
            Exception ex = Assert.Throws<Exception>(() => t.LoadStruct(C400, 0, "", "", "000", false, 0, "1", "0", 0, 2, false,
                "D", Vencto, 1m, "01", Gravacao, "00", "00", 0, 0, 0, 0, "01", "1", "Fulano", "", "", "01234", "567", "", 2));
            Assert.Equal("O Sacado [ Fulano] não possui nenhum endereço relacionado!", ex.Message);
        }

        [Fact]
        public void HeaderComCodigoDaEmpresaLongoERecusado()
        {
            var h = new Remessa_Header_Bradesco();
            // 21 characters exceed the 20-column company field (27 to 46), and the error names the
            // field in brackets.
            Exception ex = Assert.Throws<Exception>(() => h.LoadStruct(C400, 0, 0, "", "", "", new string('1', 21), "E", "237", "Bradesco", Gravacao, "", 1, 1));
            Assert.Contains("[codigoEmpresa]", ex.Message);
        }
    }
}
