namespace ControleAcesso.WebForms.Parametro
{
   public partial class CadParametro
   {
      protected global::DevExpress.Web.ASPxPageControl PaginasConfig;

      protected global::DevExpress.Web.ContentControl ContentControl1;

      protected global::System.Web.UI.WebControls.Label Label39;

      protected global::Utils.Controls.DropDownListUtils ddlDepUsuarioEscolar;

      protected global::System.Web.UI.WebControls.Label Label1;

      protected global::Utils.Controls.DropDownListUtils ddlPerfilUsuarioEscolarSup;

      protected global::System.Web.UI.WebControls.Label Label2;

      protected global::Utils.Controls.DropDownListUtils ddlPerfilUsuarioEscolarDig;

      protected global::DevExpress.Web.ContentControl ContentControl2;

      protected global::System.Web.UI.WebControls.Label Label20;

      protected global::Utils.Controls.TextBoxUtils txtEmailRemetente;

      protected global::System.Web.UI.WebControls.Label Label21;

      protected global::Utils.Controls.TextBoxUtils txtEmailNomeRemetente;

      protected global::System.Web.UI.WebControls.Label Label22;

      protected global::Utils.Controls.TextBoxUtils txtEmailSMTP;

      protected global::System.Web.UI.WebControls.Label Label23;

      protected global::Utils.Controls.TextBoxUtils txtEmailUsuarioAut;

      protected global::System.Web.UI.WebControls.Label Label24;

      protected global::Utils.Controls.TextBoxUtils txtEmailSenhaAut;

      protected global::DevExpress.Web.ASPxButton btnSalvarFechar;

      protected global::DevExpress.Web.ASPxButton btnFechar;
   }
}
