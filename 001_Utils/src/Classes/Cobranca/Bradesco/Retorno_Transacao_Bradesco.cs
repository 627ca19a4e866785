/*
 * Parses one detail line of a Bradesco CNAB 400 return file into a struct of payment fields. The
 * caller supplies the layout and the raw line to LoadStruct, which cuts fixed-width slices by
 * zero-based offset, one less than the one-based columns in the field comments. Amounts and dates
 * are turned into decimals and DateTime values, and the occurrence code is mapped by
 * getOcorrencia. Any failure surfaces as a plain Exception whose message names the sequence number
 * and column.
 */
using System;

namespace Utils.Classes.Cobranca.Bradesco
{
    /// <summary>
    /// LoadStruct writes into this value type, so calling it on a copy (for example an element read
    /// out of a List) changes only that copy.
    /// </summary>
    public struct Retorno_Transacao_Bradesco
    {
        //Números sequencial
        public int _seq { get; set; }

        //135 a 145 - Nosso Número
        public string _nossoNumero { get; set; }

        //117 a 126 - Numero do Documento no Arquivo retorno (Seu número)
        public string _numeroDocumento { get; set; }

        //109 a 110 - Identificação da ocorrência
        public Utils.Classes.Cobranca.EnumCobranca.RETORNO_OCORRENCIA _idOcorrencia { get; set; }

        //111 a 116 - Data da Ocorrência
        public DateTime _dataOcorrencia { get; set; }

        //153 a 165 - Valor do título
        public decimal _valorTitulo { get; set; }

        // 254 a 266 - Valor Pago
        public decimal _valorPago { get; set; }

        //267 a 279 - Valor Juros
        public decimal _valorJuros { get; set; }

        /// <summary>
        /// LoadStruct does not assign this, so it keeps whatever value the struct already held.
        /// </summary>
        public decimal _valorMulta { get; set; }

        //241 a 253 - Valor do Desconto
        public decimal _valorDesconto { get; set; }

        //296 a 301 - Data do Credito Realizado
        public DateTime? _dataCredito { get; set; }

        public Utils.Classes.Cobranca.EnumCobranca.CNAB _cnab { get; set; }

        public decimal _idTitulo { get; set; }

        /// <summary>
        /// Fields are filled in order, so an exception leaves the earlier fields already set. The
        /// line must be at least 301 characters for the CNAB 400 fields, and 400 characters for the
        /// sequence read.
        /// </summary>
        public void LoadStruct(Utils.Classes.Cobranca.EnumCobranca.CNAB cnabModelo, String linha)
        {
            try
            {
                this._cnab = cnabModelo;

                // Positions 395 to 400 are read before the layout check, so every error message
                // below can quote the line's sequence number.
                this._seq             = int.Parse(linha.Substring(394, 6));
            

                // Only the 400-column layout is handled; any other value falls through to the
                // exception below.
                if (cnabModelo == EnumCobranca.CNAB.CNAB_400)
                {
                    // Nosso Numero
                    try
                    {
                        // Kept exactly as cut, with no trimming, so leading zeros and any padding
                        // remain.
                        _nossoNumero = linha.Substring(134, 11);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura do Nosso Número [Linha:" + _seq.ToString() + " Coluna:135 + 11 Posições]: " + ex.Message);
                    }

                    // Numero do Documento Seu Numero
                    try
                    {
                        // Trailing spaces are removed because the document number is left-aligned
                        // and padded to 10 characters.
                        _numeroDocumento = linha.Substring(116,10).TrimEnd();
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura do Número do Documento [Linha:" + _seq.ToString() + " Coluna:117 + 10 Posições]: " + ex.Message);
                    }

                    // Identificação da Ocorrencia
                    try
                    {
                        _idOcorrencia = getOcorrencia(linha.Substring(108, 2));
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura do ID da Ocorrencia [Linha:" + _seq.ToString() + " Coluna:109 + 2 Posições]: " + ex.Message);
                    }
                    
                    // Ocorrencia no Padrão DDMMAA
                    try
                    {
                        // The date is DDMMAA, with day at offset 110, month at 112 and year at
                        // 114. The two-digit year is always put in the 2000s, so "150324" gives 15
                        // March 2024. A non-numeric or impossible date throws.
                        _dataOcorrencia = new DateTime((int.Parse(linha.Substring(114, 2)) + 2000), int.Parse(linha.Substring(112, 2)), int.Parse(linha.Substring(110, 2)));
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura da Data de Ocorrência [Linha:" + _seq.ToString() + " Coluna:111 + 6 Posições]: " + ex.Message);
                    }

                    //Valor do Título
                    try
                    {
                        // The 13 digits carry two implied decimals, so "0000000012345" gives 12345
                        // / 100 = 123.45, then truncated to 2 places. The paid, interest and
                        // discount values below follow the same rule.
                        _valorTitulo = Utilitarios.Truncar(Convert.ToDecimal(linha.Substring(152, 13)) / 100, 2);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura do Valor do Título [Linha:" + _seq.ToString() + " Coluna:153 + 13 Posições]: " + ex.Message);
                    }

                    //Valor do Pago Documento
                    try
                    {
                        _valorPago = Utilitarios.Truncar(Convert.ToDecimal(linha.Substring(253, 13)) / 100, 2);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura do Valor Pago Documento [Linha:" + _seq.ToString() + " Coluna:254 + 13 Posições]: " + ex.Message);
                    }

                    //Valor do Juros
                    try
                    {
                        _valorJuros = Utilitarios.Truncar(Convert.ToDecimal(linha.Substring(266, 13)) / 100, 2);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura do Valor Pago de Juros [Linha:" + _seq.ToString() + " Coluna:267 + 13 Posições]: " + ex.Message);
                    }

                    //Valor do Desconto
                    try
                    {
                        _valorDesconto = Utilitarios.Truncar(Convert.ToDecimal(linha.Substring(240, 13)) / 100, 2);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura do Valor do Desconto Concedido [Linha:" + _seq.ToString() + " Coluna:241 + 13 Posições]: " + ex.Message);
                    }

                    //Data do Credito
                    try
                    {
                        // Six blank characters mean no credit has been made, and the field becomes
                        // null. Otherwise the same DDMMAA rule as the occurrence date applies.
                        _dataCredito = (linha.Substring(295, 6).Trim() != String.Empty) ? new DateTime((int.Parse(linha.Substring(299, 2)) + 2000), int.Parse(linha.Substring(297, 2)), int.Parse(linha.Substring(295, 2))) : (DateTime?)null;
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura da Data do Credito [Linha:" + _seq.ToString() + " Coluna:296 + 6 Posições]: " + ex.Message);
                    }

                }
                else
                {
                    // This is caught by the outer handler below and rethrown with the same
                    // message.
                    throw new Exception("Sistema Não Habilitado para Leitura de Arquivos de Retorno no Formato " + cnabModelo.ToString());
                }


                
            }
            catch (Exception ex)
            {
                // Only the message is carried over, so callers always receive a plain Exception,
                // and the inner exception and original stack are not kept.
                throw new Exception(ex.Message);
            }
            
        }


        /// <summary>
        /// Maps the two-character occurrence code from positions 109 to 110 onto the shared enum.
        /// It never throws.
        /// </summary>
        private EnumCobranca.RETORNO_OCORRENCIA getOcorrencia(String Ocorrencia)
        {
            switch (Ocorrencia)
            {

                case "02":
                    return EnumCobranca.RETORNO_OCORRENCIA.ENTRADA_CONFIRMADA;
                case "03":
                    return EnumCobranca.RETORNO_OCORRENCIA.ENTRADA_REJEITADA;
                case "06":
                    return EnumCobranca.RETORNO_OCORRENCIA.LIQUIDAÇÃO_NORMAL;
                case "16":
                    return EnumCobranca.RETORNO_OCORRENCIA.TÍTULO_PAGO_EM_CHEQUE;
                case "17":
                    return EnumCobranca.RETORNO_OCORRENCIA.LIQUIDACAO_TITULO_NAO_REGISTRADO;
                case "32":
                    return EnumCobranca.RETORNO_OCORRENCIA.INSTRUÇÃO_REJEITADA;
                // Any code not listed, including blanks, becomes OUTRAS, so unrecognised
                // occurrences are not told apart.
                default:
                    return EnumCobranca.RETORNO_OCORRENCIA.OUTRAS;
            }
        }


       
    }
}
