/*
 * Edits which access profiles a user, identified by the Id query value, holds. The first request
 * loads every active profile into a session table shown as a tree nested by IDMODULO, and the
 * user's current profiles into a second session table shown in the grid; postbacks rebind both
 * from session. Ticking tree nodes and pressing add copies each profile not yet linked into the
 * user's table and reports the rest; removals mark rows deleted. Salvar writes only changed rows
 * inside one database transaction, after setting audit parameters on the same connection, and
 * returns to the user query page only when the commit succeeds.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Web;
using DevExpress.Web.Internal;
using System.Configuration;
using Lib;
using Utils.Classes;
using ControleAcesso.Library.MasterPages;
using ControleAcesso.Classes.Auditoria;
using static ControleAcesso.Classes.DominioCA;
using ControleAcesso.Classes.Usuario;
using ControleAcesso.Classes.Perfil;
using static ControleAcesso.Classes.Perfil.DsPERFIL;
using static ControleAcesso.Classes.Usuario.DsUSUARIO;

namespace ControleAcesso.WebForms.Usuario
{
    public class CadUsuarioPerfil : CadastroBase
    {
        public const string PaginaConsulta = "/WebForms/Usuario/ConsUsuario.aspx";

        protected DevExpress.Web.ASPxRoundPanel PainelAtribuir;
        protected DevExpress.Web.PanelContent PanelContent1;
        protected DevExpress.Web.ASPxTreeList.ASPxTreeList tvPerfilAcesso;
        protected DevExpress.Web.ASPxButton btnAdd;
        protected DevExpress.Web.ASPxRoundPanel ASPxRoundPanel1;
        protected DevExpress.Web.PanelContent PanelContent2;
        protected DevExpress.Web.ASPxGridView grdItem;
        protected DevExpress.Web.ASPxButton btnExcluir;
        protected ASPxPopupControl popUp;
        protected DevExpress.Web.ASPxButton btnSalvarFechar;
        protected DevExpress.Web.ASPxButton btnHistorico;
        protected DevExpress.Web.ASPxButton btnFechar;

        private USUARIOPERFILDataTable usuarioPerfil
        {
            // Keyed by Id, so each edited user has a separate working table that survives
            // postbacks until saved or abandoned.
            get { return Utilitarios.GetSession<USUARIOPERFILDataTable>(Page, "usuarioPerfil" + Request.QueryString["Id"], false); }
            set { Utilitarios.AddSession(Page, "usuarioPerfil" + Request.QueryString["Id"], value); }
        }

        private PERFILACESSODataTable perfilAcessoModulo
        {
            // This key has no Id, so one profile list serves every user edited in the session;
            // each first load reloads it.
            get { return Utilitarios.GetSession<PERFILACESSODataTable>(Page, "perfilAcessoModulo", false); }
            set { Utilitarios.AddSession(Page, "perfilAcessoModulo", value); }
        }
        
        protected void Page_Load(object sender, EventArgs e)
        {
            ((Cadastro)Master).Titulo = "Relacionar Perfis " + "[" + HttpUtility.HtmlEncode(Convert.ToString(Request.QueryString["Desc"])) + "]";

            if (!IsPostBack)
            {
                AtualizaTreeView();
                AtualizaItens();
                
                ScriptManager.GetCurrent(Page).SetFocus(tvPerfilAcesso);
            }
            else
            {
                // Both controls lose their DataSource between requests and are rebound from
                // session before event handlers run.
                BindTreeViewItens();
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

        protected void btnHistorico_Click(object sender, EventArgs e)
        {
            ChamaPopupHistorico(DomFuncionalidadeModuloCA.Cadastrar_Usuario_Perfil, "Perfil de Acesso do Usuário");
        }

        private void AtualizaTreeView()
        {
            PERFIL oPerfil = new PERFIL();
            // Replaces the session profile list with the current active profiles before the tree
            // binds to it.
            perfilAcessoModulo = oPerfil.GetTodosPerfisAtivos(null);
            BindTreeViewItens();
        }

        private void AtualizaItens()
        {
            try
            {
                decimal Idusuario = Convert.ToDecimal(Request.QueryString["Id"]);
                USUARIO usuario = new USUARIO();

                usuarioPerfil = usuario.GetPerfilByUsuario(Idusuario);

                BindItens();
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(tvPerfilAcesso, Utilitarios.MensagemErro(ex));
            }
        }

        private void AdicionaItemListagem()
        {
            if (tvPerfilAcesso.SelectionCount == 0)
            {
                Utilitarios.Alerta(tvPerfilAcesso, "Selecione o Perfil de Acesso desejado antes de continuar!");
                return;
            }

            try
            {
                // Numbers only the profiles already linked, so with two such, "A" and "B", the
                // message reads " 1-A ... 2-B ...".
                int cont = 1;
                string descricaoModulo = null;
                StringBuilder sb = new StringBuilder();

                foreach (DevExpress.Web.ASPxTreeList.TreeListNode node in tvPerfilAcesso.GetSelectedNodes())
                {
                    // Nodes with a negative IDPERFIL are skipped and never linked.
                    if (decimal.Parse(node["IDPERFIL"].ToString()) < 0)
                        continue;

                    // The parent node, found through IDMODULO, supplies the module name shown in
                    // the grid.
                    descricaoModulo = node.ParentNode["DESCRICAO"].ToString();

                    if (!InserirPerfilAcesso(decimal.Parse(node["IDPERFIL"].ToString()), node["DESCRICAO"].ToString(), descricaoModulo))
                    {
                        sb.Append(" " + cont.ToString() + "-" + node["DESCRICAO"].ToString() + " já esta vinculado ao Usuário.");
                        cont++;
                    }
                }

                // Clearing the ticks keeps the next add from repeating this batch.
                tvPerfilAcesso.UnselectAll();
                
                if (sb.Length > 0)
                {
                    sb.Insert(0, "Perfis de Acesso que já estão vinculados ao Usuário: ");
                    Utilitarios.Alerta(tvPerfilAcesso, sb.ToString());
                }
                else
                    Utilitarios.Alerta(tvPerfilAcesso, "Todos os Perfis de Acesso foram inseridos com sucesso.");
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(tvPerfilAcesso, Utilitarios.MensagemErro(ex));
            }
        }

        private bool InserirPerfilAcesso(decimal idPerfil, String PerfilDesc, String ModuloDesc)
        {
            try
            {
                decimal idUsuario = decimal.Parse(Request.QueryString["Id"]);
                // The same Id-plus-profile concatenation as CompositeKey finds an existing link;
                // false lets the caller list the profile as already linked.
                if (usuarioPerfil.FindByCompositeKey(Convert.ToString(idUsuario) + Convert.ToString(idPerfil)) != null)
                    return false;

                USUARIOPERFILRow itemUsuPerfil = usuarioPerfil.NewUSUARIOPERFILRow();
                itemUsuPerfil.IDUSUARIO = idUsuario;
                itemUsuPerfil.IDPERFIL = idPerfil;
                itemUsuPerfil.DESCRICAOPERFIL = PerfilDesc;
                itemUsuPerfil.DESCRICAOMODULO = ModuloDesc;
                itemUsuPerfil.CompositeKey = idUsuario.ToString() + idPerfil.ToString();
                
                usuarioPerfil.AddUSUARIOPERFILRow(itemUsuPerfil);
                
                // Rebinding after each insert keeps the grid and the Excluir button in step with
                // the table.
                BindItens();

                return true;
            }
            catch (Exception ex)
            {
                // Only the message is carried on; the caller's catch shows it in an alert.
                throw new Exception(ex.Message);
            }
        }

        private void BindTreeViewItens()
        {
            tvPerfilAcesso.DataSource = perfilAcessoModulo;
            tvPerfilAcesso.KeyFieldName = "IDPERFIL";
            // A row whose IDMODULO equals another row's IDPERFIL is shown beneath that row.
            tvPerfilAcesso.ParentFieldName = "IDMODULO";
            tvPerfilAcesso.DataBind();
        }

        private void BindItens()
        {
            try
            {
                grdItem.KeyFieldName = "CompositeKey";
                grdItem.DataSource = usuarioPerfil;
                grdItem.ExpandAll();
                grdItem.DataBind();

                // Excluir is enabled only while the table exists and has at least one row not
                // marked deleted.
                btnExcluir.Enabled = usuarioPerfil != null && usuarioPerfil.Select().Length > 0;
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(tvPerfilAcesso, Utilitarios.MensagemErro(ex));
            }
        }
        
        private void Salvar()
        {
            // A fresh table receives just the pending changes, so the write step sees nothing
            // else.
            USUARIOPERFILDataTable dataSave = new USUARIOPERFILDataTable();

            // Only added, changed or deleted rows are copied to dataSave, so unchanged links are
            // not written again; with none, nothing is written.
            if (usuarioPerfil.GetChanges() != null)
                dataSave.Merge(usuarioPerfil.GetChanges(), true, MissingSchemaAction.Ignore);

            // The connection string named "ConnectionString" comes from configuration; the using
            // block closes the connection before any redirect.
            using (OleDbConnection con = new OleDbConnection(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString))
            {
                OleDbTransaction transaction = null;

                try
                {
                    con.Open();
                    AUDITORIA oAuditoria = new AUDITORIA();
                    // Audit parameters are set on the open connection before the transaction
                    // starts, passing "s" and the functionality number.
                    oAuditoria.SetarParametrosAuditoria(IdEmpresaLogada.ToString(), IdUsuarioLogado.ToString(), SiglaModulo,
                         Page.Request.UserHostName, Page.Request.Url.ToString(),
                        "s", con, (int)DomFuncionalidadeModuloCA.Cadastrar_Usuario_Perfil);

                    transaction = con.BeginTransaction();

                    // Added, changed and deleted rows are written within the transaction, and the
                    // commit makes them all take effect together.
                    Utilitarios.Gravar(dataSave, con, transaction);
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    // The transaction is still null if opening the connection or setting audit
                    // parameters failed, and then there is nothing to roll back.
                    if (transaction != null)
                        transaction.Rollback();
                    Utilitarios.Alerta(tvPerfilAcesso, Utilitarios.MensagemErro(ex));
                    // Returning skips the redirect, so the page stays open with the session table
                    // unchanged.
                    return;
                }
            }

            Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Fechar, "Id", Request.QueryString["Id"]));
        }

        private void ExcluiItemListagem()
        {
            try
            {
                string chavesSelecionadas = null;

                // Traced: selected rows with IDPERFIL 4 and 9 build ";4;9"; splitting gives "",
                // "4" and "9", and the empty piece is skipped.
                for (int i = 0; i < grdItem.VisibleRowCount; i++)
                {
                    if (grdItem.Selection.IsRowSelected(i))
                        chavesSelecionadas = chavesSelecionadas + ';' + grdItem.GetRowValues(i, "IDPERFIL");
                }

                if (chavesSelecionadas != null)
                {
                    string[] chaves = chavesSelecionadas.Split(';');

                    foreach (string s in chaves)
                    {
                        if (s.Trim() != "")
                        {
                            // Id text plus IDPERFIL rebuilds the CompositeKey; a row added this
                            // session is dropped, while a loaded one is marked deleted so saving
                            // can remove it.
                            usuarioPerfil.FindByCompositeKey(Request.QueryString["Id"] + s).Delete();
                        }
                    }
                }

                BindItens();
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(tvPerfilAcesso, Utilitarios.MensagemErro(ex));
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
