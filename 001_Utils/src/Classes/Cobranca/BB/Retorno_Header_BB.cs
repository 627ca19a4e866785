using System;

using Utils.Classes.Cobranca;

namespace Utils.Classes.Cobranca.BB
{
    /// <summary>
    /// Header line of a fixed-width return file; only the CNAB_400 layout is accepted, anything
    /// else throws.
    /// </summary>
    public struct Retorno_Header_BB
    {
        //NUMERO DE SEQUENCIA = 394 /6
        public int _seq { get; set; }
        //LITERAL [RETORNO] = 2 /7
        public string _literal { get; set; }
        public EnumCobranca.CNAB _cnab { get; set; }

        public void LoadStruct(EnumCobranca.CNAB cnabModelo, string linha)
        {
            try
            {
                _cnab = cnabModelo;

                // Positions 395-400 hold the record sequence, so the line must be at least 400
                // characters or Substring throws; the header must be record 1.
                // Reading offset 394 needs a line of at least 400 characters. A shorter line
                // throws and is reported through the outer catch. The header sequence must
                // be 1.
                _seq = int.Parse(linha.Substring(394, 6));
                if (_seq != 1)
                    throw new Exception("Conteúdo Diferente de [000001] ");

                if (cnabModelo == EnumCobranca.CNAB.CNAB_400)
                {
                    try
                    {
                        // Positions 3 to 9 (1-based) must read RETORNO, ignoring case.
                        // Zero-based 2 with length 7 is column 3 in the error text, matching the
                        // 1-based positions used in messages.
                        _literal = linha.Substring(2, 7);

                        if (_literal.ToUpper() != "RETORNO")
                            throw new Exception("Conteúdo Diferente de [Retorno]");
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura do Literal [Linha: " + _seq.ToString() + " Coluna: 3 + 7 Posições]: " + ex.Message);
                    }
                }
                else
                    throw new Exception("Sistema Não Habilitado para Leitura de Arquivos de Retorno no Formato " + cnabModelo.ToString());
            }
            catch (Exception ex)
            {
                // Rewrapping keeps only the message text, so the original exception type and stack
                // trace are dropped.
                // The rethrow keeps only the message. The exception type and stack trace are
                // lost, so callers can match only on the text.
                throw new Exception(ex.Message);
            }
        }
    }
}
