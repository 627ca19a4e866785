/*
 * Builds one 400-character detail record of a CNAB 400 remittance. LoadStruct forces the record
 * type to 1, rejects payers with an empty address or CEP, strips accents from the free-text fields
 * and stores every value. The linha property then runs WriteLine, which turns amounts into cents,
 * zero-fills numeric fields, space-fills and cuts text, and adds several constant fields in the
 * fixed order of the layout. Call LoadStruct before reading linha; other models get no checks and
 * an empty line.
 */
namespace Utils.Classes.Cobranca.Bradesco
{
    public struct Remessa_Transacao_Bradesco
    {
        public int _01identificacaoRegistro { get; set; }
        public string _02identificacaoEmpresaCedente { get; set; }
        public string _03numeroControleParticipante { get; set; }
        public string _04codBancoDebitado { get; set; }
        public bool _05consideraMulta { get; set; }
        public decimal _06percMulta { get; set; }
        public string _07nossoNumero { get; set; }
        public string _08nossoNumeroDigito { get; set; }
        public decimal _09descontoBonificacaoDia { get; set; }
        public int _10condicaoEmissaoPapeletaCobranca { get; set; }
        public bool _11emiteBoletoDebitoAutomatico { get; set; }
        public string _12numeroDocumento { get; set; }
        public System.DateTime _13dataVenctoTitulo { get; set; }
        public decimal _14valorTitulo { get; set; }
        public string _15especieTitulo { get; set; }
        public System.DateTime _16dataEmissaoTitulo { get; set; }
        public string _17codInstrucao1 { get; set; }
        public string _17codInstrucao2 { get; set; }
        public decimal _18valorJurosDia { get; set; }
        public decimal _19valorDesconto { get; set; }
        public decimal _20valorIOF { get; set; }
        public decimal _21valorAbatimento { get; set; }
        public string _22identificacaoTipoSacado { get; set; }
        public string _23numInscricaoSacado { get; set; }
        public string _24nomeSacado { get; set; }
        public string _25enderecoCompletoSacado { get; set; }
        public string _26mensagem1 { get; set; }
        public string _27cepSacado { get; set; }
        public string _28cepSufixoSacado { get; set; }
        public string _29mensagem2SacadorAvalista { get; set; }
        public int _30numeroSequencialRegistro { get; set; }
        public EnumCobranca.CNAB cnab { get; set; }
        public string linha { get { return WriteLine(); } }
        /// <summary>
        /// The payer name is used in the error messages. Any failure is rethrown as a plain
        /// System.Exception that carries only its message.
        /// </summary>
        public void LoadStruct(EnumCobranca.CNAB cnabModelo, int identificacaoRegistro, string identificacaoEmpresaCedente, string numeroControleParticipante, string codBancoDebitado, bool consideraMulta, decimal percMulta, string nossoNumero, string nossoNumeroDigito, decimal descontoBonificacaoDia, int condicaoEmissaoPapeletaCobranca, bool emiteBoletoDebitoAutomatico, string numeroDocumento, System.DateTime dataVenctoTitulo, decimal valorTitulo, string especieTitulo, System.DateTime dataEmissaoTitulo, string codInstrucao1, string codInstrucao2, decimal valorJurosDia, decimal valorDesconto, decimal valorIOF, decimal valorAbatimento, string identificacaoTipoSacado, string numInscricaoSacado, string nomeSacado, string enderecoCompletoSacado, string mensagem1, string cepSacado, string cepSufixoSacado, string mensagem2SacadorAvalista, int numeroSequencialRegistro)
        {
            try
            {
                switch (cnabModelo)
                {
                    case (EnumCobranca.CNAB.CNAB_400):

                        // The caller's identificacaoRegistro is overwritten, so every CNAB_400
                        // detail line starts with 1.
                        identificacaoRegistro = 1;

                        // Only the address and the CEP are checked here. Other null strings pass
                        // LoadStruct and then fail in WriteLine when ToUpper or PadLeft is called
                        // on them.
                        if (enderecoCompletoSacado == null || enderecoCompletoSacado.Equals(string.Empty))
                        {
                            throw new System.Exception("O Sacado [ " + nomeSacado + "] não possui nenhum endereço relacionado!");
                        }
                        if (cepSacado == null || cepSacado.Equals(string.Empty))
                        {
                            throw new System.Exception("O Sacado [ " + nomeSacado + "] não possui nenhum CEP relacionado!");
                        }
                        break;
                }

                cnab = cnabModelo;
                _01identificacaoRegistro = identificacaoRegistro;
                _02identificacaoEmpresaCedente = identificacaoEmpresaCedente;
                _03numeroControleParticipante = Utilitarios.RemoverAcentos(numeroControleParticipante);
                _04codBancoDebitado = codBancoDebitado;
                _05consideraMulta = consideraMulta;
                _06percMulta = percMulta;
                _07nossoNumero = nossoNumero;
                _08nossoNumeroDigito = nossoNumeroDigito;
                _09descontoBonificacaoDia = descontoBonificacaoDia;
                _10condicaoEmissaoPapeletaCobranca = condicaoEmissaoPapeletaCobranca;
                _11emiteBoletoDebitoAutomatico = emiteBoletoDebitoAutomatico;
                _12numeroDocumento = numeroDocumento;
                _13dataVenctoTitulo = dataVenctoTitulo;
                _14valorTitulo = valorTitulo;
                _15especieTitulo = especieTitulo;
                _16dataEmissaoTitulo = dataEmissaoTitulo;
                _17codInstrucao1 = codInstrucao1;
                _17codInstrucao2 = codInstrucao2;
                _18valorJurosDia = valorJurosDia;
                _19valorDesconto = valorDesconto;
                _20valorIOF = valorIOF;
                _21valorAbatimento = valorAbatimento;
                _22identificacaoTipoSacado = identificacaoTipoSacado;
                _23numInscricaoSacado = numInscricaoSacado;
                _24nomeSacado = Utilitarios.RemoverAcentos(nomeSacado);
                _25enderecoCompletoSacado = Utilitarios.RemoverAcentos(enderecoCompletoSacado);
                _26mensagem1 = Utilitarios.RemoverAcentos(mensagem1);
                _27cepSacado = cepSacado;
                _28cepSufixoSacado = cepSufixoSacado;
                _29mensagem2SacadorAvalista = Utilitarios.RemoverAcentos(mensagem2SacadorAvalista);
                _30numeroSequencialRegistro = numeroSequencialRegistro;
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
        }
        /// <summary>
        /// When every field fits its width, the pieces add up to 400 characters:
        /// 1+19+17+25+3+1+4+11+1+10+1+1+10+4+2+10+6+13+3+5+2+1+6+2+2+13+6+13+13+13+2+14+40+40+12+5+3+60+6.
        /// This assumes a one-character check digit and a single-digit emission condition. Fields
        /// without a following Substring are never cut, so an over-long value lengthens the line.
        /// </summary>
        private string WriteLine()
        {
            try
            {
                System.Text.StringBuilder sbOutput = new System.Text.StringBuilder();
                switch (cnab)
                {
                    case (EnumCobranca.CNAB.CNAB_400):
                        sbOutput.Append(_01identificacaoRegistro);
                        sbOutput.Append(string.Empty.PadRight(19, ' '));
                        sbOutput.Append(_02identificacaoEmpresaCedente.ToUpper().PadRight(17, ' '));
                        sbOutput.Append(_03numeroControleParticipante.ToUpper().PadRight(25, ' '));
                        sbOutput.Append(_04codBancoDebitado.PadLeft(3, '0'));
                        // Penalty flag: "2" when a penalty applies, otherwise "0".
                        sbOutput.Append(_05consideraMulta ? "2" : "0");
                        // The percentage is written in hundredths, so 2.5 becomes 250 and is
                        // written "0250". Convert.ToInt32 rounds halves to even, so 2.345 gives
                        // 234.5, which becomes 234.
                        sbOutput.Append((System.Convert.ToInt32(_06percMulta * 100)).ToString().PadLeft(4, '0'));
                        sbOutput.Append(_07nossoNumero.PadLeft(11, '0'));
                        // The check digit is appended directly after the 11-digit zero-filled
                        // number, with no padding.
                        sbOutput.Append(_08nossoNumeroDigito.ToUpper());
                        // The daily discount is written in cents over 10 digits, so 1.50 becomes
                        // "0000000150".
                        sbOutput.Append((System.Convert.ToInt32(_09descontoBonificacaoDia * 100)).ToString().PadLeft(10, '0'));
                        // The int is written as its decimal text, which is one character only for
                        // values from 0 to 9.
                        sbOutput.Append(_10condicaoEmissaoPapeletaCobranca);
                        // Automatic-debit flag: "0" when true, "N" when false.
                        sbOutput.Append(_11emiteBoletoDebitoAutomatico ? "0" : "N");
                        sbOutput.Append(string.Empty.PadRight(10, ' '));
                        sbOutput.Append(string.Empty.PadRight(4, ' '));
                        sbOutput.Append("01");
                        // The document number is padded and then cut to exactly 10 characters.
                        sbOutput.Append(_12numeroDocumento.ToUpper().PadRight(10, ' ').Substring(0, 10));
                        sbOutput.Append(_13dataVenctoTitulo.ToString("ddMMyy"));
                        // Converted with Int64, so a bill value of 1234.56 becomes 123456 and is
                        // written "0000000123456". Values above 21474836.47 still convert.
                        sbOutput.Append((System.Convert.ToInt64(_14valorTitulo * 100)).ToString().PadLeft(13, '0'));
                        sbOutput.Append("000");
                        sbOutput.Append("00000");
                        sbOutput.Append(_15especieTitulo.PadLeft(2, '0'));
                        sbOutput.Append("N");
                        sbOutput.Append(_16dataEmissaoTitulo.ToString("ddMMyy"));
                        sbOutput.Append(_17codInstrucao1.PadLeft(2, '0'));
                        sbOutput.Append(_17codInstrucao2.PadLeft(2, '0'));
                        // This amount and the three below use Int32, which caps them at
                        // 21474836.47. A larger amount makes Convert.ToInt32 throw
                        // OverflowException, which the catch rethrows with its message only.
                        sbOutput.Append((System.Convert.ToInt32(_18valorJurosDia * 100)).ToString().PadLeft(13, '0'));
                        sbOutput.Append("000000");
                        sbOutput.Append((System.Convert.ToInt32(_19valorDesconto * 100)).ToString().PadLeft(13, '0'));
                        sbOutput.Append((System.Convert.ToInt32(_20valorIOF * 100)).ToString().PadLeft(13, '0'));
                        sbOutput.Append((System.Convert.ToInt32(_21valorAbatimento * 100)).ToString().PadLeft(13, '0'));
                        sbOutput.Append(_22identificacaoTipoSacado.PadLeft(2, '0'));
                        // Dots, hyphens and slashes are removed before zero-filling, so
                        // "123.456.789-01" becomes "00012345678901". The value is not cut, so more
                        // than 14 digits lengthens the line.
                        sbOutput.Append(_23numInscricaoSacado.Replace(".", "").Replace("-", "").Replace("/", "").PadLeft(14, '0'));
                        sbOutput.Append(_24nomeSacado.ToUpper().PadRight(40, ' ').Substring(0, 40));
                        sbOutput.Append(_25enderecoCompletoSacado.ToUpper().PadRight(40, ' ').Substring(0, 40));
                        sbOutput.Append(_26mensagem1.ToUpper().PadRight(12, ' ').Substring(0, 12));
                        // The hyphen is removed and only the first five characters are kept, so
                        // "01310-100" gives "01310". The three-digit suffix comes from
                        // cepSufixoSacado.
                        sbOutput.Append(_27cepSacado.Replace("-", "").PadLeft(5, '0').Substring(0, 5));
                        // Zero-filled and then cut to 3 characters, so "7" becomes "007".
                        sbOutput.Append(_28cepSufixoSacado.PadLeft(3, '0').Substring(0, 3));
                        sbOutput.Append(_29mensagem2SacadorAvalista.ToUpper().PadRight(60, ' ').Substring(0, 60));
                        // Zero-filled to 6 digits in positions 395 to 400.
                        sbOutput.Append(_30numeroSequencialRegistro.ToString().PadLeft(6, '0'));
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
