/*
 * User control whose page-load and pre-render handlers are both empty, adding no server-side
 * behaviour.
 */
using System;

namespace ControleAcesso.Library.UserControls
{
    public partial class UCCronometroSessao : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected override void OnPreRender(EventArgs e)
        {
        }
    }
}
