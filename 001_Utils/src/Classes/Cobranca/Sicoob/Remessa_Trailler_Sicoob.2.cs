using System;
using System.Linq;
using System.Text;

namespace Utils.Classes.Cobranca.Sicoob
{
    /// <summary>
    /// CNAB 400 trailer record: type 9, 393 blanks, and a 6-digit sequence number, 400 characters
    /// in total.
    /// </summary>
    public struct Remessa_Trailler_Sicoob
    {
        public int _01identificacaoRegistro { get; set; }
        public int _02numeroSequencialRegistro { get; set; }


        public EnumCobranca.CNAB cnab { get; set; }

        public string linha
        {
            get { return WriteLine(); }
        }

        public void LoadStruct(EnumCobranca.CNAB cnabModelo, int identificacaoRegistro, int numeroSequencialRegistro)
        {
            if (cnabModelo == EnumCobranca.CNAB.CNAB_400)
            {
                // For CNAB 400 the record type is always forced to 9, whatever value is passed.
                identificacaoRegistro = 9;            
            }

            cnab = cnabModelo;
            _01identificacaoRegistro = identificacaoRegistro;                    
            _02numeroSequencialRegistro = numeroSequencialRegistro;
            
        }

        private string WriteLine()
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                //CNAB 400
                if (cnab == EnumCobranca.CNAB.CNAB_400)//400
                {
                    sb.Append(_01identificacaoRegistro);
                    sb.Append(string.Empty.PadRight(393, ' '));
                    // The sequence number is not cut, so values over 999999 lengthen the record.
                    sb.Append(_02numeroSequencialRegistro.ToString().PadLeft(6, '0'));
                }

                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw (new Exception(ex.Message));
            }
        }
    }
}
