// Stand-in for DevExpress.Web.ASPxButton: an ASP.NET Button (submit input; Click, Enabled, CausesValidation, IButtonControl).
namespace DevExpress.Web
{
    public class ASPxButton : System.Web.UI.WebControls.Button
    {
    }
}
