// Stand-in for DevExpress.Web containers: ASPxRoundPanel with PanelContent, ASPxFormLayout with
// LayoutItemNestedControlContainer, and the content containers ContentControl and PopupControlContentControl.
// Their markup children are ordinary child controls.
using System.Web.UI.WebControls;

namespace DevExpress.Web
{
    /// <summary>A titled box: HeaderText is shown as the Panel's legend.</summary>
    public class ASPxRoundPanel : Panel
    {
        public string HeaderText
        {
            get { return GroupingText; }
            set { GroupingText = value; }
        }
    }

    public class PanelContent : PlaceHolder
    {
    }

    public class ASPxFormLayout : Panel
    {
    }

    public class LayoutItemNestedControlContainer : PlaceHolder
    {
    }

    /// <summary>Content of a tab page.</summary>
    public class ContentControl : PlaceHolder
    {
    }

    /// <summary>Inline content of a popup.</summary>
    public class PopupControlContentControl : PlaceHolder
    {
    }
}
