namespace ControleAcesso.WebForms.Modulo
{
    public partial class ConsModulo
    {
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::Utils.Controls.TextBoxUtils txtCodigo;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.TextBox txtSigla;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox txtDesc;
        protected global::DevExpress.Web.ASPxButton btnPesquisar;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.RadioButtonList rbSit;
        protected global::DevExpress.Web.ASPxGridView grdConsulta;
        protected global::DevExpress.Web.ASPxButton btnIncluir;
        protected global::DevExpress.Web.ASPxButton btnAlterar;
        protected global::DevExpress.Web.ASPxButton btnVisualizar;
    }
}
