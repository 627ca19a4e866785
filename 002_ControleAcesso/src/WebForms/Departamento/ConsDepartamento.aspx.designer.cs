namespace ControleAcesso.WebForms.Departamento
{
    public partial class ConsDepartamento
    {
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::Utils.Controls.TextBoxUtils txtCodigo;
        protected global::DevExpress.Web.ASPxButton btnPesquisar;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox txtDesc;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.RadioButtonList rbSit;
        protected global::DevExpress.Web.ASPxGridView grdConsulta;
        protected global::DevExpress.Web.ASPxButton btnIncluir;
        protected global::DevExpress.Web.ASPxButton btnAlterar;
        protected global::DevExpress.Web.ASPxButton btnVisualizar;
        protected global::DevExpress.Web.ASPxButton btnExcluir;
    }
}
