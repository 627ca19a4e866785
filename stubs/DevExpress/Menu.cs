// Stand-in for DevExpress.Web.ASPxMenu, MenuItem, MenuItemEventArgs and MenuItemEventHandler: a menu bar with
// drop-downs (CSS only). Items are kept in ViewState; an item links to NavigateUrl ("~/" resolved) in its
// Target, and an item with no URL and no sub-items posts back and raises ItemClick.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web
{
    public delegate void MenuItemEventHandler(object source, MenuItemEventArgs e);

    public class MenuItemEventArgs : EventArgs
    {
        public MenuItemEventArgs(MenuItem item)
        {
            Item = item;
        }

        public MenuItem Item { get; private set; }
    }

    public class MenuItem
    {
        public string Text { get; set; }
        public string NavigateUrl { get; set; }
        public string Target { get; set; }
        public string ToolTip { get; set; }
        /// <summary>
        /// Selected is neither rendered nor saved with the items in this stub, so it is lost on
        /// postback, unlike DevExpress, whose menu shows the selected item highlighted when item
        /// selection is allowed.
        /// </summary>
        public bool Selected { get; set; }
        public MenuItemCollection Items { get; } = new MenuItemCollection();
    }

    public class MenuItemCollection : Collection<MenuItem>
    {
    }

    public class ASPxMenu : WebControl, IPostBackEventHandler
    {
        public ASPxMenu() : base(HtmlTextWriterTag.Div)
        {
        }

        public event MenuItemEventHandler ItemClick;

        public MenuItemCollection Items { get; } = new MenuItemCollection();

        /// <summary>Frame or window for items that name none.</summary>
        public string Target { get; set; }

        private static object[] Salvar(MenuItemCollection itens)
        {
            return itens.Select(i => (object)new object[] { i.Text, i.NavigateUrl, i.Target, i.ToolTip, Salvar(i.Items) }).ToArray();
        }

        private static void Carregar(MenuItemCollection itens, object[] estado)
        {
            foreach (object[] e in estado)
            {
                MenuItem item = new MenuItem { Text = (string)e[0], NavigateUrl = (string)e[1], Target = (string)e[2], ToolTip = (string)e[3] };
                Carregar(item.Items, (object[])e[4]);
                itens.Add(item);
            }
        }

        protected override object SaveViewState()
        {
            return new Pair(base.SaveViewState(), Salvar(Items));
        }

        protected override void LoadViewState(object savedState)
        {
            Pair estado = (Pair)savedState;
            base.LoadViewState(estado.First);
            Items.Clear();
            Carregar(Items, (object[])estado.Second);
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            MenuItem item = null;
            MenuItemCollection itens = Items;
            foreach (string i in eventArgument.Split('_'))
            {
                item = itens[int.Parse(i)];
                itens = item.Items;
            }
            if (ItemClick != null)
                ItemClick(this, new MenuItemEventArgs(item));
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page.ClientScript.GetPostBackEventReference(this, "");
        }

        protected override void RenderContents(HtmlTextWriter w)
        {
            string s = "#" + ClientID;
            w.Write("<style>" + s + " ul{list-style:none;margin:0;padding:0}" + s + ">ul>li{display:inline-block}" + s + " li{position:relative}" +
                s + " li ul{display:none;position:absolute;left:0;top:100%;min-width:180px;background:#fff;border:1px solid #999;z-index:9000}" +
                s + " li li ul{left:100%;top:0}" + s + " li:hover>ul{display:block}" + s + " a{display:block;padding:4px 10px;white-space:nowrap}</style>");
            Renderizar(w, Items, "");
        }

        private void Renderizar(HtmlTextWriter w, MenuItemCollection itens, string caminho)
        {
            w.Write("<ul>");
            for (int i = 0; i < itens.Count; i++)
            {
                MenuItem item = itens[i];
                string href = !string.IsNullOrEmpty(item.NavigateUrl) ? ResolveUrl(item.NavigateUrl)
                    : item.Items.Count == 0 ? Page.ClientScript.GetPostBackClientHyperlink(this, caminho + i) : null;
                w.Write("<li><a" + (href == null ? "" : " href=\"" + HttpUtility.HtmlAttributeEncode(href) + "\"") +
                    (string.IsNullOrEmpty(item.NavigateUrl) ? "" : " target=\"" + HttpUtility.HtmlAttributeEncode(item.Target ?? Target) + "\"") +
                    " title=\"" + HttpUtility.HtmlAttributeEncode(item.ToolTip) + "\">" + HttpUtility.HtmlEncode(item.Text) + "</a>");
                if (item.Items.Count > 0)
                    Renderizar(w, item.Items, caminho + i + "_");
                w.Write("</li>");
            }
            w.Write("</ul>");
        }
    }
}
