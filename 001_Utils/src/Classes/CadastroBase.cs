using System;
using System.Web.UI;

namespace Utils.Classes
{
    public class CadastroBase : Base
    {
        /// <summary>
        /// Sends users with no authentication cookie to the login page. It sets the module to "PU"
        /// when none is set, and returns false after redirecting users who must change their
        /// password.
        /// </summary>
        public bool ControlaSessaomodulo()
        {
            if (!Seguranca.ObterCookieAutenticacao(Page))
            {
                Response.Redirect("/ControleAcesso/Login/Login.aspx");
            }


            // The password-change check is skipped on the request that first sets the module.
            if (Session["Sigla_Modulo"] == null)
            {
                Session.Add("Sigla_Modulo", "PU");
            }
            else if(Convert.ToString(Session["AlteraSenha_Login"])=="S")
            {
                Response.Redirect("~/WebForms/Senha/ManutencaoSenha.aspx");
                return false;
            }
            return true;            
        }        
    }

    /// <summary>
    /// Same session check as CadastroBase, for query pages.
    /// </summary>
    public class ConsultaBase : Base
    {
        public bool ControlaSessaomodulo()
        {
            if (!Seguranca.ObterCookieAutenticacao(Page))
            {
                Response.Redirect("/ControleAcesso/Login/Login.aspx");
            }
            if (Session["Sigla_Modulo"] == null)
            {
                Session.Add("Sigla_Modulo", "PU");
            }
            else if (Convert.ToString(Session["AlteraSenha_Login"]) == "S")
            {
                Response.Redirect("~/WebForms/Senha/ManutencaoSenha.aspx");
                return false;
            }
            return true;            
        }        
    }
}
