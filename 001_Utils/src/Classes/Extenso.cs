/*
 * Turns amounts into upper-case Portuguese words for money, and gives Portuguese weekday names.
 * RetornaValorExtenso formats the amount as fixed 15-character text and cuts it into three-digit
 * groups for billions, millions, thousands and units, plus two cent digits. Ext3 spells each group
 * from the shared word tables. The groups are then joined with commas or E, and the currency and
 * cent words are added. RetornaDiaSemanaExtenso is a plain lookup.
 */
using System;
using System.Collections.Generic;
using System.Web;


namespace Utils.Classes
{
    public static class Extenso
    {
        /// <summary>
        /// The tables are indexed by digit minus one, except Dezenas, which starts at twenty and so
        /// is indexed by the tens digit minus two; ten to nineteen come from Dez, indexed by the
        /// units digit.
        /// </summary>
        public static string[] Centenas = new[] { "CEM", "DUZENTOS", "TREZENTOS", "QUATROCENTOS", "QUINHENTOS", "SEISCENTOS", "SETECENTOS", "OITOCENTOS", "NOVECENTOS" };
        public static string[] Dezenas = new[] { "VINTE", "TRINTA", "QUARENTA", "CINQUENTA", "SESSENTA", "SETENTA", "OITENTA", "NOVENTA" };
        public static string[] Dez = new[] { "DEZ", "ONZE", "DOZE", "TREZE", "QUATORZE", "QUINZE", "DEZESSEIS", "DEZESSETE", "DEZOITO", "DEZENOVE" };
        public static string[] Unidades = new[] { "UM", "DOIS", "TRES", "QUATRO", "CINCO", "SEIS", "SETE", "OITO", "NOVE" };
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
            // Each digit is read by converting its character, so Parte must contain only digits or
            // a FormatException is thrown.
            int centena = Convert.ToInt32(Parte[0].ToString());
            var texto = centena == 0 ? "" : Centenas[centena - 1];
            // Exactly 100 is "CEM"; anything from 101 to 199 uses "CENTO".
            if (centena == 1 && Convert.ToDecimal(Parte) > 100)
                texto = "CENTO";

            int digito = Convert.ToInt32(Parte[1].ToString());
            // A tens digit of 1 picks from Dez by the units digit, e.g. "017" gives Dez[7],
            // "DEZESSETE".
            if (digito == 1)
            {
                digito = Convert.ToInt32(Parte[2].ToString());
                if (texto != "")
                    texto = texto + " E ";
                texto = texto + Dez[digito];
            }
            else
            {
                // E joins the tens only when a hundreds word exists and the tens digit is not
                // zero; "305" skips this and gets TREZENTOS E CINCO through the units branch.
                if (texto != "" && digito > 0)
                    texto = texto + " E ";

                if (digito > 1)
                    texto = texto + Dezenas[digito - 2];

                digito = Convert.ToInt32(Parte[2].ToString());
                if (digito > 0)
                {
                    if (texto != "")
                        texto = texto + " E ";
                    texto = texto + Unidades[digito - 1];
                }
            }
            return texto;
        }

        /// <summary>
        /// Retorna o valor por extenso de um valor maior que zero
        /// Recebe um valor em decimal e retorna seu extenso.
        /// </summary>
        /// <param name="Valor">Valor Monetário</param>
        /// <returns>Valor por extenso</returns>
        public static string RetornaValorExtenso(decimal Valor)
        {
            string Extenso = "";
            string Reais;
            string Ret;
            // The words are those of the amount without its sign, as the digits read below.
            Valor = Math.Abs(Valor);
            // The amount is formatted with two decimals in pt-BR, whatever the current culture, and
            // "." removed, e.g. 1234.56 gives "1234,56".
            Reais = Valor.ToString("N2", new System.Globalization.CultureInfo("pt-BR")).Replace(".", "");
            // Padding to 15 fixes the positions: digits 0-2 billions, 3-5 millions, 6-8 thousands,
            // 9-11 units, 12 the decimal separator, 13-14 cents; "1234,56" becomes
            // "000000001234,56".
            if (Reais.Length < 15)
                Reais = Reais.PadLeft(15, '0');
            // Longer text keeps only its leading part, so amounts of a trillion or more are not
            // written in full.
            if (Reais.Length > 15)
                Reais = Reais.Remove(Reais.Length - 15, 15);

            // A non-zero billions group takes BILHAO or BILHOES. For example, 2000000000 yields
            // DOIS BILHOES and, further down, DE REAIS.
            Ret = Ext3(Reais.Substring(0, 3));
            if (Convert.ToInt32(Reais.Substring(0, 3)) == 1)
                Ret = Ret + " BILHAO";
            else if (Ret != "")
                Ret = Ret + " BILHOES";
            Extenso = Ret;
            Ret = Ext3(Reais.Substring(3, 3));
            if (Ret != "")
            {
                if (Extenso != "")
                    Extenso = Extenso + ", ";
                // MILHAO is used only when the millions group is exactly 001.
                if (Convert.ToInt32(Reais.Substring(3, 3)) == 1)
                    Ret = Ret + " MILHAO";
                else
                    Ret = Ret + " MILHOES";
                Extenso = Extenso + Ret;
            }

            Ret = Ext3(Reais.Substring(6, 3));
            if (Ret != "")
            {
                if (Extenso != "")
                    Extenso = Extenso + ", ";
                // The thousands group always takes MIL, even for one, so 1000 reads UM MIL REAIS.
                Ret = Ret + " MIL";
                Extenso = Extenso + Ret;
            }

            Ret = Ext3(Reais.Substring(9, 3));

            if (Ret != "")
            {
                if (Extenso != "")
                {
                    // "E" joins the last group only for whole amounts; with cents present a comma
                    // is used, since "E" goes before the cents.
                    if (Valor - Math.Round(Valor, 0) == 0)
                        Extenso = Extenso + " E ";

                    else
                        Extenso = Extenso + ", ";
                }

                Extenso = Extenso + Ret;
            }


            // Only the integer part decides singular, e.g. 1.50 gives "UM REAL E CINQUENTA
            // CENTAVOS".
            if (Math.Truncate(Valor) == 1)
                Ret = " REAL";
            else if (Valor > 1)
                Ret = " REAIS";

            // Whole millions or billions take "DE REAIS", e.g. 2000000 gives "DOIS MILHOES DE
            // REAIS".
            if ((Reais.Substring(6, 6) == "000000") && Valor > 1)
                Ret = " DE REAIS";
            Extenso = Extenso + Ret;
            //caso caia nesse if, é pq o valor é menor que um real, porem ainda existe um valor referente aos CENTAVOS,
            //então zera o texto extenso para ser construido do inicio restando apenas os CENTAVOS
            if (Math.Round(Valor, 0) == 0)
            {
                Extenso = "";
            }

            // The two cent digits get a leading zero so Ext3 reads them as a three-digit group.
            Ret = Ext3("0" + Reais.Substring(13, 2));
            // With no cents, e.g. 5.00, Ext3 of "000" is empty and nothing is added.
            if (Ret != "")
            {
                if (Extenso != "")
                    Extenso = Extenso + " E ";

                // Only a cent group that is exactly UM is singular: 0.01 gives UM CENTAVO, but
                // 0.21 gives VINTE E UM CENTAVOS.
                if (Ret.Equals(Unidades[0]))
                    Ret = Ret + " CENTAVO";
                else
                    Ret = Ret + " CENTAVOS";

                Extenso = Extenso + Ret;
            }

            // Zero would otherwise produce an empty string.
            if (Valor == 0)
                Extenso = Zero;

            // Tracing 1234.56: the thousands group gives UM MIL, the units group gives DUZENTOS E
            // TRINTA E QUATRO joined by a comma since cents exist, then REAIS, and then E
            // CINQUENTA E SEIS CENTAVOS.
            return Extenso;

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
