/*
 * Parses and checks the header line of a CNAB 400 bank return file. LoadStruct first reads the
 * record sequence from the last six characters and requires it to be 1. For CNAB_400 it then
 * checks the "RETORNO" literal and reads the company code and the credit date, and any other model
 * is rejected. Each failure is wrapped in a message that names its column, and the outer catch
 * rethrows it as a plain exception carrying that message.
 */
namespace Utils.Classes.Cobranca.Bradesco
{
    public struct Retorno_Header_Bradesco
    {
        public int _seq { get; set; }
        public string _literal { get; set; }
        public int _codEmpresa { get; set; }
        public System.DateTime _dataCredito { get; set; }
        public EnumCobranca.CNAB _cnab { get; set; }
        public void LoadStruct(EnumCobranca.CNAB cnabModelo, string linha)
        {
            try
            {
                _cnab = cnabModelo;
                // Offset 394 with length 6 needs a line of at least 400 characters. A shorter line
                // throws here, before the model is checked.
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
                            // Offsets are zero-based while the messages give one-based columns, so
                            // Substring(2, 7) is column 3.
                            _literal = linha.Substring(2, 7);
                            // The text is compared after ToUpper, so "retorno" in any letter case
                            // passes.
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
                            // The 20-character field is converted to Int32, so it must hold digits
                            // whose value is at most 2147483647.
                            _codEmpresa = System.Convert.ToInt32(linha.Substring(26, 20));
                        }
                        catch (System.Exception ex)
                        {
                            throw new System.Exception("Ocorreu um Erro na Leitura do Código da Empresa [Linha: " + _seq.ToString() + " Coluna: 27 + 20 Posições]: " + ex.Message);
                        }
                        try
                        {
                            // Six characters at offset 379 hold day, month and two-digit year, so
                            // "311299" becomes day 31, month 12, year 2099. An impossible day or
                            // month makes the DateTime constructor throw.
                            _dataCredito = new System.DateTime(System.Int32.Parse(linha.Substring(383, 2)) + 2000, System.Int32.Parse(linha.Substring(381, 2)), System.Int32.Parse(linha.Substring(379, 2)));
                        }
                        catch (System.Exception ex)
                        {
                            throw new System.Exception("Ocorreu um Erro na Leitura da Data de Crédito [Linha: " + _seq.ToString() + " Coluna: 380 + 6 Posições]: " + ex.Message);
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
