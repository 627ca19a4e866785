/*
 * Tests the access-item search and delete, and the create, edit and view cycle, through Navegador
 * on the running site. Setup rows go straight into the database with nextval and RETURNING, so
 * each test knows the ids it created, and random descriptions keep those rows apart from other
 * data. The second test builds its own module and profile, adds a menu item and a page item under
 * that menu, and finally checks that the menu is offered on the profile-item page.
 */
using System;
using System.Linq;
using Xunit;

namespace ControleAcesso.Tests.Web
{
    // ConsItemAcesso and CadItemAcesso, through the running host.
    public class ItemAcessoTests
    {
        [Fact]
        public void PesquisaPorModuloETipoEExclui()
        {
            string descricao = "Botao " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The item is stored with IDMODULO 2 and TIPOOBJ 2, the same values the search below
            // filters on.
            string id = Convert.ToString(Banco.Executar("INSERT INTO ITEMACESSO (IDITEMACESSO, DESCRICAO, SEQUENCIA, SITUACAO, URL, EXIBEMENU, IDMODULO, TIPOOBJ, NOMEOBJ) " +
                "VALUES (nextval('SEQ_ITEMACESSO'), '" + descricao + "', 1, 1, '/ControleAcesso/WebForms/Teste.aspx', 0, 2, 2, 'btnTeste') RETURNING IDITEMACESSO"));
            Navegador n = new Navegador().Entrar().Abrir("WebForms/ItemAcesso/ConsItemAcesso.aspx");
            n.Preencher("ddlModulo", "2").Preencher("ddlTipoObj", "2").Clicar("btnPesquisar");
            Assert.Contains("<td>" + descricao + "</td>", n.Html);
            // A row from elsewhere in the data, not matching these filters, must be left out.
            Assert.DoesNotContain("<td>/ControleAcesso/WebForms/Empresa/ConsEmpresa.aspx</td>", n.Html);

            // grdConsulta$f holds the grid's selected id. With nothing selected, delete must be
            // refused before anything is removed.
            n.Preencher("grdConsulta$f", "").Clicar("btnExcluir");
            Assert.Equal(new[] { "Selecione na lista o registro que deseja excluir!" }, n.Alertas);
            n.Preencher("grdConsulta$f", id).Clicar("btnExcluir");
            Assert.Equal(0L, Convert.ToInt64(Banco.Executar("SELECT COUNT(*) FROM ITEMACESSO WHERE IDITEMACESSO = " + id)));
            Assert.DoesNotContain("<td>" + descricao + "</td>", n.Html);
        }

        [Fact]
        public void IncluiMenuEPaginaDeUmModuloAlteraEVisualiza()
        {
            string descricao = "Item " + Guid.NewGuid().ToString("N").Substring(0, 8);
            string modulo = Convert.ToString(Banco.Executar("INSERT INTO MODULO (IDMODULO, SIGLA, DESCRICAO, SITUACAO) VALUES (nextval('SEQ_MODULO'), 'TI', '" + descricao + "', 1) RETURNING IDMODULO"));
            string perfil = Convert.ToString(Banco.Executar("INSERT INTO PERFIL (IDPERFIL, DESCRICAO, IDMODULO, SITUACAO) VALUES (nextval('SEQ_PERFIL'), '" + descricao + "', " + modulo + ", 1) RETURNING IDPERFIL"));
            Navegador n = new Navegador().Entrar().Abrir("WebForms/ItemAcesso/ConsItemAcesso.aspx").Clicar("btnIncluir");
            // Saving with the description blank must trigger the required-field message.
            n.Preencher("ddlModulo", modulo).Preencher("ddlTipoObj", "0").Clicar("btnSalvarNovo");
            Assert.Equal(new[] { "Preencha o(s) campo(s) obrigatório(s): Descrição." }, n.Alertas);
            n.Preencher("txtDesc", descricao + " Menu").Preencher("ddlModulo", modulo).Preencher("ddlTipoObj", "0").Preencher("txtSequencia", "1").Clicar("btnSalvarNovo");
            Assert.Contains("Registro Salvo", n.Html);
            // The query checks the shape of the saved menu: no parent, TIPOOBJ 0, and shown in the
            // menu.
            string menu = Convert.ToString(Banco.Executar("SELECT IDITEMACESSO FROM ITEMACESSO WHERE DESCRICAO = '" + descricao + " Menu' AND IDPERMISSAOPAI IS NULL AND TIPOOBJ = 0 AND EXIBEMENU = 1"));

            // A postback on ddlModulo is made before ddlItemPai is chosen, so the parent list is
            // rebuilt for the new module.
            n.Preencher("txtDesc", descricao + " Pagina").Preencher("ddlModulo", modulo).Postback("ddlModulo", "");
            n.Preencher("ddlTipoObj", "1").Preencher("txtUrl", "/ControleAcesso/Teste.aspx").Preencher("ddlItemPai", menu).Preencher("txtSequencia", "1").Clicar("btnSalvarFechar");
            string pagina = Convert.ToString(Banco.Executar("SELECT IDITEMACESSO FROM ITEMACESSO WHERE DESCRICAO = '" + descricao + " Pagina' AND IDPERMISSAOPAI = " + menu + " AND IDMODULO = " + modulo));
            Assert.Contains("ConsItemAcesso.aspx?Acao=6&Id=" + pagina, n.Url);
            // After save-and-close, the new page item must be the grid's selected row.
            Assert.Equal(pagina, n.Campos.Single(c => c.Key.EndsWith("grdConsulta$f")).Value);

            n.Clicar("btnAlterar");
            Assert.Equal(menu, n.Campos.Single(c => c.Key.EndsWith("$ddlItemPai")).Value);
            n.Preencher("txtSequencia", "2").Preencher("rbExibeMenu", "0").Clicar("btnSalvarFechar");
            // Sequence 2 and EXIBEMENU 0 must be saved, while TIPOOBJ stays 1 from the inclusion.
            Assert.Equal("2|0|1", Banco.Executar("SELECT SEQUENCIA || '|' || EXIBEMENU || '|' || TIPOOBJ FROM ITEMACESSO WHERE IDITEMACESSO = " + pagina));
            // Viewing the menu item must render its description in a disabled field.
            n.Preencher("grdConsulta$f", menu).Clicar("btnVisualizar");
            Assert.Matches("value=\"" + descricao + " Menu\" name=\"[^\"]*txtDesc\" disabled", n.Html);

            // The page is opened with the new profile and module ids, and the new menu must be
            // listed there.
            n.Abrir("WebForms/Perfil/CadPerfilItemAcesso.aspx?Acao=3&Id=" + perfil + "&Desc=P&IdModulo=" + modulo);
            Assert.Contains(descricao + " Menu", n.Html);
        }
    }
}
