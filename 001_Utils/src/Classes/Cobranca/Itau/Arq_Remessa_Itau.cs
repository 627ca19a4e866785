/*
 * Builds the fixed-width header, detail and trailer lines of a CNAB 400 remittance file, one
 * struct per record type. Each struct is filled by LoadStruct, which, for the CNAB_400 model,
 * forces the fixed literals, checks the required fields and then stores every value. Reading the
 * linha property runs the private WriteLine, which renders the stored fields in layout order with
 * padding and truncation. LoadStruct must run before linha is read. Only the CNAB_400 model
 * produces text, and any other model yields an empty line. The caller supplies every sequence
 * number, so the structs share no state.
 */
using System;
using System.Text;


namespace Utils.Classes.Cobranca.Itau
{
    // Registro HEADER de Arquivo de Remessa do Itau
    public struct Remessa_Header_Itau
    {
        #region Propriedades
        #region 01 Identificação Registro
        // [Vazio]
        public Int32 _01identificacaoRegistro { get; set; }
        #endregion
                
        #region 02 Identificação Arquivo Remessa
        // [Vazio]
        public Int32 _02identificacaoArquivoRemessa { get; set; }
        #endregion
                
        #region 03 Literal Remessa
        // [Vazio]
        public String _03literalRemessa { get; set; }
        #endregion
                
        #region 04 Código Serviço
        // [Vazio]
        public String _04codigoServico { get; set; }
        #endregion

        #region 05 Literal Serviço
        // [Preenchido]
        public String _05literalServico { get; set; }
        #endregion

        #region 06 Código Agência
        /// <summary>
        /// Under CNAB_400 only a value of exactly four characters gets past LoadStruct, and
        /// WriteLine still left-pads it with '0' to four.
        /// </summary>
        public String _06codigoAgencia { get; set; }
        #endregion

        #region 07 Número da Conta
        // [Vazio]
        public String _07numeroConta { get; set; }
        #endregion

        #region 08 Digito da Conta
        /// <summary>
        /// Under CNAB_400 this must be exactly one character, and WriteLine appends it without
        /// padding.
        /// </summary>
        public String _08digitoConta { get; set; }
        #endregion

        #region 09 Nome da Empresa
        // [Preenchido]
        public String _09nomeEmpresa { get; set; }
        #endregion

        #region 10 Código do Banco
        // [Vazio]
        public String _10codBanco { get; set; }
        #endregion

        #region 11 Nome do Banco por Extenso
        // [Preenchido]
        public String _11nomeBancoExtenso { get; set; }
        #endregion

        #region 12 Data de Geração do Arquivo
        // [Preenchido]
        public DateTime _12dataGravacaoArq { get; set; }
        #endregion

        #region 13 Brancos
        // [Preenchido]
        public String _13branco { get; set; }
        #endregion

        #region 14 Sequencial de Remessa
        // [Preenchido]
        public Int32 _14sequencialRemessa { get; set; }
        #endregion

        #region 15 Brancos
        // [Vazio]
        public String _15branco { get; set; }
        #endregion

        #region 16 Número Seqüencial do Registro
        /// <summary>
        /// Written as six zero-padded digits, so 1 becomes "000001". A value above 999999 is not
        /// cut and makes the line longer.
        /// </summary>
        public Int32 _16numeroSeqRegistro { get; set; }
        #endregion

        // --------------------------------
        // Controlador do CNAB relacionado.
        public EnumCobranca.CNAB cnab { get; set; }

        // Linha gerada a partir dos campos da estrutura
        public String linha
        {
            // Recomputed on every read, so it always reflects the current field values. It throws
            // if a string field that WriteLine uses is still null, for example on a default struct
            // that LoadStruct never filled.
            get { return WriteLine(); }
        }
        #endregion


        #region Load Estrutura
        /// <summary>
        /// Under CNAB_400 the identifiers and literals passed in are overwritten with fixed values
        /// before storage, and the account and name fields are length-checked. Other models store
        /// the arguments unchecked. Because this is a struct, the call must be made on the variable
        /// itself, since calling it on a copy leaves the original unchanged.
        /// </summary>
        public void LoadStruct(EnumCobranca.CNAB cnabModelo, Int32 identificacaoRegistro, Int32 identificacaoArquivoRemessa, String literalRemessa, String codigoServico, String literalServico, String codigoAgencia, 
        String numeroConta,  String digitoConta, String nomeEmpresa, String codBanco, String nomeBancoExtenso, DateTime dataGravacaoArq, Int32 sequencialRemessa, Int32 numeroSeqRegistro)
        {
            #region Validações estáticas para CNAB 400
            #region Remessa 400
            // Executa uma validação especial caso tenha escolhido para gerar um arquivo no layout CNAB400
            if (cnabModelo == EnumCobranca.CNAB.CNAB_400)
            {
                // Garante que o valor dentro do campo vai ser sempre [0]
                identificacaoRegistro = 0;

                // Garante que o valor dentro do campo vai ser sempre [1]
                identificacaoArquivoRemessa = 1;

                // Garante que o valor dentro do campo vai ser sempre [REMESSA]
                literalRemessa = "REMESSA";

                // Garante que o valor dentro do campo vai ser sempre [01]
                codigoServico = "01";

                // Garante que o valor dentro do campo vai ser sempre [COBRANCA]
                literalServico = "COBRANCA";

                // Esses dados são obrigatórios
                if ((codigoAgencia == null) || (codigoAgencia.Equals(string.Empty)) || (codigoAgencia.Length != 4))
                {
                    // Every check runs before any property is assigned, so a throw here leaves the
                    // struct exactly as it was before the call. Only the length is checked; the
                    // characters are not checked to be digits.
                    throw new Exception("O valor da Propriedade [codigoAgencia] deve conter 4 digítos !");
                }
                // The account must be exactly five characters, which matches the five-wide PadLeft
                // in WriteLine.
                if ((numeroConta == null) || (numeroConta.Equals(string.Empty)) || (numeroConta.Length != 5))
                {
                    throw new Exception("O valor da Propriedade [numeroConta] deve conter 5 digítos !");
                }
                // An account digit of any other length would shift every later column of the
                // header.
                if ((digitoConta == null) || (digitoConta.Equals(string.Empty)) || (digitoConta.Length != 1))
                {
                    throw new Exception("O valor da Propriedade [digitoConta] deve conter 1 digíto inteiro !");
                }
                // The limit of 30 is checked before RemoverAcentos runs. WriteLine still cuts the
                // name to 30 after padding.
                if ((nomeEmpresa == null) || (nomeEmpresa.Equals(string.Empty)) || (nomeEmpresa.Length > 30))
                {
                    throw new Exception("O valor da Propriedade [nomeEmpresa] deve conter entre 1 e 30 digítos !");
                }
                // The upper limit of 3 matters because WriteLine only pads this field and never
                // truncates it.
                if ((codBanco == null) || (codBanco.Equals(string.Empty)) || (codBanco.Length > 3))
                {
                    // The bank code is zero-filled to 3 characters when written.
                    throw new Exception("O valor da Propriedade [codBanco] deve conter entre 1 e 3 digítos inteiros !");
                }
                // WriteLine pads the bank name to 15 without cutting it, so this check is what
                // keeps the header at 400 characters.
                if ((nomeBancoExtenso == null) || (nomeBancoExtenso.Equals(string.Empty)) || (nomeBancoExtenso.Length > 15))
                {
                    throw new Exception("O valor da Propriedade [nomeBancoExtenso] deve conter entre 1 e 15 digítos !");
                }
            }
            #endregion
            #endregion

            // Define qual CNAB será usado para a geração da linha
            cnab = cnabModelo;

            // Assignment starts only after validation, so the forced CNAB_400 literals above are
            // what get stored.
            _01identificacaoRegistro = identificacaoRegistro;
            _02identificacaoArquivoRemessa = identificacaoArquivoRemessa;
            _03literalRemessa = literalRemessa;
            _04codigoServico = codigoServico;
            _05literalServico = literalServico;
            _06codigoAgencia = codigoAgencia;
            _07numeroConta = numeroConta;
            _08digitoConta = digitoConta;
            // RemoverAcentos is applied only to the two name fields. Every other string is stored
            // exactly as passed.
            _09nomeEmpresa = Utilitarios.RemoverAcentos(nomeEmpresa);
            _10codBanco = codBanco;
            _11nomeBancoExtenso = Utilitarios.RemoverAcentos(nomeBancoExtenso);
            _12dataGravacaoArq = dataGravacaoArq;
            // Both blank fields start empty here; WriteLine pads them with spaces to their widths.
            _13branco = String.Empty;
            _14sequencialRemessa = sequencialRemessa;
            _15branco = String.Empty;
            _16numeroSeqRegistro = numeroSeqRegistro;
        }

        #endregion


        #region Writer Line
        /// <summary>
        /// The widths add up to 400 when the inputs pass validation:
        /// 1+1+7+2+15+4+2+5+1+8+30+3+15+6+294+6. The fields are written in layout position order,
        /// not in the order of their property numbers.
        /// </summary>
        private String WriteLine()
        {
            // Any failure inside, such as a null string field, is caught and rethrown as a plain
            // Exception that carries only the message.
            try
            {
                StringBuilder sb = new StringBuilder();

                // Only the CNAB_400 model appends anything. For any other model the builder stays
                // empty and linha is "".
                if (cnab == EnumCobranca.CNAB.CNAB_400)
                {
                    #region Remessa Padrão 400

                    // The integers are appended as their decimal text. LoadStruct forces these two
                    // to 0 and 1, so each takes one character.
                    sb.Append(this._01identificacaoRegistro);
                    sb.Append(this._02identificacaoArquivoRemessa);
                    sb.Append(this._03literalRemessa.ToUpper());
                    sb.Append(this._04codigoServico.ToUpper());
                    // The forced literal "COBRANCA" has eight characters and is right-padded with
                    // spaces to fifteen.
                    sb.Append(this._05literalServico.ToUpper().PadRight(15, ' '));
                    sb.Append(this._06codigoAgencia.PadLeft(4, '0'));
                    // A literal "00" always sits between the agency and the account number.
                    sb.Append("00");
                    sb.Append(this._07numeroConta.PadLeft(5, '0'));
                    sb.Append(this._08digitoConta);
                    // The eight blanks here come from _15branco and sit between the account digit
                    // and the company name.
                    sb.Append(this._15branco.PadRight(8, ' '));
                    // The name is padded and then cut, so it always takes exactly 30 columns
                    // whatever its length.
                    sb.Append(this._09nomeEmpresa.ToUpper().PadRight(30, ' ').Substring(0, 30));
                    // A short bank code is zero-filled on the left, so "1" becomes "001".
                    sb.Append(this._10codBanco.PadLeft(3, '0'));
                    sb.Append(this._11nomeBancoExtenso.ToUpper().PadRight(15, ' '));
                    // The date is written as day, month and two-digit year, six characters with no
                    // separators.
                    sb.Append(this._12dataGravacaoArq.ToString("ddMMyy"));
                    // These 294 blanks from _13branco fill the header from column 95 through
                    // column 394.
                    sb.Append(this._13branco.PadRight(294, ' '));
                    // The six-digit register sequence closes the 400-character header.
                    sb.Append(this._16numeroSeqRegistro.ToString().PadLeft(6, '0'));
                    #endregion
                }

                // The result is built again on each call and is never cached.
                return sb.ToString();
            }
            catch (Exception ex)
            {
                // The rethrow keeps only the message, so callers see neither the original
                // exception type nor an inner exception.
                throw new Exception(ex.Message);
            }
        }
        #endregion
    }


    // Registro TRAILER de Arquivo de Remessa
    public struct Remessa_Trailler_Itau
    {
        #region Propriedades
        #region 01 Identificação Registro
        // [Vazio]
        public Int32 _01identificacaoRegistro { get; set; }
        #endregion

        #region 02 Número Sequencial do Registro
        /// <summary>
        /// Written as six zero-padded digits at the end of the trailer.
        /// </summary>
        public Int32 _02numeroSequencialRegistro { get; set; }
        #endregion

        // --------------------------------
        // Controlador do CNAB relacionado.
        public EnumCobranca.CNAB cnab { get; set; }

        // Linha gerada a partir dos campos da estrutura
        public String linha
        {
            // Each read rebuilds the line from the current fields.
            get { return WriteLine(); }
        }
        #endregion


        #region Load Estrutura
        /// <summary>
        /// Under CNAB_400 the record identifier is forced to 9. No other value is checked, and the
        /// sequence number is stored exactly as passed.
        /// </summary>
        public void LoadStruct(EnumCobranca.CNAB cnabModelo, Int32 identificacaoRegistro, Int32 numeroSequencialRegistro)
        {
            #region Remessa 400
            // Executa uma validação especial caso tenha escolhido para gerar um arquivo no layout CNAB400
            if (cnabModelo == EnumCobranca.CNAB.CNAB_400)
            {
                // Garante que o valor dentro do campo vai ser sempre [9]
                identificacaoRegistro = 9;
            }
            #endregion

            // Define qual CNAB será usado para a geração da linha
            cnab = cnabModelo;

            // Because this is a struct, these assignments reach the caller only when LoadStruct is
            // called on the caller's own variable.
            _01identificacaoRegistro = identificacaoRegistro;
            _02numeroSequencialRegistro = numeroSequencialRegistro;
        }
        #endregion


        #region Writer Line
        /// <summary>
        /// Under CNAB_400 the trailer is 1 + 393 + 6 = 400 characters.
        /// </summary>
        private String WriteLine()
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                if (cnab == EnumCobranca.CNAB.CNAB_400)
                {
                    #region Remessa Padrão 400
                    // The forced 9 takes a single character.
                    sb.Append(this._01identificacaoRegistro);
                    // The 393 blanks are the remaining width: 400 minus the one-character
                    // identifier and the six-digit sequence.
                    sb.Append(String.Empty.PadRight(393, ' '));
                    // A sequence of 42 becomes "000042".
                    sb.Append(this._02numeroSequencialRegistro.ToString().PadLeft(6, '0'));
                    #endregion
                }

                return sb.ToString();
            }
            catch (Exception ex)
            {
                // Only the message of the failure survives this rethrow.
                throw new Exception(ex.Message);
            }
        }
        #endregion
    }

    // Arquivo de Remessa de Transações do Itau
    public struct Remessa_Transacao_Itau
    {
        #region Propriedades

        #region 01 Identificação Registro
        // [Vazio]
        public Int32 _01identificacaoRegistro { get; set; }
        #endregion

        #region 02 Tipo de Inscrição da Empresa
        /// <summary>
        /// Written as two zero-padded digits, so 2 becomes "02".
        /// </summary>
        public Int32 _02tipoInscricaoEmpresa { get; set; }
        #endregion

        #region 03 CPF/CNPJ Empresa
        // [Vazio]
        public String _03cpfcnpjEmpresa { get; set; }
        #endregion

        #region 04 Código Agência Cliente
        // [Vazio]
        public String _04codigoAgencia { get; set; }
        #endregion

        #region 05 Zeros
        // [Vazio]
        public Int32 _05zeros { get; set; }
        #endregion
        
        #region 06 Conta Corrente
        // [Vazio]
        public String _06numeroContaCorrente { get; set; }
        #endregion

        #region 07 Digito Conta Corrente
        // [Vazio]
        public String _07digitoContaCorrente { get; set; }
        #endregion

        #region 08 Brancos
        // [Vazio]
        public String _08brancos { get; set; }
        #endregion

        #region 09 Instruções/Alegações
        // [Vazio]
        public Int32 _09codigoInstrucaoAlegacao { get; set; }
        #endregion

        #region 10 Uso Empresa
        // [Vazio]
        public String _10identificacaoTituloEmpresa { get; set; }
        #endregion

        #region 11 Nosso Número
        /// <summary>
        /// Left-padded with zeros to eight characters but never cut, so a longer value widens the
        /// line.
        /// </summary>
        public String _11nossoNumero { get; set; }
        #endregion

        #region 12 Qtde. Moeda
        // [Vazio]
        public Decimal _12qtdeMoeda { get; set; }
        #endregion

        #region 13 Número da Carteira
        // [Vazio]
        public String _13numeroCarteira { get; set; }
        #endregion

        #region 14 Brancos
        // [Vazio]
        public String _14brancos { get; set; }
        #endregion

        #region 15 Código da Carteira
        // [Vazio]
        public String _15codigoCarteira { get; set; }
        #endregion

        #region 16 Comando da Ocorrencia
        // [Vazio]
        public Int32 _16codigoOcorrencia { get; set; }
        #endregion

        #region 17 Número do Documento
        // [Vazio]
        public String _17numeroDocumento { get; set; }
        #endregion

        #region 18 Data de Vencimento do Título
        /// <summary>
        /// Written in the six-character day, month and two-digit year format.
        /// </summary>
        public DateTime _18dataVenctoTitulo { get; set; }
        #endregion

        #region 19 Valor do Título
        /// <summary>
        /// Written in cents: 99.90 becomes 9990, padded to 13 digits.
        /// </summary>
        public Decimal _19valorTitulo { get; set; }
        #endregion

        #region 20 Código do Banco
        // [Vazio]
        public String _20codigoBanco { get; set; }
        #endregion

        #region 21 Código Agência Cobradora
        // [Vazio]
        public Int32 _21codigoAgenciaCobradora { get; set; }
        #endregion

        #region 22 Espécie do Título
        /// <summary>
        /// Uppercased and padded to two characters; a longer value is not cut.
        /// </summary>
        public String _22especieTitulo { get; set; }
        #endregion

        #region 23 Aceite do Título
        // [Vazio]
        public String _23aceite { get; set; }
        #endregion

        #region 24 Data de Emissão do Título
        /// <summary>
        /// Written with the same six-digit date format as the due date.
        /// </summary>
        public DateTime _24dataEmissaoTitulo { get; set; }
        #endregion

        #region 25 Cód.1ª Instrução
        // [Vazio]
        public String _25codInstrucao1 { get; set; }
        #endregion

        #region 26 Cód.2ª Instrução
        // [Vazio]
        public String _26codInstrucao2 { get; set; }
        #endregion

        #region 27 Valor de Juros por Dia
        /// <summary>
        /// Converted to cents with Convert.ToInt32 and written as 13 zero-padded digits.
        /// </summary>
        public Decimal _27valorJurosDia { get; set; }
        #endregion

        #region 28 Data Limite Desconto
        // [Vazio]
        public DateTime _28dataLimiteDesconto { get; set; }
        #endregion

        #region 29 Valor Desconto
        // [Vazio]
        public Decimal _29valorDesconto { get; set; }
        #endregion

        #region 30 Valor do IOF
        // [Vazio]
        public Decimal _30valorIOF { get; set; }
        #endregion

        #region 31 Valor de Abatimento
        // [Vazio]
        public Decimal _31valorAbatimento { get; set; }
        #endregion

        #region 32 Identificação Tipo Sacado
        /// <summary>
        /// Written as two zero-padded digits.
        /// </summary>
        public Int32 _32identificacaoTipoSacado { get; set; }
        #endregion

        #region 33 Núm. Inscrição Sacado
        /// <summary>
        /// Dots, dashes and slashes are stripped before the value is fitted to 14 digits.
        /// </summary>
        public String _33numInscricaoSacado { get; set; }
        #endregion

        #region 34 Nome do Sacado
        /// <summary>
        /// Cut or padded to exactly 30 uppercase characters when written.
        /// </summary>
        public String _34nomeSacado { get; set; }
        #endregion

        #region 35 Brancos
        // [Vazio]
        public String _35brancos { get; set; }
        #endregion

        #region 36 Endereco do Sacado
        /// <summary>
        /// Required under CNAB_400 and written in exactly 40 columns.
        /// </summary>
        public String _36enderecoLogradouroSacado { get; set; }
        #endregion

        #region 37 Bairro do Sacado
        /// <summary>
        /// Written in exactly 12 columns; it may be empty.
        /// </summary>
        public String _37enderecoBairroSacado { get; set; }
        #endregion

        #region 38 CEP do Sacado
        // [Vazio]
        public String _38enderecoCEPSacado { get; set; }
        #endregion

        #region 39 Cidade do Sacado
        /// <summary>
        /// Written in exactly 15 columns.
        /// </summary>
        public String _39enderecoCidadeSacado { get; set; }
        #endregion

        #region 40 UF do Sacado
        /// <summary>
        /// Uppercased and padded to two characters but not cut.
        /// </summary>
        public String _40enderecoUFSacado { get; set; }
        #endregion

        #region 41 Nome do Sacador
        // [Vazio]
        public String _41nomeSacadorAvalista { get; set; }
        #endregion

        #region 42 Brancos
        // [Vazio]
        public String _42brancos { get; set; }
        #endregion

        #region 43 Data de Mora
        // [Vazio]
        public DateTime _43dataMora { get; set; }
        #endregion

        #region 44 Prazo
        // [Vazio]
        public Int32 _44prazos { get; set; }
        #endregion

        #region 45 Brancos
        // [Vazio]
        public String _45brancos { get; set; }
        #endregion

        #region 46 Número Sequencial Registro
        // [Vazio]
        public Int32 _46numeroSequencialRegistro { get; set; }
        #endregion

        // --------------------------------
        // Controlador do CNAB relacionado.
        public EnumCobranca.CNAB cnab { get; set; }

        // Linha gerada a partir dos campos da estrutura
        public String linha
        {
            get { return WriteLine(); }
        }
        #endregion


        #region Load Estrutura
        /// <summary>
        /// Under CNAB_400 the only checks are that the address and the postal code are not null or
        /// empty. Zeros and blank fields are set internally rather than taken as arguments. Every
        /// assignment happens after the checks, so a rejected detail record leaves the struct
        /// unchanged.
        /// </summary>
        public void LoadStruct(EnumCobranca.CNAB cnabModelo, Int32 identificacaoRegistro, Int32 tipoInscricaoEmpresa, String cpfcnpjEmpresa, String codigoAgencia, String numeroContaCorrente, 
        String digitoContaCorrente, Int32 codigoInstrucaoAlegacao, String identificacaoTituloEmpresa, String nossoNumero, Decimal qtdeMoeda, String numeroCarteira, String codigoCarteira, Int32 codigoOcorrencia, String numeroDocumento, 
        DateTime dataVenctoTitulo, Decimal valorTitulo, String codigoBanco, Int32 codigoAgenciaCobradora, String especieTitulo, String aceite, 
        DateTime dataEmissaoTitulo, String codInstrucao1, String codInstrucao2, Decimal valorJurosDia, DateTime dataLimiteDesconto, Decimal valorDesconto, Decimal valorIOF, Decimal valorAbatimento, 
        Int32 identificacaoTipoSacado, String numInscricaoSacado, String nomeSacado, String enderecoLogradouroSacado, String enderecoBairroSacado, String enderecoCEPSacado, String enderecoCidadeSacado, 
        String enderecoUFSacado, String nomeSacadorAvalista, DateTime dataMora, Int32 prazos, Int32 numeroSequencialRegistro)
        {
            // The catch rethrows any failure, including the validation exceptions below, as a
            // plain Exception that keeps only the message.
            try
            {
                #region Remessa 400
                // Executa uma validação especial caso tenha escolhido para gerar um arquivo no layout CNAB400
                if (cnabModelo == EnumCobranca.CNAB.CNAB_400)
                {
                    // Garante que o valor dentro do campo vai ser sempre [1]
                    identificacaoRegistro = 1;

                    // Esses dados são obrigatórios
                    if ((enderecoLogradouroSacado == null) || (enderecoLogradouroSacado.Equals(string.Empty)))
                    {
                        // The message includes nomeSacado as passed, before accent removal; a null
                        // name simply leaves the brackets empty.
                        throw new Exception("O Sacado [ " + nomeSacado + "] não possui nenhum endereço relacionado!");
                    }
                    // A postal code made only of a dash still passes here, and WriteLine later
                    // turns it into zeros.
                    if ((enderecoCEPSacado == null) || (enderecoCEPSacado.Equals(string.Empty)))
                    {
                        throw new Exception("O Sacado [ " + nomeSacado + "] não possui nenhum CEP relacionado!");
                    }
                }
                #endregion

                // Define qual CNAB será usado para a geração da linha
                cnab = cnabModelo;

                // The identifier stored here is the forced 1 under CNAB_400.
                _01identificacaoRegistro = identificacaoRegistro;
                _02tipoInscricaoEmpresa = tipoInscricaoEmpresa;
                _03cpfcnpjEmpresa = cpfcnpjEmpresa;
                _04codigoAgencia = codigoAgencia;
                // Always 0, written as "00".
                _05zeros = 0;
                _06numeroContaCorrente = numeroContaCorrente;
                _07digitoContaCorrente = digitoContaCorrente;
                _08brancos = String.Empty;
                _09codigoInstrucaoAlegacao = codigoInstrucaoAlegacao;
                _10identificacaoTituloEmpresa = identificacaoTituloEmpresa;
                _11nossoNumero = nossoNumero;
                _12qtdeMoeda = qtdeMoeda;
                _13numeroCarteira = numeroCarteira;
                _14brancos = String.Empty;
                _15codigoCarteira = codigoCarteira;
                _16codigoOcorrencia = codigoOcorrencia;
                _17numeroDocumento = numeroDocumento;
                _18dataVenctoTitulo = dataVenctoTitulo;
                _19valorTitulo = valorTitulo;
                _20codigoBanco = codigoBanco;
                _21codigoAgenciaCobradora = codigoAgenciaCobradora;
                _22especieTitulo = especieTitulo;
                _23aceite = aceite;
                _24dataEmissaoTitulo = dataEmissaoTitulo;
                _25codInstrucao1 = codInstrucao1;
                _26codInstrucao2 = codInstrucao2;
                _27valorJurosDia = valorJurosDia;
                _28dataLimiteDesconto = dataLimiteDesconto;
                _29valorDesconto = valorDesconto;
                _30valorIOF = valorIOF;
                _31valorAbatimento = valorAbatimento;
                _32identificacaoTipoSacado = identificacaoTipoSacado;
                _33numInscricaoSacado = numInscricaoSacado;
                // RemoverAcentos is applied here, and WriteLine applies it again to the same
                // fields before padding.
                _34nomeSacado = Utilitarios.RemoverAcentos(nomeSacado);
                _35brancos = String.Empty;
                _36enderecoLogradouroSacado = Utilitarios.RemoverAcentos(enderecoLogradouroSacado);
                _37enderecoBairroSacado = Utilitarios.RemoverAcentos(enderecoBairroSacado);
                _38enderecoCEPSacado = enderecoCEPSacado;
                _39enderecoCidadeSacado = Utilitarios.RemoverAcentos(enderecoCidadeSacado);
                _40enderecoUFSacado = enderecoUFSacado;
                _41nomeSacadorAvalista = Utilitarios.RemoverAcentos(nomeSacadorAvalista);
                _42brancos = String.Empty;
                _43dataMora = dataMora;
                _44prazos = prazos;
                _45brancos = String.Empty;
                _46numeroSequencialRegistro = numeroSequencialRegistro;
            }
            catch (Exception ex)
            {
                // The original type and stack are discarded, and only the message reaches the
                // caller.
                throw new Exception(ex.Message);
            }
        }

        #endregion


        #region Writer Line
        /// <summary>
        /// The fixed widths add up to 398. The carteira code and the aceite are appended unpadded,
        /// so the line is 398 plus their two lengths, which gives 400 when each is one character.
        /// </summary>
        private String WriteLine()
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                // Any model other than CNAB_400 leaves the line empty.
                if (cnab == EnumCobranca.CNAB.CNAB_400)
                {
                    // The identifier is forced to 1 under CNAB_400, so it takes one character.
                    sb.Append(this._01identificacaoRegistro);
                    sb.Append(this._02tipoInscricaoEmpresa.ToString().PadLeft(2, '0'));
                    // For example, "111.222.333-44" becomes "11122233344", then "00011122233344"
                    // after padding. If more than 14 characters remain, only the first 14 are
                    // kept.
                    sb.Append(this._03cpfcnpjEmpresa.Replace(".", "").Replace("-", "").Replace("/", "").PadLeft(14, '0').Substring(0, 14));
                    sb.Append(this._04codigoAgencia.PadLeft(4, '0'));
                    // The internal 0 becomes "00".
                    sb.Append(this._05zeros.ToString().PadLeft(2, '0'));
                    sb.Append(this._06numeroContaCorrente.PadLeft(5, '0'));
                    // The account digit is appended as stored, with no padding or check.
                    sb.Append(this._07digitoContaCorrente.ToString());
                    sb.Append(this._08brancos.PadRight(4, ' '));
                    sb.Append(this._09codigoInstrucaoAlegacao.ToString().PadLeft(4, '0'));
                    sb.Append(this._10identificacaoTituloEmpresa.PadRight(25, ' '));
                    // A short value is zero-filled on the left, so "123" becomes "00000123".
                    sb.Append(this._11nossoNumero.PadLeft(8, '0'));
                    // Unlike the money fields, this decimal is not scaled to cents. A value of 0
                    // gives thirteen zeros, and a fractional value keeps its culture's decimal
                    // separator.
                    sb.Append(this._12qtdeMoeda.ToString().PadLeft(13, '0'));
                    sb.Append(this._13numeroCarteira.PadLeft(3, '0'));
                    sb.Append(this._14brancos.PadRight(21, ' '));
                    // The carteira code is appended raw, and its length shifts every later column.
                    sb.Append(this._15codigoCarteira);
                    sb.Append(this._16codigoOcorrencia.ToString().PadLeft(2, '0'));
                    // Uppercased and fitted to exactly 10 characters, keeping the leftmost ones.
                    sb.Append(this._17numeroDocumento.ToUpper().PadRight(10, ' ').Substring(0, 10));
                    sb.Append(this._18dataVenctoTitulo.ToString("ddMMyy"));
                    // Convert.ToInt64 rounds to the nearest whole number and sends ties to the
                    // even one, so 10.005 × 100 = 1000.5 gives 1000 and 10.015 gives 1002.
                    sb.Append((Convert.ToInt64(this._19valorTitulo * 100)).ToString().PadLeft(13, '0'));
                    sb.Append(this._20codigoBanco.PadLeft(3, '0'));
                    sb.Append(this._21codigoAgenciaCobradora.ToString().PadLeft(5, '0'));
                    sb.Append(this._22especieTitulo.ToUpper().PadRight(2, ' '));
                    // The aceite is uppercased and appended without padding.
                    sb.Append(this._23aceite.ToUpper());
                    sb.Append(this._24dataEmissaoTitulo.ToString("ddMMyy"));
                    sb.Append(this._25codInstrucao1.PadLeft(2, '0'));
                    sb.Append(this._26codInstrucao2.PadLeft(2, '0'));
                    // Convert.ToInt32 throws OverflowException above Int32.MaxValue cents, about
                    // 21.47 million, and the catch rethrows that with only its message.
                    sb.Append((Convert.ToInt32(this._27valorJurosDia * 100)).ToString().PadLeft(13, '0'));
                    // The discount-limit date, or six zeros when none is given.
                    sb.Append(this._28dataLimiteDesconto == DateTime.MinValue ? "000000" : this._28dataLimiteDesconto.ToString("ddMMyy"));
                    // The discount is converted to cents in the same way and has the same Int32
                    // range limit.
                    sb.Append((Convert.ToInt32(this._29valorDesconto * 100)).ToString().PadLeft(13, '0'));
                    // The IOF value is converted to cents in the same way.
                    sb.Append((Convert.ToInt32(this._30valorIOF * 100)).ToString().PadLeft(13, '0'));
                    // The rebate value is converted to cents in the same way.
                    sb.Append((Convert.ToInt32(this._31valorAbatimento * 100)).ToString().PadLeft(13, '0'));
                    sb.Append(this._32identificacaoTipoSacado.ToString().PadLeft(2, '0'));
                    // The payer's inscription is stripped and fitted to 14 digits in the same way
                    // as the company's.
                    sb.Append(this._33numInscricaoSacado.Replace(".", "").Replace("-", "").Replace("/", "").PadLeft(14, '0').Substring(0,14));
                    // Uppercased, then padded and cut to exactly 30 columns.
                    sb.Append(Utilitarios.RemoverAcentos(this._34nomeSacado).ToUpper().PadRight(30, ' ').Substring(0, 30));
                    sb.Append(this._35brancos.PadRight(10, ' '));
                    sb.Append(Utilitarios.RemoverAcentos(this._36enderecoLogradouroSacado).ToUpper().PadRight(40, ' ').Substring(0, 40));
                    sb.Append(Utilitarios.RemoverAcentos(this._37enderecoBairroSacado).ToUpper().PadRight(12, ' ').Substring(0, 12));
                    // Only dashes are removed, so "12345-678" becomes "12345678". A shorter code
                    // is zero-filled on the left, and a longer one is cut to its first eight
                    // characters.
                    sb.Append(this._38enderecoCEPSacado.Replace("-", "").PadLeft(8, '0').Substring(0, 8));
                    sb.Append(Utilitarios.RemoverAcentos(this._39enderecoCidadeSacado).ToUpper().PadRight(15, ' ').Substring(0, 15));
                    sb.Append(this._40enderecoUFSacado.ToUpper().PadRight(2, ' '));
                    sb.Append(Utilitarios.RemoverAcentos(this._41nomeSacadorAvalista).ToUpper().PadRight(30, ' ').Substring(0, 30));
                    sb.Append(this._42brancos.PadRight(4, ' '));
                    // This date has no DateTime.MinValue check, so an unset value prints as
                    // "010101".
                    sb.Append(this._43dataMora.ToString("ddMMyy"));
                    // Written as two zero-padded digits; a value of 100 or more widens the line.
                    sb.Append(this._44prazos.ToString().PadLeft(2, '0'));
                    sb.Append(this._45brancos.PadRight(1, ' '));
                    // The six-digit sequence ends the detail line.
                    sb.Append(this._46numeroSequencialRegistro.ToString().PadLeft(6, '0')); 
                }

                // A fresh string is built for every read of linha.
                return sb.ToString();
            }
            catch (Exception ex)
            {
                // Rethrown as a plain Exception carrying only the message.
                throw new Exception(ex.Message);
            }
        }
        #endregion
    }
}
