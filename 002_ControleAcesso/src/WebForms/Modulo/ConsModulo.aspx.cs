/*
 * Searches modules by code, acronym, description and situation and shows the result in a grid. The
 * result is kept in DadosPesquisa, so each postback rebinds the grid from it without querying
 * again. Before opening the module form, the filters are stored in FiltrosPesquisa. When the form
 * returns with Consultar, they are restored and the search runs again. The grid then focuses the
 * row whose key comes back as Id.
 */
using ControleAcesso.Classes;
using ControleAcesso.Classes.Modulo;
using System;
using System.Data;
using System.Web.UI;
using Utils.Classes;

namespace ControleAcesso.WebForms.Modulo
{
    public partial class ConsModulo : ConsultaBase
    {
        //Cadastro
        public const string PaginaCadastro = "/WebForms/Modulo/CadModulo.aspx";
        public const string KeyField = "IDMODULO";

        #region Eventos

        protected void Page_Load(object sender, EventArgs e)
        {
            ((Library.MasterPages.Consulta)this.Master).Titulo = "Consultar Módulos";
            Utilitarios.AddEnterActionTextBox(txtDesc, this.btnPesquisar);
            // DevExpress grids lose their data source between requests, so every postback binds
            // again from the cached table.
            if (IsPostBack) { this.Bind(); }
            else
            {
                Seguranca.ControlaAcesso(this.Page, (DataTable)SessionsRep.GetSession(this.Page, Sessoes.Menu));
                btnIncluir.Enabled = PermiteIncluir;

                // CadModulo returns with Consultar: the saved filters are restored and the query
                // runs again.
                if (DadosPesquisa == null || Utilitarios.GetAcao() == AcoesPagina.Pesquisar)
                {
                    // An empty typed table gives the grid its columns while no search has run yet.
                    DadosPesquisa = new DsMODULO.MODULODataTable();
                }
                else if (Utilitarios.GetAcao() == AcoesPagina.Consultar)
                {
                    this.RecuperaFiltros();
                    this.Consultar();
                }
                ScriptManager.GetCurrent(this.Page).SetFocus(txtDesc);
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // With no Id, the grid goes to its first page and row; otherwise it is moved to the
            // row whose key matches the Id the form returned.
            string idLinha = Request.QueryString["Id"];
            if (string.IsNullOrEmpty(idLinha))
            {
                this.grdConsulta.PageIndex = 0;
                this.grdConsulta.FocusedRowIndex = 0;
            }
            else
            {
                Lib.GridViewDX.PosicionaLinha(this.grdConsulta, idLinha);
            }
        }

        protected void btnPesquisar_Click(object sender, EventArgs e)
        {
            this.Consultar();
        }

        protected void btnIncluir_Click(object sender, EventArgs e)
        {
            this.GuardaFiltros();
            Response.Redirect(Utilitarios.Redirecionar(PaginaCadastro, AcoesPagina.Incluir, null));
        }

        protected void btnAlterar_Click(object sender, EventArgs e)
        {
            // FocusedRowIndex is -1 when the grid has no focused row, for example after a search
            // with no results.
            if (grdConsulta.FocusedRowIndex != -1)
            {
                this.GuardaFiltros();
                Response.Redirect(Utilitarios.Redirecionar(PaginaCadastro, AcoesPagina.Alterar, "Id", this.grdConsulta.GetDataRow(this.grdConsulta.FocusedRowIndex)[KeyField].ToString()));
            }
            else
            {
                Utilitarios.Alerta(txtDesc, "Selecione na lista o registro que deseja alterar!");
            }
        }

        protected void btnVisualizar_Click(object sender, EventArgs e)
        {
            if (grdConsulta.FocusedRowIndex != -1)
            {
                this.GuardaFiltros();
                Response.Redirect(Utilitarios.Redirecionar(PaginaCadastro, AcoesPagina.Visualizar, "Id", this.grdConsulta.GetDataRow(this.grdConsulta.FocusedRowIndex)[KeyField].ToString()));
            }
            else
            {
                Utilitarios.Alerta(txtDesc, "Selecione na lista o registro que deseja visualizar!");
            }
        }
        #endregion

        #region Métodos
        private void Consultar()
        {
            try
            {
                // Empty fields become null and so apply no filter. A code that is not a number
                // throws here and is shown as an alert.
                decimal? idModulo = txtCodigo.Text != String.Empty ? Convert.ToDecimal(this.txtCodigo.Text) : (decimal?)null;
                string sigla = txtSigla.Text != String.Empty ? txtSigla.Text : null;
                string desc = txtDesc.Text != String.Empty ? txtDesc.Text : null;
                // The value "2" means no situation filter.
                decimal? situacao = (this.rbSit.SelectedValue != "2") ? Convert.ToDecimal(this.rbSit.SelectedValue) : (decimal?)null;
                // CadModulo reads the module it loads from DadosPesquisa.
                this.DadosPesquisa = new MODULO().GetModulo(idModulo, sigla, desc, situacao);
                this.Bind();
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(txtDesc, Utilitarios.MensagemErro(ex));
            }
        }

        private void Bind()
        {
            try
            {
                this.grdConsulta.KeyFieldName = KeyField;
                this.grdConsulta.DataSource = this.DadosPesquisa;
                this.grdConsulta.DataBind();

                // Editing and viewing need both the permission and at least one row to act on; a
                // null or empty result turns them off.
                this.btnAlterar.Enabled = this.PermiteAlterar && this.DadosPesquisa != null && this.DadosPesquisa.Rows.Count > 0;
                this.btnVisualizar.Enabled = this.PermiteVisualizar && this.DadosPesquisa != null && this.DadosPesquisa.Rows.Count > 0;
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(txtDesc, Utilitarios.MensagemErro(ex));
            }
        }

        private void GuardaFiltros()
        {
            // Read back by index in RecuperaFiltros: code, acronym, description, situation.
            FiltrosPesquisa = new String[] { this.txtCodigo.Text, this.txtSigla.Text, this.txtDesc.Text, this.rbSit.SelectedValue };
        }

        private void RecuperaFiltros()
        {
            // Only called when returning with Consultar, after GuardaFiltros has stored all four
            // values.
            this.txtCodigo.Text = FiltrosPesquisa[0];
            this.txtSigla.Text = FiltrosPesquisa[1];
            this.txtDesc.Text = FiltrosPesquisa[2];
            this.rbSit.SelectedValue = FiltrosPesquisa[3];
        }
        #endregion
    }
}
