/*
 * Drives the appointment search page and the report opened by its print button through Navegador
 * against the running site, starting from a logged-in session. Pesquisar fills the unit and the
 * two dates and clicks search, then returns the same Navegador so calls can chain. Tests read
 * results from the decoded Html and validation messages from Alertas.
 */
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace ControleAcesso.Tests.Web
{
    // ConsAgendamento and the report its print button opens (VisualizaRelatorioWeb), through the running host.
    public class AgendamentoTests
    {
        static Navegador Pesquisar(Navegador n, string unidade, string inicio, string fim)
        {
            return n.Preencher("ddlUnidadeAtd", unidade).Preencher("txtDataIni", inicio).Preencher("txtDataFim", fim).Clicar("btnPesquisar");
        }

        static Navegador Consulta()
        {
            return new Navegador().Entrar().Abrir("WebForms/Agendamento/ConsAgendamento.aspx");
        }

        [Fact]
        public void ListaOsAgendamentosDaUnidadeNoPeriodo()
        {
            Navegador n = Pesquisar(Consulta(), "1", "01/01/2000", "31/12/2099");
            // Decoding first lets the assertions compare accented names as plain text.
            string html = HttpUtility.HtmlDecode(n.Html);
            Assert.Contains("Maria Souza", html);
            Assert.DoesNotContain("João Lima", html);
            // The same session searches again with a period ending in 2000, and the appointment
            // found above must not appear.
            Assert.DoesNotContain("Maria Souza", HttpUtility.HtmlDecode(Pesquisar(n, "1", "01/01/2000", "31/12/2000").Html));
        }

        [Fact]
        public void PeriodoVazioInvertidoOuInvalidoERecusado()
        {
            Navegador n = Consulta();
            // The three cases are a blank start date, a start after the end, and 31/02, which is
            // not a real date. Each must produce exactly one alert.
            Assert.Equal(new[] { "O Período de Agendamento deve ser Preenchido !" }, Pesquisar(n, "", "", "31/12/2099").Alertas);
            Assert.Equal(new[] { "A Data Inicial deve ser Menor ou Igual a Data Final !" }, Pesquisar(n, "", "02/01/2000", "01/01/2000").Alertas);
            Assert.Equal(new[] { "O Período de Agendamento deve conter Datas Válidas !" }, Pesquisar(n, "", "31/02/2000", "01/03/2000").Alertas);
        }

        [Fact]
        public void ImprimirAbreORelatorioDosAgendamentos()
        {
            Navegador n = Pesquisar(Consulta(), "2", "01/01/2000", "31/12/2099").Clicar("btnImprimir");
            // Print does not navigate. The report URL is pulled out of the returned page instead,
            // and its Acao value varies, so it is matched with \d+.
            string url = Regex.Match(n.Html, @"/ControleAcesso/WebForms/Relatorio/VisualizaRelatorioWeb\.aspx\?Acao=\d+").Value;
            string html = HttpUtility.HtmlDecode(n.Abrir(url).Html);
            Assert.Contains("<h2>Listagem de Agendamentos</h2>", html);
            // The report header must show the logged-in user and the name of unit 2, which was
            // chosen in the search.
            Assert.Contains("Emitido por: Administrador", html);
            Assert.Contains("Local de Atendimento: Unidade Norte", html);
            Assert.Contains("<td>João Lima</td>", html);
            Assert.DoesNotContain("Maria Souza", html);
        }
    }
}
