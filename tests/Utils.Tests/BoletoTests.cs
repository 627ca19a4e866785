/*
 * Checks that Boleto builds the 44-digit bar code, the bank check digit and the five typed-line
 * fields for several bank codes, by recomputing each value inside the test with its own
 * check-digit routines. Novo builds every boleto from one fixed set of account and amount data, so
 * only the bank code and the due date vary between cases. Each theory row supplies that bank's
 * 25-digit free field assembled by hand. The test splices the mod-11 digit into the bar code and
 * cuts the free field into the three mod-10 fields of the typed line. Two further tests cover an
 * unsupported bank code and the due-date factor wrapping after 9999.
 */
using System;
using Utils.Classes.Cobranca;
using Xunit;

namespace Utils.Tests
{
    public class BoletoTests
    {
        // Agência 1234, conta 12345-6, código da empresa 54321, carteira 9, nosso número 1234567-8, R$ 123,45.
        static Boleto Novo(string banco, DateTime vencimento)
        {
            // One value serves as both dates before the due date, so expected results depend only
            // on the bank code and the due date passed in.
            DateTime hoje = new DateTime(2026, 3, 1);
            // The amount 123.45 with zero discounts and additions is what becomes the ten-digit
            // cents field 0000012345 that the bar code is expected to carry.
            return new Boleto(banco, "Banco", "Cedente", "12345678000190", "Pagável em qualquer banco", hoje,
                "DOC1", "DM", hoje, 9, vencimento, "1234", "5", "12345", "6", "54321", "1234567", "8",
                123.45m, 0, 0, 0, 0, 123.45m, "", "", "", "", "", "Sacado", "11122233344", "Rua A", "01234-567", "");
        }

        // Mod 10 da linha digitável: pesos 2,1 da direita, produtos de dois dígitos somados.
        static int Mod10(string s)
        {
            // The weight starts at 2 on the rightmost digit, and peso = 3 - peso alternates it as
            // 2, 1, 2, 1 moving left.
            int soma = 0, peso = 2;
            for (int i = s.Length - 1; i >= 0; i--, peso = 3 - peso)
            {
                int p = (s[i] - '0') * peso;
                // A product is at most 18, so p / 10 + p % 10 adds its two digits: 7 * 2 = 14
                // contributes 1 + 4 = 5.
                soma += p / 10 + p % 10;
            }
            // The outer % 10 turns a sum that is already a multiple of 10 into digit 0 instead of
            // 10: a sum of 23 gives 7, a sum of 30 gives 0.
            return (10 - soma % 10) % 10;
        }

        // Mod 11 do código de barras (FEBRABAN): pesos 2..9 da direita; 0, 10 e 11 viram 1.
        static int Mod11(string s)
        {
            int soma = 0, peso = 2;
            // The weight climbs 2, 3, ... 9 from the right and then restarts at 2, so strings
            // longer than eight digits reuse the cycle.
            for (int i = s.Length - 1; i >= 0; i--, peso = peso == 9 ? 2 : peso + 1)
                soma += (s[i] - '0') * peso;
            int dv = 11 - soma % 11;
            // A remainder of 0 gives 11 and a remainder of 1 gives 10, and both become 1; a
            // remainder of 4 gives 7, which is kept.
            return dv > 9 ? 1 : dv;
        }

        // Campo livre montado à mão pelo layout de cada banco (posições 20-44 do código de barras).
        [Theory]
        [InlineData("237", "2", "1234" + "09" + "00001234567" + "0012345" + "0")]
        [InlineData("341", "7", "009" + "01234567" + "8" + "1234" + "12345" + "6" + "000")]
        [InlineData("756", "0", "9" + "1234" + "02" + "0054321" + "1234567" + "8" + "001")]
        [InlineData("748", "X", "3" + "1" + "01234567" + "8" + "1234" + "07" + "54321" + "1" + "0" + "5")]
        public void CodigoDeBarrasELinhaDigitavel(string banco, string digitoBanco, string campoLivre)
        {
            // This due date must match the factor 1381 written into the expected bar code below.
            Boleto b = Novo(banco, new DateTime(2026, 3, 10));

            // 2026-03-10: 10381 dias após 1997-10-07; o fator recomeça em 1000 após 9999, logo 1381.
            string semDv = banco + "9" + "1381" + "0000012345" + campoLivre;
            // The general check digit is computed over the other 43 digits and inserted as the
            // fifth character, after the bank code and the currency digit 9.
            string barras = semDv.Substring(0, 4) + Mod11(semDv) + semDv.Substring(4);
            Assert.Equal(44, b.codigoBarras.Length);
            Assert.Equal(barras, b.codigoBarras);
            // The bank check digit differs per bank code, including the letter X for 748, so it is
            // compared as text.
            Assert.Equal(digitoBanco, b.digitoBanco);

            // c1 is bank code, currency digit and the first five free-field digits; c2 and c3 are
            // the next two blocks of ten free-field digits.
            string c1 = banco + "9" + campoLivre.Substring(0, 5), c2 = campoLivre.Substring(5, 10), c3 = campoLivre.Substring(15, 10);
            // For bank 237, c1 is 237912340, so the expected field is 23791.2340, then its mod-10
            // digit, then a trailing space.
            Assert.Equal(c1.Substring(0, 5) + "." + c1.Substring(5) + Mod10(c1) + " ", b.linhaDigitavelCampo1);
            Assert.Equal(c2.Substring(0, 5) + "." + c2.Substring(5) + Mod10(c2) + " ", b.linhaDigitavelCampo2);
            Assert.Equal(c3.Substring(0, 5) + "." + c3.Substring(5) + Mod10(c3) + " ", b.linhaDigitavelCampo3);
            // Field 4 is just the general check digit taken from the expected bar code.
            Assert.Equal(barras.Substring(4, 1), b.linhaDigitavelCampo4);
            // Field 5 is the due-date factor followed by the ten-digit amount in cents, with no
            // check digit.
            Assert.Equal("13810000012345", b.linhaDigitavelCampo5);
        }

        [Fact]
        public void BancoSemCampoLivreLancaErro()
        {
            // Assert.Throws requires the exact type Exception, so a more specific exception type
            // would fail this test.
            Exception ex = Assert.Throws<Exception>(() => Novo("1", new DateTime(2026, 3, 10)));
            Assert.Contains("não implementado para o banco com código 1", ex.Message);
        }

        // 2025-02-21 é o fator 9999; no dia seguinte o fator volta a 1000 (Bradesco conta de 1997, Sicoob de 2000+1000).
        [Theory]
        [InlineData("237", 2025, 2, 21, "9999")]
        [InlineData("237", 2025, 2, 22, "1000")]
        [InlineData("756", 2025, 2, 22, "1000")]
        public void FatorDeVencimentoRecomecaApos9999(string banco, int ano, int mes, int dia, string fator)
        {
            // Each case moves only the due date, around the day the factor reaches 9999.
            Boleto b = Novo(banco, new DateTime(ano, mes, dia));
            Assert.Equal(44, b.codigoBarras.Length);
            // The factor sits at zero-based offset 5, right after bank code, currency digit and
            // general check digit.
            Assert.Equal(fator, b.codigoBarras.Substring(5, 4));
            // The typed line's field 5 must carry the same factor as the bar code.
            Assert.StartsWith(fator, b.linhaDigitavelCampo5);
        }
    }
}
