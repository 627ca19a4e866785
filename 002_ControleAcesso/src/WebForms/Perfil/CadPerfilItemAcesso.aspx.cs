/*
 * Edits which access items of one module a profile has, and the view, include, change and delete
 * flags of each. Items are picked from a tree of menu items, a list of restricted operations or a
 * list of buttons, and added to a table kept in session. The grid lets the flags be edited or rows
 * removed in that table only. Salvar sends the added, changed and deleted rows to the database in
 * one transaction. The profile comes from the Id query value and the module from IdModulo, which
 * the first load stores in ViewState.
 */
using System;
using System.Collections.Generic;
using ControleAcesso.Classes;
using ControleAcesso.Classes.Auditoria;
using ControleAcesso.Classes.ItemAcesso;
using ControleAcesso.Classes.Menu;
using ControleAcesso.Classes.Perfil;
using ControleAcesso.Library.MasterPages;
using DevExpress.Web;
using DevExpress.Web.ASPxTreeList;
using Utils.Classes;
using Utils.Controls;

namespace ControleAcesso.WebForms.Perfil
{
    #region Classe CadPerfilItemAcesso

    public class CadPerfilItemAcesso : CadastroBase
    {
        #region Constantes

        public const string PaginaConsulta = "/WebForms/Perfil/ConsPerfil.aspx";

        #endregion Constantes

        #region Atributos

        protected ASPxRoundPanel PainelAtribuir;
        protected PanelContent PanelContent1;
        protected ASPxPageControl Paginas;
        protected ContentControl ContentControl1;
        protected ASPxTreeList tvItensMenu;
        protected ASPxButton btnAdd;
        protected ContentControl ContentControl2;
        protected DropDownListUtils ddlItemAcesso;
        protected ASPxButton btnAddOperacao;
        protected ContentControl ContentControl3;
        protected DropDownListUtils ddlBotoes;
        protected ASPxButton btnAddBotoes;
        protected ASPxRoundPanel Painel;
        protected PanelContent PanelContent2;
        protected ASPxGridView grdItem;
        protected ASPxButton btnExcluir;
        protected ASPxPopupControl popUp;
        protected PopupControlContentControl PopupControlContentControl1;
        protected ASPxButton btnSalvarFechar;
        protected ASPxButton btnHistorico;
        protected ASPxButton btnFechar;

        #endregion Atributos

        #region Propriedades

        /// <summary>
        /// The profile's items for the module, held in session under a fixed key between postbacks.
        /// All adds, edits and deletes change only this table until Salvar.
        /// </summary>
        private DsPERFIL.PERFILITEMACESSODataTable perfilItemAcesso
        {
            get { return Utilitarios.GetSession<DsPERFIL.PERFILITEMACESSODataTable>(this.Page, "perfilItemAcesso", false); }
            set { Utilitarios.AddSession<DsPERFIL.PERFILITEMACESSODataTable>(this.Page, "perfilItemAcesso", value); }
        }

        /// <summary>
        /// Cache of the module's menu items behind the tree, so later postbacks do not query them
        /// again.
        /// </summary>
        private DsMENU.CarregaMenuDataTable ItensAcessoModulo
        {
            get { return Utilitarios.GetSession<DsMENU.CarregaMenuDataTable>(this.Page, "ItensAcessoModulo", false); }
            set { Utilitarios.AddSession<DsMENU.CarregaMenuDataTable>(this.Page, "ItensAcessoModulo", value); }
        }

        /// <summary>
        /// Set from IdModulo on the first load; reading it earlier unboxes a missing value and
        /// throws.
        /// </summary>
        private decimal idModulo
        {
            get { return (decimal)Utilitarios.GetViewState(this.ViewState, "idModulo", false); }
            set { Utilitarios.AddViewState(this.ViewState, "idModulo", value); }
        }

        #endregion Propriedades

        #region Funções
        #region Variáveis de sessão

        /// <summary>
        /// Clears only the tree cache, so a new visit refetches the module's menu items;
        /// perfilItemAcesso is replaced by AtualizaItens anyway.
        /// </summary>
        private void LimpaVariaveisSessao()
        {
            ItensAcessoModulo = null;
        }

        #endregion Variáveis de sessão
        #region Itens perfil

        private void AtualizaItens()
        {
            try
            {
                decimal idPerfil = Convert.ToDecimal(Request.QueryString["Id"]);

                PERFIL perfil = new PERFIL();
                // Loading replaces the session table, so any unsaved changes from an earlier visit
                // are dropped.
                perfilItemAcesso = perfil.GetItemAcessoByPerfilModulo(idPerfil, idModulo);

                BindItens();
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(ddlItemAcesso, Utilitarios.MensagemErro(ex));
            }
        }

        private bool InserirItemAcesso(decimal idItemAcesso, string Descricao, string TipoObjDesc, decimal? idItemPai)
        {
            decimal idPerfil = decimal.Parse(Request.QueryString["Id"]);
            // Keys join the two ids as text: profile 12 and item 345 give "12345". Finding one
            // means the item is already linked, and nothing is added.
            if (perfilItemAcesso.FindByCompositeKey(Convert.ToString(idPerfil) + Convert.ToString(idItemAcesso)) != null)
            {
                return false;
            }

            DsPERFIL.PERFILITEMACESSORow linha = perfilItemAcesso.NewPERFILITEMACESSORow();

            linha.IDPERFIL = idPerfil;

            linha.IDITEMACESSO = idItemAcesso;
            linha.DESCRICAOITEMACESSO = Descricao;
            linha.TIPOOBJDESC = TipoObjDesc;

            if (idItemPai != null)
            {
                linha.IDPERMISSAOPAI = idItemPai.Value;
            }

            // A new link starts with all four permissions granted; the grid is where they can be
            // turned off.
            linha.PERMITEVIS = 1;
            linha.PERMITEINC = 1;
            linha.PERMITEALT = 1;
            linha.PERMITEEXC = 1;

            linha.CompositeKey = idPerfil.ToString() + idItemAcesso.ToString();
            // The row is added in Added state, so Salvar's GetChanges picks it up as an insert.
            perfilItemAcesso.AddPERFILITEMACESSORow(linha);
            ddlItemAcesso.SelectedIndex = -1;
            BindItens();
            return true;
        }

        #endregion Itens perfil
        #region Métodos

        private void AdicionaItemListagem()
        {
            if (tvItensMenu.SelectionCount == 0)
            {
                Utilitarios.Alerta(ddlItemAcesso, "Selecione o Item de Acesso!");
                return;
            }

            try
            {
                int indice = 1;
                System.Text.StringBuilder existentes = new System.Text.StringBuilder();
                foreach (TreeListNode Node in tvItensMenu.GetSelectedNodes())
                {
                    // TIPOOBJ "0" marks a menu item; any other value is shown as a page.
                    string tipoObj = Node["TIPOOBJ"].ToString() == "0" ? "ITEM DE MENU" : "PÁGINA";
                    decimal? IdPai = (Node["IDPERMISSAOPAI"] != DBNull.Value) ? (decimal)Node["IDPERMISSAOPAI"] : (decimal?)null;

                    if (!InserirItemAcesso(decimal.Parse(Node["IDITEMACESSO"].ToString()), Node["DESCRICAO"].ToString(), tipoObj, IdPai))
                    {
                        // Only items already linked are numbered: with nodes A, B, C where B and C
                        // exist, the text becomes " 1-B já... 2-C já...". The other nodes are
                        // still added.
                        existentes.Append(' ' + indice.ToString() + "-" + Node["DESCRICAO"] + " já esta vinculada ao perfil atual.");
                        indice++;
                    }
                }
                if (existentes.Length > 0)
                {
                    existentes.Insert(0, "Itens de Menu que já estão vinculados ao Perfil: ");
                    Utilitarios.Alerta(tvItensMenu, existentes.ToString());
                }
                else
                {
                    // The tree selection is cleared only when every selected node was added;
                    // otherwise it stays for the user to check.
                    tvItensMenu.UnselectAll(false);
                    Utilitarios.Alerta(tvItensMenu, "Todos os Itens de Menu foram inseridos com sucesso.");
                }
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(ddlItemAcesso, Utilitarios.MensagemErro(ex));
            }
        }

        private void AdicionaItemOperacaoRestritaListagem()
        {
            if (ddlItemAcesso.SelectedValue == "")
            {
                Utilitarios.Alerta(ddlItemAcesso, "Selecione uma Operação Restrita antes de continuar!");
                return;
            }
            try
            {
                if (ddlItemAcesso.SelectedValue != string.Empty)
                {
                    // InserirItemAcesso clears the list's selection, so the name is read before.
                    string operacao = ddlItemAcesso.SelectedItem.Text;
                    if (!InserirItemAcesso(decimal.Parse(ddlItemAcesso.SelectedValue), ddlItemAcesso.SelectedItem.Text, "OPERAÇÃO RESTRITA", null))
                    {
                        Utilitarios.Alerta(ddlItemAcesso, "A Operação Restrita: " + ddlItemAcesso.SelectedItem.Text + " já esta vinculada ao perfil atual.");
                    }
                    else
                    {
                        Utilitarios.Alerta(ddlItemAcesso, "A Operação Restrita: " + operacao + " foi vinculada com sucesso.");
                    }
                }
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(ddlItemAcesso, Utilitarios.MensagemErro(ex));
            }
        }

        private void AdicionaItemBotoesListagem()
        {
            if (ddlBotoes.SelectedValue == "")
            {
                Utilitarios.Alerta(ddlBotoes, "Selecione um Item de Acesso Botão antes de continuar!");
                return;
            }

            try
            {
                if (ddlBotoes.SelectedValue != string.Empty)
                {
                    // Buttons are added with no parent, like restricted operations.
                    if (!InserirItemAcesso(decimal.Parse(ddlBotoes.SelectedValue), ddlBotoes.SelectedItem.Text, "BOTÃO", null))
                    {
                        Utilitarios.Alerta(ddlBotoes, "O Item de Acesso Botão: " + ddlBotoes.SelectedItem.Text + " já esta vinculado ao perfil atual.");
                    }
                    else
                    {
                        Utilitarios.Alerta(ddlBotoes, "O Item de Acesso Botão: " + ddlBotoes.SelectedItem.Text + " foi vinculado com sucesso.");
                    }
                }
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(ddlItemAcesso, Utilitarios.MensagemErro(ex));
            }
        }

        private void BindTreeViewItens()
        {
            tvItensMenu.DataSource = ItensAcessoModulo;
            tvItensMenu.KeyFieldName = "IDITEMACESSO";
            // The tree nests each item under the one whose IDITEMACESSO equals its IDPERMISSAOPAI.
            tvItensMenu.ParentFieldName = "IDPERMISSAOPAI";
            tvItensMenu.DataBind();
        }

        private void BindItens()
        {
            try
            {
                // The grid key is CompositeKey, so grid edits pass it back in e.Keys and it can be
                // used with FindByCompositeKey.
                grdItem.KeyFieldName = "CompositeKey";
                grdItem.DataSource = perfilItemAcesso;
                grdItem.DataBind();
                btnExcluir.Enabled = perfilItemAcesso != null && perfilItemAcesso.Rows.Count > 0;
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(ddlItemAcesso, Utilitarios.MensagemErro(ex));
            }
        }

        private void PreencheTreeView()
        {
            // The query runs only when the cache is empty, which on a first load is always, since
            // LimpaVariaveisSessao ran just before.
            if (ItensAcessoModulo == null)
            {
                ITEMACESSO itemAcesso = new ITEMACESSO();
                ItensAcessoModulo = itemAcesso.GetItemMenuByModulo(idModulo.ToString());
            }
            if (tvItensMenu.Nodes.Count == 0)
            {
                BindTreeViewItens();
            }
        }

        private void PreencheCombos()
        {
            try
            {
                ITEMACESSO itemAcesso = new ITEMACESSO();
                ddlItemAcesso.Items.Clear();
                // Both lists hold only items of the current module.
                ddlItemAcesso.Items.AddRange(itemAcesso.GetListaOperacaoRestritaByModulo(idModulo));
                ddlBotoes.Items.Clear();
                ddlBotoes.Items.AddRange(itemAcesso.GetListaBotoesByModulo(idModulo));
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(ddlItemAcesso, Utilitarios.MensagemErro(ex));
            }
        }

        private void Salvar()
        {
            DsPERFIL.PERFILITEMACESSODataTable aux = new DsPERFIL.PERFILITEMACESSODataTable();
            // GetChanges returns null when nothing changed, leaving aux empty. Otherwise the merge
            // keeps each row's Added, Modified or Deleted state, so Gravar can tell inserts,
            // updates and deletes apart.
            if (perfilItemAcesso.GetChanges() != null)
                aux.Merge(perfilItemAcesso.GetChanges(), true, System.Data.MissingSchemaAction.Ignore);

            using (OleDbConnection DataBase = new OleDbConnection(System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString))
            {
                OleDbTransaction Transaction = null;
                try
                {
                    DataBase.Open();
                    AUDITORIA auditoria = new AUDITORIA();
                    // Audit parameters are set on the open connection before the transaction
                    // starts, under the Cadastrar_Permissao_Acesso function.
                    auditoria.SetarParametrosAuditoria(IdEmpresaLogada.ToString(), IdUsuarioLogado.ToString(), SiglaModulo, this.Page.Request.UserHostName, this.Page.Request.Url.ToString(), "s", DataBase, (int)DominioCA.DomFuncionalidadeModuloCA.Cadastrar_Permissao_Acesso);
                    Transaction = DataBase.BeginTransaction();
                    
                    Utilitarios.Gravar(aux, DataBase, Transaction);
                    
                    Transaction.Commit();
                    Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Cancelar, null));
                }
                catch (Exception ex)
                {
                    // The inner try covers a failure before BeginTransaction, when Transaction is
                    // still null and Rollback would throw.
                    try
                    { Transaction.Rollback(); }
                    catch { }
                    Utilitarios.Alerta(ddlItemAcesso, Utilitarios.MensagemErro(ex));
                }
            }
        }

        private void ExcluiItemListagem()
        {
            try
            {
                string chavesSelecionadas = null;
                // Only visible rows are checked. The selected ids are joined as ";5;9", with a
                // leading separator.
                for (int i = 0; i < grdItem.VisibleRowCount; i++)
                {
                    if (grdItem.Selection.IsRowSelected(i))
                    {
                        chavesSelecionadas = chavesSelecionadas + ";" + (grdItem.GetRowValues(i, "IDITEMACESSO")).ToString();
                    }
                }

                if (chavesSelecionadas != null)
                {
                    // Splitting ";5;9" gives an empty first entry, which the Trim check skips.
                    foreach (string IdItemAcesso in chavesSelecionadas.Split(';'))
                    {
                        if (IdItemAcesso.Trim() != "")
                            perfilItemAcesso.FindByCompositeKey(Request.QueryString["Id"] + IdItemAcesso).Delete();
                    }
                }
                BindItens();
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(ddlItemAcesso, Utilitarios.MensagemErro(ex));
            }
        }

        private void EditarLinha(string compositeKey, decimal permiteVis, decimal permiteInc, decimal permiteAlt, decimal permiteExc)
        {
            try
            {
                // Changes the row in session only; the Modified state it gets is what Salvar
                // sends.
                perfilItemAcesso.FindByCompositeKey(compositeKey).PERMITEVIS = permiteVis;
                perfilItemAcesso.FindByCompositeKey(compositeKey).PERMITEINC = permiteInc;
                perfilItemAcesso.FindByCompositeKey(compositeKey).PERMITEALT = permiteAlt;
                perfilItemAcesso.FindByCompositeKey(compositeKey).PERMITEEXC = permiteExc;
                // Closes the grid's edit form, since the update has already been applied to the
                // table by hand.
                grdItem.CancelEdit();

                BindItens();
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(ddlItemAcesso, Utilitarios.MensagemErro(ex));
            }
        }

        private void ChamaPopupHistorico(DominioCA.DomFuncionalidadeModuloCA funcionalidade, string tituloPopup)
        {
            System.Collections.Hashtable Parametros = new System.Collections.Hashtable();
            Parametros.Add("Sigla", SiglaModulo);
            Parametros.Add("Func", ((int)funcionalidade).ToString());
            Parametros.Add("Id1", Request.QueryString["Id"]);
            Parametros.Add("Titulo", tituloPopup);
            Parametros.Add("GeraPostBackVolta", "n");

            // Opens the audit list for this profile, passed as Id1, in a 470 by 770 modal.
            Lib.PopUpModalDX.CriarPopupModal(popUp, 470, 770, true, true, DevExpress.Web.PopupVerticalAlign.WindowCenter, tituloPopup,
                Utilitarios.Redirecionar("/ControleAcesso/WebForms/Auditoria/ConsAuditoria.aspx", AcoesPagina.Consultar, Parametros));
        }

        #endregion Métodos
        #endregion Funções

        #region Eventos

        protected void Page_Load(object sender, EventArgs e)
        {
            ((Cadastro)this.Master).Titulo = "Relacionar Itens de Acesso [" + Convert.ToString(Request.QueryString["Desc"]) + "]";

            if (!this.IsPostBack)
            {
                this.LimpaVariaveisSessao();

                // A first visit clears the tree cache, then stores the module before the tree,
                // lists and items are loaded, since all three read idModulo.
                idModulo = decimal.Parse(Request.QueryString["IdModulo"]);
                PreencheTreeView();
                PreencheCombos();
                AtualizaItens();
            }
            else
            {
                // Postbacks rebind the grid and tree from the session tables, because the
                // DevExpress controls lose their data source between requests.
                BindItens();
                BindTreeViewItens();
            }
        }

        protected void btnSalvarFechar_Click(object sender, EventArgs e)
        {
            this.Salvar();
        }

        protected void btnFechar_Click(object sender, EventArgs e)
        {
            // Leaving without Salvar discards the session changes; nothing has been written yet.
            Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Cancelar, null));
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            grdItem.Selection.UnselectAll();
            // The active tab picks the source: 0 the menu tree, 1 restricted operations, 2
            // buttons. Any other index adds nothing.
            switch (Paginas.ActiveTabIndex)
            {
                case 0: AdicionaItemListagem(); break;
                case 1: AdicionaItemOperacaoRestritaListagem(); break;
                case 2: AdicionaItemBotoesListagem(); break;
            }
        }

        protected void btnExcluir_Click(object sender, EventArgs e)
        {
            ExcluiItemListagem();
        }

        protected void grdItem_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
        {
            this.EditarLinha(e.Keys["CompositeKey"].ToString(), Convert.ToDecimal(e.NewValues["PERMITEVIS"]), Convert.ToDecimal(e.NewValues["PERMITEINC"]), Convert.ToDecimal(e.NewValues["PERMITEALT"]), Convert.ToDecimal(e.NewValues["PERMITEEXC"]));
            // Cancelling stops the grid from updating its data source itself, because EditarLinha
            // has already changed the session table.
            e.Cancel = true;
        }

        protected void btnHistorico_Click(object sender, EventArgs e)
        {
            this.ChamaPopupHistorico(DominioCA.DomFuncionalidadeModuloCA.Cadastrar_Permissao_Acesso, "Histórico de Ocorrências - Permissão de Acesso");
        }

        #endregion Eventos
    }
    #endregion Classe CadPerfilItemAcesso
}
