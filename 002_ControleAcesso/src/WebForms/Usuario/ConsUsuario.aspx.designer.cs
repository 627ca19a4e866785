namespace ControleAcesso.WebForms.Usuario
{
    public partial class ConsUsuario
    {
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox txtDesc;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.TextBox txtLogin;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::Utils.Controls.DropDownListUtils ddlEmpresa;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.RadioButtonList rbTipoAcesso;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.RadioButtonList rbSit;
        protected global::DevExpress.Web.ASPxButton btnPesquisar;
        protected global::DevExpress.Web.ASPxGridView grdConsulta;
        protected global::DevExpress.Web.ASPxButton btnIncluir;
        protected global::DevExpress.Web.ASPxButton btnAlterar;
        protected global::DevExpress.Web.ASPxButton btnExcluir;
        protected global::DevExpress.Web.ASPxButton btnVisualizar;
        protected global::DevExpress.Web.ASPxButton btnPerfil;
        protected global::DevExpress.Web.ASPxButton btnDepartamento;
        protected global::DevExpress.Web.ASPxButton btnAltSenha;
    }
}
