/*
 * Drives the module search and edit pages end to end, starting from the menu link, and checks each
 * step against both the rendered HTML and the MODULO table read through Banco. The test creates
 * two modules that share a random prefix, then edits the second one and views the first. Sorting
 * their IDs by DESCRICAO decides which row each later step works on.
 */
using System;
using System.Linq;
using System.Web;
using Xunit;

namespace ControleAcesso.Tests.Web
{
    // ConsModulo and CadModulo, from the menu's access item.
    public class ModuloTests
    {
        [Fact]
        public void IncluiPeloMenuAlteraEVisualiza()
        {
            // The eight random hex characters keep the LIKE lookup below limited to the rows this
            // run creates, even when older rows remain in the database.
            string descricao = "Modulo " + Guid.NewGuid().ToString("N").Substring(0, 8);
            Navegador n = new Navegador().Entrar().ClicarLink("Módulos");
            Assert.Contains("Consultar Módulos", HttpUtility.HtmlDecode(n.Html));
            n.Clicar("btnIncluir").Preencher("txtDesc", descricao + " A").Clicar("btnSalvarNovo");
            // Only Sigla is reported because txtDesc was filled. The whole alert list is compared,
            // so any extra alert fails the test.
            Assert.Equal(new[] { "Preencha o(s) campo(s) obrigatório(s): Sigla." }, n.Alertas);
            n.Preencher("txtDesc", descricao + " A").Preencher("txtDesc0", "TA").Clicar("btnSalvarNovo");
            Assert.Contains("Registro Salvo", n.Html);
            n.Preencher("txtDesc", descricao + " B").Preencher("txtDesc0", "TB").Clicar("btnSalvarFechar");
            // Sorting by DESCRICAO puts the " A" row first and the " B" row second. So ids[0] is
            // the row saved with btnSalvarNovo and ids[1] the row saved with btnSalvarFechar.
            string[] ids = Convert.ToString(Banco.Executar("SELECT string_agg(IDMODULO::text, ' ' ORDER BY DESCRICAO) FROM MODULO WHERE DESCRICAO LIKE '" + descricao + "%'")).Split(' ');
            Assert.Contains("ConsModulo.aspx?Acao=6&Id=" + ids[1], n.Url);
            Assert.Contains("<td>" + ids[1] + "</td><td>TB</td>", n.Html);
            // The grid's focus field holds the record just saved, and that is the record
            // btnAlterar opens next.
            Assert.Equal(ids[1], n.Campos.Single(c => c.Key.EndsWith("grdConsulta$f")).Value);

            n.Clicar("btnAlterar");
            Assert.Equal("TB", n.Campos.Single(c => c.Key.EndsWith("$txtDesc0")).Value);
            n.Preencher("txtDesc0", "TB2").Preencher("rbSituacao", "0").Clicar("btnSalvarFechar");
            Assert.Equal(descricao + " B|TB2|0", Banco.Executar("SELECT DESCRICAO || '|' || SIGLA || '|' || SITUACAO FROM MODULO WHERE IDMODULO = " + ids[1]));

            // Setting the grid's focus field by hand moves the focus to the first module before it
            // is viewed read-only.
            n.Preencher("grdConsulta$f", ids[0]).Clicar("btnVisualizar");
            Assert.Matches("value=\"TA\" name=\"[^\"]*txtDesc0\" disabled", n.Html);
        }
    }
}
