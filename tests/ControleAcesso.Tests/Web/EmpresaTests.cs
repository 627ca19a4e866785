/*
 * Covers the company search, the full create-to-delete cycle with its audit history popup, and two
 * history popups open in one session, all through Navegador on the running site. Campo reads a
 * posted field by the suffix of its ASP.NET name, because control names carry their container
 * prefixes. Pesquisar reopens the search page, so the cycle test can return to the list from any
 * page. Created rows use a random razão social so each test can find its own id.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace ControleAcesso.Tests.Web
{
    // ConsEmpresa, CadEmpresa and the history popup (ConsAuditoria), through the running host.
    public class EmpresaTests
    {
        static string Campo(Navegador n, string id)
        {
            return n.Campos.Single(c => c.Key.EndsWith("$" + id)).Value;
        }

        static Navegador Pesquisar(Navegador n, string cnpj, string razao)
        {
            return n.Abrir("WebForms/Empresa/ConsEmpresa.aspx").Preencher("txtCNPJ", cnpj).Preencher("txtDesc", razao).Clicar("btnPesquisar");
        }

        [Fact]
        public void PesquisaPeloCnpjEPelaRazaoSocial()
        {
            Navegador n = new Navegador().Entrar();
            Assert.Contains("Empresa Exemplo Ltda", Pesquisar(n, "11.222.333", "").Html);
            Assert.Contains("Empresa Exemplo Ltda", Pesquisar(n, "", "Empresa Ex").Html);
            // A CNPJ fragment that matches nothing, paired with a matching name, must return no
            // rows, which shows both filters apply together.
            Assert.Contains("Nenhum registro.", Pesquisar(n, "99.", "Empresa Ex").Html);
        }

        [Fact]
        public void IncluiAlteraVisualizaExcluiEMostraOHistorico()
        {
            string razao = "Empresa " + Guid.NewGuid().ToString("N").Substring(0, 8);
            Navegador n = new Navegador().Entrar().Abrir("WebForms/Empresa/ConsEmpresa.aspx").Clicar("btnIncluir");
            // Filling only the nickname must trigger the required-field message for Razão Social.
            n.Preencher("txtApelido", "TESTE").Clicar("btnSalvarFechar");
            Assert.Equal(new[] { "Preencha o(s) campo(s) obrigatório(s): Razão Social." }, n.Alertas);
            n.Preencher("txtDesc", razao).Preencher("txtCNPJ", "12.345.678/0001-95").Clicar("btnSalvarFechar");
            string id = Convert.ToString(Banco.Executar("SELECT IDEMPRESA FROM EMPRESA WHERE RSOCIAL = '" + razao + "'"));
            Assert.Contains("ConsEmpresa.aspx?Acao=6&Id=" + id, n.Url);

            // The form has no municipality, and the search lists only companies with one.
            Banco.Executar("UPDATE EMPRESA SET IDMUNICIPIO = 1 WHERE IDEMPRESA = " + id);
            Pesquisar(n, "", razao).Clicar("btnAlterar");
            Assert.Equal(id, Campo(n, "txtCodigo"));
            n.Preencher("txtApelido", "ALTERADA").Clicar("btnSalvarFechar");
            Assert.Equal("ALTERADA", Banco.Executar("SELECT APELIDO FROM EMPRESA WHERE IDEMPRESA = " + id));

            n.Clicar("btnVisualizar");
            Assert.Matches("<input[^>]*txtApelido[^>]*disabled", n.Html);
            n.Clicar("btnHistorico");
            // The history button answers with a script that assigns the popup URL to var u. The
            // match extracts that URL, and Regex.Unescape undoes the escaping used in the script
            // string.
            string historico = Regex.Unescape(Regex.Match(n.Html, @"var u=""([^""]*ConsAuditoria[^""]*)""").Groups[1].Value);
            // The popup URL must carry the module sigla, the function, the company id and the flag
            // that stops a postback on return.
            foreach (string parametro in new[] { "Sigla=CA", "Func=1", "Id1=" + id, "GeraPostBackVolta=n" })
                Assert.Contains(parametro, historico);
            string html = HttpUtility.HtmlDecode(n.Abrir(historico).Html);
            // The alteration entry must show the new nickname in its data column, and an inclusion
            // entry must also be listed.
            Assert.Matches("Administrador</td><td>ALTERAÇÃO</td><td>EMPRESA</td><td>[^<]*\"apelido\": \"ALTERADA\"", html);
            Assert.Matches("Administrador</td><td>INCLUSÃO</td><td>EMPRESA</td>", html);

            n.Abrir("WebForms/Empresa/ConsEmpresa.aspx");
            // Delete runs from the list, and both the database and the refreshed page must show
            // the company gone.
            Pesquisar(n, "", razao).Clicar("btnExcluir");
            Assert.Equal(0L, Convert.ToInt64(Banco.Executar("SELECT COUNT(*) FROM EMPRESA WHERE IDEMPRESA = " + id)));
            Assert.Contains("Nenhum registro.", n.Html);
        }

        // Each history popup keeps showing its own record after a postback.
        [Fact]
        public void DoisHistoricosAbertosNaMesmaSessao()
        {
            string a = Guid.NewGuid().ToString("N").Substring(0, 8), b = Guid.NewGuid().ToString("N").Substring(0, 8);
            // The two audit rows differ only in ID1 and their data text, so each popup can show
            // just one of them.
            foreach (string chave in new[] { a, b })
                Banco.Executar("INSERT INTO AUDITORIA (IDAUDITORIA, DATAHORA, IDUSUARIO, SIGLAMODULO, IDFUNCIONALIDADE, TABELA, OPERACAO, ID1, DADOS) " +
                    "VALUES (nextval('SEQ_AUDITORIA'), LOCALTIMESTAMP, 1, 'CA', 1, 'EMPRESA', 'A', '" + chave + "', 'dados " + chave + "')");
            const string Popup = "WebForms/Auditoria/ConsAuditoria.aspx?Sigla=CA&Func=1&GeraPostBackVolta=n&Id1=";
            Navegador n = new Navegador().Entrar().Abrir(Popup + a);
            // The popup for b opens in a second tab of the same session after a's popup. The
            // postback then made from the first popup must still show a's data, not the data
            // opened later.
            n.OutraAba().Abrir(Popup + b);
            n.Clicar("btnFechar");
            Assert.Contains("dados " + a, n.Html);
            Assert.DoesNotContain("dados " + b, n.Html);
        }
    }
}
