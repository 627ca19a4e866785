/*
 * Drives the search page for access items, with the same search, rebind and filter hand-off steps
 * as the company search page. Filters are saved before going to CadItemAcesso and restored when
 * the Retornar action brings the user back. Unlike the company page, the first load fills the
 * module and object type lists before any filters are restored. The search sends several text,
 * list and radio values to ITEMACESSO.GetItemAcesso. Deletion is handed to ITEMACESSO.Excluir and
 * followed by a fresh query.
 */
using ControleAcesso.Classes.ItemAcesso;
using System;
using System.Data;
using System.Data.OleDb;
using System.Web.UI;
using Utils.Classes;
using ControleAcesso.Classes;
using Utils.Controls;
using DevExpress.Web;
using ControleAcesso.Classes.Modulo;
using Lib;
using ControleAcesso.Classes.Perfil;
using ControleAcesso.Classes.Usuario;
using DevExpress.XtraPrinting;
using ControleAcesso.Classes.Auditoria;
using System.Collections.Generic;
using DevExpress.Web.ASPxTreeList;

namespace ControleAcesso.WebForms.ItemAcesso
{
    public class ConsItemAcesso : ConsultaBase
    {

        public const string PaginaCadastro = "/WebForms/ItemAcesso/CadItemAcesso.aspx";
        public const string KeyField = "IDITEMACESSO";

        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.TextBox txtDesc;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.TextBox txtUrl;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.DropDownList ddlTipoObj;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.DropDownList ddlModulo;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.RadioButtonList rbSituacao;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.RadioButtonList rbExibeMenu;

        protected ASPxButton btnPesquisar;
        protected ASPxGridView grdConsulta;
        protected ASPxButton btnIncluir;
        protected ASPxButton btnAlterar;
        protected ASPxButton btnVisualizar;
        protected ASPxButton btnExcluir;

        #region EVENTOS
        protected void Page_Load(object sender, EventArgs e)
        {
            ((ControleAcesso.Library.MasterPages.Consulta)this.Master).Titulo = "Consultar Itens de Acesso";

            Utilitarios.AddEnterActionTextBox(txtDesc, btnPesquisar);

            if (IsPostBack) { Bind(); }
            else
            {
                // Access control and the Incluir permission are applied only on first load, from
                // the menu table in the session.
                Seguranca.ControlaAcesso(this.Page, (DataTable)SessionsRep.GetSession(this.Page, Sessoes.Menu));
                btnIncluir.Enabled = PermiteIncluir;

                // Both lists are filled before RecuperaFiltros, which sets SelectedValue on them
                // and needs the saved values to be among their items.
                CarregaModulos();
                CarregaTipoObj();

                // A missing result or Cancelar starts from an empty item table; Retornar restores
                // the filters and queries again.
                if (DadosPesquisa == null || Utilitarios.GetAcao() == AcoesPagina.Cancelar)
                { DadosPesquisa = new DsITEMACESSO.ITEMACESSODataTable(); }
                else if (Utilitarios.GetAcao() == AcoesPagina.Retornar)
                {
                    RecuperaFiltros();
                    Consultar();
                }

                ScriptManager.GetCurrent(this.Page).SetFocus(txtDesc);
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // With no Id the grid shows its first page and row; with an Id it is positioned on
            // that item.
            string codigo = Request.QueryString["Id"];
            if (string.IsNullOrEmpty(codigo))
            {
                grdConsulta.PageIndex = 0;
                grdConsulta.FocusedRowIndex = 0;
            }
            else
            { GridViewDX.PosicionaLinha(grdConsulta, codigo); }
        }

        protected void btnPesquisar_Click(object sender, EventArgs e)
        {
            Consultar();
        }

        protected void btnIncluir_Click(object sender, EventArgs e)
        {
            GuardaFiltros();
            Response.Redirect(Utilitarios.Redirecionar(PaginaCadastro, AcoesPagina.Incluir, null));
        }

        protected void btnAlterar_Click(object sender, EventArgs e)
        {
            // FocusedRowIndex of -1 means nothing is focused, so no Id can be taken from the grid.
            if (grdConsulta.FocusedRowIndex != -1)
            {
                GuardaFiltros();
                Response.Redirect(Utilitarios.Redirecionar(PaginaCadastro, AcoesPagina.Alterar, "Id", grdConsulta.GetDataRow(grdConsulta.FocusedRowIndex)[KeyField].ToString()));
            }
            else
            { Utilitarios.Alerta(txtDesc, "Selecione na lista o registro que deseja alterar!"); }
        }

        protected void btnVisualizar_Click(object sender, EventArgs e)
        {
            if (grdConsulta.FocusedRowIndex != -1)
            {
                GuardaFiltros();
                Response.Redirect(Utilitarios.Redirecionar(PaginaCadastro, AcoesPagina.Visualizar, "Id", grdConsulta.GetDataRow(grdConsulta.FocusedRowIndex)[KeyField].ToString()));
            }
            else
            { Utilitarios.Alerta(txtDesc, "Selecione na lista o registro que deseja visualizar!"); }
        }

        protected void btnExcluir_Click(object sender, EventArgs e)
        {
            if (grdConsulta.FocusedRowIndex != -1)
            { Excluir(); }
            else
            { Utilitarios.Alerta(txtDesc, "Selecione na lista o registro que deseja excluir!"); }
        }
        #endregion

        #region METODOS

        private void Consultar()
        {
            try
            {
                // A radio value of "2" is sent as an empty string, and any other value, including
                // none selected, goes through as is. Example: rbSituacao at "2" and rbExibeMenu at
                // "1" give situacao = "" and exibeMenu = "1".
                string situacao = rbSituacao.SelectedValue == "2" ? string.Empty : rbSituacao.SelectedValue, exibeMenu = rbExibeMenu.SelectedValue == "2" ? string.Empty : rbExibeMenu.SelectedValue;
                ITEMACESSO item = new ITEMACESSO();
                // Description and URL go as typed, empty strings included, unlike the company
                // page, which turns empty filters into null. The selected module and object type
                // values are sent directly.
                DadosPesquisa = item.GetItemAcesso(null, txtDesc.Text, situacao, null, txtUrl.Text, ddlModulo.SelectedValue, ddlTipoObj.SelectedValue, null, exibeMenu);

                Bind();
            }
            catch (Exception ex)
            { Utilitarios.Alerta(txtDesc, Utilitarios.MensagemErro(ex)); }
        }

        private void Excluir()
        {
            // Deletion is left to ITEMACESSO, which gets the focused key, the logged-in company
            // and user, txtDesc, the module code and request data.
            ITEMACESSO item = new ITEMACESSO();
            item.Excluir(grdConsulta.GetDataRow(grdConsulta.FocusedRowIndex)[KeyField].ToString(), IdEmpresaLogada.ToString(), IdUsuarioLogado.ToString(), txtDesc, SiglaModulo, this.Page.Request.UserHostName, this.Page.Request.Url.ToString());
            // The search is rerun so the grid is reloaded from the database, instead of the row
            // being removed locally as on the company page.
            Consultar();
        }

        private void Bind()
        {
            try
            {
                grdConsulta.KeyFieldName = KeyField;
                grdConsulta.DataSource = DadosPesquisa;
                grdConsulta.DataBind();

                // Each button needs its permission and at least one row in the result; an empty
                // result disables all three.
                btnAlterar.Enabled = PermiteAlterar && DadosPesquisa != null && DadosPesquisa.Rows.Count > 0;
                btnExcluir.Enabled = PermiteExcluir && DadosPesquisa != null && DadosPesquisa.Rows.Count > 0;
                btnVisualizar.Enabled = PermiteVisualizar && DadosPesquisa != null && DadosPesquisa.Rows.Count > 0;
            }
            catch (Exception ex)
            { Utilitarios.Alerta(txtDesc, Utilitarios.MensagemErro(ex)); }
        }
        private void CarregaModulos()
        {
            MODULO mod = new MODULO();
            // Cleared first so that loading the list again does not append duplicate modules.
            ddlModulo.Items.Clear();
            ddlModulo.Items.AddRange(mod.GetListaModulo(null, null));
        }

        private void CarregaTipoObj()
        {
            ddlTipoObj.Items.Clear();
            // The empty first item lets the object type be left unselected, which sends an empty
            // value to the search.
            ddlTipoObj.Items.Add("");
            ddlTipoObj.Items.AddRange(DominioCA.GetDominio(DominioCA.Dominios.DomTipoObjItemAcesso));  
        }

        private void GuardaFiltros()
        {
            // Six values in fixed order: description, URL, object type, module, situation and menu
            // display. RecuperaFiltros reads them back by the same indices.
            FiltrosPesquisa = new string[] { txtDesc.Text, txtUrl.Text
                                        , ddlTipoObj.SelectedValue, ddlModulo.SelectedValue, rbSituacao.SelectedValue, rbExibeMenu.SelectedValue };
        }

        private void RecuperaFiltros()
        {
            txtDesc.Text = FiltrosPesquisa[0]; txtUrl.Text = FiltrosPesquisa[1];
            ddlTipoObj.SelectedValue = FiltrosPesquisa[2]; ddlModulo.SelectedValue = FiltrosPesquisa[3];
            rbSituacao.SelectedValue = FiltrosPesquisa[4]; rbExibeMenu.SelectedValue = FiltrosPesquisa[5];
        }
        #endregion
    }
}
