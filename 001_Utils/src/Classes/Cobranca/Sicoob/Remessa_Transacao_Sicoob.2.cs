using System;
using System.Text;


namespace Utils.Classes.Cobranca.Sicoob
{
    // Arquivo de Remessa de Transações do Sicoob
    public struct Remessa_Transacao_Sicoob
    {
        #region Propriedades

        #region 01 Identificação Registro
        // [Vazio]
        public Int32 _01identificacaoRegistro { get; set; }
        #endregion

        #region 02 Inscrição cliente
        // [Vazio]
        public String _02tipoInscricaoCliente { get; set; }
        #endregion

        #region 03 CNPJ cliente
        // [Vazio]
        public String _03cnpjCliente { get; set; }
        #endregion

        #region 04 Código Agência Cliente
        // [Vazio]
        public String _04codAgenciaCliente { get; set; }
        #endregion

        #region 05 Digito Agência Cliente
        // [Vazio]
        public String _05digAgenciaCliente { get; set; }
        #endregion

        #region 06 Código Conta Corrente Cliente
        // [Vazio]
        public String _06codContaCorrenteCliente { get; set; }
        #endregion

        #region 07 Digito Conta Corrente Cliente
        // [Vazio]
        public String _07digContaCorrenteCliente { get; set; }
        #endregion

        #region 08 Código Convenio
        // [Vazio]
        public String _08codConvenio { get; set; }
        #endregion

        #region 09 Código controle Cliente
        // [Vazio]
        public String _09codControleCliente { get; set; }
        #endregion

        #region 10 Nosso Número
        /// <summary>
        /// Written as given; WriteLine appends it with no padding or cut, so its length goes
        /// straight into the line width.
        /// </summary>
        public String _10nossoNumero { get; set; }
        #endregion

        #region 11 Dig.Nosso Número
        /// <summary>
        /// Written upper-cased with no padding or cut, so the caller must pass exactly the single
        /// check character.
        /// </summary>
        public String _11dignossoNumero { get; set; }
        #endregion

        #region 12 Num Parcela
        // [Vazio]
        public String _12numParcela { get; set; }
        #endregion

        #region 16 Prefixo Título
        // [Vazio]
        public String _16prefixoTitulo { get; set; }
        #endregion

        #region 17 Variação
        // [Vazio]
        public String _17variacao { get; set; }
        #endregion

        #region 18 Conta Caução
        // [Vazio]
        public String _18contaCaucao { get; set; }
        #endregion

        #region 19 Código Responsabilidade
        // [Vazio]
        public String _19codigoResponsabilidade { get; set; }
        #endregion

        #region 21 Número Borderô
        // [Vazio]
        public String _21numeroBordero { get; set; }
        #endregion

        #region 23 Carteira/Modalidade
        // [Vazio]
        public String _23carteiraModalidade { get; set; }
        #endregion

        #region 24 Comando do Movimento
        /// <summary>
        /// Left-padded to 2 digits with zeros; a longer value is not cut and pushes every later
        /// column right.
        /// </summary>
        public String _24comandoMovimento { get; set; }
        #endregion

        #region 25 Número do Documento
        // [Vazio]
        public String _25numeroDocumento { get; set; }
        #endregion

        #region 26 Data de Vencimento do Título
        /// <summary>
        /// Written as ddMMyy, so only the two last digits of the year reach the file.
        /// </summary>
        public DateTime _26dataVenctoTitulo { get; set; }
        #endregion

        #region 27 Valor do Título
        /// <summary>
        /// Written in cents with no decimal point: 123.45 becomes 12345, left-padded to 13 digits
        /// as 0000000012345.
        /// </summary>
        public Decimal _27valorTitulo { get; set; }
        #endregion

        #region 28 Código do Banco
        // [Vazio]
        public String _28codBanco { get; set; }
        #endregion

        #region 29 Código Agência Cobradora
        // [Vazio]
        public String _29codAgenciaCobradora { get; set; }
        #endregion

        #region 30 Dig.Agência Cobradora
        // [Vazio]
        public String _30digAgenciaCobradora { get; set; }
        #endregion

        #region 31 Espécie do Título
        /// <summary>
        /// Left-padded to 2 digits with zeros, so a code of 2 is written as 02.
        /// </summary>
        public String _31especieTitulo { get; set; }
        #endregion

        #region 32 Aceite do Título
        // [Vazio]
        public String _32aceiteTitulo { get; set; }
        #endregion

        #region 33 Data de Emissão do Título
        /// <summary>
        /// Same ddMMyy layout as the due date; only the two last digits of the year are kept.
        /// </summary>
        public DateTime _33dataEmissaoTitulo { get; set; }
        #endregion

        #region 34 Cód.1ª Instrução
        // [Vazio]
        public String _34codInstrucao1 { get; set; }
        #endregion

        #region 35 Cód.2ª Instrução
        // [Vazio]
        public String _35codInstrucao2 { get; set; }
        #endregion

        #region 36 Valor de Juros por Dia
        /// <summary>
        /// Interest per day is written in cents, padded to 6 digits: 0.35 becomes 000035.
        /// </summary>
        public Decimal _36valorJurosDia { get; set; }
        #endregion

        #region 37 Percentual Multa
        /// <summary>
        /// The percentage is multiplied by 100 like a money value: 2 percent becomes 200, written
        /// as 000200.
        /// </summary>
        public Decimal _37percMulta { get; set; }
        #endregion

        #region 41 Valor do IOF
        // [Vazio]
        public Decimal _41valorIOF { get; set; }
        #endregion

        #region 42 Valor de Abatimento
        // [Vazio]
        public Decimal _42valorAbatimento { get; set; }
        #endregion

        #region 43 Tipo de Inscrição do Sacado
        /// <summary>
        /// Left-padded to 2 digits, so a type of 1 is written as 01.
        /// </summary>
        public String _43tipoInscricaoSacado { get; set; }
        #endregion

        #region 44 Núm. de Inscrição do Sacado
        /// <summary>
        /// The dots, slashes and dashes are stripped here in LoadStruct and again in WriteLine, so
        /// a value set directly on the property is also cleaned.
        /// </summary>
        public String _44numInscricaoSacado { get; set; }
        #endregion

        #region 45 Nome do Sacado
        /// <summary>
        /// Accents are removed in LoadStruct; WriteLine then upper-cases and cuts to 40 columns.
        /// </summary>
        public String _45nomeSacado { get; set; }
        #endregion

        #region 46 Endereço do Sacado
        /// <summary>
        /// Required for CNAB 400, as LoadStruct rejects null or empty; written in 37 columns and
        /// cut beyond that.
        /// </summary>
        public String _46enderecoSacado { get; set; }
        #endregion

        #region 47 Bairro do Sacado
        /// <summary>
        /// Cut to 15 columns, so longer district names lose their tail.
        /// </summary>
        public String _47bairroSacado { get; set; }
        #endregion

        #region 48 CEP do Sacado
        // [Vazio]
        public String _48cEPSacado { get; set; }
        #endregion

        #region 49 Cidade do Sacado
        /// <summary>
        /// Cut to 15 columns in the line, just like the district.
        /// </summary>
        public String _49cidadeSacado { get; set; }
        #endregion

        #region 50 UF do Sacado
        /// <summary>
        /// Upper-cased and right-padded to 2 but not cut, so a longer value shifts the rest of the
        /// line.
        /// </summary>
        public String _50ufSacado { get; set; }
        #endregion

        #region 51 Observações
        // [Vazio]
        public String _51observacoes { get; set; }
        #endregion

        #region 52 Protesto
        /// <summary>
        /// Right-padded to 2 with spaces and not cut.
        /// </summary>
        public String _52protesto { get; set; }
        #endregion

        #region 54 Número Sequencial Registro
        // [Vazio]
        public Int32 _54numeroSequencialRegistro { get; set; }
        #endregion

        // --------------------------------
        // Controlador do CNAB relacionado.
        public Utils.Classes.Enum.EnumCobranca.CNAB cnab { get; set; }

        // Linha gerada a partir dos campos da estrutura
        public String linha
        {
            // The line is rebuilt on every read, so any property change after LoadStruct shows up
            // in the next read.
            get { return WriteLine(); }
        }
        #endregion


        #region Load Estrutura
        /// <summary>
        /// This fills every field from the arguments. For CNAB 400 the record id is forced to 1,
        /// and an address and a CEP are required. The CNPJ, payer document and CEP must not be
        /// null, since Replace is called on them.
        /// </summary>
        public void LoadStruct(Utils.Classes.Enum.EnumCobranca.CNAB cnabModelo, Int32 identificacaoRegistro, String tipoInscricaoCliente, String cnpjCliente, String codAgenciaCliente, String digAgenciaCliente, String codContaCorrenteCliente, String digContaCorrenteCliente, String codConvenio, String codControleCliente
        , String nossoNumero, String dignossoNumero, String numParcela, String prefixoTitulo, String variacao, String contaCaucao, String codigoResponsabilidade, String numeroBordero, String carteiraModalidade, String comandoMovimento, String numeroDocumento
        , DateTime dataVenctoTitulo, Decimal valorTitulo, String codBanco, String codAgenciaCobradora, String digAgenciaCobradora, String especieTitulo, String aceiteTitulo, DateTime dataEmissaoTitulo, String codInstrucao1, String codInstrucao2, Decimal valorJurosDia, Decimal percMulta, Decimal valorIOF, Decimal valorAbatimento
        , String tipoInscricaoSacado, String numInscricaoSacado, String nomeSacado,  String enderecoSacado, String bairroSacado, String cepSacado, String cidadeSacado, String ufSacado, String observacoes, String protesto, Int32 numeroSequencialRegistro)
        {
            // Any failure is thrown again as a plain Exception that carries only the message, so
            // the original type and stack trace are lost.
            try
            {
                #region Remessa 400
                // Executa uma validação especial caso tenha escolhido para gerar um arquivo no layout CNAB400
                if (cnabModelo == Classes.Enum.EnumCobranca.CNAB.CNAB_400)
                {
                    // Garante que o valor dentro do campo vai ser sempre [1]
                    identificacaoRegistro = 1;

                    // Esses dados são obrigatórios
                    if ((enderecoSacado == null) || (enderecoSacado.Equals(string.Empty)))
                    {
                        // The payer name is put in the message so the caller can see which record
                        // failed.
                        throw new Exception("O Sacado [ " + nomeSacado + "] não possui nenhum endereço relacionado!");
                    }
                    // A CEP made only of a dash passes this check and ends up as 00000000 after
                    // padding.
                    if ((cepSacado == null) || (cepSacado.Equals(string.Empty)))
                    {
                        throw new Exception("O Sacado [ " + nomeSacado + "] não possui nenhum CEP relacionado!");
                    }
                }
                #endregion

                // Define qual CNAB será usado para a geração da linha
                cnab = cnabModelo;

                _01identificacaoRegistro = identificacaoRegistro;
                _02tipoInscricaoCliente = tipoInscricaoCliente;
                // Punctuation is removed so a formatted CNPJ such as 12.345.678/0001-90 fits the
                // 14 digits.
                _03cnpjCliente = cnpjCliente.Replace(".", "").Replace("/", "").Replace("-", "");
                _04codAgenciaCliente = codAgenciaCliente;
                _05digAgenciaCliente = digAgenciaCliente;
                _06codContaCorrenteCliente = codContaCorrenteCliente;
                _07digContaCorrenteCliente = digContaCorrenteCliente;
                _08codConvenio = codConvenio;
                _09codControleCliente = codControleCliente;
                _10nossoNumero = nossoNumero;
                _11dignossoNumero = dignossoNumero;
                _12numParcela = numParcela;
                _16prefixoTitulo = prefixoTitulo;
                _17variacao = variacao;
                _18contaCaucao = contaCaucao;
                _19codigoResponsabilidade = codigoResponsabilidade;
                _21numeroBordero = numeroBordero;
                _23carteiraModalidade = carteiraModalidade;
                _24comandoMovimento = comandoMovimento;
                _25numeroDocumento = numeroDocumento;
                _26dataVenctoTitulo = dataVenctoTitulo;
                _27valorTitulo = valorTitulo;
                _28codBanco = codBanco;
                _29codAgenciaCobradora = codAgenciaCobradora;
                _30digAgenciaCobradora = digAgenciaCobradora;
                _31especieTitulo = especieTitulo;
                _32aceiteTitulo = aceiteTitulo;
                _33dataEmissaoTitulo = dataEmissaoTitulo;
                _34codInstrucao1 = codInstrucao1;
                _35codInstrucao2 = codInstrucao2;
                _36valorJurosDia = valorJurosDia;
                _37percMulta = percMulta;
                _41valorIOF = valorIOF;
                _42valorAbatimento = valorAbatimento;
                _43tipoInscricaoSacado = tipoInscricaoSacado;
                _44numInscricaoSacado = numInscricaoSacado.Replace(".", "").Replace("/","").Replace("-","");
                _45nomeSacado = Utilities.Utilitarios.RemoverAcentos(nomeSacado);
                _46enderecoSacado = Utilities.Utilitarios.RemoverAcentos(enderecoSacado);
                _47bairroSacado = Utilities.Utilitarios.RemoverAcentos(bairroSacado);
                // The dash is removed so 12345-678 becomes the 8 digits 12345678.
                _48cEPSacado = cepSacado.Replace("-", "");
                _49cidadeSacado = Utilities.Utilitarios.RemoverAcentos(cidadeSacado);
                _50ufSacado = ufSacado;
                _51observacoes = Utilities.Utilitarios.RemoverAcentos(observacoes);
                _52protesto = protesto;
                _54numeroSequencialRegistro = numeroSequencialRegistro;
            }
            catch (Exception ex)
            {
                // Only the message is kept; the original exception type and stack trace are
                // dropped.
                throw new Exception(ex.Message);
            }
        }

        #endregion


        #region Writer Line
        /// <summary>
        /// This builds the CNAB 400 detail record by appending the fields in the bank's column
        /// order. Any other CNAB value returns an empty string. Fields without a Substring are not
        /// cut, so an oversized value moves all later columns. Null string fields throw here.
        /// </summary>
        private String WriteLine()
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                if (cnab == Classes.Enum.EnumCobranca.CNAB.CNAB_400)
                {
                    // An Int32 has no padding, so the single column depends on the value staying 0
                    // to 9; LoadStruct forces it to 1.
                    sb.Append(this._01identificacaoRegistro);
                    sb.Append(this._02tipoInscricaoCliente.PadLeft(2, '0'));
                    sb.Append(this._03cnpjCliente.PadLeft(14, '0'));
                    sb.Append(this._04codAgenciaCliente.PadLeft(4, '0'));
                    sb.Append(this._05digAgenciaCliente);
                    sb.Append(this._06codContaCorrenteCliente.PadLeft(8, '0'));
                    sb.Append(this._07digContaCorrenteCliente);
                    sb.Append(this._08codConvenio.PadLeft(6, '0'));
                    sb.Append(this._09codControleCliente.PadRight(25, ' '));
                    sb.Append(this._10nossoNumero.PadLeft(11, '0'));
                    sb.Append(this._11dignossoNumero.ToUpper());
                    sb.Append(this._12numParcela.PadLeft(2, '0'));
                    // The fixed literals below fill the layout's constant and blank columns, and
                    // their widths count toward the 400 columns.
                    sb.Append("00");
                    sb.Append("   ");
                    sb.Append(" ");
                    sb.Append(this._16prefixoTitulo.PadRight(3, ' '));
                    sb.Append(this._17variacao.PadLeft(3, '0'));
                    sb.Append(this._18contaCaucao.PadLeft(1, '0'));
                    sb.Append(this._19codigoResponsabilidade.PadLeft(5, '0'));
                    sb.Append("0");
                    sb.Append(this._21numeroBordero.PadLeft(6, '0'));
                    sb.Append("     ");
                    sb.Append(this._23carteiraModalidade.PadLeft(2, '0'));
                    sb.Append(this._24comandoMovimento.PadLeft(2, '0'));
                    sb.Append(this._25numeroDocumento.ToUpper().PadRight(10, ' '));
                    sb.Append(this._26dataVenctoTitulo.ToString("ddMMyy"));
                    // Convert.ToInt32 rounds to the nearest even number on a tie and overflows
                    // above about 21 million in value.
                    sb.Append((Convert.ToInt32(this._27valorTitulo * 100)).ToString().PadLeft(13, '0'));
                    sb.Append(this._28codBanco.PadLeft(3, '0'));
                    sb.Append(this._29codAgenciaCobradora.PadLeft(4, '0'));
                    sb.Append(this._30digAgenciaCobradora);
                    sb.Append(this._31especieTitulo.PadLeft(2, '0'));
                    sb.Append(this._32aceiteTitulo.PadLeft(1, '0'));
                    sb.Append(this._33dataEmissaoTitulo.ToString("ddMMyy"));
                    sb.Append(this._34codInstrucao1.PadLeft(2, '0'));
                    sb.Append(this._35codInstrucao2.PadLeft(2, '0'));
                    sb.Append((Convert.ToInt32(this._36valorJurosDia * 100)).ToString().PadLeft(6, '0'));
                    sb.Append((Convert.ToInt32(this._37percMulta * 100)).ToString().PadLeft(6, '0'));
                    sb.Append(" ");
                    sb.Append("      ");
                    sb.Append("             ");
                    sb.Append((Convert.ToInt32(this._41valorIOF * 100)).ToString().PadLeft(13, '0'));
                    sb.Append((Convert.ToInt32(this._42valorAbatimento * 100)).ToString().PadLeft(13, '0'));
                    sb.Append(this._43tipoInscricaoSacado.PadLeft(2, '0'));
                    sb.Append(this._44numInscricaoSacado.Replace(".", "").Replace("-", "").Replace("/","").PadLeft(14, '0'));
                    // PadRight then Substring gives exactly 40 columns whether the name is short
                    // or long.
                    sb.Append(this._45nomeSacado.ToUpper().PadRight(40, ' ').Substring(0, 40));
                    sb.Append(this._46enderecoSacado.ToUpper().PadRight(37, ' ').Substring(0, 37));
                    sb.Append(this._47bairroSacado.ToUpper().PadRight(15, ' ').Substring(0, 15));
                    sb.Append(this._48cEPSacado.Replace("-", "").PadLeft(8, '0').Substring(0, 8));
                    sb.Append(this._49cidadeSacado.ToUpper().PadRight(15, ' ').Substring(0, 15));
                    sb.Append(this._50ufSacado.ToUpper().PadRight(2, ' '));
                    sb.Append(this._51observacoes.ToUpper().PadRight(40, ' ').Substring(0, 40));
                    sb.Append(this._52protesto.PadRight(2, ' '));
                    sb.Append(" ");
                    // The record counter is padded to 6 digits; values above 999999 widen the
                    // line.
                    sb.Append(this._54numeroSequencialRegistro.ToString().PadLeft(6, '0'));
                }

                // This returns an empty line when the CNAB is not CNAB_400.
                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion
    }
}
