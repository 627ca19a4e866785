namespace ControleAcesso.WebForms.Perfil {
    
    
    public partial class CadPerfil {
        
        /// <summary>
        /// ASPxPageControl1 control.
        /// </summary>
        protected global::DevExpress.Web.ASPxPageControl ASPxPageControl1;
        
        /// <summary>
        /// ContentControl1 control.
        /// </summary>
        protected global::DevExpress.Web.ContentControl ContentControl1;
        
        /// <summary>
        /// Label6 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label Label6;
        
        /// <summary>
        /// txtCodigo control.
        /// </summary>
        protected global::Utils.Controls.TextBoxUtils txtCodigo;
        
        /// <summary>
        /// Label2 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label Label2;
        
        /// <summary>
        /// txtDesc control.
        /// </summary>
        protected global::Utils.Controls.TextBoxUtils txtDesc;
        
        /// <summary>
        /// Label7 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label Label7;
        
        /// <summary>
        /// ddlModulo control.
        /// </summary>
        protected global::Utils.Controls.DropDownListUtils ddlModulo;
        
        /// <summary>
        /// Label1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label Label1;
        
        /// <summary>
        /// rbSituacao control.
        /// </summary>
        protected global::Utils.Controls.RadioButtonListUtils rbSituacao;
        
        /// <summary>
        /// ContentControl2 control.
        /// </summary>
        protected global::DevExpress.Web.ContentControl ContentControl2;
        
        /// <summary>
        /// Label8 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label Label8;
        
        /// <summary>
        /// ddlEmpresa control.
        /// </summary>
        protected global::Utils.Controls.DropDownListUtils ddlEmpresa;
        
        /// <summary>
        /// btnAdd control.
        /// </summary>
        protected global::DevExpress.Web.ASPxButton btnAdd;
        
        /// <summary>
        /// grdItem control.
        /// </summary>
        protected global::DevExpress.Web.ASPxGridView grdItem;
        
        /// <summary>
        /// btnExcluir control.
        /// </summary>
        protected global::DevExpress.Web.ASPxButton btnExcluir;
        
        /// <summary>
        /// popUp control.
        /// </summary>
        protected global::DevExpress.Web.ASPxPopupControl popUp;
        
        /// <summary>
        /// btnSalvarNovo control.
        /// </summary>
        protected global::DevExpress.Web.ASPxButton btnSalvarNovo;
        
        /// <summary>
        /// btnSalvarFechar control.
        /// </summary>
        protected global::DevExpress.Web.ASPxButton btnSalvarFechar;
        
        /// <summary>
        /// btnHistorico control.
        /// </summary>
        protected global::DevExpress.Web.ASPxButton btnHistorico;
        
        /// <summary>
        /// btnFechar control.
        /// </summary>
        protected global::DevExpress.Web.ASPxButton btnFechar;
    }
}
