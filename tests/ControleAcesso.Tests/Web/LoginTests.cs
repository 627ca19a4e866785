/*
 * Tests the login page, the remembered-login cookie, password recovery, the home menu, logout and
 * the session-expired page through Navegador on the running site. Logar posts the login form from
 * a fresh session. The licence test expects the same expired-licence alert with both a right and a
 * wrong password, which shows the licence is checked before the password. The other tests get a
 * logged-in session through Entrar instead.
 */
using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace ControleAcesso.Tests.Web
{
    // Login, SessaoExpirada and the pages behind the licence check, through the running host.
    public class LoginTests
    {
        /// <summary>
        /// Compared as exact text, accents and punctuation included.
        /// </summary>
        const string Licenca = "ATENÇÃO: A LICENÇA DE USO DO SISTEMA EXPIROU, CONTATE O FORNECEDOR PARA A SUA RENOVAÇÃO.";

        static Navegador Logar(string login, string senha)
        {
            return new Navegador().Abrir("Login/Login.aspx").Preencher("txtUsuario", login).Preencher("txtSenha", senha).Clicar("btnLogar");
        }

        [Fact]
        public void LoginRecusadoPelaLicencaAntesDaSenha()
        {
            foreach (string senha in new[] { "admin123", "errada" })
            {
                Navegador n = Logar("admin", senha);
                Assert.Equal(new[] { Licenca }, n.Alertas);
                Assert.EndsWith("/ControleAcesso/Login/Login.aspx", n.Url);
                // No redirect may happen: the browser stays on the login page.
                Assert.Empty(n.Redirecionamentos);
            }
        }

        [Fact]
        public void LoginLembradoPedeSoASenhaAteLimpar()
        {
            Navegador n = new Navegador();
            // A __login cookie set before the first request must make the page show the remembered
            // name as text, with no user box.
            n.Cookies.Add(new Uri(n.Raiz), new Cookie("__login", "admin", "/"));
            n.Abrir("Login/Login.aspx");
            Assert.DoesNotContain("txtUsuario", n.Campos.Keys);
            Assert.Contains(">admin</span>", n.Html);
            // Clearing must bring back an empty user box and remove the cookie from the jar.
            n.Clicar("LimparCookieLogin");
            Assert.Equal("", n.Campos["txtUsuario"]);
            Assert.Null(n.Cookies.GetCookies(new Uri(n.Raiz))["__login"]);
        }

        [Fact]
        public void RecuperarSenhaAbreAPaginaNoPopup()
        {
            Navegador n = new Navegador().Abrir("Login/Login.aspx").Clicar("RecuperarSenha");
            Assert.Contains("\"/ControleAcesso/WebForms/Senha/RecuperacaoSenha.aspx?Acao=", n.Html);
            // Recovery must not navigate. It answers with a script that loads the recovery page
            // into the popup and shows it.
            Assert.Contains("window['popUp'].Show();", n.Html);
        }

        [Fact]
        public void PaginaInicialMostraOMenuDoUsuario()
        {
            Navegador n = new Navegador().Entrar();
            Assert.EndsWith("/ControleAcesso/Default.aspx", n.Url);
            string html = HttpUtility.HtmlDecode(n.Html);
            // Each expected menu title must appear as link text.
            foreach (string item in new[] { "Cadastros", "Empresas", "Usuários", "Consultas", "Agendamentos", "Manutenção de Senha", "Página Inicial", "Sair" })
                Assert.Contains(">" + item + "</a>", html);
            // The first text must not appear anywhere, and Auditoria must not appear as a menu
            // link.
            Assert.DoesNotContain("Cadastro de Empresa", html);
            Assert.DoesNotContain(">Auditoria</a>", html);
            Assert.Contains("Usuário Logado: Administrador", html);
        }

        // A menu, its page and the page's own entry, given to a user and a profile of their own.
        [Fact]
        public void MenuDeTresNiveisMostraCadaItemUmaVez()
        {
            // The random name prefixes the login, the profile and all three items, so the
            // permission insert can select them with LIKE.
            string nome = "Menu" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string perfil = Convert.ToString(Banco.Executar("INSERT INTO PERFIL (IDPERFIL, DESCRICAO, IDMODULO, SITUACAO) VALUES (nextval('SEQ_PERFIL'), '" + nome + "', 1, 1) RETURNING IDPERFIL"));
            string usuario = Convert.ToString(Banco.Executar("INSERT INTO USUARIO (IDUSUARIO, LOGIN, NOMECOMPLETO, SITUACAO, ALTSENHAPRXLOGIN, TIPOACESSO) VALUES (nextval('SEQ_USUARIO'), '" + nome + "', 'Teste Menu', 1, 0, 1) RETURNING IDUSUARIO"));
            Banco.Executar("INSERT INTO PERFILEMPRESA (IDPERFILEMPRESA, IDPERFIL, IDEMPRESA) VALUES (nextval('SEQ_PERFILEMPRESA'), " + perfil + ", 1)");
            Banco.Executar("INSERT INTO USUARIOPERFIL (IDUSUARIO, IDPERFIL) VALUES (" + usuario + ", " + perfil + ")");
            string pai = null;
            // Each pass inserts the next level under the previous id. Raiz has no parent, no URL
            // and TIPOOBJ 0, while Meio and Folha get a parent, a URL named after the level and
            // TIPOOBJ 1.
            foreach (string nivel in new[] { "Raiz", "Meio", "Folha" })
                pai = Convert.ToString(Banco.Executar("INSERT INTO ITEMACESSO (IDITEMACESSO, DESCRICAO, SEQUENCIA, SITUACAO, IDPERMISSAOPAI, URL, EXIBEMENU, IDMODULO, TIPOOBJ) VALUES (nextval('SEQ_ITEMACESSO'), '" +
                    nome + nivel + "', 1, 1, " + (pai ?? "NULL") + ", " + (pai == null ? "NULL" : "'/ControleAcesso/" + nivel + ".aspx'") + ", 1, 1, " + (pai == null ? 0 : 1) + ") RETURNING IDITEMACESSO"));
            // Grants every permission on all three items to the new profile in one insert-select.
            Banco.Executar("INSERT INTO PERFILITEMACESSO (IDPERFIL, IDITEMACESSO, PERMITEVIS, PERMITEINC, PERMITEALT, PERMITEEXC) SELECT " + perfil + ", IDITEMACESSO, 1, 1, 1, 1 FROM ITEMACESSO WHERE DESCRICAO LIKE '" + nome + "%'");

            string html = new Navegador().Entrar(int.Parse(usuario), nome, "Teste Menu").Html;
            // Each level must be rendered as a link exactly once, whatever its depth in the tree.
            foreach (string nivel in new[] { "Raiz", "Meio", "Folha" })
                Assert.Single(Regex.Matches(html, ">" + nome + nivel + "</a>").Cast<Match>());
        }

        [Fact]
        public void SenhaATrocarLevaAManutencaoDeSenha()
        {
            // With alteraSenha set to S, the first redirect must lead to password maintenance.
            Navegador n = new Navegador().Entrar(alteraSenha: "S");
            Assert.Equal(n.Raiz + "WebForms/Senha/ManutencaoSenha.aspx", n.Redirecionamentos.First());
        }

        [Fact]
        public void SairVoltaAoLoginSemAcesso()
        {
            Navegador n = new Navegador().Entrar().ClicarLink("Sair");
            Assert.EndsWith("/ControleAcesso/Login/Login.aspx", n.Url);
            n.Abrir("/ControleAcesso/Default.aspx");
            // After logging out, opening the home page must redirect to the login page with a
            // ReturnUrl, which shows access is gone.
            Assert.StartsWith(n.Raiz + "Login/Login.aspx?ReturnUrl=", n.Redirecionamentos.First());
        }

        [Fact]
        public void SessaoExpiradaAbreSemLogin()
        {
            Navegador n = new Navegador().Abrir("WebForms/PopUp/SessaoExpirada.aspx");
            // The page must answer 200 even without a login.
            Assert.Equal(200, n.Status);
            Assert.Contains("Sessão Expirada", n.Html);
        }
    }
}
