// Stand-in for DevExpress.Web.ASPxPageControl, its tab pages, TabControlEventArgs and TabControlEventHandler.
// Every tab's content is rendered (the inactive ones hidden), so all their fields post back; the tab the
// user opens travels in a hidden field and is ActiveTabIndex on the server before Page_Load.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web
{
    public delegate void TabControlEventHandler(object source, TabControlEventArgs e);

    public class TabControlEventArgs : EventArgs
    {
    }

    /// <summary>A tab: header Text, and its content as child controls.</summary>
    public class TabPage : Control
    {
        public string Text { get; set; }

        /// <summary>A disabled tab cannot be opened by the user.</summary>
        public bool Enabled
        {
            get { return (bool?)ViewState["Enabled"] ?? true; }
            set { ViewState["Enabled"] = value; }
        }
    }

    [ParseChildren(false)]
    public class ASPxPageControl : WebControl, IPostBackDataHandler
    {
        public ASPxPageControl() : base(HtmlTextWriterTag.Div)
        {
        }

        public event TabControlEventHandler ActiveTabChanged;

        public int ActiveTabIndex
        {
            get { return (int?)ViewState["ActiveTabIndex"] ?? 0; }
            set { ViewState["ActiveTabIndex"] = value; }
        }

        public IList<TabPage> TabPages
        {
            get { return Controls.OfType<TabPage>().ToList(); }
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            int aba;
            if (!int.TryParse(postCollection[postDataKey], out aba) || aba == ActiveTabIndex)
                return false;
            ActiveTabIndex = aba;
            return true;
        }

        public void RaisePostDataChangedEvent()
        {
            if (ActiveTabChanged != null)
                ActiveTabChanged(this, new TabControlEventArgs());
        }

        protected override void RenderContents(HtmlTextWriter w)
        {
            IList<TabPage> abas = TabPages;
            Apoio.Oculto(w, UniqueID, ClientID + "_a", ActiveTabIndex.ToString());
            w.Write("<div class=\"dxtc-tabs\" onclick=\"" + Apoio.Alternar(ClientID + "_a", ClientID) + "\">");
            for (int i = 0; i < abas.Count; i++)
            {
                string texto = HttpUtility.HtmlEncode(abas[i].Text);
                if (abas[i].Enabled)
                    w.Write("<a href=\"#\" data-i=\"" + i + "\" style=\"margin-right:12px" + (i == ActiveTabIndex ? ";font-weight:bold" : "") + "\">" + texto + "</a>");
                else
                    w.Write("<span style=\"margin-right:12px;color:gray\">" + texto + "</span>");
            }
            w.Write("</div>");
            for (int i = 0; i < abas.Count; i++)
            {
                w.Write("<div data-g=\"" + ClientID + "\" data-i=\"" + i + "\"" + (i == ActiveTabIndex ? "" : " style=\"display:none\"") + ">");
                abas[i].RenderControl(w);
                w.Write("</div>");
            }
        }
    }
}
