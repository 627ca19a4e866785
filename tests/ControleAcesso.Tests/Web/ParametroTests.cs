/*
 * Exercises the parameter page of the signed-in company. Each test opens CadParametro in a fresh
 * session, changes a field, saves, and reopens the page to read the stored value back from the
 * posted form fields. The first test puts the original sender name back at the end, so the shared
 * parameter rows stay as it found them.
 */
using System;
using System.Linq;
using Xunit;

namespace ControleAcesso.Tests.Web
{
    // CadParametro, through the running host.
    public class ParametroTests
    {
        static Navegador Parametros(Navegador n)
        {
            return n.Abrir("WebForms/Parametro/CadParametro.aspx");
        }

        static string Campo(Navegador n, string id)
        {
            // Matches a server control by the suffix of its generated name. Single throws when no
            // field matches or when more than one does.
            return n.Campos.Single(c => c.Key.EndsWith("$" + id)).Value;
        }

        [Fact]
        public void SalvaOsParametrosEMostraDeNovo()
        {
            Navegador n = Parametros(new Navegador().Entrar());
            // Kept so the last step can restore the sender name. If an assertion fails first, the
            // new name stays in the database.
            string original = Campo(n, "txtEmailNomeRemetente");
            string nome = "Remetente " + Guid.NewGuid().ToString("N").Substring(0, 8);
            n.Preencher("txtEmailNomeRemetente", nome).Clicar("btnSalvarFechar");
            Assert.Contains("/ControleAcesso/Default.aspx", n.Url);
            Assert.Equal(nome, Campo(Parametros(n), "txtEmailNomeRemetente"));
            // Saving the form leaves the dropdown's stored choice at "1".
            Assert.Equal("1", Campo(n, "ddlDepUsuarioEscolar"));
            // The copy address, which the page does not show, is kept.
            Assert.Equal("admin@localhost", Banco.Executar("SELECT VALORPARAMETRO FROM PARAMETRO WHERE NOMEPARAMETRO = 'CADUSUARIOEMAILCOPIA' AND IDEMPRESA = 1"));
            n.Preencher("txtEmailNomeRemetente", original).Clicar("btnSalvarFechar");
        }

        [Fact]
        public void ServidorSmtpVazioERecusado()
        {
            // An empty SMTP server is refused with an alert and nothing is stored, so the reopened
            // page still shows a non-empty value.
            Navegador n = Parametros(new Navegador().Entrar()).Preencher("txtEmailSMTP", "").Clicar("btnSalvarFechar");
            Assert.Equal(new[] { "Preencha o(s) campo(s) obrigatório(s): Servidor SMTP." }, n.Alertas);
            Assert.NotEqual("", Campo(Parametros(n), "txtEmailSMTP"));
        }
    }
}
