/*
 * Parses one fixed-width, 400-column Itaú collection return record into a mutable struct of
 * billing fields. LoadStruct first records the CNAB model and rejects anything other than
 * CNAB_400. It then slices each field by its one-based column, turning the occurrence code into an
 * enum through getOcorrencia, DDMMYY text into dates and implied-cents digits into amounts. Each
 * field has its own try/catch that rethrows with the field name and column, and an outer catch
 * rewraps everything as a plain Exception carrying only that message. Because it is a struct and
 * LoadStruct assigns through this, calling it on a copy leaves the original unchanged.
 */
namespace Utils.Classes.Cobranca.Itau
{
    /// <summary>
    /// Layout do Registro de Retorno a Existente Fixo Itaú (400 Posições)
    /// </summary>
    public struct Retorno_Transacao_Itau
    {
        #region <VARIÁVEIS INTERNAS DO 'STRUCT'>

        /// <summary>
        /// Record sequence number from columns 395 to 400; it is also inserted into the error
        /// messages of the fields read after it.
        /// </summary>
        public int _seq { get; set; }
        public string _nossoNumero { get; set; }
        public string _codCarteira { get; set; }
        /// <summary>
        /// Event type decoded from the two-character code at column 109; codes not listed in
        /// getOcorrencia become OUTRAS.
        /// </summary>
        public EnumCobranca.RETORNO_OCORRENCIA _idOcorrencia { get; set; }
        public System.DateTime _dataOcorrencia { get; set; }
        public decimal _valorTitulo { get; set; }
        public decimal _valorPago { get; set; }
        public decimal _valorJuros { get; set; }
        public decimal _valorMulta { get; set; }
        public decimal _valorDesconto { get; set; }
        public decimal _valorTarifaCobranca { get; set; }
        /// <summary>
        /// Nullable because the credit date can be blank in the record; when columns 296 to 301 are
        /// all spaces it is not assigned and keeps whatever value it already held.
        /// </summary>
        public System.DateTime? _dataCredito { get; set; }
        public EnumCobranca.CNAB _cnab { get; set; }
        public decimal _idTitulo { get; set; }
        #endregion

        #region <CARREGA O 'STRUCT'>
        /// <summary>
        /// Carrega o "Struct" de acordo com os parãmetros recebidos
        /// </summary>
        /// <param name="cnabModelo">Modelo CNAB do arquivo de retorno</param>
        /// <param name="linha">String do Registro a seu respectivo Layout disponibilizado pelo Banco</param>
        public void LoadStruct(EnumCobranca.CNAB cnabModelo, string linha)
        {
            // Any exception raised inside, including the per-field ones, is caught at the end and
            // replaced by a new Exception with the same message.
            try
            {
                _cnab = cnabModelo;

                // Only the 400-column layout is read; any other model throws after _cnab has
                // already been set.
                if (cnabModelo == EnumCobranca.CNAB.CNAB_400)
                {
                    #region <CARREGAMENTO DAS VARIÁVEIS INTERNAS 'VARIÁVEIS'>

                    #region <NUMERO SEQUENCIAL DO REGISTRO>
                    try
                    {
                        // Columns are one-based in the layout, so 395 - 1 is the zero-based index;
                        // a line shorter than 400 characters makes Substring throw here, and
                        // non-numeric text makes int.Parse throw.
                        this._seq = int.Parse(linha.Substring((395 - 1), 6));
                    }
                    catch (System.Exception ex)
                    {
                        throw new System.Exception("Ocorreu um Erro na Leitura do Sequencial [Linha:" + this._seq.ToString() + " Coluna:395 + 6 Posições]: " + ex.Message);
                    }
                    #endregion

                    #region <NOSSO NÚMERO>
                    //Identificação do Título no Banco Itaú

                    try
                    {
                        // Kept as text, so the eight characters are stored exactly as they appear,
                        // including leading zeros or spaces.
                        this._nossoNumero = (linha.Substring(63 - 1, 8));

                    }
                    catch (System.Exception ex)
                    {
                        throw new System.Exception("Ocorreu um Erro na Leitura do Nosso Número [Linha:" + this._seq.ToString() + " Coluna:63 + 8 Posições]: " + ex.Message);
                    }
                    #endregion

                    #region <CARTEIRA>
                    try
                    {
                        this._codCarteira = (linha.Substring(83 - 1, 3));

                    }
                    catch (System.Exception ex)
                    {
                        throw new System.Exception("Ocorreu um Erro na Leitura da Carteira [Linha:" + this._seq.ToString() + " Coluna:83 + 3 Posições]: " + ex.Message);
                    }
                    #endregion

                    #region <IDENTIFICAÇÃO DA OCORRÊNCIA>
                    try
                    {
                        // Reads two characters at column 109; for example "06" gives
                        // LIQUIDAÇÃO_NORMAL.
                        this._idOcorrencia = this.getOcorrencia(linha.Substring(109 - 1, 2));
                    }
                    catch (System.Exception ex)
                    {
                        throw new System.Exception("Ocorreu um Erro na Leitura do ID da Ocorrencia [Linha:" + this._seq.ToString() + " Coluna:109 + 2 Posições]: " + ex.Message);
                    }
                    #endregion

                    #region <DATA DE OCORRÊNCIA>
                    try
                    {
                        // Columns 111 to 116 hold day, month and two-digit year, so "150324"
                        // builds 15 March 2024; years always land in 2000 to 2099, and an
                        // impossible date such as day 31 of month 02 throws from the DateTime
                        // constructor.
                        this._dataOcorrencia = new System.DateTime(int.Parse(linha.Substring(115 - 1, 2)) + 2000, int.Parse(linha.Substring(113 - 1, 2)), int.Parse(linha.Substring(111 - 1, 2)));
                    }
                    catch (System.Exception ex)
                    {
                        throw new System.Exception("Ocorreu um Erro na Leitura da Data de Ocorrência [Linha:" + this._seq.ToString() + " Coluna:111 + 6 Posições]: " + ex.Message);
                    }
                    #endregion
                    
                    #region <VALOR DO TÍTULO>
                    try
                    {
                        // Thirteen digits with two implied decimals: "0000000012345" becomes 12345
                        // / 100 = 123.45, which is then passed to Utilitarios.Truncar with 2
                        // places.
                        this._valorTitulo = Utilitarios.Truncar((System.Convert.ToDecimal(linha.Substring(153 - 1, 13)) / 100), 2);
                    }
                    catch (System.Exception ex)
                    {
                        throw new System.Exception("Ocorreu um Erro na Leitura do Valor do Título [Linha:" + this._seq.ToString() + " Coluna:153 + 13 Posições]: " + ex.Message);
                    }
                    #endregion
                    
                    #region <VALOR TARIFA COBRANÇA>
                    try
                    {
                        // Read before the paid amount because the next block adds it to
                        // _valorPago; if the order were swapped, the sum would use the fee left
                        // over from before this call.
                        this._valorTarifaCobranca = Utilitarios.Truncar((System.Convert.ToDecimal(linha.Substring(176 - 1, 13)) / 100), 2);
                    }
                    catch (System.Exception ex)
                    {
                        throw new System.Exception("Ocorreu um Erro na Leitura do Valor do Título [Linha:" + this._seq.ToString() + " Coluna:153 + 13 Posições]: " + ex.Message);
                    }
                    #endregion

                    #region <VALOR PAGO>
                    try
                    {
                        this._valorPago = Utilitarios.Truncar((System.Convert.ToDecimal(linha.Substring(254 - 1, 13)) / 100), 2);
                        // The stored paid amount includes the collection fee; for example, 100.00
                        // paid plus a 2.50 fee stores 102.50.
                        this._valorPago += this._valorTarifaCobranca;
                    }
                    catch (System.Exception ex)
                    {
                        throw new System.Exception("Ocorreu um Erro na Leitura do Valor Pago Documento [Linha:" + this._seq.ToString() + " Coluna:254 + 13 Posições]: " + ex.Message);
                    }
                    #endregion

                    #region <VALOR JUROS>
                    try
                    {
                        // Interest paid, from columns 267 to 279, scaled by 100 like the other
                        // amounts.
                        this._valorJuros = Utilitarios.Truncar((System.Convert.ToDecimal(linha.Substring(267 - 1, 13)) / 100), 2);
                    }
                    catch (System.Exception ex)
                    {
                        throw new System.Exception("Ocorreu um Erro na Leitura do Valor Pago de Juros [Linha:" + this._seq.ToString() + " Coluna:267 + 13 Posições]: " + ex.Message);
                    }
                    #endregion

                    #region <VALOR DO DESCONTO>
                    try
                    {
                        this._valorDesconto = Utilitarios.Truncar((System.Convert.ToDecimal(linha.Substring(241 - 1, 13)) / 100), 2);
                    }
                    catch (System.Exception ex)
                    {
                        throw new System.Exception("Ocorreu um Erro na Leitura do Valor do Desconto Concedido [Linha:" + this._seq.ToString() + " Coluna:241 + 13 Posições]: " + ex.Message);
                    }
                    #endregion

                    #region <DATA DO CRÉDITO>
                    try
                    {
                        // When the six columns from 296 are all spaces the credit date is left
                        // untouched; otherwise it is built from day, month and year pairs like the
                        // occurrence date, with 2000 added to the year.
                        if (linha.Substring(296 - 1, 6) != "      ")
                            this._dataCredito = (linha.Substring(297 - 1, 6).Trim() == string.Empty) ? null : new System.DateTime?(new System.DateTime(int.Parse(linha.Substring(300 - 1, 2)) + 2000, int.Parse(linha.Substring(298 - 1, 2)), int.Parse(linha.Substring(296 - 1, 2))));
                    }
                    catch (System.Exception ex)
                    {
                        throw new System.Exception("Ocorreu um Erro na Leitura da Data do Credito [Linha:" + this._seq.ToString() + " Coluna:296 + 6 Posições]: " + ex.Message);
                    }
                    #endregion
                    #endregion
                }
                else
                    throw new System.Exception("Sistema Não Habilitado para Leitura de Arquivos de Retorno no Formato " + cnabModelo.ToString());
            }
            catch (System.Exception ex)
            {
                // Callers therefore receive a plain Exception whose message is the field-level
                // text, with no inner exception attached.
                throw new System.Exception(ex.Message);
            }
        }
        #endregion

        #region <PRIVATE METHODS>
        /// <summary>
        /// Maps the occurrence code by exact, case-sensitive string match; blank or unlisted codes
        /// return OUTRAS instead of throwing, so an unknown event never stops the load.
        /// </summary>
        private EnumCobranca.RETORNO_OCORRENCIA getOcorrencia(string Ocorrencia)
        {
            switch (Ocorrencia)
            {
                case "02": return EnumCobranca.RETORNO_OCORRENCIA.ENTRADA_CONFIRMADA;
                case "03": return EnumCobranca.RETORNO_OCORRENCIA.ENTRADA_REJEITADA;
                case "06": return EnumCobranca.RETORNO_OCORRENCIA.LIQUIDAÇÃO_NORMAL;
                case "16": return EnumCobranca.RETORNO_OCORRENCIA.TÍTULO_PAGO_EM_CHEQUE;
                case "17": return EnumCobranca.RETORNO_OCORRENCIA.LIQUIDACAO_TITULO_NAO_REGISTRADO;
                case "32": return EnumCobranca.RETORNO_OCORRENCIA.INSTRUÇÃO_REJEITADA;
                default: return EnumCobranca.RETORNO_OCORRENCIA.OUTRAS;
            }
        }
        #endregion
    }
}
