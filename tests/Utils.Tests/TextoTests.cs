/*
 * Tests for the Portuguese text helpers: amounts in words in reais and centavos, and weekday names
 * from Extenso. They also check LikeExpression patterns by running each generated pattern through
 * DataTable.Select on a small table of names.
 */
using System;
using System.Data;
using System.Globalization;
using System.Threading;
using Utils.Classes;
using Xunit;

namespace Utils.Tests
{
    public class ExtensoTests
    {
        // O extenso lê o valor formatado como "1.234,56".
        public ExtensoTests() { Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR"); }

        [Fact]
        public void ValorPorExtenso()
        {
            Assert.Equal("UM MIL, DUZENTOS E TRINTA E QUATRO REAIS E CINQUENTA E SEIS CENTAVOS", Extenso.RetornaValorExtenso(1234.56m));
            // Switching to en-US mid-test checks that the words do not depend on the current
            // culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            Assert.Equal("UM MIL, DUZENTOS E TRINTA E QUATRO REAIS E CINQUENTA E SEIS CENTAVOS", Extenso.RetornaValorExtenso(1234.56m));
        }

        /// <summary>
        /// The cases show that the sign is dropped (-5), that 1001 is joined with E, and that
        /// millions and billions take DE before REAIS.
        /// </summary>
        [Theory]
        [InlineData("1", "UM REAL")]
        [InlineData("0.01", "UM CENTAVO")]
        [InlineData("0", "ZERO")]
        [InlineData("100", "CEM REAIS")]
        [InlineData("115", "CENTO E QUINZE REAIS")]
        [InlineData("1001", "UM MIL E UM REAIS")]
        [InlineData("2000000", "DOIS MILHOES DE REAIS")]
        [InlineData("1000000000", "UM BILHAO DE REAIS")]
        [InlineData("-5", "CINCO REAIS")]
        public void RegrasDoExtenso(string valor, string esperado)
        {
            // Parsed with the invariant culture, since the pt-BR culture set in the constructor
            // would read the '.' in "0.01" as a group separator.
            Assert.Equal(esperado, Extenso.RetornaValorExtenso(decimal.Parse(valor, CultureInfo.InvariantCulture)));
        }

        [Fact]
        public void DiaDaSemanaForaDaFaixaEInvalido()
        {
            Assert.Equal("Terça-feira", Extenso.RetornaDiaSemanaExtenso(new DateTime(2026, 3, 10).DayOfWeek));
            // 7 is outside DayOfWeek's range and gets the invalid-day text instead of an
            // exception.
            Assert.Equal("Dia Inválido", Extenso.RetornaDiaSemanaExtenso((DayOfWeek)7));
        }
    }

    public class LikeExpressionTests
    {
        /// <summary>
        /// Counts which of three names match by embedding Expression between single quotes in a
        /// LIKE filter.
        /// </summary>
        static int Conta(LikeExpression like)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("NOME");
            foreach (string n in new[] { "JOAO SILVA", "MARIA SILVA", "JOAO" }) dt.Rows.Add(n);
            return dt.Select("NOME LIKE '" + like.Expression + "'").Length;
        }

        [Theory]
        [InlineData(LikePattern.StartWith, "JOAO", 2)]
        [InlineData(LikePattern.EndWith, "SILVA", 2)]
        [InlineData(LikePattern.Both, "IA S", 1)]
        [InlineData(LikePattern.None, "JOAO", 1)]
        [InlineData(LikePattern.StartWith, "SILVA", 0)]
        [InlineData(LikePattern.Both, "SI%LVA", 2)]
        public void PadraoFiltraLinhas(LikePattern padrao, string valor, int linhas)
        {
            Assert.Equal(linhas, Conta(new LikeExpression(padrao, valor)));
        }

        [Fact]
        public void PalavrasEmQualquerPosicao()
        {
            // The word form wraps the words and joins them with '%', dropping any '%' found inside
            // a word, so SIL%VA becomes SILVA.
            Assert.Equal("%JOAO%SILVA%", new LikeExpression("JOAO", "SIL%VA").Expression);
        }

        [Fact]
        public void ValorVazioERecusado()
        {
            // Both an empty value and an empty word list are rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => new LikeExpression(LikePattern.Both, ""));
            Assert.Throws<ArgumentException>(() => new LikeExpression(new string[0]));
        }
    }
}
