using System;
using System.Collections.Generic;
using System.Web;


namespace Utils.Classes
{
    public static class Extenso
    {
        public static string[] Centenas = new[] { "CEM", "DUZENTOS", "TREZENTOS", "QUATROCENTOS", "QUINHENTOS", "SEISCENTOS", "SETECENTOS", "OITOCENTOS", "NOVECENTOS" };
        public static string[] Dezenas = new[] { "VINTE", "TRINTA", "QUARENTA", "CINQUENTA", "SESSENTA", "SETENTA", "OITENTA", "NOVENTA" };
        public static string[] Dez = new[] { "DEZ", "ONZE", "DOZE", "TREZE", "QUATORZE", "QUINZE", "DEZESSEIS", "DEZESSETE", "DEZOITO", "DEZENOVE" };
        public static string[] Unidades = new[] { "UM", "DOIS", "TRES", "QUATRO", "CINCO", "SEIS", "SETE", "OITO", "NOVE" };
        public const string MoedaSingular = "REAL";
        public const string MoedaPlural = "REAIS";
        public const string CentSingular = "CENTAVO";
        public const string CentPlural = "CENTAVOS";
        public const string Zero = "ZERO";

        private static string Ext3(string Parte)
        {
            var RetTmp = "";
            var Parte1 = "";
            int centena;

            centena = Convert.ToInt32(Parte[0].ToString());
            Parte1 = (centena).Equals(0) ? "" : Centenas[centena - 1];
            if (centena == 1 && Convert.ToDecimal(Parte) > 100)
                Parte1 = "CENTO";

            int Ctemp;

            Ctemp = Convert.ToInt32(Parte[1].ToString());
            if (Ctemp.Equals(1))
            {
                Ctemp = Convert.ToInt32(Parte[2].ToString());
                if (Parte1 != "")
                    Parte1 = Parte1 + " E ";
                Parte1 = Parte1 + Dez[Ctemp];
            }
            else
            {
                if (Parte1 != "" && Ctemp > 0)
                    Parte1 = Parte1 + " E ";

                if (Ctemp > 1)
                    Parte1 = Parte1 + Dezenas[Ctemp - 2];

                Ctemp = Convert.ToInt32(Parte[2].ToString());
                if (Ctemp > 0)
                {
                    if (Parte1 != "")
                        Parte1 = Parte1 + " E ";
                    Parte1 = Parte1 + Unidades[Ctemp - 1];
                }
            }
            RetTmp = Parte1;

            return RetTmp;
        }

        /// <summary>
        /// Retorna o valor por extenso de um valor maior que zero
        /// </summary>
        /// <param name="Valor">Valor Monetário</param>
        /// <returns>Valor por extenso</returns>
        public static string RetornaValorExtenso(decimal Valor)
        {
            string Extenso = "";
            string Reais;
            string Ret;
            Reais = System.Convert.ToDecimal(Math.Abs(Valor)).ToString("N2").Replace(".", "");
            if (Reais.Length < 15)
                Reais = Reais.PadLeft(15, '0');
            if (Reais.Length > 15)
                Reais = Reais.Remove(Reais.Length - 15, 15);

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
                Ret = Ret + " MIL";
                Extenso = Extenso + Ret;
            }

            Ret = Ext3(Reais.Substring(9, 3));

            if (Ret != "")
            {
                if (Extenso != "")
                {
                    if (Valor - Math.Round(Valor, 0) == 0)
                        Extenso = Extenso + " E ";

                    else
                        Extenso = Extenso + ", ";
                }

                Extenso = Extenso + Ret;
            }


            if (System.Convert.ToDecimal(Math.Truncate(Valor)) == 1)
                Ret = " REAL";
            else if (Valor > 1)
                Ret = " REAIS";

            if ((Reais.Substring(6, 6) == "000000") && Valor > 1)
                Ret = " DE REAIS";
            Extenso = Extenso + Ret;
            //caso caia nesse if, é pq o valor é menor que um real, porem ainda existe um valor referente aos CENTAVOS,
            //então zera o texto extenso para ser construido do inicio restando apenas os CENTAVOS
            if (System.Convert.ToDecimal(Math.Round(System.Convert.ToDecimal(Valor), 0)) == 0)
            {
                Extenso = "";
            }

            Ret = Ext3("0" + Reais.Substring(13, 2));
            if (Ret != "")
            {
                if (Extenso != "")
                    Extenso = Extenso + " E ";

                if (Ret.Equals(Unidades[0]))
                    Ret = Ret + " CENTAVO";
                else
                    Ret = Ret + " CENTAVOS";

                Extenso = Extenso + Ret;
            }

            if (Valor == 0)
                Extenso = Zero;

            return Extenso;

        }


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

                default:
                    return "Dia Inválido";
            }

        }
    }
}
