/*
 * RadioButtonList with the same table, column, required and caption settings as the drop-down
 * variant, kept in plain fields for the current request. Only Required affects the output.
 */
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Web.UI;

namespace Utils.Controls
{
    public class RadioButtonListUtils : RadioButtonList
    {
        private string _Tabela;
        private string _Campo;
        private bool _Required;
        private string _Label;

        public RadioButtonListUtils()
        {

        }

        [Category("Data")]
        [Description("Define o Nome da Tabela Vinculado ao RadioButtonList.")]
        public string Tabela
        {
            get { return _Tabela; }
            set { _Tabela = value; }
        }

        [Category("Data")]
        [Description("Define o Nome do Atributo Vinculado ao RadioButtonList.")]
        public string Campo
        {
            get { return _Campo; }
            set { _Campo = value; }
        }

        [Category("Behavior")]
        [Description("Define se o Preenchimento do RadioButtonList é Obrigatório.")]
        public bool Required
        {
            get { return _Required; }
            set { _Required = value; }
        }

        [Category("Appearance")]
        [Description("Descrição referente a informação viculada ao RadioButtonList.")]
        public string Label
        {
            get { return _Label; }
            set { _Label = value; }
        }

        /// <summary>
        /// The style is added before base.Render, so it lands on the outer element the list writes
        /// and gives the whole group the light yellow background. Unlike the drop-down variant,
        /// nothing is added for a disabled list.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            if (Required)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, "#FFFFCC");
            }

            base.Render(writer);
        }        
    }
}
