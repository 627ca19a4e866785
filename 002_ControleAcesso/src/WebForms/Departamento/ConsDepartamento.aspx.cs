/*
 * Search page for departments. The code, description and situation filters query DEPARTAMENTO into
 * the inherited DadosPesquisa table, which the grid rebinds on every postback. Include, alter and
 * view save the filters and redirect to CadDepartamento. When that page returns with the Voltar
 * action, the filters are restored and the search runs again. An Id in the query string focuses
 * that row before rendering. Deletion writes through an audited connection inside a transaction,
 * then removes the row from the cached table.
 */
using ControleAcesso.Classes;
using ControleAcesso.Classes.Departamento;
using Lib;
using System;
using System.Configuration;
using System.Data;
using System.Data.OleDb;
using System.Web.UI;
using Utils.Classes;

namespace ControleAcesso.WebForms.Departamento
{
    public partial class ConsDepartamento : ConsultaBase
    {
        //Cadastro
        public const string PaginaCadastro = "/WebForms/Departamento/CadDepartamento.aspx";
        /// <summary>
        /// Key column, used for the grid's KeyFieldName and to read the selected record's id.
        /// </summary>
        public const string KeyField = "IDDEPARTAMENTO";

        #region Eventos 

        protected void Page_Load(object sender, EventArgs e)
        {
            ((Library.MasterPages.Consulta)this.Master).Titulo = "Consultar Departamentos";
            // Pressing Enter in the description box triggers the search button.
            Utils.Classes.Utilitarios.AddEnterActionTextBox(txtDesc, this.btnPesquisar);
            // Postbacks only rebind the cached results; the query runs again only through
            // Consultar.
            if (IsPostBack) { this.Bind(); }
            else
            {
                // Applies access control using the menu table held in session. PermiteIncluir and
                // the other Permite flags used below come from the base class.
                Utils.Classes.Seguranca.ControlaAcesso(this.Page, (DataTable)SessionsRep.GetSession(this.Page, Sessoes.Menu));
                btnIncluir.Enabled = PermiteIncluir;

                // With no cached data, or an explicit search action, the grid starts with an empty
                // table. Voltar from the edit page restores the saved filters and queries again.
                if (DadosPesquisa == null || Utils.Classes.Utilitarios.GetAcao() == AcoesPagina.Pesquisar)
                {
                    DadosPesquisa = new DsDEPARTAMENTO.DEPARTAMENTODataTable();
                }
                else if (Utils.Classes.Utilitarios.GetAcao() == AcoesPagina.Voltar)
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

            // An Id in the query string, sent back by CadDepartamento, selects that row. Otherwise
            // the grid shows its first page with the first row focused.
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
            Response.Redirect(Utils.Classes.Utilitarios.Redirecionar(ConsDepartamento.PaginaCadastro, AcoesPagina.Incluir, null));
        }

        protected void btnAlterar_Click(object sender, EventArgs e)
        {
            // FocusedRowIndex is -1 when no row is focused.
            if (grdConsulta.FocusedRowIndex != -1)
            {
                // Filters are saved before leaving so that the Voltar return can restore them.
                this.GuardaFiltros();
                Response.Redirect(Utils.Classes.Utilitarios.Redirecionar(ConsDepartamento.PaginaCadastro, AcoesPagina.Alterar, "Id", this.grdConsulta.GetDataRow(this.grdConsulta.FocusedRowIndex)[KeyField].ToString()));
            }
            else
            {
                Utils.Classes.Utilitarios.Alerta(txtDesc, "Selecione na lista o registro que deseja alterar!");
            }
        }

        protected void btnVisualizar_Click(object sender, EventArgs e)
        {
            if (grdConsulta.FocusedRowIndex != -1)
            {
                this.GuardaFiltros();
                Response.Redirect(Utils.Classes.Utilitarios.Redirecionar(ConsDepartamento.PaginaCadastro, AcoesPagina.Visualizar, "Id", this.grdConsulta.GetDataRow(this.grdConsulta.FocusedRowIndex)[KeyField].ToString()));
            }
            else
            {
                Utils.Classes.Utilitarios.Alerta(txtDesc, "Selecione na lista o registro que deseja visualizar!");
            }
        }

        protected void btnExcluir_Click(object sender, EventArgs e)
        {
            if (grdConsulta.FocusedRowIndex != -1)
            {
                this.Excluir();
            }
            else
            {
                Utils.Classes.Utilitarios.Alerta(txtDesc, "Selecione na lista o registro que deseja excluir!");
            }
        }
        #endregion

        #region Métodos
        private void Consultar()
        {
            try
            {
                // Empty fields become null filters. A non-numeric code makes Convert.ToDecimal
                // throw, which ends in the alert below.
                decimal? idDepartamento = txtCodigo.Text != String.Empty ? Convert.ToDecimal(this.txtCodigo.Text) : (decimal?)null;
                string desc = txtDesc.Text != String.Empty ? txtDesc.Text : null;
                // Situation value "2" maps to null. For example, "1" filters by situation 1, while
                // "2" passes no situation.
                decimal? situacao = (this.rbSit.SelectedValue != "2") ? Convert.ToDecimal(this.rbSit.SelectedValue) : (decimal?)null;
                DEPARTAMENTO aux = new DEPARTAMENTO();
                this.DadosPesquisa = aux.GetDepartamento(idDepartamento, null, desc, situacao);
                this.Bind();
            }
            catch (Exception ex)
            {
                Utils.Classes.Utilitarios.Alerta(txtDesc, Utils.Classes.Utilitarios.MensagemErro(ex));
            }
        }

        private void Bind()
        {
            try
            {
                this.grdConsulta.KeyFieldName = KeyField;
                this.grdConsulta.DataSource = this.DadosPesquisa;
                this.grdConsulta.DataBind();

                // Alter, delete and view each need the permission and at least one row in the
                // results.
                this.btnAlterar.Enabled = this.PermiteAlterar && this.DadosPesquisa != null && this.DadosPesquisa.Rows.Count > 0;
                this.btnExcluir.Enabled = this.PermiteExcluir && this.DadosPesquisa != null && this.DadosPesquisa.Rows.Count > 0;
                this.btnVisualizar.Enabled = this.PermiteVisualizar && this.DadosPesquisa != null && this.DadosPesquisa.Rows.Count > 0;
            }
            catch (Exception ex)
            {
                Utils.Classes.Utilitarios.Alerta(txtDesc, Utils.Classes.Utilitarios.MensagemErro(ex));
            }
        }

        private void Excluir()
        {
            try
            {
                // GetDataRow returns the DataRow of DadosPesquisa behind the focused grid row, so
                // deleting it below also updates the cache.
                DsDEPARTAMENTO.DEPARTAMENTORow row = (DsDEPARTAMENTO.DEPARTAMENTORow)this.grdConsulta.GetDataRow(this.grdConsulta.FocusedRowIndex);

                using (OleDbConnection cnn = new OleDbConnection(System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString))
                {
                    OleDbTransaction trans = null;
                    try
                    {
                        cnn.Open();
                        ControleAcesso.Classes.Auditoria.AUDITORIA AuxAuditoria = new ControleAcesso.Classes.Auditoria.AUDITORIA();
                        AuxAuditoria.SetarParametrosAuditoria(IdEmpresaLogada.ToString(), IdUsuarioLogado.ToString(), SiglaModulo, base.Page.Request.UserHostName, base.Page.Request.Url.ToString(), "s", cnn, (int)DominioCA.DomFuncionalidadeModuloCA.Cadastrar_Departamento);
                        trans = cnn.BeginTransaction();
                        // Gravar with the Excluir action deletes the record, on the same
                        // connection that received the audit parameters.
                        Utils.Classes.Utilitarios.Gravar(null, row, AcoesPagina.Excluir, cnn, trans);
                        trans.Commit();
                        // The row is removed only after commit: Delete marks it, AcceptChanges
                        // drops it from the table, and Bind then refreshes the grid and the
                        // buttons.
                        row.Delete();
                        row.AcceptChanges();
                        this.Bind();
                    }
                    catch (Exception ex)
                    {
                        // The inner catch rolls back and rethrows with a formatted message, and
                        // the outer catch shows that message as an alert.
                        if (trans != null)
                            trans.Rollback();
                        throw new Exception(Utils.Classes.Utilitarios.MensagemErro(ex));
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.Classes.Utilitarios.Alerta(txtDesc, Utils.Classes.Utilitarios.MensagemErro(ex));
            }
        }

        private void GuardaFiltros()
        {
            // Index order is code, description, situation; RecuperaFiltros reads the same
            // positions.
            FiltrosPesquisa = new String[]
            {
                this.txtCodigo.Text,
                this.txtDesc.Text,
                this.rbSit.SelectedValue
            };
        }

        private void RecuperaFiltros()
        {
            this.txtCodigo.Text = FiltrosPesquisa[0];
            this.txtDesc.Text = FiltrosPesquisa[1];
            this.rbSit.SelectedValue = FiltrosPesquisa[2];
        }
        #endregion
    }
}
