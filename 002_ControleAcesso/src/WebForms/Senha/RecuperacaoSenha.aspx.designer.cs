namespace ControleAcesso.WebForms.Senha
{
    public partial class RecuperacaoSenha
    {
        protected global::Utils.Controls.TextBoxUtils txtLogin;
        protected global::DevExpress.Web.ASPxButton btnEnviar;
        protected global::DevExpress.Web.ASPxButton btnFechar;
    }
}
