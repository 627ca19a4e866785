/*
 * Parses and checks the header line of a CNAB 400 bank return file. The sequence in the last six
 * characters must be 1. For CNAB_400 the line must also carry "RETORNO" at column 3 in any letter
 * case, and the credit date is read from columns 114 to 119. Other models are rejected, and each
 * failure is rethrown with a message that names its column.
 */
namespace Utils.Classes.Cobranca.Itau
{
    public struct Retorno_Header_Itau
    {
        public int _seq { get; set; }
        public string _literal { get; set; }
        public System.DateTime _dataCredito { get; set; }
        public EnumCobranca.CNAB _cnab { get; set; }
        public void LoadStruct(EnumCobranca.CNAB cnabModelo, string linha)
        {
            try
            {
                _cnab = cnabModelo;
                // The line needs at least 400 characters; a shorter one fails here, even before
                // the model check.
                _seq = System.Int32.Parse(linha.Substring(394, 6));
                if (_seq != 1)
                {
                    throw new System.Exception("Conteúdo Diferente de [000001] ");
                }
                switch (cnabModelo)
                {
                    case (EnumCobranca.CNAB.CNAB_400):
                        try
                        {
                            _literal = linha.Substring(2, 7);
                            if (_literal.ToUpper() != "RETORNO")
                            {
                                throw new System.Exception("Conteúdo Diferente de [Retorno]");
                            }
                        }
                        catch (System.Exception ex)
                        {
                            throw new System.Exception("Ocorreu um Erro na Leitura do Literal [Linha: " + _seq.ToString() + " Coluna: 3 + 7 Posições]: " + ex.Message);
                        }
                        try
                        {
                            // Day, month and two-digit year start at offset 113, so "010299" reads
                            // as day 1, month 2, year 2099. The year is always 2000 plus the two
                            // digits.
                            _dataCredito = new System.DateTime(System.Int32.Parse(linha.Substring(117, 2)) + 2000, System.Int32.Parse(linha.Substring(115, 2)), System.Int32.Parse(linha.Substring(113, 2)));
                        }
                        catch(System.Exception ex)
                        {
                            throw new System.Exception("Ocorreu um Erro na Leitura da Data de Crédito [Linha: " + _seq.ToString() + " Coluna: 114 + 6 Posições]: " + ex.Message);
                        }
                        break;
                    default:
                        throw new System.Exception("Sistema Não Habilitado para Leitura de Arquivos de Retorno no Formato " + cnabModelo.ToString());
                }
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
        }
    }
}
