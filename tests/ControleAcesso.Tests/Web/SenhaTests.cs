/*
 * Tests the password change and password recovery pages. Each test inserts its own user, whose
 * password is the upper-case MD5 of "antiga" and whose ALTSENHAPRXLOGIN flag is 1. Senha reads the
 * hash and that flag together, so each check proves both the stored hash and whether the next
 * login must change the password. The recovery mail is read back from the mail sink's log under
 * the repository's .run folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using Xunit;

namespace ControleAcesso.Tests.Web
{
    // ManutencaoSenha and RecuperacaoSenha, through the running host, with a user of their own.
    public class SenhaTests
    {
        const string Pagina = "WebForms/Senha/ManutencaoSenha.aspx";

        static string NovoUsuario(out string login)
        {
            // The login also forms the user's mail address, so the mail lookup finds only this
            // user's messages.
            login = "senha" + Guid.NewGuid().ToString("N").Substring(0, 8);
            return Convert.ToString(Banco.Executar("INSERT INTO USUARIO (IDUSUARIO, LOGIN, NOMECOMPLETO, SENHA, SITUACAO, ALTSENHAPRXLOGIN, TIPOACESSO, EMAIL) " +
                "VALUES (nextval('SEQ_USUARIO'), '" + login + "', 'Teste Senha', UPPER(MD5('antiga')), 1, 1, 1, '" + login + "@teste.local') RETURNING IDUSUARIO"));
        }

        static string Senha(string id)
        {
            // Appending the flag gives the 32-character hash followed by "1" while a change is
            // pending, and by "0" once it is done.
            return Convert.ToString(Banco.Executar("SELECT SENHA || ALTSENHAPRXLOGIN FROM USUARIO WHERE IDUSUARIO = " + id));
        }

        static string Hash(string senha)
        {
            // Returns upper-case hex, which is why the inserted row uses UPPER(MD5(...)) and the
            // two values compare equal.
            return FormsAuthentication.HashPasswordForStoringInConfigFile(senha, "md5");
        }

        [Fact]
        public void SenhaATrocarETrocadaEDepoisOUsuarioEntra()
        {
            string login, id = NovoUsuario(out login);
            Navegador n = new Navegador().Entrar(int.Parse(id), login, "Teste Senha", "S");
            // A user whose password must change lands on the maintenance page straight after
            // signing in.
            Assert.EndsWith(Pagina, n.Url);
            Assert.Equal(login, n.Campos.Single(c => c.Key.EndsWith("$txtLogin")).Value);

            n.Preencher("txtNovaSenha", "nova1").Preencher("txtConfere", "outra").Clicar("btnSalvarFechar");
            Assert.Equal(new[] { "Confirmação da Senha não Confere com a Senha Digitada!" }, n.Alertas);
            // A mismatched confirmation leaves both the old hash and the pending flag unchanged.
            Assert.Equal(Hash("antiga") + "1", Senha(id));

            n.Preencher("txtNovaSenha", "nova1").Preencher("txtConfere", "nova1").Clicar("btnSalvarFechar");
            Assert.Equal(Hash("nova1") + "0", Senha(id));
            Assert.Contains("/ControleAcesso/Default.aspx", n.Url);
            Assert.Equal(new[] { "Senha Alterada com Sucesso!" }, n.Alertas);
            n.Abrir("Default.aspx");
            // Once the flag is cleared, opening the home page no longer redirects anywhere.
            Assert.Empty(n.Redirecionamentos);
            Assert.Contains(">Manutenção de Senha</a>", HttpUtility.HtmlDecode(n.Html));
        }

        [Fact]
        public void AdministradorTrocaASenhaDeOutroUsuario()
        {
            string login, id = NovoUsuario(out login);
            // The URL ConsUsuario's btnAltSenha builds for the focused user.
            Navegador n = new Navegador().Entrar().Abrir(Pagina + "?Acao=3&IdUsuario=" + id + "&NomeUsuario=Teste+Senha");
            Assert.Equal(login, n.Campos.Single(c => c.Key.EndsWith("$txtLogin")).Value);
            n.Preencher("txtNovaSenha", "dada2").Preencher("txtConfere", "dada2").Clicar("btnSalvarFechar");
            Assert.Equal(Hash("dada2") + "0", Senha(id));
            // User 1's row keeps its own hash and flag, so only the target user's password
            // changed.
            Assert.Equal(Hash("admin123") + "0", Senha("1"));
            // The administrator is sent back to the user search, with a message in the query
            // string.
            Assert.StartsWith(n.Raiz + "WebForms/Usuario/ConsUsuario.aspx?Acao=0&msg=Senha", n.Redirecionamentos.First());
        }

        [Fact]
        public void RecuperacaoEnviaNovaSenhaPorEmail()
        {
            string login, id = NovoUsuario(out login);
            // Clears the pending flag first, so the trailing "1" checked at the end proves that
            // recovery sets it again.
            Banco.Executar("UPDATE USUARIO SET ALTSENHAPRXLOGIN = 0 WHERE IDUSUARIO = " + id);
            Navegador n = new Navegador().Abrir("WebForms/Senha/RecuperacaoSenha.aspx?Acao=2");
            n.Preencher("txtLogin", "naoexiste" + login).Clicar("btnEnviar");
            Assert.Equal(new[] { "Login Informado não corresponde a um Usuário!" }, n.Alertas);

            n.Preencher("txtLogin", login).Clicar("btnEnviar");
            Assert.Equal(new[] { "A nova senha foi enviada para o email cadastrado." }, n.Alertas);
            // On success, the page's script closes the pop-up that hosts it.
            Assert.Contains("window.parent.popUp.Hide();", n.Html);
            string corpo = Corpo(login + "@teste.local");
            // The plain new password is taken from the "Nova Senha:" line of the mail. Its hash
            // must equal the stored one.
            string senha = Regex.Match(corpo, @"Nova Senha: (\S+)").Groups[1].Value;
            Assert.Contains("Login: " + login, corpo);
            Assert.Equal(Hash(senha) + "1", Senha(id));
        }

        // The body of the mail the sink received for the address (scripts/mail.sh: .run/mail.log).
        static string Corpo(string para)
        {
            // Walks up from the test binaries to the first folder holding scripts/settings.env. If
            // no folder has it, Parent becomes null and the loop throws.
            DirectoryInfo raiz = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(raiz.FullName, "scripts", "settings.env")))
                raiz = raiz.Parent;
            // The log holds messages separated by a marker. Last picks the newest message to this
            // address, so older mails do not interfere.
            string mensagem = File.ReadAllText(Path.Combine(raiz.FullName, ".run", "mail.log")).Split(new[] { "MESSAGE FOLLOWS" }, StringSplitOptions.None)
                .Last(m => m.Contains("To: " + para));
            // Splits headers from body at the first blank line, with either line ending. The limit
            // of 2 keeps later blank lines inside the body.
            string[] partes = mensagem.Split(new[] { "\n\n", "\r\n\r\n" }, 2, StringSplitOptions.None);
            // Keeps only the text before the end marker. IndexOf returns -1 when the marker is
            // missing, and Substring then throws.
            string corpo = partes[1].Substring(0, partes[1].IndexOf("------------ END MESSAGE"));
            // A base64 transfer encoding named in the headers means the body is decoded as UTF-8
            // before it is returned.
            return partes[0].Contains("base64") ? Encoding.UTF8.GetString(Convert.FromBase64String(corpo)) : corpo;
        }
    }
}
