/*
 * Runs READ.Pesquisar against seeded AGDAGENDAMENTO rows, once through the OleDb connection string
 * and once through the Oracle one, to check that search descriptors become SQL filters. The
 * constructor switches the thread to pt-BR so day-first dates parse, clears ids 9001 to 9007, and
 * inserts rows that differ in name, unit, date, situation and CPF. Each expected id list can then
 * be traced row by row. Dispose removes the same id range after every test.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Utils.Classes;
using Xunit;

namespace Utils.Tests
{
    public class ReadTests : IDisposable
    {
        public ReadTests()
        {
            // This culture makes the interval bounds below read as day/month/year.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            Dispose();
            // All names start with "READ"; only Joana (9004) fails the "READ Mar" prefix, 9005 is
            // the one row in unit 2, 9006 the one row outside March, 9003 the one with SITUACAO 0,
            // and 9007 the one with a NULL CPF.
            Banco.Executar(@"INSERT INTO AGDAGENDAMENTO (IDAGENDAMENTO, IDUNIDADEATD, DATAHORA, NOME, CPF, SITUACAO) VALUES
                (9001, 1, '2020-03-10 09:00', 'READ Maria', '1', 1), (9002, 1, '2020-03-20 10:00', 'READ Mario', '2', 2),
                (9003, 1, '2020-03-15 09:00', 'READ Marta', '3', 0), (9004, 1, '2020-03-12 09:00', 'READ Joana', '4', 1),
                (9005, 2, '2020-03-12 09:00', 'READ Marcos', '5', 1), (9006, 1, '2020-04-05 09:00', 'READ Marina', '6', 1),
                (9007, 1, '2020-03-11 09:00', 'READ Marcia', NULL, 1)");
        }

        public void Dispose()
        {
            Banco.Executar("DELETE FROM AGDAGENDAMENTO WHERE IDAGENDAMENTO BETWEEN 9001 AND 9007");
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Pesquisar_CamposPesq2_FiltraPorLikeIgualIntervaloListaEWhere(bool oleDb)
        {
            READ.CamposPesq2 campos = new READ.CamposPesq2(4);
            // Type and search kind are left at their defaults here, and the expected results show
            // the value acting as a prefix match on NOME.
            campos.ListaCampos[0].NomeCampo = "NOME";
            campos.ListaCampos[0].ValorPesquisa = "READ Mar";
            campos.ListaCampos[1].NomeCampo = "IDUNIDADEATD";
            campos.ListaCampos[1].TipoCampo = READ.DomTipoCampo.Inteiro;
            campos.ListaCampos[1].TipoPesquisa = READ.DomTipoPesq.Exata;
            campos.ListaCampos[1].ValorPesquisa = "1";
            campos.ListaCampos[2].NomeCampo = "DATAHORA";
            campos.ListaCampos[2].TipoCampo = READ.DomTipoCampo.Data;
            campos.ListaCampos[2].TipoPesquisa = READ.DomTipoPesq.Intervalo;
            // Both bounds are inclusive dates in pt-BR form, so April's row 9006 falls outside.
            campos.ListaCampos[2].ValorPesquisa = "01/03/2020";
            campos.ListaCampos[2].ValorPesquisaFinal = "31/03/2020";
            campos.ListaCampos[3].NomeCampo = "SITUACAO";
            campos.ListaCampos[3].TipoCampo = READ.DomTipoCampo.Inteiro;
            campos.ListaCampos[3].TipoPesquisa = READ.DomTipoPesq.DentroDe;
            // The list items are separated by a comma and a space, which the search must tolerate.
            campos.ListaCampos[3].ValorPesquisa = "1, 2";

            DataTable dt = new DataTable("AGDAGENDAMENTO");
            // After the table and descriptors come the columns to select, the ORDER BY column, an
            // extra WHERE condition and the connection string.
            READ.Pesquisar(dt, "AGDAGENDAMENTO", campos, "IDAGENDAMENTO, NOME", "IDAGENDAMENTO", "CPF IS NOT NULL", oleDb ? Banco.OleDb : Banco.Oracle);

            // Prefix removes 9004, unit removes 9005, dates remove 9006, the list removes 9003 and
            // the extra condition removes 9007, leaving 9001 and 9002 in id order.
            Assert.Equal(new[] { 9001m, 9002m }, Banco.Ids(dt, "IDAGENDAMENTO"));
        }

        // A list left empty filters nothing; a number list with text fails on the number, not on the SQL.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Pesquisar_CamposPesq2_ListaVaziaNaoFiltraEListaInvalidaERecusada(bool oleDb)
        {
            READ.CamposPesq2 campos = new READ.CamposPesq2(2);
            campos.ListaCampos[0].NomeCampo = "NOME";
            campos.ListaCampos[0].ValorPesquisa = "READ Mar";
            campos.ListaCampos[1].NomeCampo = "SITUACAO";
            campos.ListaCampos[1].TipoCampo = READ.DomTipoCampo.Inteiro;
            campos.ListaCampos[1].TipoPesquisa = READ.DomTipoPesq.DentroDe;
            // An empty list adds no condition, so only the name prefix filters: every row except
            // 9004 comes back, 9007 included because no CPF condition is passed.
            campos.ListaCampos[1].ValorPesquisa = "";
            DataTable dt = new DataTable("AGDAGENDAMENTO");
            READ.Pesquisar(dt, "AGDAGENDAMENTO", campos, "IDAGENDAMENTO", "IDAGENDAMENTO", null, oleDb ? Banco.OleDb : Banco.Oracle);
            Assert.Equal(new[] { 9001m, 9002m, 9003m, 9005m, 9006m, 9007m }, Banco.Ids(dt, "IDAGENDAMENTO"));

            // "a" cannot be read as an integer, so the search must fail while building the list,
            // before any SQL runs.
            campos.ListaCampos[1].ValorPesquisa = "1, a";
            Exception ex = Assert.Throws<Exception>(() => READ.Pesquisar(new DataTable("AGDAGENDAMENTO"), "AGDAGENDAMENTO", campos, "IDAGENDAMENTO", "IDAGENDAMENTO", null, oleDb ? Banco.OleDb : Banco.Oracle));
            // The message is the standard format-error text, and Throws<Exception> requires the
            // plain Exception type carrying it.
            Assert.Equal("Input string was not in a correct format.", ex.Message);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Pesquisar_CamposPesq_FiltraPorLikeEWhere(bool oleDb)
        {
            // The older descriptor pairs FieldName and FieldValue by index, and the wildcard % is
            // written into the value itself.
            READ.CamposPesq campos = new READ.CamposPesq();
            campos.FieldName[0] = "NOME";
            campos.FieldValue[0] = "READ Mar%";
            campos.FieldName[1] = "IDUNIDADEATD";
            campos.FieldValue[1] = "1";
            string conexao = oleDb ? Banco.OleDb : Banco.Oracle;

            DataTable comWhere = new DataTable();
            READ.Pesquisar(comWhere, "AGDAGENDAMENTO", campos, "IDAGENDAMENTO", "IDAGENDAMENTO", "SITUACAO > 0", conexao);
            DataTable semWhere = new DataTable();
            // This overload takes no ORDER BY or WHERE argument, yet the assertion still expects
            // results in id order.
            READ.Pesquisar(semWhere, "AGDAGENDAMENTO", campos, "IDAGENDAMENTO", conexao);

            // The extra condition SITUACAO > 0 removes 9003, unit 1 removes 9005, and the name
            // pattern removes 9004.
            Assert.Equal(new[] { 9001m, 9002m, 9006m, 9007m }, Banco.Ids(comWhere, "IDAGENDAMENTO"));
            Assert.Equal(new[] { 9001m, 9002m, 9003m, 9006m, 9007m }, Banco.Ids(semWhere, "IDAGENDAMENTO"));
        }
    }
}
