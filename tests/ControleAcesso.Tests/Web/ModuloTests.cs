using System;
using System.Linq;
using System.Web;
using Xunit;

namespace ControleAcesso.Tests.Web
{
    // CadModulo, opened as the menu's access item opens it, then for a module by its Id.
    public class ModuloTests
    {
        [Fact]
        public void IncluiPeloMenuAlteraEVisualiza()
        {
            string descricao = "Modulo " + Guid.NewGuid().ToString("N").Substring(0, 8);
            Navegador n = new Navegador().Entrar().ClicarLink("Módulos");
            Assert.Contains("Incluir Módulos", HttpUtility.HtmlDecode(n.Html));
            n.Preencher("txtDesc", descricao).Clicar("btnSalvarNovo");
            Assert.Equal(new[] { "Preencha o(s) campo(s) obrigatório(s): Sigla." }, n.Alertas);
            n.Preencher("txtDesc", descricao).Preencher("txtDesc0", "TM").Clicar("btnSalvarNovo");
            string id = Convert.ToString(Banco.Executar("SELECT IDMODULO FROM MODULO WHERE DESCRICAO = '" + descricao + "'"));
            Assert.Contains("Registro Salvo", n.Html);

            n.Abrir("WebForms/Modulo/CadModulo.aspx?Acao=3&Id=" + id);
            Assert.Equal("TM", n.Campos.Single(c => c.Key.EndsWith("$txtDesc0")).Value);
            n.Preencher("txtDesc0", "TM2").Preencher("rbSituacao", "0").Clicar("btnSalvarNovo");
            Assert.Equal(descricao + "|TM2|0", Banco.Executar("SELECT DESCRICAO || '|' || SIGLA || '|' || SITUACAO FROM MODULO WHERE IDMODULO = " + id));

            n.Abrir("WebForms/Modulo/CadModulo.aspx?Acao=5&Id=" + id);
            Assert.Matches("value=\"TM2\" name=\"[^\"]*txtDesc0\" disabled", n.Html);
        }
    }
}
