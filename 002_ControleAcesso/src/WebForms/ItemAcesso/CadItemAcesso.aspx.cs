/*
 * Adds, edits or shows one access item: on first load the action in the query string chooses the
 * mode, fills the lists and loads the row. Editing and viewing read the row from the search
 * results DadosPesquisa left by the list page, not from the database. The parent-item list depends
 * on the chosen module and is reloaded whenever the module changes. Saving writes the form inside
 * a transaction, with audit parameters set on the same connection. It then returns to the list
 * focused on the saved key, or reopens this page empty for another inclusion.
 */
namespace ControleAcesso.WebForms.ItemAcesso
{
    using System;
    using System.Collections;
    using System.Web.UI;

    using Utils.Classes;

    using ControleAcesso.Classes;
    using ControleAcesso.Classes.ItemAcesso;
    using ControleAcesso.Classes.Modulo;
    using ControleAcesso.Classes.Auditoria;
    using static ControleAcesso.Classes.DominioCA;

    public partial class CadItemAcesso : Utils.Classes.CadastroBase
    {
        //Cadastros
        public const string PaginaConsulta = "/WebForms/ItemAcesso/ConsItemAcesso.aspx";

        /// <summary>
        /// The Id of the query string while editing or viewing; Salvar replaces it with the key
        /// returned by Gravar, which goes back to the list.
        /// </summary>
        private decimal codigo;

        #region Eventos

        /// <summary>
        /// Set-up runs only on the first request; on postbacks the controls keep their values. An
        /// action other than the three handled leaves the form unfilled.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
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

        /// <summary>
        /// A module with an empty value empties the parent-item list instead of querying it.
        /// </summary>
        protected void ddlModulo_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.CarregaItemPai(ddlModulo.SelectedValue);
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
            this.ChamaPopupHistorico(DomFuncionalidadeModuloCA.Cadastrar_Item_Acesso, "Itens de Acesso");
        }

        protected void btnFechar_Click(object sender, EventArgs e)
        {
            // Retornar makes the list restore its filters; the Id is the row it focuses.
            if (this.txtCodigo.Text != String.Empty)
            {
                Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Retornar, "Id", this.txtCodigo.Text));
            }
            else
            {
                // With no code in the form, the list is reopened without a row to focus.
                Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Retornar, null));
            }
        }
        #endregion

        #region Métodos

        /// <summary>
        /// Fills the lists before the form is loaded from the row, so the row's module and parent
        /// can be selected. Any failure, including a row that cannot be found, becomes an alert on
        /// the page.
        /// </summary>
        private void PreparaAlteracao()
        {
            try
            {
                ((Library.MasterPages.Cadastro)this.Master).Titulo = "Alterar Itens de Acesso";
                Utilitarios.PreparaAlteracao(this.Page, this.CarregaLinha());
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(this.txtCodigo, Utilitarios.MensagemErro(ex));
            }
        }

        private void PreparaVisualizacao()
        {
            try
            {
                ((Library.MasterPages.Cadastro)this.Master).Titulo = "Visualizar Itens de Acesso";
                Utilitarios.PreparaVisualizacao(this.Page, this.CarregaLinha());
                // Viewing loads the same form as editing; only the two save buttons are turned
                // off.
                btnSalvarFechar.Enabled = false;
                btnSalvarNovo.Enabled = false;
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(this.txtCodigo, Utilitarios.MensagemErro(ex));
            }
        }

        /// <summary>
        /// The history popup is keyed on the Id query value, which an inclusion does not have, so
        /// its button is turned off.
        /// </summary>
        private void PreparaInclusao()
        {
            ((Library.MasterPages.Cadastro)this.Master).Titulo = "Incluir Itens de Acesso";
            this.CarregaListas();
            Utilitarios.PreparaInclusao(this.Page);
            btnHistorico.Enabled = false;
        }

        /// <summary>
        /// The row comes from the search cached in DadosPesquisa by ConsItemAcesso; the lists are
        /// loaded first, the parent items from the row's module.
        /// </summary>
        private DsITEMACESSO.ITEMACESSORow CarregaLinha()
        {
            this.CarregaListas();
            // A missing Id converts to 0, which then finds no row.
            codigo = Convert.ToDecimal(Request.QueryString["Id"]);
            DsITEMACESSO.ITEMACESSORow row = ((DsITEMACESSO.ITEMACESSODataTable)this.DadosPesquisa).FindByIDITEMACESSO(codigo);
            // Parent items are loaded only when the row exists; a null row still goes to
            // PreparaAlteracao or PreparaVisualizacao.
            if (row != null)
                this.CarregaItemPai(row["IDMODULO"].ToString());
            return row;
        }

        private void Salvar(bool fechar)
        {
            // An empty row from a new table acts as the template that ValidaPreenchimento checks
            // and Gravar fills from the page controls.
            DsITEMACESSO.ITEMACESSODataTable tabela = new DsITEMACESSO.ITEMACESSODataTable();
            DsITEMACESSO.ITEMACESSORow row = tabela.NewITEMACESSORow();
            string ValidacaoPreenchimento = Utilitarios.ValidaPreenchimento(this.Page, row);
            if (ValidacaoPreenchimento == String.Empty)
            {
                // The description is rewritten in the text box before Gravar reads the page.
                txtDesc.Text = Utilitarios.TextoJusto(txtDesc.Text);
                using (OleDbConnection cnn = new OleDbConnection(System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString))
                {
                    OleDbTransaction trans = null;
                    try
                    {
                        cnn.Open();
                        AUDITORIA AuxAuditoria = new AUDITORIA();
                        // Audit parameters are set on the open connection before the transaction
                        // starts, so the save is logged under the Cadastrar_Item_Acesso function.
                        AuxAuditoria.SetarParametrosAuditoria(IdEmpresaLogada.ToString(), IdUsuarioLogado.ToString(), SiglaModulo, base.Page.Request.UserHostName, base.Page.Request.Url.ToString(), "s", cnn, (int)DomFuncionalidadeModuloCA.Cadastrar_Item_Acesso);
                        trans = cnn.BeginTransaction();
                        // Gravar returns the key of the row it wrote; for an inclusion this is the
                        // new code used when returning to the list.
                        codigo = Convert.ToDecimal(Utilitarios.Gravar(this.Page, row, Utilitarios.GetAcao(), cnn, trans));
                        trans.Commit();
                    }
                    catch (Exception ex)
                    {
                        // trans is still null when Open or the audit step fails, so there is
                        // nothing to roll back then.
                        if (trans != null)
                            trans.Rollback();
                        Utilitarios.Alerta(this.txtCodigo, Utilitarios.MensagemErro(ex));
                        return;
                    }
                }
            }
            else
            {
                Utilitarios.Alerta(txtCodigo, ValidacaoPreenchimento);
                return;
            }
            // Reached only after a successful commit. Save and close clears the master's saved
            // flag and returns to the list on the new key; save and new sets it to true and
            // reloads this page in Incluir mode.
            if (fechar)
            {
                ((Library.MasterPages.Cadastro)this.Master).Salvo = null;
                Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Retornar, "Id", codigo));
            }
            else
            {
                ((Library.MasterPages.Cadastro)this.Master).Salvo = true;
                Response.Redirect(Utilitarios.Redirecionar(this.Page.Request.Path, AcoesPagina.Incluir, null));
            }
        }

        private void ChamaPopupHistorico(DomFuncionalidadeModuloCA funcionalidade, string tituloPopup)
        {
            try
            {
                Hashtable hash = new Hashtable();
                hash.Add("Sigla", SiglaModulo);
                // The function enum is sent as text through its hash code.
                hash.Add("Func", funcionalidade.GetHashCode().ToString());
                hash.Add("Id1", Request.QueryString["Id"]);
                hash.Add("Titulo", tituloPopup);
                hash.Add("GeraPostBackVolta", "n");
                Lib.PopUpModalDX.CriarPopupModal(popUp, 460, 770, true, true, DevExpress.Web.PopupVerticalAlign.WindowCenter, "Histórico",
                    Utilitarios.Redirecionar("/ControleAcesso/WebForms/Auditoria/ConsAuditoria.aspx", AcoesPagina.Voltar, hash));
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(this.txtCodigo, Utilitarios.MensagemErro(ex));
            }
        }

        private void CarregaListas()
        {
            ddlModulo.Items.Clear();
            ddlModulo.Items.AddRange(new MODULO().GetListaModulo(null, null));
            ddlTipoObj.Items.Clear();
            ddlTipoObj.Items.Add("");
            ddlTipoObj.Items.AddRange(GetDominio(Dominios.DomTipoObjItemAcesso));
        }

        /// <summary>
        /// The parent of an item is one of the menu items of its module.
        /// </summary>
        private void CarregaItemPai(string idModulo)
        {
            ddlItemPai.Items.Clear();
            // Only a non-empty module id is converted, so an empty selection never reaches
            // Convert.ToDecimal.
            if (idModulo != String.Empty)
                ddlItemPai.Items.AddRange(new ITEMACESSO().GetListaItemMenuByModulo(Convert.ToDecimal(idModulo)));
        }
        #endregion
    }
}
