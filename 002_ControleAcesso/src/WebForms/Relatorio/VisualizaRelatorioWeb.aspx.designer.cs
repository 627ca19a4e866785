namespace ControleAcesso.WebForms.Relatorio {
    
    
    public partial class VisualizaRelatorioWeb {
        
        /// <summary>
        /// Head1 control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        
        /// <summary>
        /// form1 control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        
        /// <summary>
        /// ASPxFormLayoutCad control.
        /// </summary>
        protected global::DevExpress.Web.ASPxFormLayout ASPxFormLayoutCad;
        
        /// <summary>
        /// LayoutItemNestedControlContainer1 control.
        /// </summary>
        protected global::DevExpress.Web.LayoutItemNestedControlContainer LayoutItemNestedControlContainer1;
        
        /// <summary>
        /// DV control.
        /// </summary>
        protected global::DevExpress.XtraReports.Web.ASPxWebDocumentViewer DV;
    }
}
