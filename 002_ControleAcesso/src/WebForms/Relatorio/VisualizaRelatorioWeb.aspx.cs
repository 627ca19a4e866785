/*
 * Shows a report chosen by name from session. Page_Load reads XTRAREPORTS_CLASSE, and
 * CreateReportByName builds the matching report from the data table and filter text that other
 * code stored in session, then opens it in the web document viewer DV.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Utils.Classes;
using Lib;
using ControleAcesso.Classes.Agendamento;

namespace ControleAcesso.WebForms.Relatorio
{
    public partial class VisualizaRelatorioWeb : ConsultaBase
    {

        private void CreateReportByName(string reportName)
        {
            // Only "CA_AGENDAMENTO" is handled, and any other name leaves the viewer empty.
            if (reportName == "CA_AGENDAMENTO")
            {
                Agendamento.RelAgendamento relAgendamento = new Agendamento.RelAgendamento((DsAGENDAMENTO.AGDAGENDAMENTO_CONSULTADataTable)Session["XTRAREPORTS_DT"], NomeUsuarioLogado, Session["XTRAREPORTS_FILTRO"].ToString());     
                DV.OpenReport(relAgendamento);
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing key raises an alert, while an empty name silently does nothing.
            if (Session["XTRAREPORTS_CLASSE"] != null)
            {
                string reportName = (string)Session["XTRAREPORTS_CLASSE"];
                if (!String.IsNullOrEmpty(reportName))
                    CreateReportByName(reportName);
            }
            else
                Utilitarios.Alerta(Page, "A Variavel de Sessão XTRAREPORTS_CLASSE não foi criada ! . Informe ao Administrador do Sistema.");
        }

    }
}
