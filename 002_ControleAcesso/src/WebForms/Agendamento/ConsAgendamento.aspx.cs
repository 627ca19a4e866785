/*
 * Lists appointments for one service unit over a date range, keeping the filters and the last
 * result in session. On first load it checks access, fills the unit list and restores the stored
 * filters. It runs the query at once only when the page action is Pesquisar. Later postbacks
 * rebind the grid from the session table instead of querying again. Printing puts the table and a
 * filter summary in session and opens a report page in a modal popup.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using Utils.Classes;
using ControleAcesso.Classes;
using Lib;
using DevExpress.Web;
using System.Text;

namespace ControleAcesso.WebForms.Agendamento
{
    public partial class ConsAgendamento : ConsultaBase
    {
        #region PROPERTY SESSION

        /// <summary>
        /// Holds the last query result in session. Bind reads it on every postback, so the grid
        /// keeps its rows without another database call. It is null until the first query.
        /// </summary>
        private ControleAcesso.Classes.Agendamento.DsAGENDAMENTO.AGDAGENDAMENTO_CONSULTADataTable agendamento
        {
            get { return Utilitarios.GetSession<ControleAcesso.Classes.Agendamento.DsAGENDAMENTO.AGDAGENDAMENTO_CONSULTADataTable>(this, "agendamento"); }
            set { Utilitarios.AddSession<ControleAcesso.Classes.Agendamento.DsAGENDAMENTO.AGDAGENDAMENTO_CONSULTADataTable>(this, "agendamento", value); }
        }
        /// <summary>
        /// If nothing is stored yet, the getter stores today's date as dd/MM/yyyy and returns what
        /// AddSession returns. So a first visit shows a range from today to today.
        /// </summary>
        private string filtroDataIni
        {
            get
            {
                if (Utilitarios.GetSession<string>(this, "filtroDataIni") != null)
                {
                    return Utilitarios.GetSession<string>(this, "filtroDataIni");
                }
                else
                {
                    return Utilitarios.AddSession<string>(this, "filtroDataIni", System.DateTime.Today.ToString("dd/MM/yyyy"));
                }
            }
            set { Utilitarios.AddSession<string>(this, "filtroDataIni", value); }
        }
        private string filtroDataFim
        {
            get
            {
                if (Utilitarios.GetSession<string>(this, "filtroDataFim") != null)
                {
                    return Utilitarios.GetSession<string>(this, "filtroDataFim");
                }
                else
                {
                    return Utilitarios.AddSession<string>(this, "filtroDataFim", System.DateTime.Today.ToString("dd/MM/yyyy"));
                }
            }
            set { Utilitarios.AddSession<string>(this, "filtroDataFim", value); }
        }
        /// <summary>
        /// Defaults to an empty string. RecuperaFiltros assigns it as the dropdown's SelectedValue,
        /// so an empty stored value selects the item whose value is empty.
        /// </summary>
        private string filtroUnidadeAtd
        {
            get
            {
                if (Utilitarios.GetSession<string>(this, "filtroUnidadeAtd") != null)
                {
                    return Utilitarios.GetSession<string>(this, "filtroUnidadeAtd");
                }
                else
                {
                    return Utilitarios.AddSession<string>(this, "filtroUnidadeAtd", string.Empty);
                }
            }
            set { Utilitarios.AddSession<string>(this, "filtroUnidadeAtd", value); }
        }

        #endregion

        #region EVENTOS

        protected void Page_Load(object sender, EventArgs e)
        {
            ((ControleAcesso.Library.MasterPages.Consulta)this.Master).Titulo = "Consulta de Agendamentos";

            //Qd acionado o Enter chama o Button Pesquisar para fazer a consulta
            Utilitarios.AddEnterActionTextBox(this.txtDataIni, this.btnPesquisar);
            Utilitarios.AddEnterActionTextBox(this.txtDataFim, this.btnPesquisar);

            // Postbacks only rebind from the session table. A fresh query comes only from
            // Consultar.
            if (IsPostBack)
            {
                Bind();
            }
            else
            {
                // Access rules are applied from the menu table kept in session before any data is
                // loaded.
                Seguranca.ControlaAcesso(this.Page, (DataTable)ControleAcesso.Classes.SessionsRep.GetSession(this.Page, Sessoes.Menu));
                // The dropdown must be filled before RecuperaFiltros runs. Otherwise the stored
                // SelectedValue would have no item to match.
                CarregaUnidadeAtendimento();
                RecuperaFiltros();

                // The query runs without a click only when the page was opened with the Pesquisar
                // action. This restores the last search from the saved filters.
                if (Utilitarios.GetAcao() == AcoesPagina.Pesquisar)
                {
                    Consultar();
                }
                
                //Gerencia Focus do Controle
                ScriptManager.GetCurrent(this.Page).SetFocus(ddlUnidadeAtd);
            }
        }
        protected void btnPesquisar_Click(object sender, EventArgs e)
        {
            // Checks run in order: both fields filled, both parse as dates, then start not after
            // end. For example, 10/05/2024 to 09/05/2024 fails the last check, while equal dates
            // pass.
            if (txtDataIni.Text == string.Empty || txtDataFim.Text == string.Empty)
            {
                Utilitarios.Alerta(txtDataIni, "O Período de Agendamento deve ser Preenchido !");
                return;
            }
            DateTime dataIni, dataFim;
            // The parsed dates are used only for the comparison. GetAgendamento receives the raw
            // text.
            if (!DateTime.TryParse(txtDataIni.Text, out dataIni) || !DateTime.TryParse(txtDataFim.Text, out dataFim))
            {
                Utilitarios.Alerta(txtDataIni, "O Período de Agendamento deve conter Datas Válidas !");
                return;
            }
            //Crítica que a Data Final não pode ser Menor do q a Data Inicial
            if (dataIni > dataFim)
            {
                Utilitarios.Alerta(txtDataIni, "A Data Inicial deve ser Menor ou Igual a Data Final !");
                return;
            }
            Consultar();
        }
        protected void btnImprimir_Click(object sender, EventArgs e)
        {
            Imprimir();
        }

        #endregion

        #region METODOS
        private void Consultar()
        {
            try
            {
                // Filters are saved before the query. They stay in session even if GetAgendamento
                // throws.
                GuardaFiltros();
                ControleAcesso.Classes.Agendamento.AGENDAMENTO oAgendamento = new ControleAcesso.Classes.Agendamento.AGENDAMENTO();
                this.agendamento = oAgendamento.GetAgendamento(ddlUnidadeAtd.SelectedValue, txtDataIni.Text, txtDataFim.Text);
                Bind();
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(txtDataIni, Utilitarios.MensagemErro(ex));
            }
        }
        private void Bind()
        {
            try
            {
                // IDAGENDAMENTO is set as the key column on every bind, so each row is identified
                // by it.
                grdConsulta.KeyFieldName = "IDAGENDAMENTO";
                grdConsulta.DataSource = this.agendamento;
                grdConsulta.DataBind();

                // Printing is allowed only with view permission and at least one row. A null
                // table, before any search, also disables it.
                btnImprimir.Enabled = (PermiteVisualizar && this.agendamento != null && this.agendamento.Rows.Count > 0);
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(txtDataFim, Utilitarios.MensagemErro(ex));
            }
        }

        private void GuardaFiltros()
        {
            try
            {
                this.filtroUnidadeAtd = ddlUnidadeAtd.SelectedValue;
                this.filtroDataIni = this.txtDataIni.Text;
                this.filtroDataFim = this.txtDataFim.Text;
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(txtDataFim, Utilitarios.MensagemErro(ex));
            }
        }
        /// <summary>
        /// Errors such as a stored unit value missing from the rebuilt list are shown as an alert
        /// on txtDataFim rather than stopping the page load.
        /// </summary>
        private void RecuperaFiltros()
        {
            try
            {
                ddlUnidadeAtd.SelectedValue = this.filtroUnidadeAtd;
                this.txtDataIni.Text = this.filtroDataIni;
                this.txtDataFim.Text = this.filtroDataFim;
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(txtDataFim, Utilitarios.MensagemErro(ex));
            }
        }
        private void CarregaUnidadeAtendimento()
        {
            try
            {
                ControleAcesso.Classes.Agendamento.AGENDAMENTO oAgendamento = new ControleAcesso.Classes.Agendamento.AGENDAMENTO();

                // The list is cleared first so repeated calls do not duplicate the units.
                this.ddlUnidadeAtd.Items.Clear();
                this.ddlUnidadeAtd.Items.AddRange(oAgendamento.GetListaUnidadeAtd(null));
            }
            catch (Exception er)
            {
                throw new Exception(er.Message);
            }
        }
        private void Imprimir()
        {
            try
            {
                // These three session entries carry the report class name, the data table and the
                // filter text for the report page opened in the popup.
                this.Session.Add("XTRAREPORTS_CLASSE", "CA_AGENDAMENTO");
                this.Session.Add("XTRAREPORTS_DT", this.agendamento);

                StringBuilder sbFiltro = new StringBuilder();
                sbFiltro.AppendLine("Local de Atendimento: " + (ddlUnidadeAtd.SelectedItem.Text == string.Empty ? "Todos" : ddlUnidadeAtd.SelectedItem.Text));
                sbFiltro.AppendLine(" | Período: " + txtDataIni.Text + " até " + txtDataFim.Text);
                this.Session.Add("XTRAREPORTS_FILTRO", sbFiltro);

                string nomeTela = "Listagem de Agendamentos";
                // The viewer URL is built with the Visualizar action and loaded inside the popup
                // control, not by redirecting this page.
                string url = Utilitarios.Redirecionar("/WebForms/Relatorio/VisualizaRelatorioWeb.aspx", AcoesPagina.Visualizar);
                PopUpModalDX.CriarPopupModal(popUp, 580, 900, true, true, PopupVerticalAlign.WindowCenter, nomeTela, url);
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(txtDataIni, Utilitarios.MensagemErro(ex));
            }
        }

        #endregion
    }
}
