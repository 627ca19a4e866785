/*
 * Exercises Utilitarios.Gravar against a real database through OLE DB, and
 * Utilitarios.Redirecionar with GetAcao through a hand-built HttpContext. Each write runs inside
 * Transacao, which opens one connection and one transaction, hands both to the call under test and
 * then commits. Rows the tests create use the sigla GRV or user 9101, and both the constructor and
 * Dispose delete those rows, so each test starts clean and leaves nothing behind. The culture is
 * set to pt-BR so that culture-dependent conversions made during the writes don't vary with the
 * machine.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Utils.Classes;
using Utils.Controls;
using Xunit;

namespace ControleAcesso.Tests
{
    // Utilitarios.Gravar against the database, and the action carried in the URL.
    public class UtilitariosTests : IDisposable
    {
        public UtilitariosTests()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            // Calling Dispose here clears rows left by an earlier run that stopped before its own
            // cleanup.
            Dispose();
        }

        public void Dispose()
        {
            // Both deletes go in one Executar call, keyed on the sigla and user id that these
            // tests insert.
            Banco.Executar("DELETE FROM MODULO WHERE SIGLA = 'GRV'; DELETE FROM USUARIODEPARTAMENTO WHERE IDUSUARIO = 9101");
        }

        static void Transacao(Action<OleDbConnection, OleDbTransaction> gravar)
        {
            using (OleDbConnection cn = new OleDbConnection(Banco.OleDb))
            {
                cn.Open();
                OleDbTransaction tran = cn.BeginTransaction();
                // If gravar throws, Commit is skipped and the using block closes the connection,
                // so nothing from that call is kept.
                gravar(cn, tran);
                tran.Commit();
            }
        }

        /// <summary>
        /// CompositeKey has no counterpart in the MODULO inserts the tests make, so the first test
        /// can check that Gravar still inserts a row that carries an extra column.
        /// </summary>
        static DataTable Modulo()
        {
            DataTable dt = new DataTable("MODULO");
            dt.Columns.Add("IDMODULO", typeof(decimal));
            dt.Columns.Add("SIGLA");
            dt.Columns.Add("DESCRICAO");
            dt.Columns.Add("SITUACAO", typeof(decimal));
            dt.Columns.Add("CompositeKey");
            return dt;
        }

        [Fact]
        public void Incluir_ChaveZeroRecebeONumeroDaSequencia_NaLinhaENoRetorno()
        {
            // The key is 0, and the test expects Gravar to replace it with a number taken from
            // SEQ_MODULO.
            DataRow linha = Modulo().Rows.Add(0m, "GRV", "Gravar", 1m, "fora da tabela");
            decimal anterior = Convert.ToDecimal(Banco.Executar("SELECT last_value FROM SEQ_MODULO"));
            string chave = null;

            Transacao((cn, tran) => chave = Utilitarios.Gravar(null, linha, AcoesPagina.Incluir, cn, tran));

            // The key must lie above last_value read before the call and at most at the value read
            // after it. For example, 40 before and 41 after leaves 41 as the only accepted key.
            Assert.InRange(decimal.Parse(chave), anterior + 1, Convert.ToDecimal(Banco.Executar("SELECT last_value FROM SEQ_MODULO")));
            Assert.Equal(decimal.Parse(chave), linha["IDMODULO"]);
            // The row is expected to stay Added after the write, with only its key changed.
            Assert.Equal(DataRowState.Added, linha.RowState);
            Assert.Equal("Gravar", Banco.Executar("SELECT DESCRICAO FROM MODULO WHERE IDMODULO = " + chave));
        }

        [Fact]
        public void AlterarPelaPagina_GravaSoAsColunasLigadasAControles()
        {
            // The row must exist before Alterar runs. SIGLA is bound to no control, so it must
            // keep GRV.
            Banco.Executar("INSERT INTO MODULO (IDMODULO, SIGLA, DESCRICAO, SITUACAO) VALUES (9101, 'GRV', 'Antes', 1)");
            Page pagina = new Page();
            // The key control carries 9101, the id being updated, and the test expects that value
            // back as the returned key.
            pagina.Controls.Add(new TextBoxUtils { DataMember = "MODULO", DataField = "IDMODULO", AutoIncremento = true, Text = "9101" });
            pagina.Controls.Add(new TextBoxUtils { DataMember = "MODULO", DataField = "DESCRICAO", Text = "Depois" });
            // This control is bound through Tabela and Campo, not DataMember and DataField. Its
            // selected item 0 must end up in SITUACAO.
            RadioButtonListUtils situacao = new RadioButtonListUtils { Tabela = "MODULO", Campo = "SITUACAO" };
            situacao.Items.Add(new ListItem("Inativo", "0") { Selected = true });
            pagina.Controls.Add(situacao);
            string chave = null;

            // The DataRow passed in is empty, so every value written has to come from the page's
            // controls.
            Transacao((cn, tran) => chave = Utilitarios.Gravar(pagina, Modulo().NewRow(), AcoesPagina.Alterar, cn, tran));

            Assert.Equal("9101", chave);
            Assert.Equal("GRV|Depois|0", Banco.Executar("SELECT SIGLA || '|' || DESCRICAO || '|' || SITUACAO FROM MODULO WHERE IDMODULO = 9101"));
        }

        [Fact]
        public void AlteracoesDaTabela_ExcluiPelaChaveOriginalAntesDeIncluirAMesma()
        {
            Banco.Executar("INSERT INTO USUARIODEPARTAMENTO (IDUSUARIO, IDDEPARTAMENTO, SITUACAO) VALUES (9101, 1, 1), (9101, 2, 1), (9101, 3, 1)");
            DataTable dt = new DataTable("USUARIODEPARTAMENTO");
            dt.Columns.Add("IDUSUARIO", typeof(decimal));
            dt.Columns.Add("IDDEPARTAMENTO", typeof(decimal));
            dt.Columns.Add("SITUACAO", typeof(decimal));
            dt.Columns.Add("DESCDEPARTAMENTO");
            // AcceptChanges below turns these three rows into Unchanged copies of the seeded ones,
            // so the edits that follow register as Deleted, Modified, Modified and Added.
            for (int i = 1; i <= 3; i++)
                dt.Rows.Add(9101m, (decimal)i, 1m, "X");
            dt.AcceptChanges();
            // Department 1 is deleted, department 2 becomes inactive, and department 3 has its key
            // moved to 4.
            dt.Rows[0].Delete();
            dt.Rows[1]["SITUACAO"] = 0m;
            dt.Rows[2]["IDDEPARTAMENTO"] = 4m;
            // This re-adds department 1 under the same key, which can only succeed if the delete
            // of the original row runs before this insert.
            dt.Rows.Add(9101m, 1m, 0m, "X");

            // GetChanges hands Gravar only the four changed rows.
            Transacao((cn, tran) => Utilitarios.Gravar(dt.GetChanges(), cn, tran));

            // Expected result: department 1 re-added with SITUACAO 0, department 2 updated to 0,
            // and department 3 gone because it was matched by its original key when changed to 4,
            // which keeps SITUACAO 1.
            Assert.Equal("1:0 2:0 4:1", Banco.Executar(
                "SELECT string_agg(IDDEPARTAMENTO || ':' || SITUACAO, ' ' ORDER BY IDDEPARTAMENTO) FROM USUARIODEPARTAMENTO WHERE IDUSUARIO = 9101"));
        }

        [Fact]
        public void Redirecionar_GetAcao_AAcaoEOsValoresVoltamDaUrl()
        {
            // A bare HttpContext is installed so that code using HttpContext.Current has a request
            // to work with.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            // The values are a decimal, a text needing URL escaping (ampersand, question mark,
            // accents) and a null. The null pair is expected to be left out of the query.
            string url = Utilitarios.Redirecionar("/WebForms/Usuario/ConsUsuario.aspx", AcoesPagina.Fechar, "Id", 12m, "Msg", "Não & é?", "Vazio", null);
            string[] partes = url.Split('?');
            // The second context takes the returned query string as its own, so GetAcao parses
            // exactly what Redirecionar produced.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost" + partes[0], partes[1]), new HttpResponse(new StringWriter()));

            Assert.Equal("/WebForms/Usuario/ConsUsuario.aspx", partes[0]);
            // Asking for Fechar is expected to come back as Consultar.
            Assert.Equal(AcoesPagina.Consultar, Utilitarios.GetAcao());
            NameValueCollection valores = HttpUtility.ParseQueryString(partes[1]);
            Assert.Equal("12", valores["Id"]);
            // The value is read back as msg: the collection returned by ParseQueryString ignores
            // case.
            Assert.Equal("Não & é?", valores["msg"]);
            Assert.Null(valores["Vazio"]);
            // Clearing the static context keeps it from carrying over into later tests on this
            // thread.
            HttpContext.Current = null;
        }
    }
}
