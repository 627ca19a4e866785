/*
 * Builds the items of an ASP.NET Menu control from rows of a menu permission table, nesting each
 * visible top-level row's descendants recursively. The constructor records the control, its Target
 * frame and the fixed page URLs. CarregarMenu then creates an "Ir Para" container if needed, adds
 * each top-level row (under that container unless it is "Ajuda"), and finishes with fixed items
 * for password maintenance, home page and logout. Row leaves open in the menu's original Target
 * frame, while the fixed items use "_parent".
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;

namespace ControleAcesso.Classes.Menu
{
    public class MENU
    {             
        #region Propriedades

        /// <summary>
        /// The control being filled; every item created here is appended to its Items or to the "Ir
        /// Para" item's children.
        /// </summary>
        private System.Web.UI.WebControls.Menu _menu;

        private string _paginaInicial = "";

        private string _paginaLogin = "";

        private string _paginaManSenha = "";

        /// <summary>
        /// Copied from menu.Target when the object is built, so later changes to the control's
        /// Target do not affect the leaf items created here.
        /// </summary>
        private string _nomeIframe = "";

        private bool _irPara = false;
        
        public bool IrPara
        {
            get { return _irPara; }
            set { _irPara = value; }
        }

        public string PaginaLogin
        {
            get { return _paginaLogin; }
            set { _paginaLogin = value; }
        }

        public string PaginaInicial
        {
            get { return _paginaInicial; }
            set { _paginaInicial = value; }
        }

        public string PaginaManSenha
        {
            get { return _paginaManSenha; }
            set { _paginaManSenha = value; }
        }

        public string NomeIframePrincipal
        {
            get { return _nomeIframe; }
            set { _nomeIframe = value; }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// The Target is read here, so it must be set on the control before construction.
        /// </summary>
        public MENU(System.Web.UI.WebControls.Menu menu, bool iniciarIrPara, string urlpaginaLogin, string urlpaginaInicial, string urlpaginaManSenha)
        {
            _menu = menu;
            _nomeIframe = menu.Target;
            _irPara = iniciarIrPara;
            _paginaLogin = urlpaginaLogin;
            _paginaInicial = urlpaginaInicial;
            _paginaManSenha = urlpaginaManSenha;
        }

        public void CarregarMenu(DsMENU.CarregaMenuDataTable menusLiberados)
        {
            // Must run before the loop, because the "Ir Para" branch looks that item up with
            // FindItem and uses its ChildItems directly.
            AtribuiIrPara();

            foreach (DsMENU.CarregaMenuRow  menuRow in menusLiberados.Rows)
            {                              
                //verifica se o pai tem que ser exibido e se é um menu ou submenu.
                //se o pai possuir alguem selecionado vai para outra rotina

                if (menuRow.EXIBEMENU != 0 && menuRow.IsIDPERMISSAOPAINull())
                {
                    if (this._irPara)
                    {
                        // string.Equals is an exact, case-sensitive match, so only a row described
                        // exactly as "Ajuda" stays at the top level.
                        if(string.Equals(menuRow.DESCRICAO, "Ajuda"))
                        {
                            this._menu.Items.Add(AdicionarNodes(menuRow, menusLiberados));
                        }
                        else
                        {
                            this._menu.FindItem("Ir Para").ChildItems.Add(AdicionarNodes(menuRow, menusLiberados));
                        }                        
                    }
                    else
                    {
                        _menu.Items.Add(AdicionarNodes(menuRow, menusLiberados));
                    }                       
                }                
            }

            // The call order fixes the final order: password maintenance, then home page, then
            // logout. Sair is always added, even when PaginaLogin is empty.
            if (PaginaManSenha != null && PaginaManSenha != string.Empty)
            {
                this.AddManSenha();
            }
            
            if (PaginaInicial != null && PaginaInicial != string.Empty)
            {
                this.AddPaginaInicial();
            }

            AddSair();
        }
        
        /// <summary>
        /// Recursive: it selects rows whose IDPERMISSAOPAI equals the parent's IDITEMACESSO. A
        /// child with children of its own becomes a nested branch whatever its EXIBEMENU. A leaf is
        /// shown only when EXIBEMENU is exactly 1. Example: parent 10 with leaf 11 (EXIBEMENU 1)
        /// and 12 (parent of 13) yields 11 plus a branch 12 holding 13 if 13 is shown.
        /// </summary>
        private MenuItem AdicionarNodes(DsMENU.CarregaMenuRow menuPai, DsMENU.CarregaMenuDataTable menusLiberados)
        {
            MenuItem itemPai = new MenuItem();
            itemPai.Text = menuPai.DESCRICAO;
            itemPai.Value = menuPai.DESCRICAO;
            // Group items are not selectable. Their Value is the description, not a URL.
            itemPai.Selectable = false;
            
            foreach (DsMENU.CarregaMenuRow menu in menusLiberados.Select("IDPERMISSAOPAI = " + menuPai.IDITEMACESSO))
            {
                // A second Select per child decides whether it is a leaf or a branch.
                if (menusLiberados.Select("IDPERMISSAOPAI = " + menu.IDITEMACESSO).Length == 0)
                {
                    //caso o item esteja marcado com exibemenu = 1 ela irá exibir o menu
                    if (menu.EXIBEMENU == 1)
                    {
                        MenuItem itemFilho = new MenuItem();

                        itemFilho.Text = menu.DESCRICAO.ToString();
                        // The row's URL is the item's Value, with the description repeated as a
                        // tooltip.
                        itemFilho.Value = menu.URL;
                        itemFilho.Target = NomeIframePrincipal;
                        itemFilho.ToolTip = menu.DESCRICAO;

                        itemPai.ChildItems.Add(itemFilho);
                    }
                    
                }
                else
                {
                    itemPai.ChildItems.Add(AdicionarNodes(menu, menusLiberados));
                }                
            }            
            return itemPai;
        }

        private string GetUrlImage(string nome)
        {
            // Resolves an embedded resource URL through the page's ClientScript, keyed by this
            // class's type.
            return _menu.Page.ClientScript.GetWebResourceUrl(this.GetType(), nome);
        }
        
        #region > Demais Menus

        private void AtribuiIrPara()
        {            
            // The FindItem guard keeps repeated loads from creating a second "Ir Para" container.
            if (_irPara && this._menu.FindItem("Ir Para") == null)
            {
                MenuItem itemIrPara = new MenuItem();

                itemIrPara.Text = "Ir Para";
                itemIrPara.Value = "Ir Para";
                itemIrPara.Selectable = false;                

                _menu.Items.Add(itemIrPara);
                
            }
        }

        private void AddPaginaInicial()
        {
            MenuItem paginaInicial = new MenuItem();

            paginaInicial.Text = "Página Inicial";
            paginaInicial.Value = PaginaInicial;
            paginaInicial.Target = "_parent";
            _menu.Items.Add(paginaInicial);
        }
        
        private void AddSair()
        {
            MenuItem sair = new MenuItem();
            
            sair.Text = "Sair";
            sair.Value = PaginaLogin;
            sair.Target = "_parent";
            _menu.Items.Add(sair);
        }

        private void AddManSenha()
        {
            MenuItem manSenha = new MenuItem();

            manSenha.Text = "Manutenção de Senha";
            manSenha.Value = PaginaManSenha;
            manSenha.Target = "_parent";
            _menu.Items.Add(manSenha);
        }

        #endregion

        #endregion

    }
}
