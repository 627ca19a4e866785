using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.Security;
using System.Globalization;
using System.Text;

namespace Utils.Classes
{
    /// <summary>
    /// Rotinas de uso geral do sistema.
    /// </summary>
    public static partial class Utilitarios
    {
        public static void AddViewState(StateBag state, string name, object value)
        {
            Utils.Controls.TextBoxUtils.AddViewState(state, name, value);
        }

        /// <summary>
        /// Returns null when nothing is stored under the name.
        /// </summary>
        public static object GetViewState(StateBag state, string name)
        {
            return GetViewState(state, name, false, null);
        }

        public static object GetViewState(StateBag state, string name, bool criar, object valor)
        {
            return Utils.Controls.TextBoxUtils.GetViewState(state, name, criar, valor);
        }

        /// <summary>
        /// Troca cada letra acentuada pela letra sem acento, um caractere por outro; null volta null.
        /// </summary>
        public static string RemoverAcentos(string texto)
        {
            if (texto == null)
                return null;
            StringBuilder sb = new StringBuilder();
            foreach (char c in texto.Normalize(NormalizationForm.FormD))
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                    sb.Append(c);
            return sb.ToString().Normalize(NormalizationForm.FormC);
        }

        /// <summary>
        /// Trunca (sem arredondar) o valor na quantidade de casas decimais.
        /// </summary>
        public static decimal Truncar(decimal valor, int casas)
        {
            decimal fator = (decimal)Math.Pow(10, casas);
            return Math.Truncate(valor * fator) / fator;
        }
    }
}
