/*
 * Turns one CNAB 400 detail line from a bank return file into the fields of this struct.
 * LoadStruct records the format and parses the sequence number first. It then reads each field by
 * fixed offset inside its own try, so a failure names the field, the record sequence and its
 * 1-based column. Every error, including a rejected format, leaves through the outer catch as a
 * plain Exception carrying only that message. Fields read before a failure keep their values, so a
 * failed call leaves the struct partly filled. getOcorrencia turns the two-character event code
 * into an enum value.
 */
using System;

using Utils;
using Utils.Classes.Cobranca;

namespace Utils.Classes.Cobranca.BB
{
    /// <summary>
    /// Mutable value type: LoadStruct fills the variable it is called on, so the parsed fields must
    /// be read from that same variable and not from a copy.
    /// </summary>
    public struct Retorno_Transacao_BB
    {
        //NUMERO DE SEQUENCIA = 394 /6
        public int _seq { get; set; }
        //NOSSO NUMERO = 70 /10
        public string _nossoNumero { get; set; }
        //NUMERO DOCUMENTO = 38 /25
        public string _numeroDocumento { get; set; }
        //ID DA OCORRENCIA = 108 /2
        public EnumCobranca.RETORNO_OCORRENCIA _idOcorrencia { get; set; }
        //DATA DE OCORRENCIA = 110 /6
        public DateTime _dataOcorrencia { get; set; }
        //VALOR NOMINAL DO TITULO = 152 /13
        public decimal _valorTitulo { get; set; }
        //VALOR DO PAGAMENTO = 253 / 13
        public decimal _valorPago { get; set; }
        //VALOR PAGO DE JUROS = 266 / 13
        public decimal _valorJuros { get; set; }
        //VALOR PAGO DE MULTA
        public decimal _valorMulta { get; set; }
        //VALOR DO DESCONTO CONCEDIDO = 240 / 13
        public decimal _valorDesconto { get; set; }
        //DATA DE CREDITO = 175 / 6
        public DateTime? _dataCredito { get; set; }
        //CNAB
        public EnumCobranca.CNAB _cnab { get; set; }
        //ID DO TITULO
        public decimal _idTitulo { get; set; }
        //Carteira
        public string _codCarteira { get; set; }

        /// <summary>
        /// Needs a line of at least 400 characters. A shorter one fails at the sequence read with
        /// only _cnab set, and that message carries no field or column context.
        /// </summary>
        public void LoadStruct(EnumCobranca.CNAB cnabModelo, string linha)
        {
            try
            {
                _cnab = cnabModelo;

                // The sequence is read first because every later error message quotes it as the
                // line number.
                // Unlike the header, the detail sequence number is read but not checked.
                _seq = int.Parse(linha.Substring(394, 6));

                // Any format other than CNAB_400 is rejected here, after _cnab and _seq have
                // already been set.
                if (cnabModelo == EnumCobranca.CNAB.CNAB_400)
                {
                    #region Leitura dos Campos CNAB_400

                    try
                    {
                        // Kept as read, with no trimming, so leading zeros and any padding stay
                        // part of the value.
                        _nossoNumero = linha.Substring(70, 10);
                    }
                    catch (Exception erro)
                    {
                        // Columns in messages are the zero-based offset plus one: offset 70 is
                        // reported as Coluna:71.
                        throw new Exception("Ocorreu um Erro na Leitura do " +
                                            "Nosso Número [Linha:" + _seq.ToString() +
                                            " Coluna:71 + 10 Posições]: " + erro.Message);
                    }

                    try
                    {
                        // TrimEnd strips only trailing padding; leading spaces remain in the
                        // document number.
                        _numeroDocumento = linha.Substring(38, 25).TrimEnd();
                    }
                    catch (Exception erro)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura do " +
                                            "Número do Documento [Linha:" + _seq.ToString() +
                                            " Coluna:39 + 25 Posições]: " + erro.Message);
                    }

                    try
                    {
                        // The carteira code sits at positions 92 to 94 and, like the document
                        // number, loses only trailing spaces.
                        _codCarteira = linha.Substring(91, 3).TrimEnd();
                    }
                    catch (Exception erro)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura do " +
                                            "Código da Carteira [Linha:" + _seq.ToString() +
                                            " Coluna:92 + 3 Posições]: " + erro.Message);
                    }

                    try
                    {
                        // An unknown or blank code does not fail here: getOcorrencia returns
                        // OUTRAS for it.
                        _idOcorrencia = getOcorrencia(linha.Substring(108, 2));
                    }
                    catch (Exception erro)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura do " +
                                            "ID da Ocorrencia [Linha:" + _seq.ToString() +
                                            " Coluna:109 + 2 Posições]: " + erro.Message);
                    }

                    try
                    {
                        // The date is stored as DDMMYY and read back to front; the year is always
                        // taken as 20YY, so "150324" becomes 15 March 2024.
                        // The date is DDMMYY at offset 110, with the two-digit year added to
                        // 2000. An impossible day or month throws and is reported as a date
                        // error.
                        _dataOcorrencia = new DateTime(int.Parse(linha.Substring(114, 2)) + 2000,
                                                       int.Parse(linha.Substring(112, 2)),
                                                       int.Parse(linha.Substring(110, 2)));
                    }
                    catch (Exception erro)
                    {
                        // Reached by non-digits or by an impossible day or month, such as 310224;
                        // the message quotes the whole six-character field.
                        throw new Exception("Ocorreu um Erro na Leitura da " +
                                            "Data de Ocorrência [Linha:" + _seq.ToString() +
                                            " Coluna:111 + 6 Posições]: " + erro.Message);
                    }

                    try
                    {
                        // Amounts carry two implied decimals: "0000000012345" / 100 gives 123.45.
                        // Amounts are 13 digits in cents, so "0000000012345" becomes 123.45.
                        // Truncar keeps two decimals.
                        _valorTitulo = Utilitarios.Truncar((Convert.ToDecimal(linha.Substring(152, 13)) / 100), 2);
                    }
                    catch (Exception erro)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura do " +
                                            "Valor do Título [Linha:" + _seq.ToString() +
                                            " Coluna:153 + 13 Posições]: " + erro.Message);
                    }

                    try
                    {
                        // A field that is blank or holds a non-digit fails in Convert.ToDecimal,
                        // so an empty amount is reported as an error rather than read as zero.
                        _valorPago = Utilitarios.Truncar((Convert.ToDecimal(linha.Substring(253, 13)) / 100), 2);
                    }
                    catch (Exception erro)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura do " +
                                            "Valor Pago Documento [Linha:" + _seq.ToString() +
                                            " Coluna:254 + 13 Posições]: " + erro.Message);
                    }

                    try
                    {
                        // Juros starts at offset 266, right after the 13 characters of the paid
                        // amount (253 + 13).
                        _valorJuros = Utilitarios.Truncar((Convert.ToDecimal(linha.Substring(266, 13)) / 100), 2);
                    }
                    catch (Exception erro)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura do " +
                                            "Valor Pago de Juros [Linha:" + _seq.ToString() +
                                            " Coluna:267 + 13 Posições]: " + erro.Message);
                    }

                    try
                    {
                        // The discount field, offsets 240 to 252, ends exactly where the paid
                        // amount begins, so the three amounts form one contiguous block.
                        _valorDesconto = Utilitarios.Truncar((Convert.ToDecimal(linha.Substring(240, 13)) / 100), 2);
                    }
                    catch (Exception erro)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura do " +
                                            "Valor do Desconto Concedido [Linha:" + _seq.ToString() +
                                            " Coluna:241 + 13 Posições]: " + erro.Message);
                    }

                    try
                    {
                        // Blank or all-zero credit dates give null instead of an error; any other
                        // value is read as DDMMYY like the event date, so "050424" becomes 5 April
                        // 2024.
                        _dataCredito = ((linha.Substring(175, 6).Trim() != string.Empty) &&
                                        (linha.Substring(175, 6).Trim() != "000000")) ?
                                        new DateTime(int.Parse(linha.Substring(179, 2)) + 2000,
                                                     int.Parse(linha.Substring(177, 2)),
                                                     int.Parse(linha.Substring(175, 2))) : (DateTime?)null;
                    }
                    catch (Exception erro)
                    {
                        // Only reached when the field is neither blank nor 000000 but still not a
                        // valid DDMMYY date.
                        throw new Exception("Ocorreu um Erro na Leitura da " +
                                            "Data do Credito [Linha:" + _seq.ToString() +
                                            " Coluna:176 + 6 Posições]: " + erro.Message);
                    }

                    #endregion
                }
                else
                    throw new Exception("Sistema Não Habilitado para Leitura de Arquivos de Retorno no Formato " + cnabModelo.ToString());
            }

            catch (Exception ex)
            {
                // Catches the per-field messages, the format rejection and the sequence parse
                // failure alike, and rethrows each as a new Exception with the same text.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Maps the two-character event code; note 06 and 05 are both settlements but stay separate
        /// values.
        /// Only 02, 03, 05 and 06 are mapped. Every other code, blanks included, becomes
        /// OUTRAS.
        /// </summary>
        private EnumCobranca.RETORNO_OCORRENCIA getOcorrencia(string Ocorrencia)
        {
            // Matching is exact and ordinal, so a code must be two zero-padded digits: "6 " or "
            // 6" falls to OUTRAS.
            switch (Ocorrencia)
            {
                case "02": return EnumCobranca.RETORNO_OCORRENCIA.ENTRADA_CONFIRMADA;
                case "03": return EnumCobranca.RETORNO_OCORRENCIA.ENTRADA_REJEITADA;
                case "06": return EnumCobranca.RETORNO_OCORRENCIA.LIQUIDAÇÃO_NORMAL;
                case "05": return EnumCobranca.RETORNO_OCORRENCIA.LIQUIDACAO_TITULO_NAO_REGISTRADO;
                default: return EnumCobranca.RETORNO_OCORRENCIA.OUTRAS;
            }
        }
    }
}
