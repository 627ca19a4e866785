/*
 * Edits which departments a user, identified by the Id query value, is linked to. On first load
 * the page fills the company list and copies the user's current links into a session-held table;
 * later postbacks rebind the grid from that table. Adding, removing and changing a row's SITUACAO
 * only alter the session table. Nothing reaches storage until Salvar passes the whole table to
 * USUARIO.SalvarUsuarioDepartamento, which on success returns to the user query page. Choosing a
 * company reloads the department list with that company's active departments, from which new links
 * are picked.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Web;
using Lib;
using Utils.Controls;
using Utils.Classes;
using ControleAcesso.Library.MasterPages;
using ControleAcesso.Classes.Auditoria;
using static ControleAcesso.Classes.DominioCA;
using ControleAcesso.Classes.Usuario;
using ControleAcesso.Classes.Perfil;
using static ControleAcesso.Classes.Usuario.DsUSUARIO;
using ControleAcesso.Classes.Departamento;
using ControleAcesso.Classes.Empresa;

namespace ControleAcesso.WebForms.Usuario
{
    public class CadUsuarioDepartamento : CadastroBase
    {
        /// <summary>
        /// Fechar and a successful save both go back here, carrying the same Id.
        /// </summary>
        public const string PaginaConsulta = "/WebForms/Usuario/ConsUsuario.aspx";

        protected Label Label7;
        protected DropDownListUtils ddlEmpresa;
        protected Label Label6;
        protected DropDownListUtils ddlDepartamento;
        protected ASPxButton btnAdd;
        protected ASPxGridView grdItem;
        protected ASPxButton btnExcluir;
        protected ASPxPopupControl popUp;
        protected ASPxButton btnSalvarFechar;
        protected ASPxButton btnHistorico;
        protected ASPxButton btnFechar;

        /// <summary>
        /// The working copy lives in session, under the user's id, so adds, removals and status
        /// edits survive postbacks until saved or abandoned.
        /// </summary>
        private USUARIODEPARTAMENTODataTable usuarioDepartamento
        {
            // The key includes the Id, so two users edited in one session keep separate tables;
            // the table is null until AtualizaItens fills it on first load.
            get { return Utilitarios.GetSession<USUARIODEPARTAMENTODataTable>(Page, "usuarioDepartamento" + Request.QueryString["Id"], false); }
            set { Utilitarios.AddSession(Page, "usuarioDepartamento" + Request.QueryString["Id"], value); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            ((Cadastro)Master).Titulo = "Relacionar Departamentos " + "[" + HttpUtility.HtmlEncode(Convert.ToString(Request.QueryString["Desc"])) + "]";

            // Only the first request reads from storage; reading again on a postback would replace
            // the unsaved edits held in session.
            if (!IsPostBack)
            {                
                PreencheCombos();    
                AtualizaItens();

                ScriptManager.GetCurrent(Page).SetFocus(ddlEmpresa);
            }
            else
            {
                // The grid's DataSource is not kept between requests, so it is rebound from
                // session on every postback, before the control event handlers run.
                BindItens();
            }
        }

        protected void btnSalvarFechar_Click(object sender, EventArgs e)
        {
            Salvar();
        }

        protected void btnFechar_Click(object sender, EventArgs e)
        {
            Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Fechar, "Id", Request.QueryString["Id"]));
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            grdItem.Selection.UnselectAll();

            AdicionaItemListagem();
        }

        protected void btnExcluir_Click(object sender, EventArgs e)
        {
            ExcluiItemListagem();
        }

        protected void grdItem_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
        {
            // Only SITUACAO is taken from the edited values; any other new values the grid sends
            // are ignored.
            EditarLinha(e.Keys["CompositeKey"].ToString(), Convert.ToDecimal(e.NewValues["SITUACAO"]));

            // Cancelling keeps the grid from applying the update itself, since EditarLinha has
            // already written the value to the session table and rebound.
            e.Cancel = true;
        }

        protected void ddlEmpresa_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Replaces the department list with the active departments of the chosen company,
            // whose value is parsed as a decimal id.
            AtualizaDepartamento(Decimal.Parse(ddlEmpresa.SelectedValue));
        }

        protected void btnHistorico_Click(object sender, EventArgs e)
        {
            ChamaPopupHistorico(DomFuncionalidadeModuloCA.Cadastrar_Usuario_Departamento, "Departamentos do Usuário");
        }

        private void AtualizaItens()
        {
            try
            {
                decimal Idusuario = Convert.ToDecimal(Request.QueryString["Id"]);
                USUARIO usuario = new USUARIO();
                usuarioDepartamento = usuario.GetDepartamentoByUsuario(Idusuario);

                BindItens();
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(ddlEmpresa, Utilitarios.MensagemErro(ex));
            }
        }

        private void AdicionaItemListagem()
        {
            // An empty value means no department is chosen, as after the reset at the end of a
            // successful add.
            if (ddlDepartamento.SelectedValue == "")
            {
                Utilitarios.Alerta(ddlDepartamento, "Selecione o Departamento!");
                return;
            }

            try
            {
                decimal idUsuario = decimal.Parse(Request.QueryString["Id"]);
                decimal idDepartamento = decimal.Parse(ddlDepartamento.SelectedValue);

                // The key is the same concatenation as the CompositeKey built below. For example, user 12 with
                // department 3 gives "123". A match means the pair is already listed.
                if (usuarioDepartamento.FindByCompositeKey(Convert.ToString(idUsuario) + Convert.ToString(idDepartamento)) != null)
                {
                    Utilitarios.Alerta(ddlDepartamento, "Departamento já Relacionado na Listagem!");
                    return;
                }

                USUARIODEPARTAMENTORow itemUsuDepto = usuarioDepartamento.NewUSUARIODEPARTAMENTORow();
                itemUsuDepto.IDUSUARIO = idUsuario;
                itemUsuDepto.IDDEPARTAMENTO = idDepartamento;
                // Names are copied from the combos' visible text so the grid can show them before
                // anything is saved.
                itemUsuDepto.DESCDEPARTAMENTO = ddlDepartamento.SelectedItem.Text;
                itemUsuDepto.NOMEEMPRESA = ddlEmpresa.SelectedItem.Text;
                // New links start with SITUACAO 1; row editing in the grid can change it later.
                itemUsuDepto.SITUACAO = Decimal.One;
                itemUsuDepto.CompositeKey = idUsuario.ToString() + idDepartamento.ToString();

                usuarioDepartamento.AddUSUARIODEPARTAMENTORow(itemUsuDepto);

                // Clearing the choice makes the next add require a fresh selection.
                ddlDepartamento.SelectedIndex = -1;

                BindItens();
            }

            catch (Exception ex)
            {
                Utilitarios.Alerta(ddlEmpresa, Utilitarios.MensagemErro(ex));
            }
        }

        private void BindItens()
        {
            try
            {
                // CompositeKey is the key field so the keys the grid hands back match the
                // FindByCompositeKey lookup in EditarLinha.
                grdItem.KeyFieldName = "CompositeKey";
                grdItem.DataSource = usuarioDepartamento;
                grdItem.DataBind();

                // Excluir is enabled only when the table exists and holds at least one row not deleted.
                btnExcluir.Enabled = usuarioDepartamento != null && usuarioDepartamento.Select().Length > 0;
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(ddlEmpresa, Utilitarios.MensagemErro(ex));
            }
        }

        private void PreencheCombos()
        {
            // Only companies in the Ativo state, cast to its int value, are offered.
            int SituacaoAtivo = (int)Utilitarios.Ativo.Ativo;

            try
            {
                EMPRESA oEmpresa = new EMPRESA();

                ddlEmpresa.Items.Clear();
                ddlEmpresa.Items.AddRange(oEmpresa.GetListaEmpresaTodas(null, null, SituacaoAtivo, null));
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(ddlEmpresa, Utilitarios.MensagemErro(ex));
            }
        }

        private void Salvar()
        {
            Boolean retorno;

            try
            {
                USUARIO oUsuario = new USUARIO();

                // The whole session table is passed, rows marked deleted included, with the action
                // from Utilitarios.GetAcao and the logged company, user, module, host name and
                // URL.
                retorno = oUsuario.SalvarUsuarioDepartamento(null, usuarioDepartamento, Utilitarios.GetAcao(), null, null, IdEmpresaLogada.ToString(), IdUsuarioLogado.ToString(), SiglaModulo, Page.Request.UserHostName, Page.Request.Url.ToString());

                // On false nothing redirects and the session table stays as it was, so the user
                // can try again.
                if (retorno)
                {
                    Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Fechar, "Id",Request.QueryString["Id"]));
                }
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(ddlEmpresa, Utilitarios.MensagemErro(ex));
            }
        }

        private void ExcluiItemListagem()
        {
            try
            {
                // Traced: selected rows with IDDEPARTAMENTO 5 and 7 build ";5;7"; splitting gives
                // "", "5" and "7", and the empty piece is skipped below.
                string chavesSelecionadas = null;

                for (int i = 0; i < grdItem.VisibleRowCount; i++)
                {
                    if (grdItem.Selection.IsRowSelected(i))
                        chavesSelecionadas = chavesSelecionadas + ';' + grdItem.GetRowValues(i, "IDDEPARTAMENTO");
                }

                if (chavesSelecionadas != null)
                {
                    string[] chaves = chavesSelecionadas.Split(';');

                    foreach (string s in chaves)
                    {
                        if (s.Trim() != "")
                        {
                            // The key is rebuilt as Id text plus department, so Id "12" and "5"
                            // give "125", the same form used when rows are added. Delete drops a
                            // row added in this session outright and marks a loaded row as
                            // deleted, so saving can remove it.
                            usuarioDepartamento.FindByCompositeKey(Request.QueryString["Id"] + s).Delete();
                        }
                    }
                }

                BindItens();
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(ddlEmpresa, Utilitarios.MensagemErro(ex));
            }
        }

        private void EditarLinha(string compositeKey, Decimal situacao)
        {
            try
            {
                // The change stays in the session table until Salvar.
                usuarioDepartamento.FindByCompositeKey(compositeKey).SITUACAO = situacao;

                // The edit form is closed before rebinding so the grid shows the row in normal
                // mode.
                grdItem.CancelEdit();

                BindItens();
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(ddlEmpresa, Utilitarios.MensagemErro(ex));
            }
        }

        private void AtualizaDepartamento(decimal idEmpresa)
        {
            int SituacaoAtivo = (int)Utilitarios.Ativo.Ativo;

            try
            {
                DEPARTAMENTO oDepartamento = new DEPARTAMENTO();

                // Clearing first keeps departments of the previously chosen company out of the
                // list.
                ddlDepartamento.Items.Clear();
                ddlDepartamento.Items.AddRange(oDepartamento.GetListaDepartamento(null,idEmpresa,null, SituacaoAtivo));
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(ddlDepartamento, Utilitarios.MensagemErro(ex));
            }
        }

        private void ChamaPopupHistorico(DomFuncionalidadeModuloCA funcionalidade, String tituloPopup)
        {
            System.Collections.Hashtable prm = new System.Collections.Hashtable();
            prm.Add("Sigla", SiglaModulo);
            // Func carries the functionality's hash code as text, which for an int-backed enum is
            // its numeric value.
            prm.Add("Func", funcionalidade.GetHashCode().ToString());
            prm.Add("Id1", Request.QueryString["Id"]);
            prm.Add("Titulo", tituloPopup);
            prm.Add("GeraPostBackVolta", "n");

            // The audit query page address and these values are handed to Redirecionar, and the
            // result is shown in the modal popup.
            PopUpModalDX.CriarPopupModal(popUp, 470, 770, true, true, PopupVerticalAlign.WindowCenter, "Histórico", Utilitarios.Redirecionar("/ControleAcesso/WebForms/Auditoria/ConsAuditoria.aspx", AcoesPagina.Fechar, prm));
        }
    }
}
