using System;

namespace Utils.Classes
{
    public static class Extenso
    {       
        public static string[] Centenas =
        {
            "CEM", "DUZENTOS", "TREZENTOS", "QUATROCENTOS", "QUINHENTOS",
            "SEISCENTOS", "SETECENTOS", "OITOCENTOS", "NOVECENTOS"
        };

        public static string[] Dezenas =
        {
            "VINTE", "TRINTA", "QUARENTA", "CINQUENTA", "SESSENTA",
            "SETENTA", "OITENTA", "NOVENTA"
        };

        public static string[] Dez =
        {
            "DEZ", "ONZE", "DOZE", "TREZE", "QUATORZE",
            "QUINZE", "DEZESSEIS", "DEZESSETE", "DEZOITO", "DEZENOVE"
        };

        public static string[] Unidades = { "UM", "DOIS", "TRES", "QUATRO", "CINCO", "SEIS", "SETE", "OITO", "NOVE" };

        public const string MoedaSingular = "REAL";
        public const string MoedaPlural = "REAIS";
        public const string CentSingular = "CENTAVO";
        public const string CentPlural = "CENTAVOS";
        public const string Zero = "ZERO";

        /// <summary>
        /// Parte must be exactly three digits, e.g. "115" gives "CENTO E QUINZE" and "020" gives
        /// "VINTE"; "000" gives an empty string.
        /// </summary>
        private static string Ext3(string Parte)
        {
            string Ext = "";
            int i = Convert.ToInt32(Parte[0].ToString());
            if (i == 0)
                Ext = "";
            else
                Ext = Centenas[i -1];

            // Exactly 100 is "CEM"; anything from 101 to 199 uses "CENTO".
            if (i == 1 && Convert.ToDecimal(Parte) > 100.0m)
                Ext = "CENTO";

            i = Convert.ToInt32(Parte[1].ToString());
            // A tens digit of 1 picks from Dez by the units digit, e.g. "017" gives Dez[7],
            // "DEZESSETE".
            if (i == 1)
            {
                i = Convert.ToInt32(Parte[2].ToString());
                if (Ext != "")
                    Ext = Ext + " E ";
                Ext = Ext + Dez[i];
            }
            else
            {
                if (Ext != "" && i > 0)
                    Ext = Ext + " E ";
                if (i > 1)
                    Ext = Ext + Dezenas[i - 2];
                i = Convert.ToInt32(Parte[2].ToString());
                if (i > 0)
                {
                    if (Ext != "")
                        Ext = Ext + " E ";
                    Ext = Ext + Unidades[i - 1 ];
                }
            }
            return Ext;
        }

        /// <summary>
        /// Recebe um valor em decimal e retorna seu extenso.
        /// </summary>
        public static string RetornaValorExtenso(decimal Valor)
        {
            string Ext = "";

            // The amount is formatted with two decimals and "." removed, e.g. 1234.56 in a culture
            // using "." for thousands and "," for decimals gives "1234,56".
            string text = Convert.ToDecimal(Math.Abs(Valor)).ToString("N2").Replace(".", "");

            // Padding to 15 fixes the positions: digits 0-2 billions, 3-5 millions, 6-8 thousands,
            // 9-11 units, 12 the decimal separator, 13-14 cents; "1234,56" becomes
            // "000000001234,56".
            if (text.Length < 15)
                text = text.PadLeft(15, '0');

            // Longer text keeps only its leading part, so amounts of a trillion or more are not
            // written in full.
            if (text.Length > 15)
                text = text.Remove(text.Length - 15, 15);

            Ext = Ext3(text.Substring(0, 3));
            if (Convert.ToInt32(text.Substring(0, 3)) == 1)
                Ext += " BILHAO";
            else if (Ext != "")
                Ext += " BILHOES";

            string Aux = Ext3(text.Substring(3, 3));
            if (Aux != "")
            {
                if (Ext != "")
                    Ext += ", ";
                if (Convert.ToInt32(text.Substring(3, 3)) == 1)
                    Aux = Aux + " MILHAO";
                else
                    Aux = Aux + " MILHOES";
                Ext = Ext + Aux;
            }

            Aux = Ext3(text.Substring(6, 3));
            if (Aux != "")
            {
                if (Ext != "")
                    Ext = Ext + ", ";
                Aux = Aux + " MIL";
                Ext = Ext + Aux;
            }

            Aux = Ext3(text.Substring(9, 3));
            if (Aux != "")
            {
                if (Ext != "")
                {
                    // "E" joins the last group only for whole amounts; with cents present a comma
                    // is used, since "E" goes before the cents.
                    if ((Valor - Math.Round(Valor, 0)) == 0)
                        Ext += " E ";
                    else
                        Ext += ", ";
                }
                Ext = Ext + Aux;
            }

            // Only the integer part decides singular, e.g. 1.50 gives "UM REAL E CINQUENTA
            // CENTAVOS".
            if (Convert.ToDecimal(Math.Truncate(Valor)) == 1)
                Aux = " REAL";
            else if (Convert.ToDecimal(Valor) > 1)
                Aux = " REAIS";

            // Whole millions or billions take "DE REAIS", e.g. 2000000 gives "DOIS MILHOES DE
            // REAIS".
            if (text.Substring(6, 6) == "000000" && Convert.ToDecimal(Valor) > 1)
                Aux = " DE REAIS";

            Ext += Aux;

            // Amounts that round to zero reais drop the reais part so only cents are written.
            if (Math.Round(Convert.ToDecimal(Valor), 0) == 0)
                Ext = "";

            // The two cent digits get a leading zero so Ext3 reads them as a three-digit group.
            Aux = Ext3("0" + text.Substring(13, 2));
            if (Aux != "")
            {
                if (Ext != "")
                    Ext += " E ";
                if (Aux == Unidades[0])
                    Aux = Aux + " CENTAVO";
                else
                    Aux = Aux + " CENTAVOS";

                Ext += Aux;
            }

            // Zero would otherwise produce an empty string.
            if (Valor == 0)
                Ext = Zero;

            return Ext;
        }

        /// <summary>
        /// Recebe um DayOfWeek de um valor Date e retorna seu extenso.
        /// </summary>
        public static string RetornaDiaSemanaExtenso(DayOfWeek diaSemana)
        {
            switch (diaSemana)
            {
                case DayOfWeek.Monday:
                    return "Segunda-feira";
                case DayOfWeek.Tuesday:
                    return "Terça-feira";
                case DayOfWeek.Wednesday:
                    return "Quarta-feira";
                case DayOfWeek.Thursday:
                    return "Quinta-feira";
                case DayOfWeek.Friday:
                    return "Sexta-feira";
                case DayOfWeek.Saturday:
                    return "Sábado";
                case DayOfWeek.Sunday:
                    return "Domingo";
                // Reached only for values outside the DayOfWeek range, such as a cast integer.
                default:
                    return "Dia Inválido";
            }
        }
    }
}
