namespace ControleAcesso.Library.MasterPages
{
    public partial class Consulta
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::ControleAcesso.Library.UserControls.UCMenuDevExpress UCMenuDevExpress1;
        protected global::System.Web.UI.WebControls.Label lblTituloPagina;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentFiltros;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentGrid;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentToolBar;
        protected global::System.Web.UI.WebControls.Label lblInfLogin;
        protected global::System.Web.UI.UpdateProgress upProgress;
    }
}
