using System;
using System.Web.UI;

namespace Utils.Classes
{
    /// <summary>
    /// Page base that adds module-session control on top of the rights handling in Base.
    /// </summary>
    public class CadastroBase : Base
    {
        /// <summary>
        /// Controla as cessões com a criação de sessões dos modulos
        /// Sends users with no authentication cookie to the login page. It sets the module to "PU"
        /// when none is set, and returns false after redirecting users who must change their
        /// password.
        /// </summary>
        public bool ControlaSessaomodulo()
        {
            //Verifica se o cookie 'autenticacao' foi criado na página de login
            if (!Seguranca.ObterCookieAutenticacao(Page))
            {
                // Redirect ends the request, so no module session is created without the
                // authentication cookie.
                Response.Redirect("/ControleAcesso/Login/Login.aspx");
            }


            //Cria a sessão do módulo no sistema.
            // The password-change check is skipped on the request that first sets the module.
            if (Session["Sigla_Modulo"] == null)
            {
                // On the first call this only sets the module to "PU" and returns true. The
                // AlteraSenha_Login check runs only when Sigla_Modulo already exists.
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
}
