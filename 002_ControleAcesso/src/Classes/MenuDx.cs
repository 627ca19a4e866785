/*
 * Fills a DevExpress ASPxMenu from the rows of a typed menu table. The constructor keeps the menu,
 * takes its Target as the name of the iframe that item links open in, and stores the login, home
 * and password-maintenance URLs. CarregarMenu adds a top-level entry for each visible root row and
 * builds its subtree through AdicionarNodes and AdicionarNodeFilho, matching IDPERMISSAOPAI to
 * IDITEMACESSO. It then appends the fixed entries. Each call adds to the menu without clearing it.
 */
using ControleAcesso.Classes.Menu;
using DevExpress.Web;
using System;
using System.Data;
using System.Web.UI;

namespace ControleAcesso.Classes
{
    /// <summary>
    /// State is only the menu and four URL strings set by the constructor; the properties let a
    /// caller change the URLs before CarregarMenu runs.
    /// </summary>
    public class MenuDx
    {
        private ASPxMenu _menu;

        private string _paginaInicial = "";
        private string _paginaLogin = "";
        private string _paginaManSenha = "";
        private string _nomeIframe = "";

        public string PaginaLogin
        {
            get
            {
                return _paginaLogin;
            }
            set
            {
                _paginaLogin = value;
            }
        }

        public string PaginaInicial
        {
            get
            {
                return _paginaInicial;
            }
            set
            {
                _paginaInicial = value;
            }
        }

        public string PaginaManSenha
        {
            get
            {
                return _paginaManSenha;
            }
            set
            {
                _paginaManSenha = value;
            }
        }

        public string NomeIframePrincipal
        {
            get
            {
                return _nomeIframe;
            }
            set
            {
                _nomeIframe = value;
            }
        }

        public MenuDx(ASPxMenu menu, string urlpaginaLogin, string urlpaginaInicial, string urlpaginaManSenha)
        {
            _menu = menu;
            // The iframe name is read once here. Changing menu.Target later does not change where
            // tree items open, but setting NomeIframePrincipal before CarregarMenu does.
            _nomeIframe = menu.Target;
            _paginaLogin = urlpaginaLogin;
            _paginaInicial = urlpaginaInicial;
            _paginaManSenha = urlpaginaManSenha;
        }

        public void CarregarMenu(DsMENU.CarregaMenuDataTable menusLiberados, Page pagina, string siglaModuloLocal, DataTable modulos = null)
        {
            foreach (DsMENU.CarregaMenuRow itemMenu in menusLiberados.Rows)
            {
                // Rows with EXIBEMENU 0 are skipped, and only parentless rows of type menu item or
                // page become roots, so buttons and restricted operations never start a branch.
                if (itemMenu.EXIBEMENU != 0)
                {
                    // se o item for da página e nao for pai (significa que a página é um item de menu), exibimos ele aqui no primeiro nivel.
                    if (itemMenu.TIPOOBJ == (int)DominioCA.DomTipoObjItemAcesso.Item_de_Menu || itemMenu.TIPOOBJ == (int)DominioCA.DomTipoObjItemAcesso.Página)
                    {
                        //caso não possua id de referencia (idpermissaoPai)
                        if (itemMenu.IsIDPERMISSAOPAINull())
                        {
                            // The root item gets only its description as text; unlike child items,
                            // it receives no URL, target or tooltip even when the row has a URL.
                            _menu.Items.Add(AdicionarNodes(null, itemMenu, menusLiberados, pagina));
                        }
                    }
                }
            }

            // Fixed entries follow the tree in this order: password maintenance, home page, module
            // switcher, then Sair, which is added on every call whatever PaginaLogin holds.
            if (PaginaManSenha != null && PaginaManSenha != string.Empty)
            {
                AddManSenha();
            }

            if (PaginaInicial != null && PaginaInicial != string.Empty)
            {
                AddPaginaInicial();
            }

            // A module table with zero or one row adds no switcher.
            if (modulos != null && modulos.Rows.Count > 1)
            {
                AddModulos(modulos, siglaModuloLocal);
            }

            AddSair();
        }

        /// <summary>
        /// With item null it creates the root item from menuPai; with an existing item it adds
        /// menuPai's children under that item. Parent links must form a tree, since a row that is
        /// its own ancestor would make this recursion never end.
        /// </summary>
        private MenuItem AdicionarNodes(MenuItem item, DsMENU.CarregaMenuRow menuPai, DsMENU.CarregaMenuDataTable menusLiberados, Page pagina)
        {
            if (item == null)
            {
                item = new MenuItem();
                item.Text = menuPai.DESCRICAO;
                item.Selected = false;
            }

            // The numeric id is joined into the filter expression, for example "IDPERMISSAOPAI =
            // 12", which selects the direct children of menuPai.
            DsMENU.CarregaMenuRow[] filhos = (DsMENU.CarregaMenuRow[])menusLiberados.Select("IDPERMISSAOPAI = " + menuPai.IDITEMACESSO);

            foreach (DsMENU.CarregaMenuRow itemMenu in filhos)
            {
                // A second Select per child checks whether it has children of its own. A leaf is
                // shown only when EXIBEMENU equals 1, while a child with children is added without
                // checking EXIBEMENU or TIPOOBJ.
                if (menusLiberados.Select("IDPERMISSAOPAI = " + itemMenu.IDITEMACESSO).Length == 0)
                {
                    //se esse node não tiver items filhos, deve adicionar ele em "item" e não chamar o recurssivamente pois essa chamada faria ele se auto referenciar
                    // isso serve para que o ultimo filho fique dentro do mesmo fluxo anterior ao invés de ser novamente instanciado.
                    if (itemMenu.EXIBEMENU == 1)
                    {
                        AdicionarNodeFilho(item, itemMenu, pagina);
                    }
                }
                else
                {
                    // AdicionarNodeFilho already hangs the new item under item; its children go under it.
                    MenuItem menuItemNovo = AdicionarNodeFilho(item, itemMenu, pagina);
                    AdicionarNodes(menuItemNovo, itemMenu, menusLiberados, pagina);
                }
            }

            return item;
        }

        /// <summary>
        /// Builds one item, attaches it to MenuitemPai and returns it so the caller can hang
        /// grandchildren on it. Any exception is rethrown as a new Exception carrying only the
        /// original message.
        /// </summary>
        private MenuItem AdicionarNodeFilho(MenuItem MenuitemPai, DsMENU.CarregaMenuRow linhaItemMenu, Page pagina)
        {
            try
            {

                MenuItem temp = new MenuItem();
                temp.Selected = false;
                temp.Text = linhaItemMenu.DESCRICAO.ToString();
                // A row whose URL column is DBNull gives an item with text but no link.
                if (linhaItemMenu["URL"] != System.DBNull.Value)
                {
                    // This avoids adding the application path a second time. For example, with
                    // ApplicationPath "/CA", the URL "Pages/X.aspx" becomes "/CA/Pages/X.aspx",
                    // while "/CA/Pages/X.aspx" is kept as is; at the site root "/" it is "/Pages/X.aspx".
                    if (linhaItemMenu.URL.StartsWith(pagina.Request.ApplicationPath.TrimEnd('/') + "/"))
                    {
                        temp.NavigateUrl = linhaItemMenu.URL;
                    }
                    else
                    {
                        temp.NavigateUrl = pagina.Request.ApplicationPath.TrimEnd('/') + "/" + linhaItemMenu.URL;
                    }
                }
                // Tree items open in the iframe named by the menu's Target, while the fixed
                // entries below use _parent.
                temp.Target = this.NomeIframePrincipal;
                temp.ToolTip = linhaItemMenu.DESCRICAO;
                MenuitemPai.Items.Add(temp);

                return temp;//para ser utilizado como pai caso tenha filho
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
        }

        private string GetUrlImage(string nome)
        {
            // The resource name is resolved against the assembly of this object's runtime type.
            return _menu.Page.ClientScript.GetWebResourceUrl(this.GetType(), nome);
        }

        private void AddPaginaInicial()
        {
            MenuItem temp = new MenuItem();
            temp.Selected = false;
            temp.Text = "Página Inicial";
            temp.NavigateUrl = PaginaInicial;
            // With _parent the link replaces the page that contains the frame instead of loading
            // inside the iframe.
            temp.Target = "_parent";
            _menu.Items.Add(temp);
        }

        private void AddSair()
        {
            MenuItem temp = new MenuItem();
            temp.Selected = false;
            temp.Text = "Sair";
            // Sair only navigates to the login URL; nothing here ends a session.
            temp.NavigateUrl = PaginaLogin;
            temp.Target = "_parent";
            _menu.Items.Add(temp);
        }

        private void AddManSenha()
        {
            MenuItem temp = new MenuItem();
            temp.Selected = false;
            temp.Text = "Manutenção de Senha";
            temp.NavigateUrl = PaginaManSenha;
            temp.Target = "_parent";
            _menu.Items.Add(temp);
        }

        private void AddModulos(DataTable modulos, string siglaModuloLocal)
        {
            MenuItem temp = new MenuItem();
            temp.Text = "Ir Para o Módulo";
            temp.Selected = false;

            foreach (DataRow item in modulos.Rows)
            {
                // The current module, matched on SIGLAMODULO as text, is left out. If every row
                // matches, the parent entry is still added with no children.
                if (item["SIGLAMODULO"].ToString() != siglaModuloLocal)
                {
                    // Module entries get text, target and tooltip but no NavigateUrl.
                    var novoMenu = new MenuItem();
                    novoMenu.Selected = false;
                    novoMenu.Text = item["DESCMODULO"].ToString();
                    novoMenu.Target = NomeIframePrincipal;
                    novoMenu.ToolTip = "Acessar o módulo " + item["DESCMODULO"].ToString();
                    temp.Items.Add(novoMenu);
                }
            }

            _menu.Items.Add(temp);
        }
    }
}
