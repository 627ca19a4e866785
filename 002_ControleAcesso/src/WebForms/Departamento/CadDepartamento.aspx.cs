/*
 * Edit form for a single department, opened from the department search page in include, alter or
 * view mode. The mode comes from Utilitarios.GetAcao on the first request. Alter and view look the
 * record up in the inherited DadosPesquisa table by the Id query parameter. Saving validates the
 * form, records audit parameters on the connection and writes the row inside a transaction. It
 * then redirects either back to the search page with the saved Id or to a fresh include form. The
 * history button opens ConsAuditoria in a modal popup for the current Id.
 */
namespace ControleAcesso.WebForms.Departamento
{
    using System;
    using System.Collections;
    using System.Configuration;
    using System.Web.UI;

    using DevExpress.Web;

    using Utils.Classes;

    using ControleAcesso.Classes;
    using ControleAcesso.Classes.Departamento;
    using ControleAcesso.Classes.Empresa;
    using ControleAcesso.Classes.Auditoria;
    using static ControleAcesso.Classes.DominioCA;

    public partial class CadDepartamento : Utils.Classes.CadastroBase
    {
        //Cadastros
        public const string PaginaConsulta = "/WebForms/Departamento/ConsDepartamento.aspx";

        /// <summary>
        /// Id of the record being edited, read from the query string or returned by Gravar after a
        /// save.
        /// </summary>
        private decimal codigo;

        #region Eventos

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Actions other than the three below prepare nothing, but the focus is still set.
                switch (Utilitarios.GetAcao())
                {
                    case AcoesPagina.Incluir:
                        this.PreparaInclusao();
                        break;
                    case AcoesPagina.Alterar:
                        this.PreparaAlteracao();
                        break;
                    case AcoesPagina.Visualizar:
                        this.PreparaVisualizacao();
                        break;
                }
                ScriptManager.GetCurrent(this.Page).SetFocus(txtDesc);
            }
        }

        protected void btnSalvarNovo_Click(object sender, EventArgs e)
        {
            this.Salvar(false);
        }

        protected void btnSalvarFechar_Click(object sender, EventArgs e)
        {
            this.Salvar(true);
        }

        protected void btnHistorico_Click(object sender, EventArgs e)
        {
            this.ChamaPopupHistorico(DomFuncionalidadeModuloCA.Cadastrar_Departamento, "Departamentos");
        }

        protected void btnFechar_Click(object sender, EventArgs e)
        {
            if (this.txtCodigo.Text != String.Empty)
            {
                // When a code is on screen, the search page receives it as Id and positions its
                // grid on that row.
                Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Voltar, "Id", this.txtCodigo.Text));
            }
            else
            {
                Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Voltar, null));
            }
        }
        #endregion

        #region Métodos

        private void PreparaAlteracao()
        {
            try
            {
                ((Library.MasterPages.Cadastro)this.Master).Titulo = "Alterar Departamentos";
                this.CarregaListaEmpresa(null);
                // Convert.ToDecimal turns a missing Id into zero. FindByIDDEPARTAMENTO searches
                // only the rows already loaded in DadosPesquisa.
                codigo = Convert.ToDecimal(Request.QueryString["Id"]);
                DsDEPARTAMENTO.DEPARTAMENTORow row = ((DsDEPARTAMENTO.DEPARTAMENTODataTable)this.DadosPesquisa).FindByIDDEPARTAMENTO(codigo);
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
                ((Library.MasterPages.Cadastro)this.Master).Titulo = "Visualizar Departamentos";
                this.CarregaListaEmpresa(null);
                codigo = Convert.ToDecimal(Request.QueryString["Id"]);
                DsDEPARTAMENTO.DEPARTAMENTORow row = ((DsDEPARTAMENTO.DEPARTAMENTODataTable)this.DadosPesquisa).FindByIDDEPARTAMENTO(codigo);
                Utils.Classes.Utilitarios.PreparaVisualizacao(this.Page, row);
                // View mode disables both save buttons, so the form cannot be written.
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
            // Include mode passes the Ativo code as the company situation filter, while alter and
            // view pass null.
            int situacao = (int)Utilitarios.Ativo.Ativo;
            ((Library.MasterPages.Cadastro)this.Master).Titulo = "Incluir Departamentos";
            this.CarregaListaEmpresa(situacao);
            Utils.Classes.Utilitarios.PreparaInclusao(this.Page);
            // A new record has no Id in the query string, and the history popup needs one, so the
            // button is disabled.
            btnHistorico.Enabled = false;
        }

        private void Salvar(bool fechar)
        {
            //Preenchendo dados da tabela
            DsDEPARTAMENTO.DEPARTAMENTODataTable tabela = new DsDEPARTAMENTO.DEPARTAMENTODataTable();
            DsDEPARTAMENTO.DEPARTAMENTORow row = tabela.NewDEPARTAMENTORow();
            // ValidaPreenchimento returns an empty string when the form is valid; otherwise it
            // returns the message to show.
            string ValidacaoPreenchimento = Utils.Classes.Utilitarios.ValidaPreenchimento(this.Page, row);
            if (ValidacaoPreenchimento == String.Empty)
            {
                txtDesc.Text = Utils.Classes.Utilitarios.TextoJusto(txtDesc.Text);
                using (OleDbConnection cnn = new OleDbConnection(System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString))
                {
                    OleDbTransaction trans = null;
                    try
                    {
                        cnn.Open();
                        AUDITORIA AuxAuditoria = new AUDITORIA();
                        // Audit parameters, tagged with the Cadastrar_Departamento function code,
                        // are set on the connection before the transaction starts.
                        AuxAuditoria.SetarParametrosAuditoria(IdEmpresaLogada.ToString(), IdUsuarioLogado.ToString(), SiglaModulo, base.Page.Request.UserHostName, base.Page.Request.Url.ToString(), "s", cnn, (int)DomFuncionalidadeModuloCA.Cadastrar_Departamento);
                        trans = cnn.BeginTransaction();
                        // Gravar receives the current action, so this one call covers insert and
                        // update. Its result becomes codigo, which the redirect below uses.
                        codigo = Convert.ToDecimal(Utils.Classes.Utilitarios.Gravar(this.Page, row, Utils.Classes.Utilitarios.GetAcao(), cnn, trans));
                        trans.Commit();
                    }
                    catch (Exception ex)
                    {
                        // The rollback runs only if BeginTransaction was reached. The return keeps
                        // the user on the form with the entered data.
                        if (trans != null)
                            trans.Rollback();
                        Utils.Classes.Utilitarios.Alerta(this.txtCodigo, Utils.Classes.Utilitarios.MensagemErro(ex));
                        return;
                    }
                }
            }
            else
            {
                Utils.Classes.Utilitarios.Alerta(txtCodigo, ValidacaoPreenchimento);
                return;
            }
            // The redirects sit outside the try block. Response.Redirect ends the request by
            // throwing ThreadAbortException, which catch (Exception) would otherwise treat as a
            // save error.
            if (fechar)
            {
                ((Library.MasterPages.Cadastro)this.Master).Salvo = null;
                Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Voltar, "Id", codigo));
            }
            else
            {
                ((Library.MasterPages.Cadastro)this.Master).Salvo = true;
                // For save-and-new, Salvo is set to true on the master and the page reloads itself
                // in include mode.
                Response.Redirect(Utilitarios.Redirecionar(this.Page.Request.Path, AcoesPagina.Incluir, null));
            }
        }

        /// <summary>
        /// Chama o Histórico
        /// </summary>
        private void ChamaPopupHistorico(DomFuncionalidadeModuloCA funcionalidade, string tituloPopup)
        {
            try
            {
                Hashtable hash = new Hashtable();
                // These parameters feed ConsAuditoria: Sigla and Func choose the query, and Id1 is
                // the first key. GeraPostBackVolta "n" makes its close button just hide this
                // popUp.
                hash.Add("Sigla", SiglaModulo);
                // GetHashCode gives the enum's numeric code, which ConsAuditoria matches against
                // the module's function list.
                hash.Add("Func", funcionalidade.GetHashCode().ToString());
                hash.Add("Id1", Request.QueryString["Id"]);
                hash.Add("Titulo", tituloPopup);
                hash.Add("GeraPostBackVolta", "n");
                Lib.PopUpModalDX.CriarPopupModal(popUp, 460, 770, true, true, DevExpress.Web.PopupVerticalAlign.WindowCenter, "Histórico",
                    Utilitarios.Redirecionar("/ControleAcesso/WebForms/Auditoria/ConsAuditoria.aspx", AcoesPagina.Voltar, hash));
            }
            catch (Exception ex)
            {
                Utils.Classes.Utilitarios.Alerta(this.txtCodigo, Utils.Classes.Utilitarios.MensagemErro(ex));
            }
        }

        private void CarregaListaEmpresa(decimal? situacao)
        {
            // Clearing first keeps repeated calls from adding duplicate items.
            ddlEmpresa.Items.Clear();
            EMPRESA aux = new EMPRESA();
            ddlEmpresa.Items.AddRange(aux.GetListaEmpresaTodas(null, null, situacao, null));
        }
        #endregion
    }
}
