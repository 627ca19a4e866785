/*
 * Code-behind for the module registration form. On its first request it prepares the page for
 * inclusion, alteration or read-only viewing, according to the action in the request. For
 * alteration and viewing it looks the module up by the query-string Id in the DadosPesquisa table
 * inherited from CadastroBase. Saving validates the fields, opens an OLE DB connection and sets
 * audit context on it, then writes the row inside a transaction. It then redirects either to the
 * consultation page or to a fresh inclusion of this page. The history button opens the audit
 * consultation in a modal popup.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using static ControleAcesso.Classes.DominioCA;

namespace ControleAcesso.WebForms.Modulo
{
    public partial class CadModulo : Utils.Classes.CadastroBase
    {
        /// <summary>
        /// Consultation page that both closing paths return to; when a record key is known it goes
        /// along as the "Id" parameter.
        /// </summary>
        public const String PaginaConsulta = "/WebForms/Modulo/ConsModulo.aspx";
        /// <summary>
        /// Key of the module being shown or just saved; set from the query string when preparing
        /// and from the value Gravar returns, then used in the close-after-save redirect.
        /// </summary>
        private Decimal codigo;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Preparation runs only on the first request; on postbacks the controls keep their
            // state and only the button handlers act. An action other than the three cases leaves
            // the page unprepared.
            if (!IsPostBack)
            {
                switch (Utils.Classes.Utilitarios.GetAcao())
                {
                    case Utils.Classes.AcoesPagina.Incluir:
                        PreparaInclusao();
                        break;
                    case Utils.Classes.AcoesPagina.Alterar:
                        PreparaAlteracao();
                        break;
                    case Utils.Classes.AcoesPagina.Visualizar:
                        PreparaVisualizacao();
                        break;
                }
                System.Web.UI.ScriptManager.GetCurrent(this.Page).SetFocus(this.txtDesc);
            }
        }


        protected void btnSalvarNovo_Click(object sender, EventArgs e)
        {
            Salvar(false);
        }

        protected void btnSalvarFechar_Click(object sender, EventArgs e)
        {
            Salvar(true);
        }
        protected void btnHistorico_Click(object sender, EventArgs e)
        {
            ChamaPopupHistorico(DomFuncionalidadeModuloCA.Cadastrar_Modulo, "Módulos");
        }

        protected void btnFechar_Click(object sender, EventArgs e)
        {
            // A non-empty code field sends its value back as Id; otherwise the consultation page
            // opens without one.
            if (this.txtCodigo.Text != string.Empty)
                this.Response.Redirect(Utils.Classes.Utilitarios.Redirecionar(PaginaConsulta, Utils.Classes.AcoesPagina.Consultar, "Id", this.txtCodigo.Text));
            else
                this.Response.Redirect(Utils.Classes.Utilitarios.Redirecionar(PaginaConsulta, Utils.Classes.AcoesPagina.Consultar));
        }

        private void PreparaAlteracao()
        {
            try
            {
                ((ControleAcesso.Library.MasterPages.Cadastro)this.Master).Titulo = "Alterar Módulos";

                // A missing Id converts to 0 and a non-numeric one throws FormatException, which
                // the catch below turns into an alert.
                codigo = Convert.ToDecimal(Request.QueryString["Id"]);

                // Primary-key lookup on the typed table held by the base class; a key that is not
                // present gives a null row, which is passed on as is.
                Classes.Modulo.DsMODULO.MODULORow row = ((Classes.Modulo.DsMODULO.MODULODataTable)DadosPesquisa).FindByIDMODULO(codigo);

                Utils.Classes.Utilitarios.PreparaAlteracao(this.Page, row);
            }
            catch (Exception ex)
            {
                Utils.Classes.Utilitarios.Alerta(this.txtCodigo, Utils.Classes.Utilitarios.MensagemErro(ex));
            }
        }

        private void PreparaVisualizacao()
        {
            try
            {
                ((ControleAcesso.Library.MasterPages.Cadastro)this.Master).Titulo = "Visualizar Módulos";

                codigo = Convert.ToDecimal(Request.QueryString["Id"]);

                Classes.Modulo.DsMODULO.MODULORow row = ((Classes.Modulo.DsMODULO.MODULODataTable)DadosPesquisa).FindByIDMODULO(codigo);

                Utils.Classes.Utilitarios.PreparaVisualizacao(this.Page, row);

                // View mode also turns off both save buttons, so the shown record cannot be
                // written from this page.
                btnSalvarFechar.Enabled = false;
                btnSalvarNovo.Enabled = false;
            }
            catch (Exception ex)
            {
                Utils.Classes.Utilitarios.Alerta(this.txtCodigo, Utils.Classes.Utilitarios.MensagemErro(ex));
            }
        }

        private void PreparaInclusao()
        {
            try
            {
                ((ControleAcesso.Library.MasterPages.Cadastro)this.Master).Titulo = "Incluir Módulos";

                Utils.Classes.Utilitarios.PreparaInclusao(this.Page);

                // No record exists yet during inclusion, so there is no history to open.
                btnHistorico.Enabled = false;
            }
            catch (Exception ex)
            {
                Utils.Classes.Utilitarios.Alerta(this.txtCodigo, Utils.Classes.Utilitarios.MensagemErro(ex));
            }
        }

        private void Salvar(bool fechar)
        {
            // A detached row from a new, empty table is the typed target that validation and
            // Gravar work against.
            Classes.Modulo.DsMODULO.MODULODataTable dt = new Classes.Modulo.DsMODULO.MODULODataTable();

            Classes.Modulo.DsMODULO.MODULORow row = dt.NewMODULORow();

            // An empty string means every check passed; any other text is the message shown to the
            // user, and nothing is written.
            String ret = Utils.Classes.Utilitarios.ValidaPreenchimento(Page, row);

            if (ret == String.Empty)
            {
                // The description passes through TextoJusto before Gravar reads the page, so the
                // adjusted text is what gets saved.
                this.txtDesc.Text = Utils.Classes.Utilitarios.TextoJusto(this.txtDesc.Text);

                using (OleDbConnection conn = new OleDbConnection(System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString))
                {
                    OleDbTransaction trans = null;

                    try
                    {
                        conn.Open();

                        Classes.Auditoria.AUDITORIA auditoria = new Classes.Auditoria.AUDITORIA();
                        // Audit context goes onto the open connection before the transaction
                        // begins, so the write below runs with it, tagged with the
                        // module-registration functionality.
                        auditoria.SetarParametrosAuditoria(
                                                                          IdEmpresaLogada.ToString(),
                                                                          IdUsuarioLogado.ToString(), SiglaModulo,
                                                                          this.Page.Request.UserHostName, this.Page.Request.Url.ToString(),
                                                                          "s", conn, (int)DomFuncionalidadeModuloCA.Cadastrar_Modulo);

                        trans = conn.BeginTransaction();

                        // Gravar receives the current page action and returns a key, kept in
                        // codigo for the redirect after commit.
                        codigo = Convert.ToDecimal(Utils.Classes.Utilitarios.Gravar(this.Page, row, Utils.Classes.Utilitarios.GetAcao(), conn, trans));

                        trans.Commit();
                    }
                    catch (Exception ex)
                    {
                        // trans is still null when Open or the audit call fails, so rollback is
                        // attempted only once a transaction exists; the return keeps the user on
                        // the page with the alert.
                        if (trans != null)
                            trans.Rollback();
                        Utils.Classes.Utilitarios.Alerta(this.txtCodigo, Utils.Classes.Utilitarios.MensagemErro(ex));
                        return;
                    }
                }
            }
            else
            {
                Utils.Classes.Utilitarios.Alerta(this.txtCodigo, ret);
                return;
            }

            // The redirects sit outside the try, so the ThreadAbortException that
            // Response.Redirect raises to end the response is not caught as a save error.
            // Save-and-close clears the master's Salvo flag and opens the consultation at the
            // saved key; save-and-new sets Salvo to true and reloads this page in inclusion mode.
            if (fechar)
            {
                ((ControleAcesso.Library.MasterPages.Cadastro)this.Master).Salvo = null;
                Response.Redirect(Utils.Classes.Utilitarios.Redirecionar(PaginaConsulta, Utils.Classes.AcoesPagina.Consultar, "Id", codigo));
            }
            else
            {
                ((ControleAcesso.Library.MasterPages.Cadastro)this.Master).Salvo = true;
                Response.Redirect(Utils.Classes.Utilitarios.Redirecionar(this.Page.Request.Path, Utils.Classes.AcoesPagina.Incluir));
            }
        }

        private void ChamaPopupHistorico(DomFuncionalidadeModuloCA funcionalidade, String tituloPopup)
        {
            try
            {
                // Query parameters for the audit consultation: module sigla, functionality code,
                // the record Id from this page's query string and the popup title;
                // GeraPostBackVolta "n" is passed as it stands.
                Hashtable hashTable = new Hashtable();
                hashTable.Add("Sigla", SiglaModulo);
                hashTable.Add("Func", funcionalidade.GetHashCode().ToString());
                hashTable.Add("Id1", Request.QueryString["Id"]);
                hashTable.Add("Titulo", tituloPopup);
                hashTable.Add("GeraPostBackVolta", "n");

                Lib.PopUpModalDX.CriarPopupModal(this.popUp, 470, 770, true, true, DevExpress.Web.PopupVerticalAlign.WindowCenter, "Histórico",
                    Utils.Classes.Utilitarios.Redirecionar("/ControleAcesso/WebForms/Auditoria/ConsAuditoria.aspx", Utils.Classes.AcoesPagina.Consultar, hashTable));
            }
            catch (Exception ex)
            {
                Utils.Classes.Utilitarios.Alerta(this.txtCodigo, Utils.Classes.Utilitarios.MensagemErro(ex));
            }
        }
    }
}
