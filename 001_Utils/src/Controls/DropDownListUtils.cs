/*
 * DropDownList that carries a required flag, a table name, a column name and a caption. Only
 * Required changes the output, through Render; the other three are held for other code to read.
 */
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Web.UI;

namespace Utils.Controls
{
    public class DropDownListUtils : DropDownList
    {
        /// <summary>
        /// These are plain fields rather than ViewState, so values set in code last only for the
        /// current request.
        /// </summary>
        private bool _Required;
        private string _Tabela;
        private string _Campo;
        private string _Label;

        public DropDownListUtils()
        {

        }

        [Category("Behavior")]
        [Description("Define se o Preenchimento do DropDownList é Obrigatório.")]
        public bool Required
        {
            get { return _Required; }
            set { _Required = value; }
        }

        [Category("Data")]
        [Description("Define o Nome da Tabela Vinculado ao DropDownList.")]
        public string Tabela
        {
            get { return _Tabela; }
            set { _Tabela = value; }
        }

        [Category("Data")]
        [Description("Define o Nome do Atributo Vinculado ao DropDownList.")]
        public string Campo
        {
            get { return _Campo; }
            set { _Campo = value; }
        }

        [Category("Appearance")]
        [Description("Descrição referente a informação viculada ao DropDownList.")]
        public string Label
        {
            get { return _Label; }
            set { _Label = value; }
        }

        /// <summary>
        /// Adding the style before base.Render puts the light yellow background on the select tag
        /// whenever Required is set. A list that isn't enabled is drawn disabled.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            if (Required)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, "#FFFFCC");
            }
            // IsEnabled is also false when a parent control is disabled, so the list is drawn
            // disabled in that case too.
            if (!IsEnabled) writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");

            base.Render(writer);
        }
    }
}
