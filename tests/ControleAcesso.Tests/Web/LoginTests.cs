using System;
using System.Linq;
using System.Net;
using System.Web;
using Xunit;

namespace ControleAcesso.Tests.Web
{
    // Login, SessaoExpirada and the pages behind the licence check, through the running host.
    public class LoginTests
    {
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
                Assert.Empty(n.Redirecionamentos);
            }
        }

        [Fact]
        public void LoginLembradoPedeSoASenhaAteLimpar()
        {
            Navegador n = new Navegador();
            n.Cookies.Add(new Uri(n.Raiz), new Cookie("__login", "admin", "/"));
            n.Abrir("Login/Login.aspx");
            Assert.DoesNotContain("txtUsuario", n.Campos.Keys);
            Assert.Contains(">admin</span>", n.Html);
            n.Clicar("LimparCookieLogin");
            Assert.Equal("", n.Campos["txtUsuario"]);
            Assert.Null(n.Cookies.GetCookies(new Uri(n.Raiz))["__login"]);
        }

        [Fact]
        public void RecuperarSenhaAbreAPaginaNoPopup()
        {
            Navegador n = new Navegador().Abrir("Login/Login.aspx").Clicar("RecuperarSenha");
            Assert.Contains("\"/ControleAcesso/WebForms/Senha/RecuperacaoSenha.aspx?Acao=", n.Html);
            Assert.Contains("window['popUp'].Show();", n.Html);
        }

        [Fact]
        public void PaginaInicialMostraOMenuDoUsuario()
        {
            Navegador n = new Navegador().Entrar();
            Assert.EndsWith("/ControleAcesso/Default.aspx", n.Url);
            string html = HttpUtility.HtmlDecode(n.Html);
            foreach (string item in new[] { "Cadastros", "Empresas", "Usuários", "Consultas", "Agendamentos", "Manutenção de Senha", "Página Inicial", "Sair" })
                Assert.Contains(">" + item + "</a>", html);
            Assert.DoesNotContain("Cadastro de Empresa", html);
            Assert.DoesNotContain(">Auditoria</a>", html);
            Assert.Contains("Usuário Logado: Administrador", html);
        }

        [Fact]
        public void SenhaATrocarLevaAManutencaoDeSenha()
        {
            Navegador n = new Navegador().Entrar(alteraSenha: "S");
            Assert.Equal(n.Raiz + "WebForms/Senha/ManutencaoSenha.aspx", n.Redirecionamentos.First());
        }

        [Fact]
        public void SairVoltaAoLoginSemAcesso()
        {
            Navegador n = new Navegador().Entrar().ClicarLink("Sair");
            Assert.EndsWith("/ControleAcesso/Login/Login.aspx", n.Url);
            n.Abrir("/ControleAcesso/Default.aspx");
            Assert.StartsWith(n.Raiz + "Login/Login.aspx?ReturnUrl=", n.Redirecionamentos.First());
        }

        [Fact]
        public void SessaoExpiradaAbreSemLogin()
        {
            Navegador n = new Navegador().Abrir("WebForms/PopUp/SessaoExpirada.aspx");
            Assert.Equal(200, n.Status);
            Assert.Contains("Sessão Expirada", n.Html);
        }
    }
}
