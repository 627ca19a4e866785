/*
 * Builds the 400-character trailer record that closes a CNAB 400 remittance file. LoadStruct
 * stores the values and forces the record type to 9 for CNAB_400, and linha formats them through
 * WriteLine, which returns an empty string for other models.
 */
namespace Utils.Classes.Cobranca.Bradesco
{
    public struct Remessa_Trailler_Bradesco
    {
        public int _01identificacaoRegistro { get; set; }
        public int _02numeroSequencialRegistro { get; set; }
        public EnumCobranca.CNAB cnab { get; set; }
        public string linha { get { return WriteLine(); } }
        public void LoadStruct(EnumCobranca.CNAB cnabModelo, int identificacaoRegistro, int numeroSequencialRegistro)
        {
            switch (cnabModelo)
            {
                case (EnumCobranca.CNAB.CNAB_400):
                    identificacaoRegistro = 9;
                    break;
            }

            cnab = cnabModelo;
            _01identificacaoRegistro = identificacaoRegistro;
            _02numeroSequencialRegistro = numeroSequencialRegistro;
        }
        private string WriteLine()
        {
            try
            {
                System.Text.StringBuilder sbOutput = new System.Text.StringBuilder();
                switch (cnab)
                {
                    case (EnumCobranca.CNAB.CNAB_400):
                        sbOutput.Append(_01identificacaoRegistro);
                        // One type digit, 393 spaces and a 6-digit sequence number make 400
                        // characters. For example, sequence 12 ends the line with "000012".
                        sbOutput.Append(string.Empty.PadRight(393, ' '));
                        sbOutput.Append(_02numeroSequencialRegistro.ToString().PadLeft(6, '0'));
                        break;
                    default:
                        break;
                }
                return sbOutput.ToString();
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
        }
    }
}
