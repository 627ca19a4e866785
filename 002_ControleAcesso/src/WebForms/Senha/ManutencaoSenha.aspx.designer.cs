namespace ControleAcesso.WebForms.Senha
{
    public partial class ManutencaoSenha
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::Utils.Controls.TextBoxUtils txtDesc;
        protected global::Utils.Controls.TextBoxUtils txtLogin;
        protected global::System.Web.UI.WebControls.TextBox txtNovaSenha;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox txtConfere;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidator1;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected global::DevExpress.Web.ASPxButton btnSalvarFechar;
        protected global::DevExpress.Web.ASPxButton btnFechar;
    }
}
