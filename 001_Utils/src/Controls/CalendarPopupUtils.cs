/*
 * A date-picker control that extends eWorld.UI.CalendarPopup with four stored settings. When
 * Required is true, it shades the rendered control pale yellow and then leaves all output to the
 * base control.
 */
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Utils.Controls
{
    public class CalendarPopupUtils : eWorld.UI.CalendarPopup
    {
        private bool _Required = false;
        /// <summary>
        /// These three default to null and are only stored and returned by their properties;
        /// nothing in this class reads them.
        /// </summary>
        private string _DataMember = null;
        private string _DataField = null;
        private string _Label = null;

        public CalendarPopupUtils() : base()
        {
        }

        [Description("Define se o Preenchimento do DropDownList é Obrigatório."),
        Category("Behavior")]
        public bool Required
        {
            get { return _Required; }
            set { _Required = value; }
        }

        [Category("Data"),
        Description("Define o Nome da Tabela Vinculado ao DropDownList.")]
        public string DataMember
        {
            get { return _DataMember; }
            set { _DataMember = value; }
        }

        [Description("Define o Nome do Atributo Vinculado ao DropDownList."),
        Category("Data")]
        public string DataField
        {
            get { return _DataField; }
            set { _DataField = value; }
        }

        [Category("Appearance"),
        Description("Descrição referente a informação viculada ao DropDownList.")]
        public string Label
        {
            get { return _Label; }
            set { _Label = value; }
        }
        protected override void Render(HtmlTextWriter writer)
        {
            // The writer applies queued style attributes to the next tag it opens, so this must
            // run before base.Render. When Required is false, the output is unchanged.
            if (Required)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, "#FFFFCC");
            }
            base.Render(writer);
        }
    }
}
