namespace ControleAcesso.Login
{
    public partial class Login
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label lblLogin;
        protected global::System.Web.UI.WebControls.TextBox txtUsuario;
        protected global::System.Web.UI.WebControls.Label lblUsuario;
        protected global::System.Web.UI.WebControls.Label lblSenha;
        protected global::System.Web.UI.WebControls.TextBox txtSenha;
        protected global::System.Web.UI.WebControls.DropDownList ddlEmpresa;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorEmp;
        protected global::System.Web.UI.WebControls.ImageButton btnLogar;
        protected global::System.Web.UI.WebControls.ImageButton LimparCookieLogin;
        protected global::System.Web.UI.WebControls.ImageButton RecuperarSenha;
        protected global::DevExpress.Web.ASPxPopupControl popUp;
    }
}
