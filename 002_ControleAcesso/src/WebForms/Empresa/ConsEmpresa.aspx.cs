/*
 * Drives the company search page and its hand-off to the company form. A search by CNPJ and
 * company name fills DadosPesquisa, which Bind shows in the grid and uses to enable the row
 * buttons. Each postback rebinds the grid from that stored result. Before going to the form the
 * filters are saved in FiltrosPesquisa. When the form sends the user back with the Retornar
 * action, the filters are restored, the search runs again and OnPreRender focuses the returned Id.
 * Deletion writes through Gravar in an audited OleDb transaction and then removes the row from the
 * stored table.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.OleDb;
using System.Web.UI;
using Utils.Classes;
using Utils.Controls;
using DevExpress.Web;
using ControleAcesso.Classes.Empresa;
using Lib;
using ControleAcesso.Classes;
using ControleAcesso.Classes.Auditoria;

namespace ControleAcesso.WebForms.Empresa
{
    public class ConsEmpresa : ConsultaBase
    {
        public const string PaginaCadastro = "/WebForms/Empresa/CadEmpresa.aspx";
        /// <summary>
        /// Grid key column; it is also read from the focused row to build the Id passed to the
        /// form.
        /// </summary>
        public const string KeyField = "IDEMPRESA";

        protected System.Web.UI.WebControls.Label Label2;
        protected TextBoxUtils txtCNPJ;
        protected ASPxButton btnPesquisar;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.TextBox txtDesc;
        protected ASPxGridView grdConsulta;
        protected ASPxButton btnIncluir;
        protected ASPxButton btnAlterar;
        protected ASPxButton btnVisualizar;
        protected ASPxButton btnExcluir;

        #region EVENTOS
        protected void Page_Load(object sender, EventArgs e)
        {
            ((ControleAcesso.Library.MasterPages.Consulta)this.Master).Titulo = "Consultar Empresas";

            Utilitarios.AddEnterActionTextBox(txtDesc, btnPesquisar);

            // Postbacks rebind the grid from the stored result so it has its data source while the
            // click handlers run.
            if (IsPostBack) { Bind(); }
            else
            {
               
                // Access control runs only on first load, using the menu table kept in the
                // session.
                Seguranca.ControlaAcesso(this.Page, (DataTable)SessionsRep.GetSession(this.Page, Sessoes.Menu));

                btnIncluir.Enabled = PermiteIncluir;

                // A missing result or the Cancelar action starts from an empty company table.
                // Retornar restores the saved filters and queries again. Any other action leaves
                // the stored result as it is.
                if (DadosPesquisa == null || Utilitarios.GetAcao() == AcoesPagina.Cancelar)
                { DadosPesquisa = new DsEMPRESA.EMPRESADataTable(); }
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

            string codigo = Request.QueryString["Id"];
            // Without an Id the grid goes to its first page and row; with one, as the form sends
            // back, it is positioned on that record.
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
            // A FocusedRowIndex of -1 means no row is focused, so there is no record to open.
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
                // Empty text boxes are passed as null rather than as empty strings; the last two
                // arguments are always null here.
                string cnpj = this.txtCNPJ.Text != string.Empty ? this.txtCNPJ.Text : null;
                string razaoSocial = this.txtDesc.Text != string.Empty ? this.txtDesc.Text : null;

                EMPRESA EMPRESA = new EMPRESA();
                DadosPesquisa = EMPRESA.GetEmpresa(razaoSocial, cnpj, null, null);

                Bind();
            }
            catch (Exception ex)
            { Utilitarios.Alerta(txtDesc, Utilitarios.MensagemErro(ex)); }
        }

        private void Bind()
        {
            try
            {
                grdConsulta.KeyFieldName = KeyField;
                grdConsulta.DataSource = DadosPesquisa;
                grdConsulta.DataBind();

                // Each button needs its permission and at least one row. With zero rows all three
                // are disabled whatever the permissions.
                btnAlterar.Enabled = PermiteAlterar && DadosPesquisa != null && DadosPesquisa.Rows.Count > 0;
                btnExcluir.Enabled = PermiteExcluir && DadosPesquisa != null && DadosPesquisa.Rows.Count > 0;
                btnVisualizar.Enabled = PermiteVisualizar && DadosPesquisa != null && DadosPesquisa.Rows.Count > 0;
            }
            catch (Exception ex)
            { Utilitarios.Alerta(txtDesc, Utilitarios.MensagemErro(ex)); }
        }

        private void Excluir()
        {
            try
            {
                // The cast to the typed company row lets the same row object go to Gravar and then
                // be removed from the stored table.
                DsEMPRESA.EMPRESARow row = (DsEMPRESA.EMPRESARow)grdConsulta.GetDataRow(grdConsulta.FocusedRowIndex);

                using (OleDbConnection connection = new OleDbConnection(System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString))
                {
                    OleDbTransaction tran = null;
                    try
                    {
                        connection.Open();
                        AUDITORIA audit = new AUDITORIA();
                        audit.SetarParametrosAuditoria(IdEmpresaLogada.ToString(), IdUsuarioLogado.ToString(), SiglaModulo, this.Page.Request.UserHostName, this.Page.Request.Url.ToString(), "s", connection, (int)DominioCA.DomFuncionalidadeModuloCA.Cadastrar_Empresa);

                        tran = connection.BeginTransaction();
                        // Unlike the form, Gravar gets a null page here, and the action is fixed
                        // to Excluir.
                        Utilitarios.Gravar(null, row, AcoesPagina.Excluir, connection, tran);
                        tran.Commit();

                        // The in-memory row is removed only after the commit. AcceptChanges drops
                        // it from the table instead of leaving it marked Deleted, so the rebind no
                        // longer shows it.
                        row.Delete();
                        row.AcceptChanges();
                        Bind();
                    }
                    catch (Exception ex)
                    { if (tran != null) tran.Rollback(); throw new Exception(Utilitarios.MensagemErro(ex)); }
                }
            }
            catch (Exception ex)
            { Utilitarios.Alerta(txtDesc, Utilitarios.MensagemErro(ex)); }
        }

        private void GuardaFiltros()
        {
            // Order matters: index 0 is the CNPJ and index 1 the name, and RecuperaFiltros reads
            // them back by the same indices.
            FiltrosPesquisa = new string[] { this.txtCNPJ.Text, this.txtDesc.Text };
        }

        private void RecuperaFiltros()
        {
            this.txtCNPJ.Text = FiltrosPesquisa[0];
            this.txtDesc.Text = FiltrosPesquisa[1];
        }
        #endregion
    }
}
