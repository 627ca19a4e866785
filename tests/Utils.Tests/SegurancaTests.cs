/*
 * Unit tests pinning the access-control rules of Seguranca and the page base types: right lookup
 * in a table of right ids, the five page permission flags, URL and module checks against a
 * permission table, restricted operations and special-action buttons. Two helper builders make the
 * in-memory tables. A hand-built HttpContext with an in-process session lets a small page subclass
 * run the full request pipeline. Cookie-based session rebuild and per-page access control are
 * therefore exercised through OnLoad rather than called directly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using Utils.Classes;
using Utils.Struct;
using Xunit;

namespace Utils.Tests
{
    public class SegurancaTests
    {
        /// <summary>
        /// Builds a one-column table of right ids, the "Direito" column in which GetRight and
        /// LoadRights look a right up.
        /// </summary>
        static DataTable Direitos(params int[] direitos)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Direito", typeof(int));
            foreach (int d in direitos) dt.Rows.Add(d);
            return dt;
        }

        /// <summary>
        /// Permission table shared by the URL, module and restricted-operation tests: one type-0
        /// page row and two type-3 operation rows, one of them with no URL, all in module PU.
        /// </summary>
        static DataTable Permissoes()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("TIPOOBJ", typeof(int));
            dt.Columns.Add("NOMEOBJ");
            dt.Columns.Add("URL");
            dt.Columns.Add("SIGLAMODULO");
            dt.Rows.Add(0, "Cadastro", "CadastroCliente.aspx", "PU");
            dt.Rows.Add(3, "Aprovar", null, "PU");
            dt.Rows.Add(3, "Estornar", "CadastroCliente.aspx", "PU");
            return dt;
        }

        [Fact]
        public void GetRightProcuraODireitoNaTabela()
        {
            Assert.True(Seguranca.GetRight(20, Direitos(10, 20)));
            Assert.False(Seguranca.GetRight(30, Direitos(10, 20)));
        }

        [Fact]
        public void LoadRightsGravaOsCincoDireitosDaPagina()
        {
            Base pagina = new Base();
            // The five ids map in order to include, alter, delete, view and log; only 10 and 40
            // are in the table, so only include and view come out true.
            pagina.LoadRights(10, 20, 30, 40, 50, Direitos(10, 40));
            Assert.True(pagina.PermiteIncluir);
            Assert.False(pagina.PermiteAlterar);
            Assert.False(pagina.PermiteExcluir);
            Assert.True(pagina.PermiteVisualizar);
            Assert.False(pagina.PermiteLog);
        }

        [Fact]
        public void SemDireitosFicaNaPaginaQuandoNaoMandaSair()
        {
            Base pagina = new Base();
            // The trailing false keeps the page from leaving when no right matches; with only id
            // 99 present, every flag ends false.
            pagina.LoadRights(10, 20, 30, 40, 50, Direitos(99), false);
            Assert.False(pagina.PermiteIncluir || pagina.PermiteAlterar || pagina.PermiteExcluir || pagina.PermiteVisualizar || pagina.PermiteLog);
        }

        [Fact]
        public void DireitoNaoCarregadoNaoPodeSerLido()
        {
            Base pagina = new Base();
            // Reading a flag before LoadRights or an assignment throws, so each flag must be set
            // before it is read.
            Assert.Throws<NullReferenceException>(() => pagina.PermiteExcluir);
            pagina.PermiteExcluir = true;
            Assert.True(pagina.PermiteExcluir);
        }

        [Fact]
        public void AcessoPorUrlEModulo()
        {
            Assert.True(Seguranca.ValidaAcessoUrl("/Cadastro/CadastroCliente.aspx", Permissoes()));
            // The URL match is case-sensitive, and a page name that appears only in the query
            // string does not grant access.
            Assert.False(Seguranca.ValidaAcessoUrl("/Cadastro/cadastrocliente.aspx", Permissoes()));
            Assert.False(Seguranca.ValidaAcessoUrl(null, Permissoes()));
            Assert.False(Seguranca.ValidaAcessoUrl("/Cadastro/Outra.aspx?volta=CadastroCliente.aspx", Permissoes()));
            Assert.True(Seguranca.ValidaAcessoModulo("PU", Permissoes()));
            // The module check needs the exact code and a table; a null table yields false rather
            // than throwing.
            Assert.False(Seguranca.ValidaAcessoModulo("P'U", Permissoes()));
            Assert.False(Seguranca.ValidaAcessoModulo("PU", null));
        }

        // A request with a session, as the host makes it.
        static HttpContext Contexto(string url)
        {
            // Session is attached through SessionStateUtility so that Session is non-null when the
            // access code stores the logged user there.
            HttpContext contexto = new HttpContext(new HttpRequest("", url, ""), new HttpResponse(new StringWriter()));
            SessionStateUtility.AddHttpSessionStateToContext(contexto, new HttpSessionStateContainer("s", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            return contexto;
        }

        /// <summary>
        /// ProcessRequest drives OnLoad, and base.OnLoad runs first; with no Permissoes set the
        /// page only tries to rebuild the login from the auth cookie, otherwise it runs full access
        /// control with the given table.
        /// </summary>
        class Consulta : ConsultaBase
        {
            public DataTable Permissoes;
            public bool Autenticado;
            protected override void OnLoad(EventArgs e)
            {
                base.OnLoad(e);
                if (Permissoes == null)
                    Autenticado = Seguranca.ObterCookieAutenticacao(this);
                else
                    Seguranca.ControlaAcesso(this, Permissoes);
            }
        }

        [Fact]
        public void SessaoRefeitaSoPorTicketNaoVencido()
        {
            // Both tickets were issued 90 minutes ago; one expires in 80 minutes and the other
            // expired a minute ago, so only the first may restore the session.
            foreach (int minutos in new[] { 80, -1 })
            {
                HttpContext contexto = Contexto("http://localhost/ControleAcesso/Default.aspx");
                FormsAuthenticationTicket ticket = new FormsAuthenticationTicket(1, "admin", DateTime.Now.AddMinutes(-90), DateTime.Now.AddMinutes(minutos), false,
                    "idModulo=ControleAcesso&idUsuario=7&NomeCompleto=Adm&AlteraSenha=N&idEmpresa=1&nomeEmpresa=EXEMPLO&dataHoraLogon=" + DateTime.Now);
                // The ticket travels encrypted under the configured forms cookie name, as a real
                // login would send it.
                contexto.Request.Cookies.Add(new HttpCookie(FormsAuthentication.FormsCookieName, FormsAuthentication.Encrypt(ticket)));
                Consulta pagina = new Consulta();
                pagina.ProcessRequest(contexto);
                Assert.Equal(minutos > 0, pagina.Autenticado);
                // idUsuario=7 from the ticket's user data ends up as the int 7 in the session; an
                // expired ticket leaves the key unset.
                Assert.Equal(minutos > 0 ? (object)7 : null, contexto.Session["IdUsuario_Logado"]);
            }
        }

        [Fact]
        public void AcessoDaPaginaComSuasAcoesEspecificas()
        {
            DataTable dt = new DataTable();
            foreach (string coluna in new[] { "TIPOOBJ", "NOMEOBJ", "URL", "PERMITEINC", "PERMITEALT", "PERMITEEXC", "PERMITEVIS" })
                dt.Columns.Add(coluna);
            // The type-1 row carries the page's flags as text "1"/"0" (include 1, alter 0, delete
            // 1, view 1); type-2 rows name action buttons, and only the button whose URL is the
            // requested page reaches BotoesAcaoEspecifica.
            dt.Rows.Add("1", null, "/Cadastro/CadastroCliente.aspx", "1", "0", "1", "1");
            dt.Rows.Add("2", "btnAprovar", "/Cadastro/CadastroCliente.aspx");
            dt.Rows.Add("2", "btnEstornar", "/Cadastro/Outra.aspx");
            Consulta pagina = new Consulta { Permissoes = dt };
            pagina.ProcessRequest(Contexto("http://localhost/Cadastro/CadastroCliente.aspx"));
            Assert.True(pagina.PermiteIncluir && pagina.PermiteExcluir && !pagina.PermiteAlterar);
            Assert.True(Seguranca.HabilitaBotaoAcaoEspecifica(pagina.BotoesAcaoEspecifica, "btnAprovar"));
            Assert.False(Seguranca.HabilitaBotaoAcaoEspecifica(pagina.BotoesAcaoEspecifica, "btnEstornar"));
        }

        [Fact]
        public void OperacaoRestritaSemUrlSoValeSemPagina()
        {
            // Aprovar's row has no URL, so it passes with an empty URL; Estornar is tied to a page
            // and fails with a null URL; Cadastro is a type-0 row, not an operation, so it fails.
            Assert.True(Seguranca.ControlaOperacaoRestrita(null, "Aprovar", "", Permissoes()));
            Assert.False(Seguranca.ControlaOperacaoRestrita(null, "Estornar", null, Permissoes()));
            Assert.False(Seguranca.ControlaOperacaoRestrita(null, "Cadastro", "", Permissoes()));
        }

        [Fact]
        public void BotaoDeAcaoEspecifica()
        {
            // Buttons are matched by nomeBotao, and a null list leaves every button disabled.
            var botoes = new List<BotaoAcao> { new BotaoAcao { nomeBotao = "btnAprovar" } };
            Assert.True(Seguranca.HabilitaBotaoAcaoEspecifica(botoes, "btnAprovar"));
            Assert.False(Seguranca.HabilitaBotaoAcaoEspecifica(botoes, "btnEstornar"));
            Assert.False(Seguranca.HabilitaBotaoAcaoEspecifica(null, "btnAprovar"));
        }
    }
}
