namespace ControleAcesso.WebForms.ItemAcesso
{
    public partial class CadItemAcesso
    {
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::Utils.Controls.TextBoxUtils txtCodigo;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::Utils.Controls.TextBoxUtils txtDesc;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::Utils.Controls.DropDownListUtils ddlModulo;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::Utils.Controls.DropDownListUtils ddlTipoObj;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::Utils.Controls.TextBoxUtils txtUrl;
        protected global::System.Web.UI.WebControls.Label Label7;
        protected global::Utils.Controls.TextBoxUtils txtNomeObj;
        protected global::System.Web.UI.WebControls.Label Label8;
        protected global::Utils.Controls.DropDownListUtils ddlItemPai;
        protected global::System.Web.UI.WebControls.Label Label9;
        protected global::Utils.Controls.TextBoxUtils txtSequencia;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::Utils.Controls.RadioButtonListUtils rbSituacao;
        protected global::System.Web.UI.WebControls.Label Label10;
        protected global::Utils.Controls.RadioButtonListUtils rbExibeMenu;
        protected global::DevExpress.Web.ASPxPopupControl popUp;
        protected global::DevExpress.Web.ASPxButton btnSalvarNovo;
        protected global::DevExpress.Web.ASPxButton btnSalvarFechar;
        protected global::DevExpress.Web.ASPxButton btnHistorico;
        protected global::DevExpress.Web.ASPxButton btnFechar;
    }
}
