/*
 * Covers the profile pages: creating, searching, editing, viewing and deleting a profile, linking
 * access items to it, and checking what a user who holds only that profile can see. Tests that
 * need such a user insert PERFIL, USUARIO, PERFILEMPRESA and USUARIOPERFIL rows directly through
 * Banco, using unique names. They then sign in a second Navegador with Entrar(id, login, name).
 * Assertions read both the rendered HTML and the tables, so a change to the markup or to the
 * column layout shows up here.
 */
using System;
using System.Web;
using Xunit;

namespace ControleAcesso.Tests.Web
{
    // ConsPerfil, CadPerfil and CadPerfilItemAcesso, through the running host.
    public class PerfilTests
    {
        static string Unico(string prefixo)
        {
            // Eight hex characters from a new GUID keep descriptions and logins from clashing with
            // rows left by earlier runs in the shared database.
            return prefixo + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        static Navegador Pesquisar(Navegador n, string descricao)
        {
            // Always reopens the search page, so whatever page the session was on is left before
            // filtering by description.
            return n.Abrir("WebForms/Perfil/ConsPerfil.aspx").Preencher("txtDesc", descricao).Clicar("btnPesquisar");
        }

        [Fact]
        public void IncluiComAEmpresaAlteraVisualizaEExclui()
        {
            string descricao = Unico("Perfil ");
            Navegador n = new Navegador().Entrar().Abrir("WebForms/Perfil/ConsPerfil.aspx").Clicar("btnIncluir");
            n.Clicar("btnSalvarFechar");
            // With nothing filled in, both required fields are named in a single alert, in this
            // order.
            Assert.Equal(new[] { "Preencha o(s) campo(s) obrigatório(s): Descrição, Módulo." }, n.Alertas);
            n.Preencher("txtDesc", descricao).Preencher("ddlModulo", "1").Clicar("btnSalvarFechar");
            // The SITUACAO = 1 filter also proves that a new profile is saved as active.
            string id = Convert.ToString(Banco.Executar("SELECT IDPERFIL FROM PERFIL WHERE DESCRICAO = '" + descricao + "' AND IDMODULO = 1 AND SITUACAO = 1"));
            // The new profile is linked to company 1 without the form asking for it.
            Assert.Equal(1L, Convert.ToInt64(Banco.Executar("SELECT IDEMPRESA FROM PERFILEMPRESA WHERE IDPERFIL = " + id)));

            Pesquisar(n, descricao).Preencher("ddlModulo", "1").Clicar("btnPesquisar");
            Assert.Contains("<td>" + descricao + "</td><td>Controle de Acesso</td>", n.Html);
            n.Clicar("btnItemAcesso");
            // The description travels in the query string with spaces encoded as '+', so the
            // expected URL replaces them the same way.
            Assert.EndsWith("CadPerfilItemAcesso.aspx?Acao=3&Id=" + id + "&Desc=" + descricao.Replace(' ', '+') + "&IdModulo=1", n.Url);

            Pesquisar(n, descricao).Clicar("btnAlterar");
            // Choosing "0" in rbSituacao deactivates the profile, which the read-back below sees
            // as the trailing "|0".
            n.Preencher("txtDesc", descricao + " B").Preencher("rbSituacao", "0").Clicar("btnSalvarFechar");
            Assert.Equal(descricao + " B|0", Banco.Executar("SELECT DESCRICAO || '|' || SITUACAO FROM PERFIL WHERE IDPERFIL = " + id));
            Assert.Contains("ConsPerfil.aspx?Acao=6&Id=" + id, n.Url);
            n.Clicar("btnVisualizar");
            Assert.Matches("<input[^>]*txtDesc[^>]*disabled", n.Html);
            Assert.Contains("<td>EXEMPLO</td>", n.Html);
            // btnFechar goes back to the search page, so btnExcluir acts on the focused grid row.
            // The count of zero then proves the row was deleted.
            n.Clicar("btnFechar").Clicar("btnExcluir");
            Assert.Equal(0L, Convert.ToInt64(Banco.Executar("SELECT COUNT(*) FROM PERFIL WHERE IDPERFIL = " + id)));
        }

        [Fact]
        public void ItensDadosAoPerfilSaoOMenuEOsDireitosDoSeuUsuario()
        {
            string login = Unico("perfil");
            string perfil = Convert.ToString(Banco.Executar("INSERT INTO PERFIL (IDPERFIL, DESCRICAO, IDMODULO, SITUACAO) VALUES (nextval('SEQ_PERFIL'), '" + login + "', 1, 1) RETURNING IDPERFIL"));
            string usuario = Convert.ToString(Banco.Executar("INSERT INTO USUARIO (IDUSUARIO, LOGIN, NOMECOMPLETO, SITUACAO, ALTSENHAPRXLOGIN, TIPOACESSO) VALUES (nextval('SEQ_USUARIO'), '" + login + "', 'Teste Perfil', 1, 0, 1) RETURNING IDUSUARIO"));
            Banco.Executar("INSERT INTO PERFILEMPRESA (IDPERFILEMPRESA, IDPERFIL, IDEMPRESA) VALUES (nextval('SEQ_PERFILEMPRESA'), " + perfil + ", 1)");
            Banco.Executar("INSERT INTO USUARIOPERFIL (IDUSUARIO, IDPERFIL) VALUES (" + usuario + ", " + perfil + ")");
            string botao = Convert.ToString(Banco.Executar("SELECT IDITEMACESSO FROM ITEMACESSO WHERE NOMEOBJ = 'btnItemAcesso'"));

            // Opens the item page directly for the inserted profile. Clicking btnAdd before
            // anything is chosen must raise the selection alert.
            Navegador n = new Navegador().Entrar().Abrir("WebForms/Perfil/CadPerfilItemAcesso.aspx?Acao=3&Id=" + perfil + "&Desc=P&IdModulo=1").Clicar("btnAdd");
            Assert.Equal(new[] { "Selecione o Item de Acesso!" }, n.Alertas);
            // Cadastros, then its page Perfis, ticked in the menu tree.
            n.Preencher("tvItensMenu", "1").Clicar("btnAdd").Preencher("tvItensMenu", "6").Clicar("btnAdd");
            // The button item is picked by the ID found through NOMEOBJ, so that ID is what must
            // appear in the stored permissions.
            n.Preencher("Paginas", "2").Preencher("ddlBotoes", botao).Clicar("btnAddBotoes");
            Assert.Equal(new[] { "O Item de Acesso Botão: Itens de Acesso do Perfil foi vinculado com sucesso." }, n.Alertas);
            // The grid row key is the profile ID followed by item ID 6. For example, profile 42
            // gives "Edit:426". Only that row's PERMITEINC is cleared.
            n.Postback("grdItem", "Edit:" + perfil + "6").Preencher("grdItem$v$PERMITEINC", "0").Postback("grdItem", "Update");
            n.Clicar("btnSalvarFechar");
            // Each stored row reads as "item:VIS INC ALT EXC" in item order. Items 1 and the
            // button keep all four flags, and item 6 reads 1011 after the edit.
            Assert.Equal("1:1111 6:1011 " + botao + ":1111", Banco.Executar("SELECT string_agg(IDITEMACESSO || ':' || PERMITEVIS || PERMITEINC || PERMITEALT || PERMITEEXC, ' ' ORDER BY IDITEMACESSO) FROM PERFILITEMACESSO WHERE IDPERFIL = " + perfil));

            // Signs in as the inserted user, whose rights now come only from this profile.
            Navegador u = new Navegador().Entrar(int.Parse(usuario), login, "Teste Perfil");
            Assert.Contains(">Perfis</a>", u.Html);
            Assert.DoesNotContain(">Usuários</a>", HttpUtility.HtmlDecode(u.Html));
            Pesquisar(u, "Administrador");
            // Without the include right, btnIncluir renders disabled. btnItemAcesso, granted
            // through the linked button, stays enabled.
            Assert.Matches(@"<input[^>]*\$btnIncluir""[^>]*disabled", u.Html);
            Assert.DoesNotMatch(@"<input[^>]*\$btnItemAcesso""[^>]*disabled", u.Html);
            u.Abrir("WebForms/Usuario/ConsUsuario.aspx");
            // A page this profile does not grant sends the user back to the login page.
            Assert.StartsWith(u.Raiz + "Login/Login.aspx", u.Url);
        }

        [Fact]
        public void SalvarItensSemMudancaVoltaAConsulta()
        {
            // Saving with no changes must still answer 200 and return to the search page.
            Navegador n = new Navegador().Entrar().Abrir("WebForms/Perfil/CadPerfilItemAcesso.aspx?Acao=3&Id=1&Desc=P&IdModulo=1").Clicar("btnSalvarFechar");
            Assert.Equal(200, n.Status);
            Assert.Contains("/ControleAcesso/WebForms/Perfil/ConsPerfil.aspx", n.Url);
        }

        [Fact]
        public void SemAdministrarVariasEmpresasAListaDeEmpresasFicaDesabilitada()
        {
            string login = Unico("empresa");
            string perfil = Convert.ToString(Banco.Executar("INSERT INTO PERFIL (IDPERFIL, DESCRICAO, IDMODULO, SITUACAO) VALUES (nextval('SEQ_PERFIL'), '" + login + "', 1, 1) RETURNING IDPERFIL"));
            string usuario = Convert.ToString(Banco.Executar("INSERT INTO USUARIO (IDUSUARIO, LOGIN, NOMECOMPLETO, SITUACAO, ALTSENHAPRXLOGIN, TIPOACESSO) VALUES (nextval('SEQ_USUARIO'), '" + login + "', 'Teste Empresa', 1, 0, 1) RETURNING IDUSUARIO"));
            Banco.Executar("INSERT INTO PERFILEMPRESA (IDPERFILEMPRESA, IDPERFIL, IDEMPRESA) VALUES (nextval('SEQ_PERFILEMPRESA'), " + perfil + ", 1)");
            Banco.Executar("INSERT INTO USUARIOPERFIL (IDUSUARIO, IDPERFIL) VALUES (" + usuario + ", " + perfil + ")");
            // Grants items 1, 6 and 7 with every flag set, so the user can open the three pages
            // checked below.
            Banco.Executar("INSERT INTO PERFILITEMACESSO (IDPERFIL, IDITEMACESSO, PERMITEVIS, PERMITEINC, PERMITEALT, PERMITEEXC) SELECT " + perfil + ", IDITEMACESSO, 1, 1, 1, 1 FROM ITEMACESSO WHERE IDITEMACESSO IN (1, 6, 7)");
            // The lookahead anchors the match to the select tag named ddlEmpresa. The rest then
            // requires the disabled attribute inside that same tag.
            const string desabilitada = @"<select(?=[^>]*\$ddlEmpresa"")[^>]*disabled=""disabled""";

            Navegador u = new Navegador().Entrar(int.Parse(usuario), login, "Teste Empresa");
            foreach (string pagina in new[] { "WebForms/Perfil/ConsPerfil.aspx", "WebForms/Usuario/ConsUsuario.aspx", "WebForms/Usuario/CadUsuario.aspx?Acao=2" })
                Assert.Matches(desabilitada, u.Abrir(pagina).Html);
            // The default sign-in sees the same list enabled, so the disabled state comes from the
            // inserted user's rights.
            Assert.DoesNotMatch(desabilitada, new Navegador().Entrar().Abrir("WebForms/Perfil/ConsPerfil.aspx").Html);
        }
    }
}
