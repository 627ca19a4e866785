namespace ControleAcesso.WebForms.Agendamento
{
    public partial class ConsAgendamento
    {
        protected global::System.Web.UI.WebControls.Label Label5;

        protected global::System.Web.UI.WebControls.DropDownList ddlUnidadeAtd;

        protected global::AjaxControlToolkit.ListSearchExtender ListSearchExtender2;

        protected global::System.Web.UI.WebControls.Label Label6;

        protected global::Utils.Controls.TextBoxUtils txtDataIni;

        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;

        protected global::System.Web.UI.WebControls.Label Label7;

        protected global::Utils.Controls.TextBoxUtils txtDataFim;

        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender2;

        protected global::DevExpress.Web.ASPxButton btnPesquisar;

        protected global::DevExpress.Web.ASPxGridView grdConsulta;

        protected global::DevExpress.Web.ASPxPopupControl popUp;

        protected global::DevExpress.Web.PopupControlContentControl PopupControlContentControl1;

        protected global::DevExpress.Web.ASPxButton btnImprimir;
    }
}
