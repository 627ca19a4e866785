// Stand-in for DevExpress ASP.NET controls: helpers shared by the stand-in controls (not a DevExpress type).
using System;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.UI;

namespace DevExpress.Web
{
    internal static class Apoio
    {
        /// <summary>Key value as text: numbers compare by value (15, 15.0 and 15m give "15").</summary>
        internal static string Chave(object valor)
        {
            IConvertible c = valor as IConvertible;
            if (c != null && c.GetTypeCode() >= TypeCode.SByte && c.GetTypeCode() <= TypeCode.Decimal)
                return Convert.ToDecimal(valor).ToString("0.############################", CultureInfo.InvariantCulture);
            return Convert.ToString(valor, CultureInfo.InvariantCulture);
        }

        /// <summary>Rows of a DataTable (its DefaultView, so deleted rows are left out) or a DataView; null gives none.</summary>
        internal static DataView Visao(object fonte)
        {
            DataTable tabela = fonte as DataTable;
            return tabela != null ? tabela.DefaultView : fonte as DataView;
        }

        internal static void Oculto(HtmlTextWriter w, string nome, string id, string valor)
        {
            w.Write("<input type=\"hidden\" name=\"" + nome + "\"" + (id == null ? "" : " id=\"" + id + "\"") +
                " value=\"" + HttpUtility.HtmlAttributeEncode(valor ?? "") + "\" />");
        }

        /// <summary>
        /// onclick of a strip of links a[data-i] (tab headers, pager): stores the index in the hidden field
        /// and shows only the elements of group "grupo" whose data-i is that index.
        /// </summary>
        internal static string Alternar(string oculto, string grupo)
        {
            return "var a=event.target.closest('a[data-i]');if(a){var i=a.getAttribute('data-i');" +
                "document.getElementById('" + oculto + "').value=i;" +
                "document.querySelectorAll('[data-g=" + grupo + "]').forEach(function(e){e.style.display=e.getAttribute('data-i')==i?'':'none'});" +
                "this.querySelectorAll('a[data-i]').forEach(function(e){e.style.fontWeight=e==a?'bold':''})}return false;";
        }
    }
}
