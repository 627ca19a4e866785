/*
 * Adds two string settings, DataMember and DataField, naming a table and a column for the
 * CheckBox. They live in plain fields for the current request, and nothing in this class reads
 * them.
 */
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace Utils.Controls
{
    public class CheckBoxUtils : CheckBox
    {
        private string _DataMember;
        private string _DataField;


        public CheckBoxUtils()
        {

        }


        [Category("Data")]
        [Description("Define o Nome da Tabela Vinculado ao CheckBox.")]
        public string DataMember
        {
            get { return _DataMember; }
            set { _DataMember = value; }
        }

        [Category("Data")]
        [Description("Define o Nome do Atributo Vinculado ao CheckBox.")]
        public string DataField
        {
            get { return _DataField; }
            set { _DataField = value; }
        }
    }
}
