/*
 * Covers the user search and edit pages and the pages that link users to profiles and departments.
 * Each test signs in as the default user and, where needed, inserts a user already placed in
 * department 1. Grid rows are picked by writing the row key into the grid's selection field, or by
 * postbacks with "Edit:" + key and "Update". Results are read back from USUARIO, USUARIOPERFIL and
 * USUARIODEPARTAMENTO, from the rendered HTML, and from the mail sink's log.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using Xunit;

namespace ControleAcesso.Tests.Web
{
    // ConsUsuario, CadUsuario, CadUsuarioPerfil and CadUsuarioDepartamento, through the running host.
    public class UsuarioTests
    {
        // A user in the seed's department, so that the search by the company finds it.
        static string NovoUsuario(out string login)
        {
            // "usu" plus eight hex characters, e.g. "usu1a2b3c4d", unique across runs.
            login = "usu" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string id = Convert.ToString(Banco.Executar("INSERT INTO USUARIO (IDUSUARIO, LOGIN, NOMECOMPLETO, SITUACAO, ALTSENHAPRXLOGIN, TIPOACESSO) " +
                "VALUES (nextval('SEQ_USUARIO'), '" + login + "', 'TESTE USUARIO', 1, 0, 1) RETURNING IDUSUARIO"));
            Banco.Executar("INSERT INTO USUARIODEPARTAMENTO (IDUSUARIO, IDDEPARTAMENTO, SITUACAO) VALUES (" + id + ", 1, 1)");
            return id;
        }

        static Navegador Pesquisar(string login)
        {
            // Each call starts a new session, so earlier page state does not carry into the
            // search.
            return new Navegador().Entrar().Abrir("WebForms/Usuario/ConsUsuario.aspx").Preencher("txtLogin", login).Clicar("btnPesquisar");
        }

        // Ticks a grid row: an unticked box is not among the form's fields.
        static Navegador Marcar(Navegador n, string grade, string chave)
        {
            // The regex finds the full generated name of the field ending in "$" + grade + "$s".
            // Setting it to the row key posts the row as ticked.
            n.Campos[Regex.Match(n.Html, @"name=""([^""]*\$" + grade + @"\$s)""").Groups[1].Value] = chave;
            return n;
        }

        [Fact]
        public void IncluiComSenhaPorEmailPesquisaAlteraVisualizaEExclui()
        {
            string login = "usu" + Guid.NewGuid().ToString("N").Substring(0, 8), email = login + "@teste.com.br";
            Navegador n = new Navegador().Entrar().Abrir("WebForms/Usuario/ConsUsuario.aspx").Clicar("btnIncluir");
            // The first CPF is rejected by the page's validation, and that alert must be the only
            // one.
            n.Preencher("txtNomeCompleto", "Teste " + login).Preencher("txtCPF", "123.456.789-00").Preencher("txtEmail", email).Preencher("txtLogin", login).Clicar("btnSalvarFechar");
            Assert.Equal(new[] { "O CPF informado não é Válido!" }, n.Alertas);
            // The department is added to the grid with btnAdd before saving, which is what
            // produces the USUARIODEPARTAMENTO row checked below.
            n.Preencher("txtCPF", "529.982.247-25").Preencher("ddlDepartamento", "1").Clicar("btnAdd").Clicar("btnSalvarFechar");
            Assert.Equal(new[] { "Um email foi enviado para o usuário informando seu Login e Senha!" }, n.Alertas);
            string id = Convert.ToString(Banco.Executar("SELECT IDUSUARIO FROM USUARIO WHERE LOGIN = '" + login + "'"));
            Assert.Contains("ConsUsuario.aspx?Acao=6&Id=" + id, n.Url);
            DirectoryInfo raiz = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up to the repository root, the first folder holding scripts/settings.env, to
            // reach the mail sink's log.
            while (!File.Exists(Path.Combine(raiz.FullName, "scripts", "settings.env")))
                raiz = raiz.Parent;
            string mail = File.ReadAllText(Path.Combine(raiz.FullName, ".run", "mail.log")).Split(new[] { "MESSAGE FOLLOWS" }, StringSplitOptions.None).Last(m => m.Contains("To: " + email));
            Assert.Contains("Login: " + login, mail);
            // The page generates the password and mails it. Its MD5, as FormsAuthentication
            // computes it, must be the stored hash.
            string senha = FormsAuthentication.HashPasswordForStoringInConfigFile(Regex.Match(mail, @"Senha: (\S+)").Groups[1].Value, "md5");
            // The stored name is expected in upper case, even though it was typed in mixed case.
            Assert.Equal(senha + "|TESTE " + login.ToUpper() + "|1", Banco.Executar("SELECT SENHA || '|' || NOMECOMPLETO || '|' || SITUACAO FROM USUARIO WHERE IDUSUARIO = " + id));
            Assert.Equal("1|1", Banco.Executar("SELECT IDDEPARTAMENTO || '|' || SITUACAO FROM USUARIODEPARTAMENTO WHERE IDUSUARIO = " + id));

            // Filtering on situation "0" must hide an active user. The next search with "1" must
            // find it.
            n = Pesquisar(login).Preencher("rbSit", "0").Clicar("btnPesquisar");
            Assert.DoesNotContain("<td>" + login + "</td>", n.Html);
            n.Preencher("rbSit", "1").Preencher("rbTipoAcesso", "1").Clicar("btnPesquisar");
            Assert.Contains("<td>" + login + "</td>", n.Html);
            n.Clicar("btnAlterar").Preencher("txtEmail", "b" + email).Clicar("btnSalvarFechar");
            // Changing only the e-mail keeps the stored hash.
            Assert.Equal(senha + "|b" + email, Banco.Executar("SELECT SENHA || '|' || EMAIL FROM USUARIO WHERE IDUSUARIO = " + id));
            n.Clicar("btnVisualizar");
            Assert.Matches("<input[^>]*txtNomeCompleto[^>]*disabled", n.Html);
            Assert.Contains("<td>Administração</td>", HttpUtility.HtmlDecode(n.Html));
            n.Clicar("btnHistorico");
            // The history page links to the audit search with the user's ID passed as Id1.
            Assert.Contains("\"/ControleAcesso/WebForms/Auditoria/ConsAuditoria.aspx?Acao=6", n.Html);
            Assert.Contains("Id1=" + id, n.Html);
            n.Clicar("btnFechar").Clicar("btnExcluir");
            Assert.Equal(0L, Convert.ToInt64(Banco.Executar("SELECT COUNT(*) FROM USUARIO WHERE IDUSUARIO = " + id)));
        }

        [Fact]
        public void RelacionaPerfilDaArvoreERemove()
        {
            string login, id = NovoUsuario(out login);
            Navegador n = Pesquisar(login).Clicar("btnPerfil").Clicar("btnAdd");
            // Clicking btnAdd before choosing a profile in the tree raises this alert.
            Assert.Equal(new[] { "Selecione o Perfil de Acesso desejado antes de continuar!" }, n.Alertas);
            n.Preencher("tvPerfilAcesso", "1").Clicar("btnAdd");
            // The grid row shows module, profile ID 1 and its description once the tree choice is
            // added.
            Assert.Contains("<td>CONTROLE DE ACESSO</td><td>1</td><td>Administrador</td>", n.Html);
            n.Clicar("btnSalvarFechar");
            Assert.Equal(1L, Convert.ToInt64(Banco.Executar("SELECT IDPERFIL FROM USUARIOPERFIL WHERE IDUSUARIO = " + id)));
            Assert.Contains("ConsUsuario.aspx?Acao=6&Id=" + id, n.Url);
            // The row key is the user ID followed by profile ID 1. For example, user 57 gives
            // "571". Deleting that row and saving leaves no link.
            Marcar(n.Clicar("btnPerfil"), "grdItem", id + "1").Clicar("btnExcluir").Clicar("btnSalvarFechar");
            Assert.Equal(0L, Convert.ToInt64(Banco.Executar("SELECT COUNT(*) FROM USUARIOPERFIL WHERE IDUSUARIO = " + id)));
        }

        [Fact]
        public void SalvarPerfisSemMudancaVoltaAConsulta()
        {
            string login, id = NovoUsuario(out login);
            Navegador n = Pesquisar(login).Clicar("btnPerfil").Clicar("btnSalvarFechar");
            Assert.Contains("ConsUsuario.aspx?Acao=6&Id=" + id, n.Url);
        }

        // Each tab edits the departments of its own user.
        [Fact]
        public void DepartamentosDeDoisUsuariosEmDuasAbas()
        {
            string loginA, a = NovoUsuario(out loginA), loginB, b = NovoUsuario(out loginB);
            Navegador n = new Navegador().Entrar().Abrir("WebForms/Usuario/CadUsuarioDepartamento.aspx?Acao=3&Id=" + a + "&Desc=A");
            // The second tab of the same session opens user b's departments. The steps that follow
            // act on user a's tab.
            n.OutraAba().Abrir("WebForms/Usuario/CadUsuarioDepartamento.aspx?Acao=3&Id=" + b + "&Desc=B");
            // The key uses user a's ID followed by department 1, so only a's row is removed.
            Marcar(n, "grdItem", a + "1").Clicar("btnExcluir").Clicar("btnSalvarFechar");
            // The LEFT JOIN with COALESCE turns a's missing department into 0. Ordering by user ID
            // puts a first, since it came from the sequence earlier, so "0 1" means b kept its
            // row.
            Assert.Equal("0 1", Banco.Executar("SELECT string_agg(COALESCE(IDDEPARTAMENTO, 0)::text, ' ' ORDER BY U.IDUSUARIO) FROM USUARIO U LEFT JOIN USUARIODEPARTAMENTO D ON D.IDUSUARIO = U.IDUSUARIO WHERE U.IDUSUARIO IN (" + a + ", " + b + ")"));
        }

        [Fact]
        public void RelacionaDepartamentoEMudaASituacaoNaGrade()
        {
            string login, id = NovoUsuario(out login);
            // A new active department of company 1, named after the login so it is unique.
            string departamento = Convert.ToString(Banco.Executar("INSERT INTO DEPARTAMENTO (IDDEPARTAMENTO, DESCRICAO, IDEMPRESA, SITUACAO) VALUES (nextval('SEQ_DEPARTAMENTO'), '" + login + "', 1, 1) RETURNING IDDEPARTAMENTO"));
            Navegador n = Pesquisar(login).Clicar("btnDepartamento");
            // The company's departments are loaded by its change, raised with the click.
            n.Preencher("ddlEmpresa", "1").Clicar("btnAdd");
            Assert.Equal(new[] { "Selecione o Departamento!" }, n.Alertas);
            n.Preencher("ddlDepartamento", departamento).Clicar("btnAdd");
            // The row key is the user ID followed by the department ID. The edit sets SITUACAO to
            // 0 before Update.
            n.Postback("grdItem", "Edit:" + id + departamento).Preencher("grdItem$v$SITUACAO", "0").Postback("grdItem", "Update");
            Assert.Contains("<td>" + login + "</td><td>EXEMPLO</td><td>0</td>", n.Html);
            n.Clicar("btnSalvarFechar");
            // The seed department 1 stays active and the new one is stored at 0.
            Assert.Equal("1:1 " + departamento + ":0", Banco.Executar("SELECT string_agg(IDDEPARTAMENTO || ':' || SITUACAO, ' ' ORDER BY IDDEPARTAMENTO) FROM USUARIODEPARTAMENTO WHERE IDUSUARIO = " + id));
        }
    }
}
