/*
 * Parses synthetic CNAB 400 return lines for three bank layouts, checking the values each header
 * and transaction object reads from fixed columns. Linha builds a 400-space line with values
 * pasted at 1-based columns, and Transacao adds the occurrence, date, amount and sequence columns
 * shared by all three layouts. Amounts are 13-digit cent counts and dates six-digit
 * day-month-year, with an all-zero or blank credit date read as no date. The last tests expect
 * errors for an impossible date, a header without the RETORNO literal and a layout other than CNAB
 * 400.
 */
using System;
using Utils.Classes.Cobranca;
using Utils.Classes.Cobranca.BB;
using Utils.Classes.Cobranca.Bradesco;
using Utils.Classes.Cobranca.Itau;
using Xunit;

namespace Utils.Tests
{
    public class RetornoTests
    {
        const EnumCobranca.CNAB C400 = EnumCobranca.CNAB.CNAB_400;

        // Linha de 400 brancos com cada valor na coluna (base 1) indicada: coluna, valor, coluna, valor...
        static string Linha(params object[] campos)
        {
            // Arguments alternate column and text, so an odd count or a non-int column throws;
            // overlapping pairs are applied in order and the later one wins.
            char[] l = new string(' ', 400).ToCharArray();
            for (int i = 0; i < campos.Length; i += 2)
                ((string)campos[i + 1]).CopyTo(0, l, (int)campos[i] - 1, ((string)campos[i + 1]).Length);
            return new string(l);
        }

        // Campos de valor e data comuns aos três bancos na transação.
        static string Transacao(string dataOcorrencia, params object[] outros)
        {
            // Common columns: 06 at 109 reads as normal liquidation, 153 is the title value
            // 123.45, 241 the 1.00 discount, 254 the 120.00 paid and 267 the 0.55 interest.
            object[] comuns = { 109, "06", 111, dataOcorrencia, 153, "0000000012345", 241, "0000000000100",
                                254, "0000000012000", 267, "0000000000055", 395, "000002" };
            object[] todos = new object[comuns.Length + outros.Length];
            comuns.CopyTo(todos, 0);
            // The caller's columns are copied after the common ones, so they can overwrite them.
            outros.CopyTo(todos, comuns.Length);
            return Linha(todos);
        }

        [Fact]
        public void RetornoBB()
        {
            var h = new Retorno_Header_BB();
            h.LoadStruct(C400, Linha(3, "RETORNO", 395, "000001"));
            // The header sequence comes from columns 395 to 400, so 000001 reads as 1.
            Assert.Equal(1, h._seq);

            var t = new Retorno_Transacao_BB();
            t.LoadStruct(C400, Transacao("050326", 39, "DOC1", 71, "1234567890", 92, "17", 176, "090326"));
            Assert.Equal(2, t._seq);
            Assert.Equal("DOC1", t._numeroDocumento);
            Assert.Equal("1234567890", t._nossoNumero);
            Assert.Equal("17", t._codCarteira);
            Assert.Equal(EnumCobranca.RETORNO_OCORRENCIA.LIQUIDAÇÃO_NORMAL, t._idOcorrencia);
            Assert.Equal(new DateTime(2026, 3, 5), t._dataOcorrencia);
            Assert.Equal(123.45m, t._valorTitulo);
            Assert.Equal(120.00m, t._valorPago);
            Assert.Equal(0.55m, t._valorJuros);
            Assert.Equal(1.00m, t._valorDesconto);
            Assert.Equal(new DateTime(2026, 3, 9), t._dataCredito);

            // Reusing the same object shows that LoadStruct replaces the earlier values, and an
            // all-zero credit date becomes null.
            t.LoadStruct(C400, Transacao("050326", 176, "000000"));
            Assert.Null(t._dataCredito);
        }

        [Fact]
        public void RetornoBradesco()
        {
            var h = new Retorno_Header_Bradesco();
            h.LoadStruct(C400, Linha(3, "RETORNO", 27, "00000000000000004321", 380, "090326", 395, "000001"));
            // The 20-digit company field is read as the number 4321, dropping the leading zeros.
            Assert.Equal(4321, h._codEmpresa);
            Assert.Equal(new DateTime(2026, 3, 9), h._dataCredito);

            var t = new Retorno_Transacao_Bradesco();
            t.LoadStruct(C400, Transacao("050326", 117, "DOC1", 135, "01234567890", 296, "090326"));
            Assert.Equal("01234567890", t._nossoNumero);
            Assert.Equal("DOC1", t._numeroDocumento);
            Assert.Equal(EnumCobranca.RETORNO_OCORRENCIA.LIQUIDAÇÃO_NORMAL, t._idOcorrencia);
            Assert.Equal(new DateTime(2026, 3, 5), t._dataOcorrencia);
            Assert.Equal(123.45m, t._valorTitulo);
            Assert.Equal(120.00m, t._valorPago);
            Assert.Equal(0.55m, t._valorJuros);
            Assert.Equal(1.00m, t._valorDesconto);
            Assert.Equal(new DateTime(2026, 3, 9), t._dataCredito);

            // Data de crédito em branco (296-301) com a coluna 302 preenchida: sem data.
            t.LoadStruct(C400, Transacao("050326", 302, "X"));
            // The blank date columns give null rather than a parse error, even with column 302
            // filled.
            Assert.Null(t._dataCredito);
        }

        [Fact]
        public void RetornoItauSomaTarifaAoValorPago()
        {
            var h = new Retorno_Header_Itau();
            h.LoadStruct(C400, Linha(3, "RETORNO", 114, "090326", 395, "000001"));
            Assert.Equal(new DateTime(2026, 3, 9), h._dataCredito);

            var t = new Retorno_Transacao_Itau();
            // The tariff at column 176 reads as 2.50, and the paid value 120.00 plus this tariff
            // gives the 122.50 expected below.
            t.LoadStruct(C400, Transacao("050326", 63, "01234567", 83, "109", 176, "0000000000250", 296, "090326"));
            Assert.Equal("01234567", t._nossoNumero);
            Assert.Equal("109", t._codCarteira);
            Assert.Equal(EnumCobranca.RETORNO_OCORRENCIA.LIQUIDAÇÃO_NORMAL, t._idOcorrencia);
            Assert.Equal(new DateTime(2026, 3, 5), t._dataOcorrencia);
            Assert.Equal(123.45m, t._valorTitulo);
            Assert.Equal(2.50m, t._valorTarifaCobranca);
            Assert.Equal(122.50m, t._valorPago);
            Assert.Equal(0.55m, t._valorJuros);
            Assert.Equal(1.00m, t._valorDesconto);
            Assert.Equal(new DateTime(2026, 3, 9), t._dataCredito);
        }

        [Fact]
        public void DataInvalidaDaMensagemDeErroComColuna()
        {
            var t = new Retorno_Transacao_Bradesco();
            Exception ex = Assert.Throws<Exception>(() => t.LoadStruct(C400, Transacao("310226")));
            Assert.StartsWith("Ocorreu um Erro na Leitura da Data de Ocorrência [Linha:2 Coluna:111 + 6 Posições]", ex.Message);
        }

        [Fact]
        public void HeaderSemLiteralRetornoERecusado()
        {
            var h = new Retorno_Header_Itau();
            // Only the literal at column 3 differs from a valid header, and that alone rejects it.
            Exception ex = Assert.Throws<Exception>(() => h.LoadStruct(C400, Linha(3, "REMESSA", 114, "090326", 395, "000001")));
            Assert.Contains("Conteúdo Diferente de [Retorno]", ex.Message);
        }

        [Fact]
        public void LayoutDiferenteDe400ERecusado()
        {
            var t = new Retorno_Transacao_BB();
            // The layout is checked before the line is read, and the message names the rejected
            // enum value.
            Exception ex = Assert.Throws<Exception>(() => t.LoadStruct(EnumCobranca.CNAB.CNAB_240, Transacao("050326")));
            Assert.Equal("Sistema Não Habilitado para Leitura de Arquivos de Retorno no Formato CNAB_240", ex.Message);
        }
    }
}
