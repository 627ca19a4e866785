/*
 * Drives the company form for adding, changing and viewing a company. On first load it reads the
 * page action and prepares the form for one of these three modes. For change and view it takes the
 * record from the search result held in DadosPesquisa, using the Id in the query string. Saving
 * validates the fields into a new row, sets audit parameters on the connection and writes the row
 * inside an OleDb transaction. It then redirects either back to the search page with the saved Id
 * or to this page in inclusion mode. The history button opens a popup of audit entries for the
 * record's Id.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data.OleDb;
using System.Web.UI;
using Utils.Classes;
using Utils.Controls;
using DevExpress.Web;
using ControleAcesso.Classes.Empresa;
using Lib;
using ControleAcesso.Classes.Auditoria;
using ControleAcesso.Classes;

namespace ControleAcesso.WebForms.Empresa
{
    public class CadEmpresa : CadastroBase
    {
        /// <summary>
        /// Search page this form returns to; the Id sent back with it lets that page put the grid
        /// focus on the saved or viewed record.
        /// </summary>
        public const string PaginaConsulta = "/WebForms/Empresa/ConsEmpresa.aspx";

        /// <summary>
        /// Key of the current record. It is an instance field, so it lasts one request only; Salvar
        /// fills it from the value Gravar returns just before the redirect uses it.
        /// </summary>
        private decimal codigo;
        /// <summary>
        /// Kept in ViewState under the key "cnpj" so it survives postbacks, unlike codigo.
        /// </summary>
        private string cnpj
        {
            get { return (string)Utilitarios.GetViewState(this.ViewState, "cnpj"); }
            set { Utilitarios.AddViewState(this.ViewState, "cnpj", value); }
        }

        protected System.Web.UI.WebControls.Label LabelCodigo;
        protected TextBoxUtils txtCodigo;
        protected System.Web.UI.WebControls.Label Label2;
        protected TextBoxUtils txtDesc;
        protected System.Web.UI.WebControls.Label Label7;
        protected TextBoxUtils txtApelido;
        protected System.Web.UI.WebControls.Label Label8;
        protected TextBoxUtils txtCNPJ;
        protected System.Web.UI.WebControls.Label Label1;
        protected RadioButtonListUtils rbSituacao;

        protected ASPxPopupControl popUp;
        protected ASPxButton btnSalvarNovo;
        protected ASPxButton btnSalvarFechar;
        protected ASPxButton btnHistorico;
        protected ASPxButton btnFechar;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                switch (Utilitarios.GetAcao())
                {
                    case AcoesPagina.Incluir: PreparaInclusao(); break;
                    case AcoesPagina.Alterar: PreparaAlteracao(); break;
                    case AcoesPagina.Visualizar: PreparaVisualizacao(); break;
                }
                ScriptManager.GetCurrent(this.Page).SetFocus(txtDesc);
            }
        }

        protected void btnSalvarNovo_Click(object sender, EventArgs e)
        { Salvar(false); }

        protected void btnSalvarFechar_Click(object sender, EventArgs e)
        { Salvar(true); }

        protected void btnHistorico_Click(object sender, EventArgs e)
        {
            ChamaPopupHistorico(DominioCA.DomFuncionalidadeModuloCA.Cadastrar_Empresa, "Empresa");
        }

        protected void btnFechar_Click(object sender, EventArgs e)
        {
            // An empty code means no record was loaded, as in inclusion mode, so the search page
            // gets no Id to position on.
            if (txtCodigo.Text != string.Empty)
            { Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Retornar, "Id", txtCodigo.Text)); }
            else
            { Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Retornar, null)); }
        }

        private void PreparaAlteracao()
        {
            try
            {
                ((ControleAcesso.Library.MasterPages.Cadastro)this.Master).Titulo = "Alterar Empresas";
                // Convert.ToDecimal turns a missing Id into 0 and throws on non-numeric text; that
                // exception is caught below and shown as an alert on txtCodigo.
                codigo = Convert.ToDecimal(Request.QueryString["Id"]);
                // The record is looked up in the in-memory table held by DadosPesquisa, not read
                // from the database, so it must already be in that table; the cast throws if
                // another table type is held there.
                DsEMPRESA.EMPRESARow row = ((DsEMPRESA.EMPRESADataTable)DadosPesquisa).FindByIDEMPRESA(codigo);
                Utilitarios.PreparaAlteracao(this.Page, row);
            }
            catch (Exception ex)
            { Utilitarios.Alerta(txtCodigo, Utilitarios.MensagemErro(ex)); }
        }

        private void PreparaVisualizacao()
        {
            try
            {
                ((ControleAcesso.Library.MasterPages.Cadastro)this.Master).Titulo = "Visualizar Empresas";
                codigo = Convert.ToDecimal(Request.QueryString["Id"]);
                DsEMPRESA.EMPRESARow row = ((DsEMPRESA.EMPRESADataTable)DadosPesquisa).FindByIDEMPRESA(codigo);
                Utilitarios.PreparaVisualizacao(this.Page, row);

                // Read-only view: both save buttons are turned off, leaving only history and close
                // usable.
                btnSalvarFechar.Enabled = false;
                btnSalvarNovo.Enabled = false;
            }
            catch (Exception ex)
            { Utilitarios.Alerta(txtCodigo, Utilitarios.MensagemErro(ex)); }
        }

        private void PreparaInclusao()
        {
            ((ControleAcesso.Library.MasterPages.Cadastro)this.Master).Titulo = "Incluir Empresas";
            Utilitarios.PreparaInclusao(this.Page);
            // A record being included has no Id yet, so there is no history to show.
            btnHistorico.Enabled = false;
        }

        private void Salvar(bool fechar)
        {
            // The row is built on a fresh table. ValidaPreenchimento receives it with the page and
            // returns an empty string when the fields pass, otherwise the message to show.
            DsEMPRESA.EMPRESADataTable tb = new DsEMPRESA.EMPRESADataTable();
            DsEMPRESA.EMPRESARow row = tb.NewEMPRESARow();

            string mensagem = Utilitarios.ValidaPreenchimento(this.Page, row);
            if (mensagem == string.Empty)
            {
                // The text is adjusted only after validation passes and before Gravar is given the
                // page, so the page holds the adjusted values when they are written.
                txtDesc.Text = Utilitarios.TextoJusto(txtDesc.Text);
                txtApelido.Text = Utilitarios.TextoJusto(txtApelido.Text);

                using (OleDbConnection connection = new OleDbConnection(System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString))
                {
                    OleDbTransaction tran = null;
                    try
                    {
                        connection.Open();
                        AUDITORIA audit = new AUDITORIA();
                        // Audit parameters are set on the open connection before the transaction
                        // begins, tagged with the company-registration functionality code.
                        audit.SetarParametrosAuditoria(IdEmpresaLogada.ToString(), IdUsuarioLogado.ToString(), SiglaModulo, this.Page.Request.UserHostName, this.Page.Request.Url.ToString(), "s", connection, (int)DominioCA.DomFuncionalidadeModuloCA.Cadastrar_Empresa);

                        tran = connection.BeginTransaction();
                        // The same call handles insert and update, chosen by the page's current
                        // action; its return value becomes the key used in the redirect below.
                        codigo = Convert.ToDecimal(Utilitarios.Gravar(this.Page, row, Utilitarios.GetAcao(), connection, tran));

                        tran.Commit();
                    }
                    catch (Exception ex)
                    { if (tran != null) tran.Rollback(); Utilitarios.Alerta(txtCodigo, Utilitarios.MensagemErro(ex)); return; }
                }
            }
            else
            { Utilitarios.Alerta(txtCodigo, mensagem); return; }


            // Only reached after a commit. Closing clears the master page's Salvo flag and returns
            // to the search page with the key; otherwise the flag is set to true and this page
            // reloads in inclusion mode for the next record.
            if (fechar)
            {
                ((ControleAcesso.Library.MasterPages.Cadastro)this.Master).Salvo = null;
                Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Retornar, "Id", codigo));
            }
            else
            {
                ((ControleAcesso.Library.MasterPages.Cadastro)this.Master).Salvo = true;
                Response.Redirect(Utilitarios.Redirecionar(this.Page.Request.Path, AcoesPagina.Incluir, null));
            }
        }

        private void ChamaPopupHistorico(DominioCA.DomFuncionalidadeModuloCA funcionalidade, string tituloPopup)
        {
            try
            {
                Hashtable parametros = new Hashtable();
                parametros.Add("Sigla", SiglaModulo);
                parametros.Add("Func", ((int)funcionalidade).ToString());
                // The key comes from the query string rather than codigo, because codigo is not
                // kept between requests.
                parametros.Add("Id1", Request.QueryString["Id"]);
                parametros.Add("Titulo", tituloPopup);
                parametros.Add("GeraPostBackVolta", "n");
                PopUpModalDX.CriarPopupModal(popUp, 470, 770, true, true, DevExpress.Web.PopupVerticalAlign.WindowCenter, "Histórico", Utilitarios.Redirecionar("/ControleAcesso/WebForms/Auditoria/ConsAuditoria.aspx", AcoesPagina.Retornar, parametros));
            }
            catch (Exception ex)
            { Utilitarios.Alerta(txtCodigo, Utilitarios.MensagemErro(ex)); }
        }
    }
}
