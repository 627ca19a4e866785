/*
 * Checks the department search, then the create, edit, view and delete cycle, through Navegador on
 * the running site. Pesquisar reopens the search page on every call, so it works from any page in
 * the session. The cycle test uses a random description so it can find its own row in DEPARTAMENTO
 * and read back the id the site assigned.
 */
using System;
using System.Linq;
using System.Web;
using Xunit;

namespace ControleAcesso.Tests.Web
{
    // ConsDepartamento and CadDepartamento, through the running host.
    public class DepartamentoTests
    {
        static Navegador Pesquisar(Navegador n, string codigo, string descricao)
        {
            return n.Abrir("WebForms/Departamento/ConsDepartamento.aspx").Preencher("txtCodigo", codigo).Preencher("txtDesc", descricao).Clicar("btnPesquisar");
        }

        [Fact]
        public void PesquisaPeloCodigoEPelaDescricao()
        {
            Navegador n = new Navegador().Entrar();
            Assert.Contains("<td>Administração</td><td>EXEMPLO</td>", HttpUtility.HtmlDecode(Pesquisar(n, "1", "").Html));
            Assert.Contains("<td>Administração</td>", HttpUtility.HtmlDecode(Pesquisar(n, "", "Admin").Html));
            // A non-numeric code brings back the .NET parse error text as an alert.
            Assert.Equal(new[] { "Input string was not in a correct format." }, Pesquisar(n, "um", "").Alertas);
        }

        [Fact]
        public void IncluiAlteraVisualizaEExclui()
        {
            string descricao = "Departamento " + Guid.NewGuid().ToString("N").Substring(0, 8);
            Navegador n = new Navegador().Entrar().Abrir("WebForms/Departamento/ConsDepartamento.aspx").Clicar("btnIncluir");
            // Saving with only the company chosen must trigger the required-field message for
            // Descrição.
            n.Preencher("ddlEmpresa", "1").Clicar("btnSalvarFechar");
            Assert.Equal(new[] { "Preencha o(s) campo(s) obrigatório(s): Descrição." }, n.Alertas);
            n.Preencher("txtDesc", descricao).Clicar("btnSalvarFechar");
            // The concatenated result is split, and only the id before the first bar is kept.
            string id = Convert.ToString(Banco.Executar("SELECT IDDEPARTAMENTO || '|' || IDEMPRESA || '|' || SITUACAO FROM DEPARTAMENTO WHERE DESCRICAO = '" + descricao + "'")).Split('|')[0];
            // After save-and-close, the site must land on the search page for the new id and list
            // the row with situação 1.
            Assert.Contains("ConsDepartamento.aspx?Acao=6&Id=" + id, n.Url);
            Assert.Contains("<td>" + descricao + "</td><td>EXEMPLO</td><td>1</td>", n.Html);

            n.Clicar("btnAlterar");
            // The code field is found by the end of its ASP.NET name and must hold the id of the
            // record being changed.
            Assert.Equal(id, n.Campos.Single(c => c.Key.EndsWith("$txtCodigo")).Value);
            n.Preencher("rbSituacao", "0").Clicar("btnSalvarFechar");
            Assert.Equal(descricao + "|1|0", Banco.Executar("SELECT DESCRICAO || '|' || IDEMPRESA || '|' || SITUACAO FROM DEPARTAMENTO WHERE IDDEPARTAMENTO = " + id));

            // The search is repeated with rbSit set to 2 before opening the record with
            // Visualizar, whose fields must then be rendered disabled.
            Pesquisar(n, id, "").Preencher("rbSit", "2").Clicar("btnPesquisar").Clicar("btnVisualizar");
            Assert.Matches("<input[^>]*txtDesc[^>]*disabled", n.Html);
            n.Clicar("btnFechar");
            // Delete runs from the listing after closing the view, and the database count confirms
            // the row is gone.
            n.Clicar("btnExcluir");
            Assert.Equal(0L, Convert.ToInt64(Banco.Executar("SELECT COUNT(*) FROM DEPARTAMENTO WHERE IDDEPARTAMENTO = " + id)));
        }
    }
}
