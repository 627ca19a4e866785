namespace ControleAcesso.WebForms.Auditoria
{
    public partial class ConsAuditoria
    {
        protected global::DevExpress.Web.ASPxGridView grdHistorico;
        protected global::DevExpress.Web.ASPxButton btnFechar;
    }
}
