/*
 * Gives query pages a session check that sends users without the authentication cookie to login,
 * stores a default module code, and sends users flagged for a password change to the password
 * page.
 */
using System;

namespace Utils.Classes
{
    /// <summary>
    /// Same session check as CadastroBase, for query pages.
    /// </summary>
    public class ConsultaBase : Base
    {
        public bool ControlaSessaomodulo()
        {
            //Verifica se o usuário está Autenticado, caso o cookie exista, o usuario tem acesso ao sistema. 
            bool existeCookieAutenticado = Seguranca.ObterCookieAutenticacao(this.Page);

            if (!existeCookieAutenticado)
                Response.Redirect("/ControleAcesso/Login/Login.aspx");

            // Because of the else-if, the password flag is only checked when Sigla_Modulo already
            // existed.
            if (Session["Sigla_Modulo"] == null)
                Session.Add("Sigla_Modulo", "PU");

            //Verifica se existe alguma solicitação de manutenção de senha, caso exista o Usuário é convidado a trocar de senha.
            else if (Convert.ToString(Session["AlteraSenha_Login"]) == "S")
            {
                Response.Redirect("~/WebForms/Senha/ManutencaoSenha.aspx");
                return false;     
            }

            return true;
        }
    }
}
