/*
 * Page with no code-behind logic; Page_Load is empty, so only its markup renders.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ControleAcesso.Classes;

namespace ControleAcesso.WebForms.PopUp
{
    public partial class SessaoExpirada : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
