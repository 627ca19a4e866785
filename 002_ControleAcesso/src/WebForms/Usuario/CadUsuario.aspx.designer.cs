namespace ControleAcesso.WebForms.Usuario
{
    public partial class CadUsuario
    {
        protected global::DevExpress.Web.ASPxPageControl Paginas;
        protected global::DevExpress.Web.ContentControl ContentControl1;
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::Utils.Controls.TextBoxUtils txtCodigo;
        protected global::System.Web.UI.WebControls.Label Label12;
        protected global::Utils.Controls.RadioButtonListUtils rbTipoAcesso;
        protected global::System.Web.UI.WebControls.Label Label8;
        protected global::Utils.Controls.TextBoxUtils txtNomeCompleto;
        protected global::System.Web.UI.WebControls.Label Label13;
        protected global::Utils.Controls.TextBoxUtils txtCPF;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::Utils.Controls.TextBoxUtils txtEmail;
        protected global::System.Web.UI.WebControls.Label lblLogin;
        protected global::Utils.Controls.TextBoxUtils txtLogin;
        protected global::System.Web.UI.WebControls.Label Label9;
        protected global::Utils.Controls.RadioButtonListUtils rbSituacao;
        protected global::System.Web.UI.WebControls.Label Label10;
        protected global::Utils.Controls.RadioButtonListUtils rbAltSenha;
        protected global::Utils.Controls.TextBoxUtils txtSenha;
        protected global::DevExpress.Web.ContentControl ContentControl3;
        protected global::System.Web.UI.WebControls.Label Label7;
        protected global::Utils.Controls.DropDownListUtils ddlEmpresa;
        protected global::System.Web.UI.WebControls.Label Label11;
        protected global::Utils.Controls.DropDownListUtils ddlDepartamento;
        protected global::DevExpress.Web.ASPxButton btnAdd;
        protected global::DevExpress.Web.ASPxGridView grdItem;
        protected global::DevExpress.Web.ASPxButton btnExcluir;
        protected global::DevExpress.Web.ASPxPopupControl popUp;
        protected global::DevExpress.Web.ASPxButton btnSalvarFechar;
        protected global::DevExpress.Web.ASPxButton btnHistorico;
        protected global::DevExpress.Web.ASPxButton btnFechar;
    }
}
