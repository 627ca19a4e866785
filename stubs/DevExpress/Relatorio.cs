// Stand-in for DevExpress.XtraReports.UI.XtraReport and DevExpress.XtraReports.Web.ASPxWebDocumentViewer:
// a report is a title, header lines and its data; the viewer renders it as printable HTML with the data
// as a plain table (one column per column of the DataSource, headed by its Caption).
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraReports.UI
{
    public class XtraReport
    {
        public string DisplayName { get; set; }
        public List<string> HeaderLines { get; } = new List<string>();

        /// <summary>A DataTable or DataView.</summary>
        public object DataSource { get; set; }
    }
}

namespace DevExpress.XtraReports.Web
{
    public class ASPxWebDocumentViewer : WebControl
    {
        private XtraReport relatorio;

        public ASPxWebDocumentViewer() : base(HtmlTextWriterTag.Div)
        {
        }

        public void OpenReport(XtraReport report)
        {
            relatorio = report;
        }

        protected override void RenderContents(HtmlTextWriter w)
        {
            if (relatorio == null)
                return;
            w.Write("<button type=\"button\" onclick=\"window.print()\">Imprimir</button>");
            w.Write("<h2>" + HttpUtility.HtmlEncode(relatorio.DisplayName) + "</h2>");
            foreach (string linha in relatorio.HeaderLines)
                w.Write("<p>" + HttpUtility.HtmlEncode(linha) + "</p>");
            DataView visao = DevExpress.Web.Apoio.Visao(relatorio.DataSource);
            if (visao == null)
                return;
            w.Write("<table border=\"1\" cellspacing=\"0\" cellpadding=\"3\"><tr>");
            foreach (DataColumn c in visao.Table.Columns)
                w.Write("<th>" + HttpUtility.HtmlEncode(c.Caption) + "</th>");
            w.Write("</tr>");
            foreach (DataRowView linha in visao)
            {
                w.Write("<tr>");
                foreach (DataColumn c in visao.Table.Columns)
                    w.Write("<td>" + HttpUtility.HtmlEncode(Convert.ToString(linha[c.ColumnName])) + "</td>");
                w.Write("</tr>");
            }
            w.Write("</table>");
        }
    }
}
