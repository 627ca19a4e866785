/*
 * CheckBox that keeps an integer right number in ViewState under a key built from its ID, such as
 * 'chkA_Direito'. Convert.ToInt32 turns a null read into 0.
 */
using System;
using System.ComponentModel;
using Utils.Classes;

namespace Utils.Controls
{
    public class CheckBoxDireitos : CheckBoxUtils
    {
        public CheckBoxDireitos()
        {

        }

        [Category("Direitos")]
        [Description("Direito associado ao CheckBox.")]
        [DefaultValue(0)]
        public int Direito
        {
            get {return Convert.ToInt32(Utilitarios.GetViewState(ViewState, ID+"_Direito"));}
            set { Utilitarios.AddViewState(ViewState, ID + "_Direito", value); }
        }
    }
}
