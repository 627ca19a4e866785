using System;
using Utils.Classes.Cobranca;

namespace Utils.Classes.Cobranca
{
    /// <summary>
    /// Holds one payment slip. Every derived field (barcode and the five typeable-line fields) is
    /// computed once in the constructor, so changing a property afterwards does not update them.
    /// </summary>
    public class Boleto
    {
        #region VARIÁVEIS PRIVADAS

        private string _nomeBanco;
        private string _codigoBanco;
        private string _digitoBanco;
        private string _linhaDigitavelCampo1;
        private string _linhaDigitavelCampo2;
        private string _linhaDigitavelCampo3;
        private string _linhaDigitavelCampo4;
        private string _linhaDigitavelCampo5;
        private string _localPagamento;
        private string _nomeCedente;
        private string _cnpjCedente;
        private DateTime _dataEmissaoDocumento;
        private string _numeroDocumento;
        private string _especieDocumento;
        private string _aceite = "N";
        private DateTime _dataProcessamentoDocumento;
        private int _carteira;
        private DateTime _dataVencimentoDocumento;
        private string _agenciaNumero;
        private string _agenciaDigito;
        private string _contaCorrenteNumero;
        private string _contaCorrenteDigito;
        private string _codigoEmpresa;
        private string _nossoNumero;
        private string _nossoNumeroDigito;
        private string _cip = "000";
        private decimal _valorDocumento;
        private decimal _valorDescontoAbatimento;
        private decimal _valorOutrasDeducoes;
        private decimal _valorMoraMulta;
        private decimal _valorOutrosAcrescimos;
        private decimal _valorCobrado;
        private string _instrucaoLinha1;
        private string _instrucaoLinha2;
        private string _instrucaoLinha3;
        private string _instrucaoLinha4;
        private string _instrucaoLinha5;
        private string _nomeSacado;
        private string _cpfcnpjSacado;
        private string _enderecoSacado;
        private string _cepSacado;
        private string _nomeAvalista;
        private string _codigoBarras;

        #endregion PRIVATE_VARIABLES

        #region PUBLIC_PROPERTIES

        /// <summary>
        /// Nome completo do banco.
        /// </summary>
        public string nomeBanco { get { return _nomeBanco; } set { _nomeBanco = value; } }

        /// <summary>
        /// Código do banco por extenso.
        /// </summary>
        public string codigoBanco { get { return _codigoBanco; } set { _codigoBanco = value; } }

        /// <summary>
        /// Dígito do banco que será impresso no campo específico do Banco no Boleto.
        /// </summary>
        public string digitoBanco { get { return _digitoBanco; } set { _digitoBanco = value; } }

        /// <summary>
        /// 1o campo da linha digitável.
        /// </summary>
        public string linhaDigitavelCampo1 { get { return _linhaDigitavelCampo1; } set { _linhaDigitavelCampo1 = value; } }

        /// <summary>
        /// 2o campo da linha digitável.
        /// </summary>
        public string linhaDigitavelCampo2 { get { return _linhaDigitavelCampo2; } set { _linhaDigitavelCampo2 = value; } }

        /// <summary>
        /// 3o campo da linha digitável.
        /// </summary>
        public string linhaDigitavelCampo3 { get { return _linhaDigitavelCampo3; } set { _linhaDigitavelCampo3 = value; } }

        /// <summary>
        /// 4o campo da linha digitável.
        /// </summary>
        public string linhaDigitavelCampo4 { get { return _linhaDigitavelCampo4; } set { _linhaDigitavelCampo4 = value; } }

        /// <summary>
        /// 5o campo da linha digitável.
        /// </summary>
        public string linhaDigitavelCampo5 { get { return _linhaDigitavelCampo5; } set { _linhaDigitavelCampo5 = value; } }

        /// <summary>
        /// Local de Pagamento. Normalmente esta frase diz respeito a onde o pagamento deste título pode ser realizado.
        /// </summary>
        public string localPagamento { get { return _localPagamento; } set { _localPagamento = value; } }

        /// <summary>
        /// Cedente - Nome do cedente do documento. Normalmente este é o nome da empresa cobradora.
        /// </summary>
        public string nomeCedente { get { return _nomeCedente; } set { _nomeCedente = value; } }

        /// <summary>
        /// Cedente - CNPJ do cedente do documento.
        /// </summary>
        public string cnpjCedente { get { return _cnpjCedente; } set { _cnpjCedente = value; } }

        /// <summary>
        /// Data de emissão do Documento - Normalmente é a data em que este documento foi gerado.
        /// </summary>
        public DateTime dataEmissaoDocumento { get { return _dataEmissaoDocumento; } set { _dataEmissaoDocumento = value; } }

        /// <summary>
        /// Número do documento que pode ser associado a este boleto. Normalmente numero de uma fatura.
        /// </summary>
        public string numeroDocumento { get { return _numeroDocumento; } set { _numeroDocumento = value; } }

        /// <summary>
        /// Informação adicional que normalmente descreve a espécie do título. Veja EspecieDocumento.cs para os valores.
        /// </summary>
        public string especieDocumento { get { return _especieDocumento; } set { _especieDocumento = value; } }

        /// <summary>
        /// Aceite do Documento. Este campo normalmente contem apenas os valores "A" ou "N". 
        /// Aceite and cip are not taken by the constructor, so they keep "N" and "000" unless set
        /// afterwards.
        /// </summary>
        public string aceite { get { return _aceite; } set { _aceite = value; } }

        /// <summary>
        /// Dígitos 8 a 10 do Nosso Número.
        /// </summary>
        public string cip { get { return _cip; } set { _cip = value; } }

        /// <summary>
        /// Data de processamento do documento. Normalmente é a mesma data em que este documento foi gerado.
        /// </summary>
        public DateTime dataProcessamentoDocumento { get { return _dataProcessamentoDocumento; } set { _dataProcessamentoDocumento = value; } }

        /// <summary>
        /// Código de carteira para cobrança.
        /// </summary>
        public int carteira { get { return _carteira; } set { _carteira = value; } }

        /// <summary>
        /// Data de vencimento do título.
        /// </summary>
        public DateTime dataVencimentoDocumento { get { return _dataVencimentoDocumento; } set { _dataVencimentoDocumento = value; } }

        /// <summary>
        /// Conta do cedente - Número da agência.
        /// </summary>
        public string agenciaNumero { get { return _agenciaNumero; } set { _agenciaNumero = value; } }

        /// <summary>
        /// Conta do cedente - Dígito da agência.
        /// </summary>
        public string agenciaDigito { get { return _agenciaDigito; } set { _agenciaDigito = value; } }

        /// <summary>
        /// Conta do cedente - Número da conta corrente. (Sem o dígito)
        /// </summary>
        public string contaCorrenteNumero { get { return _contaCorrenteNumero; } set { _contaCorrenteNumero = value; } }

        /// <summary>
        /// Conta do cedente - Dígito da conta corrente.
        /// </summary>
        public string contaCorrenteDigito { get { return _contaCorrenteDigito; } set { _contaCorrenteDigito = value; } }

        /// <summary>
        /// Conta do cedente - Código da empresa utilizado para identificação
        /// </summary>
        public string codigoEmpresa { get { return _codigoEmpresa; } set { _codigoEmpresa = value; } }

        /// <summary>
        /// Número Nosso Número (sem o dígito).
        /// </summary>
        public string nossoNumero { get { return _nossoNumero; } set { _nossoNumero = value; } }

        /// <summary>
        /// Dígito do Nosso Número.
        /// </summary>
        public string nossoNumeroDigito { get { return _nossoNumeroDigito; } set { _nossoNumeroDigito = value; } }

        #endregion PUBLIC_PROPERTIES

        #region PROPERTIES

        /// <summary>
        /// Valor do documento - Valor original do documento sem considerar descontos, abatimentos, mora ou multa.
        /// </summary>
        public decimal valorDocumento { get { return _valorDocumento; } set { _valorDocumento = value; } }

        /// <summary>
        /// Desconto ou abatimento concedido para este documento.
        /// </summary>
        public decimal valorDescontoAbatimento { get { return _valorDescontoAbatimento; } set { _valorDescontoAbatimento = value; } }

        /// <summary>
        /// Outras deduções.
        /// </summary>
        public decimal valorOutrasDeducoes { get { return _valorOutrasDeducoes; } set { _valorOutrasDeducoes = value; } }

        /// <summary>
        /// Juros e multa cobrados após o vencimento.
        /// </summary>
        public decimal valorMoraMulta { get { return _valorMoraMulta; } set { _valorMoraMulta = value; } }

        /// <summary>
        /// Outros acréscimos
        /// </summary>
        public decimal valorOutrosAcrescimos { get { return _valorOutrosAcrescimos; } set { _valorOutrosAcrescimos = value; } }

        /// <summary>
        /// Valor do documento cobrado - Valor do documento considerando descontos, abatimentos, mora e multa.
        /// </summary>
        public decimal valorCobrado { get { return _valorCobrado; } set { _valorCobrado = value; } }

        /// <summary>
        /// Instrução 1 - Informações adicionais.
        /// </summary>
        public string instrucaoLinha1 { get { return _instrucaoLinha1; } set { _instrucaoLinha1 = value; } }

        /// <summary>
        /// Instrução 2 - Informações adicionais.
        /// </summary>
        public string instrucaoLinha2 { get { return _instrucaoLinha2; } set { _instrucaoLinha2 = value; } }

        /// <summary>
        /// Instrução 3 - Informações adicionais.
        /// </summary>
        public string instrucaoLinha3 { get { return _instrucaoLinha3; } set { _instrucaoLinha3 = value; } }

        /// <summary>
        /// Instrução 4 - Informações adicionais.
        /// </summary>
        public string instrucaoLinha4 { get { return _instrucaoLinha4; } set { _instrucaoLinha4 = value; } }

        /// <summary>
        /// Instrução 5 - Informações adicionais.
        /// </summary>
        public string instrucaoLinha5 { get { return _instrucaoLinha5; } set { _instrucaoLinha5 = value; } }

        /// <summary>
        /// Sacado - Nome do cliente (Pagador do título).
        /// </summary>
        public string nomeSacado { get { return _nomeSacado; } set { _nomeSacado = value; } }

        /// <summary>
        /// Sacado - CPF ou CNPJ do cliente.
        /// </summary>
        public string cpfcnpjSacado { get { return _cpfcnpjSacado; } set { _cpfcnpjSacado = value; } }

        /// <summary>
        /// Sacado - Endereço - Não utilizado nas classes atuais.
        /// </summary>
        public string enderecoSacado { get { return _enderecoSacado; } set { _enderecoSacado = value; } }

        /// <summary>
        /// Sacado - CEP - Não utilizado nas classes atuais.
        /// </summary>
        public string cepSacado { get { return _cepSacado; } set { _cepSacado = value; } }

        /// <summary>
        /// Sacado Avalista - Segunda pessoa associada ao título - pagador.
        /// </summary>
        public string nomeAvalista { get { return _nomeAvalista; } set { _nomeAvalista = value; } }

        /// <summary>
        /// Referência para impressão no Boleto do código de barras.
        /// </summary>
        public string codigoBarras { get { return _codigoBarras; } set { _codigoBarras = value; } }

        #endregion PROPERTIES

        #region METHODS

        /// <summary>
        /// Construtor do Boleto
        /// </summary>
        public Boleto(string CodigoBanco, string NomeBanco, string NomeCedente, string CnpjCedente, string LocalPagamento, DateTime DataEmissaoDocumento,
                      string NumeroDocumento, string EspecieDocumento, DateTime DataProcessamentoDocumento, int Carteira, DateTime DataVencimentoDocumento,
                      string AgenciaNumero, string AgenciaDigito, string ContaCorrenteNumero, string ContaCorrenteDigito, string CodigoEmpresa,
                      string NossoNumero, string NossoNumeroDigito, decimal ValorDocumento, decimal ValorDescontoAbatimento, decimal ValorOutrasDeducoes,
                      decimal ValorMoraMulta, decimal ValorOutrosAcrescimos, decimal ValorCobrado, string InstrucaoLinha1, string InstrucaoLinha2,
                      string InstrucaoLinha3, string InstrucaoLinha4, string InstrucaoLinha5, string NomeSacado, string CpfcnpjSacado,
                      string EnderecoSacado, string CepSacado, string NomeAvalista)
        {
            _nomeBanco = NomeBanco;
            _codigoBanco = CodigoBanco;
            // GetBancoDigito returns -1 for Sicredi, which prints "X". Unlisted banks get 0 from
            // GetBancoDigito and so print "0", not "X".
            _digitoBanco = (EnumCobranca.GetBancoDigito(CodigoBanco) != -1) ? EnumCobranca.GetBancoDigito(CodigoBanco).ToString() : "X";
            _localPagamento = LocalPagamento;
            _nomeCedente = NomeCedente;
            _cnpjCedente = CnpjCedente;
            _dataEmissaoDocumento = DataEmissaoDocumento;
            _numeroDocumento = NumeroDocumento;
            _especieDocumento = EspecieDocumento;
            _dataProcessamentoDocumento = DataProcessamentoDocumento;
            _carteira = Carteira;
            _dataVencimentoDocumento = DataVencimentoDocumento;
            _agenciaNumero = AgenciaNumero;
            _agenciaDigito = AgenciaDigito;
            _contaCorrenteNumero = ContaCorrenteNumero;
            _contaCorrenteDigito = ContaCorrenteDigito;
            _codigoEmpresa = CodigoEmpresa;
            _nossoNumero = NossoNumero;
            _nossoNumeroDigito = NossoNumeroDigito;
            _valorDocumento = ValorDocumento;
            _valorDescontoAbatimento = ValorDescontoAbatimento;
            _valorOutrasDeducoes = ValorOutrasDeducoes;
            _valorMoraMulta = ValorMoraMulta;
            _valorOutrosAcrescimos = ValorOutrosAcrescimos;
            _valorCobrado = ValorCobrado;
            _instrucaoLinha1 = InstrucaoLinha1;
            _instrucaoLinha2 = InstrucaoLinha2;
            _instrucaoLinha3 = InstrucaoLinha3;
            _instrucaoLinha4 = InstrucaoLinha4;
            _instrucaoLinha5 = InstrucaoLinha5;
            _nomeSacado = NomeSacado;
            _cpfcnpjSacado = CpfcnpjSacado;
            _enderecoSacado = EnderecoSacado;
            _cepSacado = CepSacado;
            _nomeAvalista = NomeAvalista;
            // The barcode must be built before the line fields, because field 4 reads its check
            // digit from _codigoBarras.
            // Every field above must already be set because both depend on them.
            // Changing a property later recomputes none of these.
            _codigoBarras = MontarCodigoBarras();
            _linhaDigitavelCampo1 = GetLinhaDigitavelCampo1();
            _linhaDigitavelCampo2 = GetLinhaDigitavelCampo2();
            _linhaDigitavelCampo3 = GetLinhaDigitavelCampo3();
            _linhaDigitavelCampo4 = GetLinhaDigitavelCampo4();
            _linhaDigitavelCampo5 = GetLinhaDigitavelCampo5();
        }

        /// <summary>
        /// Montar codigo de barras
        /// Builds the 44-digit barcode from bank(3) + currency(1) + DV(1) + factor(4) + amount(10)
        /// + free field(25). The DV is computed over the other 43 digits and then inserted at
        /// position 5.
        /// </summary>
        private string MontarCodigoBarras()
        {
            //O código de barras é dividido em 5 blocos, que são calculados separadamente e depois organizados para formar o Código completo. 
            // Existe um posicionamento do Banco para cada campo que será incluido nesta linha. Abaixo uma breve descrição:
            // Posição 1 a 3 = Código do Banco (bancod->001=Brasil)
            // Posição 4 = Código de Moeda, sempre será "9". 
            // Posição 5 = Dígito verificador do Código de Barras. 
            // Posição 6 a 9 = Fator de Vencimento 
            // Posição 10 a 19 = Valor do boleto, sem edições e sem pontos, para valores abaixo de R$1000 serão 
            // utilizados zeros a esquerda, de forma que todos os boletos tenham 10 posições. 
            string _bancod = codigoBanco.PadLeft(3, '0'); // Completa com zeros a esqueda, utilizando PadLeft para colocar "0". 
            string _moedad = "9"; // Em todos os casos sera "9". 
            string _fatord = GetFatorVencimentoCodBarras(dataVencimentoDocumento); // Fator de Vencimento. 
            // The amount is in cents: 123.45 becomes 0000012345.
            // Convert.ToInt32 rounds fractions of a cent to the nearest even value and throws
            // OverflowException above 21474836.47.
            string _valord = Convert.ToInt32((valorDocumento * 100)).ToString().PadLeft(10, '0'); // Valor sem pontos e com 10 posições.
            string _camposLivres = GetCampoLivreCodBarras(); // Campo Livre, cada banco utiliza de uma forma. Confira a classe abaixo de acordo com o seu banco. 
            // The check digit is taken before it is inserted, over
            // bank+currency+factor+amount+free field, in that order.
            int _dvcodbarras = GetDigitoVerificadorCodBarras(_bancod + _moedad + _fatord + _valord + _camposLivres);
            // Para maiores informações sobre a forma de cálculo do Dígito Verificador(DV) leia manual no link abaixo : 
            // https://www.febraban.org.br/Arquivo/Servicos/Cobranca/PadroesCodigoBarra.htm 
            string _codbarras = _bancod + _moedad + _dvcodbarras.ToString() + _fatord + _valord + _camposLivres;
            // Monta o código completo, podemos ter um total de 44 posições 
            return _codbarras;
        }

        /// <summary>
        /// Obtém o Campo Livre(posições 20-44) do Código de Barras
        /// Each branch must append exactly 25 digits. The line fields cut fixed substrings (0-5,
        /// 5-15, 15-25) from this result. Inputs longer than their pad width are not truncated, so
        /// they shift everything after them.
        /// </summary>
        private string GetCampoLivreCodBarras()
        {
            // método específico para cada banco.
            System.Text.StringBuilder _camposLivres = new System.Text.StringBuilder(25);

            // Bank codes are compared as unpadded strings (e.g. "237"), so codigoBanco must be
            // passed without leading zeros.
            // BRADESCO
            if (codigoBanco == EnumCobranca.BANCO.BRADESCO.GetHashCode().ToString())
            {
                // 20 a 23 - Agência Cedente - Bradesco (sem o DV) Preencher sempre com zeros a esquerda
                _camposLivres.Append(agenciaNumero.PadLeft(4, '0'));
                // 24 e 25 - Carteira Bradesco
                _camposLivres.Append(carteira.ToString().PadLeft(2, '0'));
                // 26 a 36 - Nosso número (sem o digito)
                _camposLivres.Append(nossoNumero.PadLeft(11, '0'));
                // 37 a 43 - conta do Cedente - Informar o código contido em todos os boletos - pode ser diferente da conta corrente
                _camposLivres.Append(contaCorrenteNumero.PadLeft(7, '0'));
                //44 - zero fixo                
                _camposLivres.Append("0");
            }
            // SICOOB
            else if (codigoBanco == EnumCobranca.BANCO.SICOOB.GetHashCode().ToString())
            {
                // Only the first digit of the carteira is used. A carteira of 0 still yields "0",
                // and Substring throws only if the string is empty, which int.ToString never
                // gives.
                _camposLivres.Append(carteira.ToString().Substring(0, 1));
                _camposLivres.Append(agenciaNumero.PadLeft(4, '0'));
                _camposLivres.Append("02");
                _camposLivres.Append(codigoEmpresa.PadLeft(7, '0'));
                _camposLivres.Append(nossoNumero.PadLeft(7, '0'));
                // The digit is appended unpadded, so it must be exactly one character to keep 25
                // digits.
                _camposLivres.Append(nossoNumeroDigito);
                _camposLivres.Append("001");
            }
            // ITAU
            else if (codigoBanco == EnumCobranca.BANCO.ITAU.GetHashCode().ToString())
            {
                // 20 a 22 - Carteira
                _camposLivres.Append(carteira.ToString().PadLeft(3, '0'));
                // 23 a 30 - Nosso Número
                _camposLivres.Append(nossoNumero.PadLeft(8, '0'));
                // 31 - DAC que amarra agência/conta/carteira/nosso-número
                _camposLivres.Append(nossoNumeroDigito.ToString());
                // 32 a 35 - Agência do cedente - Sem traço e dígito
                _camposLivres.Append(agenciaNumero.PadLeft(4, '0'));
                // 36 a 40 - Conta Corrente - Sem o digito
                _camposLivres.Append(contaCorrenteNumero.PadLeft(5, '0'));
                // 41 - Dígito da conta corrente
                _camposLivres.Append(contaCorrenteDigito.ToString());
                // 42 a 44 - Zeros (Inativo no cálculo do código de barras)
                _camposLivres.Append("000");
            }
            // SICREDI
            else if (codigoBanco == EnumCobranca.BANCO.SICREDI.GetHashCode().ToString())
            {
                // 20 - Fixo: 3
                _camposLivres.Append("3");
                // 21 - Fixo: 1
                _camposLivres.Append("1");
                // 22 a 30 - Nosso Número - nodosso ano de 2013 inicia em 1 012 345 acresentar A/D
                _camposLivres.Append(nossoNumero.PadLeft(8, '0') + nossoNumeroDigito.ToString());
                // 31 a 34 - Agência do cedente - Sem traço e dígito            
                _camposLivres.Append(agenciaNumero.PadLeft(4, '0'));
                // 35 a 36 - Fixo: 07
                _camposLivres.Append("07");
                // 37 a 41 - Código do Cedente - padrão FEBRABAN - Conta corrente sem o dígito
                _camposLivres.Append(codigoEmpresa.PadLeft(5, '0'));
                // 42 - 1 quando o documento tem valor, senão 0
                _camposLivres.Append(valorDocumento > 0 ? "1" : "0");
                // 43 a 43 - Fixo: 0
                _camposLivres.Append("0");
                // 44 - DV do campo livre
                // Sicredi's 25th position is the mod 11 digit of the 24 digits before it, so
                // everything above must be appended first.
                _camposLivres.Append(GetDigitoVerificadorCampoLivre(_camposLivres.ToString()));
            }
            else
            {
                // Se nenhum dos bancos acima foi encontrado lança exceção.
                // Any bank without a branch here, including Banco do Brasil, makes the whole
                // constructor throw.
                throw new Exception("Método GetCampoLivreCodBarras não implementado para o banco com código " + codigoBanco.ToString() + ".");
            }
            return _camposLivres.ToString();
        }

        /// <summary>
        /// Retorna o fator do vencimento
        /// Returns the days since the base date as a string. Nothing pads this to 4 digits, so a
        /// factor below 1000 would shorten the barcode. After 9999 (2025-02-21) the factor starts again at 1000.
        /// </summary>
        private string GetFatorVencimentoCodBarras(DateTime dataVencto)
        {
            //Informar zero se não tiver vencimento, ou para entradas do nosso número pre-emitido.
            if (dataVencto > DateTime.MinValue)
            {
                // Worked example for these banks: a due date of 2000-07-03 is 1000 days after
                // 1997-10-07, which gives "1000".
                // Bradesco, Itaú and Sicredi count days from the first base date. Every other
                // bank, Sicoob included, takes the else branch.
                if ((codigoBanco == EnumCobranca.BANCO.BRADESCO.GetHashCode().ToString()) || (codigoBanco == EnumCobranca.BANCO.ITAU.GetHashCode().ToString()) || (codigoBanco == EnumCobranca.BANCO.SICREDI.GetHashCode().ToString()))
                {
                    //O fator de vencimento do boleto é a diferença de dias entre 07/10/1997 e o vencimento do boleto.
                    DateTime _dataInicioFatorVencimento = new DateTime(1997, 10, 7);
                    TimeSpan d = dataVencto - _dataInicioFatorVencimento;
                    // The day count is not padded, so it fills the 4 barcode positions only while
                    // it lies between 1000 and 9999.
                    return (d.Days > 9999 ? (d.Days - 10000) % 9000 + 1000 : d.Days).ToString();
                }
                else
                {
                    // Calcula o fator de vencimento para os demais bancos
                    //O fator de vencimento do boleto é a diferença de dias entre 03/07/2000+1000 e o vencimento do boleto.
                    DateTime _dataInicioFatorVencimentoOutros = new DateTime(2000, 07, 3);
                    // Adding 1000 days makes a due date equal to this base yield "1000". Like the
                    // branch above, the result is not padded.
                    DateTime _dataVencimentoOutros = dataVencto.AddDays(1000);
                    TimeSpan d = _dataVencimentoOutros - _dataInicioFatorVencimentoOutros;
                    return (d.Days > 9999 ? (d.Days - 10000) % 9000 + 1000 : d.Days).ToString();
                }
            }
            else
            {
                // DateTime.MinValue (an unset date) encodes as the zero factor.
                return "0000";
            }
        }

        /// <summary>
        /// Retorna o dígito verificador do código de barras.
        /// </summary>
        private int GetDigitoVerificadorCodBarras(string p)
        {
            return Mod11(p, 9);
        }

        private string GetDigitoVerificadorCampoLivre(string p)
        {
            return Mod11_2(p, 9);
        }

        /// <summary>
        /// Calcula Módulo 11
        /// Modulo 11 for the barcode DV. It takes digits right to left with weights 2..b that
        /// cycle. Results of 0, 1, 10 or 11 are forced to 1, so the digit is never 0.
        /// </summary>
        private int Mod11(string seq, int b)
        {
            int _soma = 0;
            int _multiplicador = 2;
            for (int i = seq.Length; i > 0; i--)
            {
                // Mid is 1-based, so n walks from the last character to the first with weights 2,
                // 3 … b, then back to 2. A non-digit character throws FormatException.
                _soma += (Convert.ToInt32(Microsoft.VisualBasic.Strings.Mid(seq, i, 1))) * _multiplicador;
                if (_multiplicador == b)
                    _multiplicador = 2;
                else
                    _multiplicador++;
            }

            // Example: a sum of 100 gives 100 % 11 = 1, then 11 - 1 = 10, and the result becomes
            // 1.
            // Results 0, 1, 10 and 11 all become 1, so this digit is never 0. Example: "1" gives a
            // sum of 2 and the digit 9.
            int _dv = 11 - (_soma % 11);
            if (_dv > 9 || _dv == 0 || _dv == 1)
            {
                _dv = 1;
            }
            return _dv;
        }

        /// <summary>
        /// Weights 2 to 9 cycle from the rightmost digit, as in Mod11, but the digit rule differs.
        /// Modulo 11 variant for the Sicredi free-field DV. A remainder of 0 or 1 yields "0",
        /// otherwise 11 - remainder, so it is always one digit. The parameter b is ignored and the
        /// cycle is fixed at 9.
        /// </summary>
        private static string Mod11_2(string seq, int b)
        {
            try
            {
                int peso = 2;
                int base_calculo = 9;
                int total = 0;

                String resposta = String.Empty;

                // Percorre a variavel seq da direita para a esquerda para gerar os calculos
                for (int i = seq.Length - 1; i >= 0; i--)
                {
                    int num = Convert.ToInt32(seq[i].ToString());
                    total += num * peso;

                    if (peso >= base_calculo)
                    {
                        peso = 2;
                    }
                    else
                    {
                        peso += 1;
                    }
                }
                //QUOCIENTE VARIAVEL : hum pega o valor inteiro da somatoria (total) dividida por 11, pegando apenas o primeiro digito
                int quociente;
                // This is total rounded down to a multiple of 11, so resto equals total % 11.
                quociente = (total / 11) * 11;

                //RESTO VARIAVEL : é igual ao total da somatoria (total) menos o valor da variável Resultado (resultado)
                int resto;
                resto = total - quociente;


                //DIGITO DA CONTA : calcula o resultado de (11-resto) em alguns casos, iguala a variavel com 0 (zero)
                //em outros compara o resto com os digito 0 (zero) e 1 (um), iguala a variavel com 1(um), senão faz (11-resto)
                // A remainder of 0 or 1 gives "0", otherwise 11 minus the remainder. Example: "5"
                // sums to 10, the remainder is 10, and the digit is "1".
                if ((resto == 0) || (resto == 1))
                {//  se o valor do resto for igual a 0 ou 1 digito da conta se iguala a 0
                    resposta = "0";
                }
                else
                {
                    resposta = Convert.ToString(11 - resto);
                }

                return resposta;
            }
            catch (Exception ex)
            {
                // Rethrowing with only the message drops the original exception type and stack
                // trace.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Retorna o primeiro campo da linha digitável do boleto
        /// Field 1 is bank + currency + first 5 free-field digits + Mod10 DV, formatted as
        /// "BBBMF.FFFFD " with a trailing space.
        /// </summary>
        private string GetLinhaDigitavelCampo1()
        {
            string _bancod = codigoBanco.PadLeft(3, '0'); // Completa com zeros a esqueda, utilizando PadLeft para colocar "0". 
            string _moedad = "9"; // Em todos os casos sera "9". 
            // The free field is rebuilt on every call to GetCampoLivreCodBarras, which is called
            // once for the barcode and again for each of fields 1-3.
            string _camposLivres = GetCampoLivreCodBarras().Substring(0, 5);
            int _dvcampo1 = Mod10(_bancod + _moedad + _camposLivres);
            // The layout is bank, currency, first free-field digit, a dot, the next four digits,
            // then the DAC. The trailing space lets the five fields be concatenated into the
            // spaced typed line.
            return string.Format("{0}{1}{2}.{3}{4} ", _bancod, _moedad, _camposLivres.Substring(0, 1), _camposLivres.Substring(1, 4), _dvcampo1);
        }

        private string GetLinhaDigitavelCampo2()
        {
            // Free-field positions 6 to 15, followed by their own mod 10 digit.
            string _camposLivres = (GetCampoLivreCodBarras()).Substring(5, 10);
            int _dvcampo2 = Mod10(_camposLivres);
            return string.Format("{0}.{1}{2} ", _camposLivres.Substring(0, 5), _camposLivres.Substring(5, 5), _dvcampo2);
        }

        private string GetLinhaDigitavelCampo3()
        {
            // Free-field positions 16 to 25, followed by their own mod 10 digit.
            string _camposLivres = (GetCampoLivreCodBarras()).Substring(15, 10);
            int _dvcampo3 = Mod10(_camposLivres);
            return string.Format("{0}.{1}{2} ", _camposLivres.Substring(0, 5), _camposLivres.Substring(5, 5), _dvcampo3);
        }

        private string GetLinhaDigitavelCampo4()
        {
            // Field 4 is the barcode's general DV at index 4 (position 5).
            return _codigoBarras.Substring(4, 1);
        }

        private string GetLinhaDigitavelCampo5()
        {
            // Field 5 is the factor + 10-digit amount, computed the same way as in
            // MontarCodigoBarras so the two match.
            return GetFatorVencimentoCodBarras(dataVencimentoDocumento) + Convert.ToInt32((valorDocumento * 100)).ToString().PadLeft(10, '0');
        }

        /// <summary>
        /// Modulo 10 with weights alternating 2,1 from the right. Two-digit products are reduced to
        /// their digit sum, e.g. 7*2 = 14 becomes 5. The final % 10 turns a remainder of 0 into DV
        /// 0 rather than 10.
        /// </summary>
        private int Mod10(string seq)
        {
            int _soma = 0;
            int _multiplicador = 2;
            int _parcial = 0;

            //Percorre todos os caracteres do número da direita para esquerda
            for (int i = seq.Length; i > 0; i--)
            {
                //soma = soma + parcial
                //parcial = 1 digito * multiplicador
                _parcial = (Convert.ToInt32(Microsoft.VisualBasic.Strings.Mid(seq, i, 1))) * _multiplicador;

                //Se o resultado da multiplicação for maior que 9, ou seja, não for apenas 1 digito
                //então soma os dois dígitos do resultado.
                if (_parcial > 9)
                    _parcial = (_parcial / 10) + (_parcial % 10);

                _soma += _parcial;

                //Estabecele o multiplicador, precisa ser 2 ou 1. 
                if (_multiplicador == 2)
                    _multiplicador = 1;
                else
                    _multiplicador++;
            }

            // The outer % 10 turns a sum that is already a multiple of 10 into 0 instead of 10.
            // Example: "12" gives 4 + 1 = 5 and the digit 5.
            return (10 - _soma % 10) % 10;
        }

        #endregion METHODS
    }
}
