namespace ControleAcesso.Library.UserControls
{
    public partial class UCMenuDevExpress
    {
        protected global::DevExpress.Web.ASPxMenu ASPxMenu1;
    }
}
