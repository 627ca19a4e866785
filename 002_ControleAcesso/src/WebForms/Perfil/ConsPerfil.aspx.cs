/*
 * Drives the search screen for access profiles: the user filters by description, module and
 * company, the matching profiles fill a grid, and the buttons act on the focused row. Search
 * results are kept in the inherited DadosPesquisa and rebound on every postback, so the click
 * handlers, which run after Page_Load, can read the focused row from the grid. Before leaving for
 * the edit or item-access page, the three filters are stored in FiltrosPesquisa. On return with
 * the Consultar action they are restored and the search is repeated, and an Id in the query string
 * is handed on to position the grid. Deletion runs in an audited database transaction and then
 * drops the row from the in-memory table.
 */
using System;
using System.Web.UI;
using ControleAcesso.Classes;
using ControleAcesso.Classes.Auditoria;
using ControleAcesso.Classes.Empresa;
using ControleAcesso.Classes.Modulo;
using ControleAcesso.Classes.Perfil;
using ControleAcesso.Library.MasterPages;
using Utils.Classes;

namespace ControleAcesso.WebForms.Perfil
{
    #region Classe ConsPerfil
    /// <summary>
    /// Classe da Consulta principal para Administração de Perfis de Acesso.
    /// </summary>
    public class ConsPerfil : ConsultaBase
    {
        #region Constantes

        public const string PaginaCadastro = "/WebForms/Perfil/CadPerfil.aspx";
        public const string PaginaItemAcesso = "/WebForms/Perfil/CadPerfilItemAcesso.aspx";
        public const string KeyField = "IDPERFIL";

        #endregion Constantes

        #region Propriedades

        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.TextBox txtDesc;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.DropDownList ddlModulo;
        protected System.Web.UI.WebControls.Label Label3;
        protected Utils.Controls.DropDownListUtils ddlEmpresa;
        protected DevExpress.Web.ASPxButton btnPesquisar;
        protected DevExpress.Web.ASPxGridView grdConsulta;
        protected DevExpress.Web.ASPxButton btnIncluir;
        protected DevExpress.Web.ASPxButton btnAlterar;
        protected DevExpress.Web.ASPxButton btnExcluir;
        protected DevExpress.Web.ASPxButton btnVisualizar;
        protected DevExpress.Web.ASPxButton btnItemAcesso;

        /// <summary>
        /// Whether ddlEmpresa may be changed, held in ViewState so it survives postbacks after
        /// PreencheCombos stores it on the first request. When GetViewState yields null the getter
        /// gives false, so the company list stays locked.
        /// </summary>
        private bool MulTiplasEmpresa
        {
            get
            {
                if (Utilitarios.GetViewState(this.ViewState, "MulTiplasEmpresa", false) == null)
                {
                    return false;
                }
                return (bool)Utilitarios.GetViewState(this.ViewState, "MulTiplasEmpresa", false);
            }
            set { Utilitarios.AddViewState(this.ViewState, "MulTiplasEmpresa", value); }
        }

        #endregion Propriedades

        #region Eventos

        protected void Page_Load(object sender, System.EventArgs e)
        {
            ((Consulta)this.Master).Titulo = "Consultar Perfis de Acesso";

            // txtDesc and btnPesquisar are handed to AddEnterActionTextBox on every request,
            // postbacks included, not only on the first one.
            Utilitarios.AddEnterActionTextBox(txtDesc, btnPesquisar);
            if (!this.IsPostBack)
            {
                // Access control gets the page and the menu table kept in session under
                // Sessoes.Menu, and is applied only on the first request.
                Seguranca.ControlaAcesso(this.Page, (System.Data.DataTable)SessionsRep.GetSession(this.Page, Sessoes.Menu));
                btnIncluir.Enabled = PermiteIncluir;
                // Both combos are filled before RecuperaFiltros runs, because a DropDownList
                // throws when SelectedValue is set to a value that is not among its items.
                CarregaModulos();
                PreencheCombos();

                // With no stored results, or on a return with Cancelar, the page starts from an
                // empty profile table. A return with Consultar restores the three filters and
                // reruns the search, so the list reflects the change just made.
                if (DadosPesquisa == null || Utilitarios.GetAcao() == AcoesPagina.Cancelar)
                {
                    DadosPesquisa = new DsPERFIL.PERFILDataTable();
                }
                else if (Utilitarios.GetAcao() == AcoesPagina.Consultar)
                {
                    RecuperaFiltros();
                    this.Consultar();
                }

                ScriptManager.GetCurrent(this.Page).SetFocus(txtDesc);
            }
            else
            {
                // Postbacks rebind from DadosPesquisa without querying again. The button handlers
                // run after this and read the focused row through GetDataRow, which needs the grid
                // to be bound.
                Bind();
            }
        }

        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);

            // When the URL carries an Id, PosicionaLinha gets the grid and that key. Without it,
            // every render, postbacks included, goes back to the first page with the first row
            // focused.
            string Key = Request.QueryString["Id"];
            if (String.IsNullOrEmpty(Key))
            {
                grdConsulta.PageIndex = 0;
                grdConsulta.FocusedRowIndex = 0;
            }
            else
            {
                Lib.GridViewDX.PosicionaLinha(grdConsulta, Key);
            }
        }

        protected void btnPesquisar_Click(object sender, System.EventArgs e)
        {
            Consultar();
        }

        protected void btnIncluir_Click(object sender, System.EventArgs e)
        {
            GuardaFiltros();
            Response.Redirect(Utilitarios.Redirecionar(PaginaCadastro, AcoesPagina.Novo, null));
        }

        protected void btnAlterar_Click(object sender, System.EventArgs e)
        {
            // FocusedRowIndex is -1 when no row is focused, so the user is warned instead of
            // redirected. The filters are stored before the redirect so the search can be restored
            // on return.
            if (grdConsulta.FocusedRowIndex != -1)
            {
                GuardaFiltros();
                Response.Redirect(Utilitarios.Redirecionar(PaginaCadastro, AcoesPagina.Alterar, "Id", grdConsulta.GetDataRow(grdConsulta.FocusedRowIndex)[KeyField].ToString()));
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
                GuardaFiltros();
                Response.Redirect(Utilitarios.Redirecionar(PaginaCadastro, AcoesPagina.Visualizar, "Id", grdConsulta.GetDataRow(grdConsulta.FocusedRowIndex)[KeyField].ToString()));
            }
            else
            {
                Utilitarios.Alerta(txtDesc, "Selecione na lista o registro que deseja visualizar!");
            }
        }

        protected void btnExcluir_Click(object sender, System.EventArgs e)
        {
            if (grdConsulta.FocusedRowIndex != -1)
            {
                this.Excluir();
            }
            else
            {
                Utilitarios.Alerta(txtDesc, "Selecione na lista o registro que deseja excluir!");
            }
        }

        protected void btnItemAcesso_Click(object sender, System.EventArgs e)
        {
            if (grdConsulta.FocusedRowIndex != -1)
            {
                GuardaFiltros();
                // The item-access page gets the profile key, its DESCRICAO and its IDMODULO, all
                // three read from the same focused row.
                Response.Redirect(Utilitarios.Redirecionar(PaginaItemAcesso, AcoesPagina.Alterar, "Id", grdConsulta.GetDataRow(grdConsulta.FocusedRowIndex)[KeyField].ToString(), "Desc", grdConsulta.GetDataRow(grdConsulta.FocusedRowIndex)["DESCRICAO"].ToString(), "IdModulo", grdConsulta.GetDataRow(grdConsulta.FocusedRowIndex)["IDMODULO"].ToString()));
            }
            else
            {
                Utilitarios.Alerta(txtDesc, "Selecione na lista o registro que deseja relacionar os perfis!");
            }
        }
        #endregion Eventos

        #region Métodos
        private void Consultar()
        {
            try
            {
                // An empty module selection is passed as null, not as an empty string. The company
                // is always taken from ddlEmpresa, even while that list is disabled.
                string Modulo = null;

                if (ddlModulo.SelectedValue != "")
                    Modulo = ddlModulo.SelectedValue;
                PERFIL Perfil = new PERFIL();
                
                DadosPesquisa = Perfil.GetPerfil(ddlEmpresa.SelectedValue, null, txtDesc.Text, Modulo, null);
                Bind();
            }
            catch (Exception ex)
            {
                // If GetPerfil throws, DadosPesquisa is not assigned, so the previous results stay
                // in the grid and the error is only shown as an alert.
                Utilitarios.Alerta(txtDesc, Utilitarios.MensagemErro(ex));
            }
        }

        private void Bind()
        {
            try
            {
                grdConsulta.KeyFieldName = KeyField;
                grdConsulta.DataSource = DadosPesquisa;
                grdConsulta.DataBind();

                // Each action needs both its permission and at least one row. For example, with
                // PermiteAlterar true but an empty result, btnAlterar stays disabled.
                btnAlterar.Enabled = this.PermiteAlterar && (this.DadosPesquisa != null) && (this.DadosPesquisa.Rows.Count > 0);
                btnExcluir.Enabled = this.PermiteExcluir && (this.DadosPesquisa != null) && (this.DadosPesquisa.Rows.Count > 0);
                btnVisualizar.Enabled = this.PermiteVisualizar && (this.DadosPesquisa != null) && (this.DadosPesquisa.Rows.Count > 0);

                btnItemAcesso.Enabled = Seguranca.HabilitaBotaoAcaoEspecifica(this.BotoesAcaoEspecifica, "btnItemAcesso") && (this.DadosPesquisa != null) && (this.DadosPesquisa.Rows.Count > 0);
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(txtDesc, Utilitarios.MensagemErro(ex));
            }
        }

        private void Excluir()
        {
            try
            {
                // The focused grid row is cast to PERFILRow, which holds as long as the grid is
                // bound to the PERFILDataTable kept in DadosPesquisa.
                DsPERFIL.PERFILRow row = (DsPERFIL.PERFILRow)grdConsulta.GetDataRow(grdConsulta.FocusedRowIndex);
            
                using (OleDbConnection DataBase = new OleDbConnection(System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString))
                {
                    OleDbTransaction Transaction = null;
                    try
                    {
                        DataBase.Open();
                        AUDITORIA auditoria = new AUDITORIA();
                        // Audit parameters are set on the already open connection before the
                        // transaction begins.
                        auditoria.SetarParametrosAuditoria(IdEmpresaLogada.ToString(), IdUsuarioLogado.ToString(), SiglaModulo, this.Page.Request.UserHostName, this.Page.Request.Url.ToString(), "s", DataBase, (int)DominioCA.DomFuncionalidadeModuloCA.Cadastrar_Perfil);
                        Transaction = DataBase.BeginTransaction();
                        
                        Utilitarios.Gravar(null, row, AcoesPagina.Excluir, DataBase, Transaction);
                         
                        Transaction.Commit();
                        // The row is removed from the in-memory table only after the commit.
                        // AcceptChanges makes the removal final, so Bind shows the list without
                        // the profile and without a new query.
                        row.Delete();
                        row.AcceptChanges();
                        Bind();
                    }
                    catch (Exception ex)
                    {
                        // Transaction is still null if Open or the audit setup failed, and then
                        // there is nothing to roll back. The error is rethrown with its message
                        // and shown by the outer catch.
                        if (Transaction != null)
                            Transaction.Rollback();
                        throw new Exception(Utilitarios.MensagemErro(ex));
                    }
                }
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(txtDesc, Utilitarios.MensagemErro(ex));
            }
        }

        private void CarregaModulos()
        {
            // Clearing first keeps the items from doubling if this method runs again.
            ddlModulo.Items.Clear();
            MODULO modulo = new MODULO();

            ddlModulo.Items.AddRange(modulo.GetListaModulo(null, null, null, null));
        }

        private void PreencheCombos()
        {
            int ativo = (int)Utilitarios.Ativo.Ativo;
            try
            {
                ddlEmpresa.Items.Clear();
                EMPRESA empresa = new EMPRESA();
                // Only active companies are loaded. If the logged company's id is not among them,
                // setting SelectedValue below throws and the catch shows the alert.
                ddlEmpresa.Items.AddRange(empresa.GetListaEmpresaTodas(null, null, ativo, null));
                MulTiplasEmpresa = Seguranca.ControlaOperacaoRestrita(this.Page, "ADM_MULT_EMP", null, (System.Data.DataTable)SessionsRep.GetSession(this.Page, Sessoes.Menu));
                ddlEmpresa.SelectedValue = IdEmpresaLogada.ToString();
                ddlEmpresa.Enabled = MulTiplasEmpresa;
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(ddlEmpresa, Utilitarios.MensagemErro(ex));
            }
        }

        private void GuardaFiltros()
        {
            // The index order is the contract with RecuperaFiltros: 0 is the description, 1 the
            // module and 2 the company.
            FiltrosPesquisa = new string[] {
                txtDesc.Text, 
                ddlModulo.SelectedValue,
                ddlEmpresa.SelectedValue
            };
        }

        private void RecuperaFiltros()
        {
            // Assumes FiltrosPesquisa holds the three values written by GuardaFiltros, and that
            // both combos are already filled.
            txtDesc.Text = FiltrosPesquisa[0];
            ddlModulo.SelectedValue = FiltrosPesquisa[1];
            ddlEmpresa.SelectedValue = FiltrosPesquisa[2];
        }

        #endregion Métodos
    }
    #endregion Classe ConsPerfil
}
