// Stand-in for DevExpress.Web.ASPxPopupControl and PopupVerticalAlign: a window over the page showing the
// page at ContentUrl in an iframe (and any inline children), with a client object named by
// ClientInstanceName exposing Show() and Hide(). The object is sent again in every response, full or
// partial (UpdatePanel), so Show() always carries the latest URL, title and size.
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web
{
    /// <summary>
    /// Only two of DevExpress's PopupVerticalAlign values are defined here, and Render puts the
    /// window 40px from the top for any value but WindowCenter.
    /// </summary>
    public enum PopupVerticalAlign
    {
        NotSet,
        WindowCenter
    }

    public class ASPxPopupControl : Panel
    {
        public string ClientInstanceName { get; set; }
        public string HeaderText { get; set; }
        public string ContentUrl { get; set; }
        public bool Modal { get; set; }
        public bool ShowCloseButton { get; set; } = true;
        public PopupVerticalAlign PopupVerticalAlign { get; set; }

        /// <summary>Shows the window in this response only (not kept for later postbacks).</summary>
        public bool ShowOnPageLoad { get; set; }

        private string NomeCliente
        {
            get { return string.IsNullOrEmpty(ClientInstanceName) ? ClientID : ClientInstanceName; }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            string id = ClientID;
            string url = string.IsNullOrEmpty(ContentUrl) ? "" : ResolveUrl(ContentUrl);
            string script = "window['" + NomeCliente + "']={" +
                "Show:function(){var d=document.getElementById('" + id + "');if(!d)return;" +
                "document.getElementById('" + id + "_h').textContent=" + HttpUtility.JavaScriptStringEncode(HeaderText ?? "", true) + ";" +
                "var j=document.getElementById('" + id + "_j');j.style.width='" + Width + "';j.style.height='" + Height + "';" +
                "var u=" + HttpUtility.JavaScriptStringEncode(url, true) + ",f=document.getElementById('" + id + "_i');" +
                "f.style.display=u?'':'none';if(u)f.src=u;d.style.display=''}," +
                "Hide:function(){var d=document.getElementById('" + id + "');if(!d)return;d.style.display='none';" +
                "document.getElementById('" + id + "_i').src='about:blank'}};" +
                (ShowOnPageLoad ? "window['" + NomeCliente + "'].Show();" : "");
            if (ScriptManager.GetCurrent(Page) != null)
                ScriptManager.RegisterStartupScript(Page, typeof(ASPxPopupControl), id, script, true);
            else
                Page.ClientScript.RegisterStartupScript(typeof(ASPxPopupControl), id, script, true);
        }

        protected override void Render(HtmlTextWriter w)
        {
            string id = ClientID;
            w.Write("<div id=\"" + id + "\" style=\"display:none\">");
            if (Modal)
                w.Write("<div style=\"position:fixed;left:0;top:0;right:0;bottom:0;background:rgba(0,0,0,.4);z-index:10000\"></div>");
            w.Write("<div id=\"" + id + "_j\" style=\"position:fixed;z-index:10001;left:50%;" +
                (PopupVerticalAlign == PopupVerticalAlign.WindowCenter ? "top:50%;transform:translate(-50%,-50%)" : "top:40px;transform:translateX(-50%)") +
                ";width:" + Width + ";height:" + Height + ";display:flex;flex-direction:column;background:#fff;border:1px solid #666\">");
            w.Write("<div style=\"padding:4px 6px;background:#dde4ee;font-weight:bold\">");
            if (ShowCloseButton)
                w.Write("<a href=\"#\" style=\"float:right;text-decoration:none\" onclick=\"window['" + NomeCliente + "'].Hide();return false;\">&#x2715;</a>");
            w.Write("<span id=\"" + id + "_h\">" + HttpUtility.HtmlEncode(HeaderText) + "</span></div>");
            RenderChildren(w);
            w.Write("<iframe id=\"" + id + "_i\" style=\"flex:1;width:100%;border:0;display:none\"></iframe></div></div>");
        }
    }
}
