/*
 * Builds one detail record, one bill, of a Sicoob CNAB 400 remittance file. LoadStruct first
 * checks that the payer has an address and a CEP. It then strips punctuation from the CNPJ, the
 * payer document and the CEP, removes accents from the free-text fields, and stores everything in
 * the properties. Reading linha calls WriteLine, which lays each field into its fixed column:
 * numbers are zero-filled on the left, text is space-filled on the right, money is written as
 * whole cents, and the layout's constant filler columns are inserted between fields. Nothing is
 * cached, so the record always reflects the properties at the moment linha is read.
 */
using System;
using Utils;
using Utils.Classes;

namespace Utils.Classes.Cobranca.Sicoob
{
    // Arquivo de Remessa de Transações do Sicoob
    public struct Remessa_Transacao_Sicoob
    {
        #region Propriedades - Transação

        /// <summary>
        /// Identificação do Registro Remessa 001 Numérico 1
        /// </summary>
        public int _01identificacaoRegistro
        {
            get;
            set;
        }

        /// <summary>
        /// Tipo de Inscrição do Cliente (Cedente) 002 Numérico 01 - CPF
        /// </summary>
        public string _02tipoInscricaoCliente
        {
            // Zero-filled to 2 digits, so 1 becomes 01.
            get;
            set;
        }

        /// <summary>
        /// CPF/CNPJ do Cliente (Cedente) 003 Numérico Número do CPF/CNPJ do Cedente para o CNPJ preenche toda do campo
        /// </summary>
        public string _03cnpjCliente
        {
            // Held without dots, slashes or dashes, and WriteLine zero-fills it to 14. For
            // example, 123.456.789-01 is stored as 12345678901 and written as 00012345678901.
            get;
            set;
        }

        /// <summary>
        /// Código da Cooperativa - Agência 004 Numérico sem DV Código da cooperativa e das agências definidas pelo Bancoob
        /// </summary>
        public string _04codAgenciaCliente
        {
            // Zero-filled on the left to 4 digits.
            get;
            set;
        }

        /// <summary>
        /// Dígito da Cooperativa - Agência 005 Numérico com DV Código da cooperativa e das agências definidas pelo Bancoob
        /// </summary>
        public string _05digAgenciaCliente
        {
            // Appended with no padding or cut, so it must be exactly one character or every later
            // column moves.
            get;
            set;
        }

        /// <summary>
        /// Código da Conta Corrente 006 Numérico Código da Conta Corrente do Cliente
        /// </summary>
        public string _06codContaCorrenteCliente
        {
            // Zero-filled to 8 digits, e.g. 12345 becomes 00012345.
            get;
            set;
        }

        /// <summary>
        /// Dígito Verificador da Conta 008 Alfanumérico Dígito verificador da Conta do Cliente
        /// </summary>
        public string _07digContaCorrenteCliente
        {
            // Also appended unpadded and uncut; exactly one character keeps the layout in place.
            get;
            set;
        }

        /// <summary>
        /// Código de Convênio para Cobrança no SICOOB 008 Numérico Código de Convênio para Cobrança, fornecido pela COOPERATIVA
        /// </summary>
        public string _08codConvenio
        {
            // Zero-filled to 6 digits.
            get;
            set;
        }

        /// <summary>
        /// Número de Controle do Cliente 009 Alfanumérico Nº de Controle do CLIENTE
        /// </summary>
        public string _09codControleCliente
        {
            // Space-filled on the right to 25 columns; a longer value is not cut and pushes later
            // fields to the right.
            get;
            set;
        }

        /// <summary>
        /// Nosso Número 010 Numérico Número de identificação do Título no banco BANCOOB
        /// </summary>
        public string _10nossoNumero
        {
            // Zero-filled to 11 digits, e.g. 123 becomes 00000000123; the check digit is written
            // right after it.
            get;
            set;
        }

        /// <summary>
        /// Dígito Verificador - Nosso Número 011 Alfanumérico Dígito verificador do campo Nosso Número
        /// Written upper-cased with no padding or cut, so the caller must pass exactly the single
        /// check character.
        /// </summary>
        public string _11dignossoNumero
        {
            get;
            set;
        }

        /// <summary>
        /// Número da Parcela 012 Numérico 01
        /// </summary>
        public string _12numParcela
        {
            // Zero-filled to 2 digits.
            get;
            set;
        }

        /// <summary>
        /// Prefixo do Título 016 Alfanumérico Prefixo do Título, quando existir
        /// </summary>
        public string _16prefixoTitulo
        {
            // Space-filled on the right to 3 columns, so an empty prefix becomes three blanks.
            get;
            set;
        }

        /// <summary>
        /// Variação da Carteira 017 Numérico Código da Variação da Carteira, informando pelo Banco
        /// </summary>
        public string _17variacao
        {
            // Zero-filled to 3 digits.
            get;
            set;
        }

        /// <summary>
        /// Conta Caução 018 Alfanumérico Identificar “1” Caso a Carteira tenha Conta Caução, caso não tenha, identificar ”0” (Zero)
        /// </summary>
        public string _18contaCaucao
        {
            // Written through PadLeft(1, '0'), which only changes an empty value: empty text
            // becomes 0, while 1 stays 1.
            get;
            set;
        }

        /// <summary>
        /// Agência Responsabilidade 019 Numérico Código de Agência de Responsabilidade do Título
        /// </summary>
        public string _19codigoResponsabilidade
        {
            // Zero-filled to 5 digits, with a fixed 0 column right after it in the record.
            get;
            set;
        }

        /// <summary>
        /// Número do Borderô 021 Numérico Número do Borderô usado pelo banco para controlar o título
        /// </summary>
        public string _21numeroBordero
        {
            // Zero-filled to 6 digits and followed by five blank columns.
            get;
            set;
        }

        /// <summary>
        /// Carteira/Modalidade 023 Numérico Código da Carteira/Modalidade do Título
        /// </summary>
        public string _23carteiraModalidade
        {
            // Zero-filled to 2 digits.
            get;
            set;
        }

        /// <summary>
        /// Comando de Movimento 024 Numérico Comando utilizado no movimento do título
        /// Left-padded to 2 digits with zeros; a longer value is not cut and pushes every later
        /// column right.
        /// </summary>
        public string _24comandoMovimento
        {
            get;
            set;
        }

        /// <summary>
        /// Número do Documento 025 Alfanumérico Identificação do documento que deu origem ao título
        /// </summary>
        public string _25numeroDocumento
        {
            // Upper-cased and fitted to exactly 10 columns: a shorter value gets trailing spaces,
            // and a longer one loses its tail.
            get;
            set;
        }

        /// <summary>
        /// Data de Vencimento do Título 026 Numérico Data de Vencimento do Título na forma ddmmaa
        /// Written as ddMMyy, so only the two last digits of the year reach the file.
        /// </summary>
        public DateTime _26dataVenctoTitulo
        {
            get;
            set;
        }

        /// <summary>
        /// Valor Nominal do Título 027 Numérico Valor Nominal do Título (Remover Pontos, virgulas e completar com 13 algarismos a esquerda com zeros)
        /// Written in cents with no decimal point: 123.45 becomes 12345, left-padded to 13 digits
        /// as 0000000012345.
        /// </summary>
        public decimal _27valorTitulo
        {
            get;
            set;
        }

        /// <summary>
        /// Código do Banco 028 Numérico 756
        /// </summary>
        public string _28codBanco
        {
            // Zero-filled to 3 digits.
            get;
            set;
        }

        /// <summary>
        /// Código da Agência Cobradora 029 Numérico sem DV Código da Agência Cobradora/Recebedora/Beneficiária
        /// </summary>
        public string _29codAgenciaCobradora
        {
            // Zero-filled to 4 digits.
            get;
            set;
        }

        /// <summary>
        /// Dígito da Agência Cobradora 030 Alfanumérico com DV Digito da Agência Cobradora/Recebedora/Beneficiária
        /// </summary>
        public string _30digAgenciaCobradora
        {
            // Appended as is, so it must be exactly one character.
            get;
            set;
        }

        /// <summary>
        /// Espécie do Título 031 Numérico Código da Espécie do Título utilizada pela Cooperativas
        /// Left-padded to 2 digits with zeros, so a code of 2 is written as 02.
        /// </summary>
        public string _31especieTitulo
        {
            get;
            set;
        }

        /// <summary>
        /// Aceite do Título 032 Numérico Identificação se o Título é aceito (1) ou não aceito (0)
        /// </summary>
        public string _32aceiteTitulo
        {
            // Goes through PadLeft(1, '0') like the caução flag, so empty text is written as 0.
            get;
            set;
        }

        /// <summary>
        /// Data da Emissão do Título 033 Numérico Data da Emissão do Título na forma ddmmaa
        /// Same ddMMyy layout as the due date; only the two last digits of the year are kept.
        /// </summary>
        public DateTime _33dataEmissaoTitulo
        {
            get;
            set;
        }

        /// <summary>
        /// Código de protesto ou Logradouro do Sacado 034 Numérico Código da Instrução/Alegações de protesto ou antigo Log Logradouro do Sacado (Depende do Convênio)
        /// </summary>
        public string _34codInstrucao1
        {
            // Zero-filled to 2 digits.
            get;
            set;
        }

        /// <summary>
        /// Número de dias para protesto ou Logradouro do Sacado 035 Alfanumérico Número de Dias para Protesto do Título (Depende do Convênio)
        /// </summary>
        public string _35codInstrucao2
        {
            // Zero-filled to 2 digits, e.g. 5 days becomes 05.
            get;
            set;
        }

        /// <summary>
        /// Valor de Mora ao Dia 036 Numérico Valor da Mora a ser cobrado ao Dia (Remover Pontos, virgulas e completar com 13 algarismos a esquerda com zeros)
        /// Interest per day is written in cents, padded to 6 digits: 0.35 becomes 000035.
        /// </summary>
        public decimal _36valorJurosDia
        {
            get;
            set;
        }

        /// <summary>
        /// Percentual de Multa 037 Numérico Percentual de Multa a ser cobrado após o Vencimento
        /// The percentage is multiplied by 100 like a money value: 2 percent becomes 200, written
        /// as 000200.
        /// </summary>
        public decimal _37percMulta
        {
            get;
            set;
        }

        /// <summary>
        /// Valor Atribuído ao IOF formato 13v2 041 Numérico Valor do IOF a ser recolhido pelo BANCO
        /// </summary>
        public decimal _41valorIOF
        {
            // Converted to cents with Convert.ToInt32 and zero-filled to 13, e.g. 12.5 becomes
            // 0000000001250. Cents beyond the Int32 range make the conversion throw an
            // OverflowException.
            get;
            set;
        }

        /// <summary>
        /// Valor Atribuido ao Abatimento 042 Numérico Valor a ser abatido do valor de face
        /// </summary>
        public decimal _42valorAbatimento
        {
            // Uses the same cents conversion as the IOF: 3.99 becomes 399, written as
            // 0000000000399.
            get;
            set;
        }

        /// <summary>
        /// Tipo de Inscrição do Sacado 043 Numérico Tipo Inscrição (SACADO)
        /// Left-padded to 2 digits, so a type of 1 is written as 01.
        /// </summary>
        public string _43tipoInscricaoSacado
        {
            get;
            set;
        }

        /// <summary>
        /// Número Inscrição CPF/CNPJ do SACADO 044 Numérico No de Inscrição do (SACADO) para CNPJ deverá ocupar os 14 dígitos
        /// The dots, slashes and dashes are stripped here in LoadStruct and again in WriteLine, so
        /// a value set directly on the property is also cleaned.
        /// </summary>
        public string _44numInscricaoSacado
        {
            get;
            set;
        }

        /// <summary>
        /// Nome do Sacado 045 Alfanumérico Nome do Sacado
        /// Accents are removed in LoadStruct; WriteLine then upper-cases and cuts to 40 columns.
        /// </summary>
        public string _45nomeSacado
        {
            get;
            set;
        }

        /// <summary>
        /// Endereço do Sacado 046 Alfanumérico Endereço do Sacado
        /// Required for CNAB 400, as LoadStruct rejects null or empty; written in 37 columns and
        /// cut beyond that.
        /// </summary>
        public string _46enderecoSacado
        {
            get;
            set;
        }

        /// <summary>
        /// Bairro do Sacado 047 Alfanumérico Bairro do Sacado
        /// Cut to 15 columns, so longer district names lose their tail.
        /// </summary>
        public string _47bairroSacado
        {
            get;
            set;
        }

        /// <summary>
        /// CEP do Sacado 048 Numérico CEP do Sacado
        /// </summary>
        public string _48cEPSacado
        {
            get;
            set;
        }

        /// <summary>
        /// Cidade do Sacado 049 Alfanumérico Cidade do Sacado
        /// Cut to 15 columns in the line, just like the district.
        /// </summary>
        public string _49cidadeSacado
        {
            get;
            set;
        }

        /// <summary>
        /// Estado do Sacado 050 Alfanumérico UF do Estado do Sacado
        /// Upper-cased and right-padded to 2 but not cut, so a longer value shifts the rest of the
        /// line.
        /// </summary>
        public string _50ufSacado
        {
            get;
            set;
        }

        /// <summary>
        /// Observações/Mensagens 051 Alfanumérico Observações / Mensagens que poderão ser impressas no Boleto BANCOOB
        /// </summary>
        public string _51observacoes
        {
            // Accents are removed in LoadStruct; WriteLine then upper-cases the text and fits it
            // to exactly 40 columns.
            get;
            set;
        }
        /// <summary>
        /// Campo Protesto 052 Alfanumérico 01 - Protestar (Dias corridos) 02 - Protestar (Dias Úteis) 03 - Não Protestar
        /// Right-padded to 2 with spaces and not cut.
        /// </summary>
        public string _52protesto
        {
            get;
            set;
        }

        /// <summary>
        /// Nº Seqüencial do Registro no Arquivo 054 Numérico Número seqüencial no arquivo, iniciando de 1 até o valor que tenha sido gerado
        /// </summary>
        public int _54numeroSequencialRegistro
        {
            // Zero-filled to 6 digits; it closes the record at columns 395 to 400.
            get;
            set;
        }

        // --------------------------------
        // Controlador do CNAB relacionado.
        public EnumCobranca.CNAB cnab
        {
            get;
            set;
        }

        // Linha gerada a partir dos campos da estrutura
        /// <summary>
        /// Linha Completa do Arquivo.
        /// </summary>
        public string linha
        {
            // The line is rebuilt on every read, so any property change after LoadStruct shows up
            // in the next read.
            get { return this.WriteLine(); }
        }

        #endregion

        /// <summary>
        /// This fills every field from the arguments. For CNAB 400 the record id is forced to 1,
        /// and an address and a CEP are required. The CNPJ, payer document and CEP must not be
        /// null, since Replace is called on them.
        /// </summary>
        public void LoadStruct(EnumCobranca.CNAB cnabModelo, int identificacaoRegistro, string tipoInscricaoCliente,
            string cnpjCliente, string codAgenciaCliente, string digAgenciaCliente, string codContaCorrenteCliente,
            string digContaCorrenteCliente, string codConvenio, string codControleCliente, string nossoNumero,
            string dignossoNumero, string numParcela, string prefixoTitulo, string variacao, string contaCaucao, string codigoResponsabilidade,
            string numeroBordero, string carteiraModalidade, string comandoMovimento, string numeroDocumento, DateTime dataVenctoTitulo,
            decimal valorTitulo, string codBanco, string codAgenciaCobradora, string digAgenciaCobradora, string especieTitulo,
            string aceiteTitulo, DateTime dataEmissaoTitulo, string codInstrucao1, string codInstrucao2, decimal valorJurosDia,
            decimal percMulta, decimal valorIOF, decimal valorAbatimento, string tipoInscricaoSacado, string numInscricaoSacado,
            string nomeSacado, string enderecoSacado, string bairroSacado, string cepSacado, string cidadeSacado, string ufSacado,
            string observacoes, string protesto, int numeroSequencialRegistro)
        {
            // Any failure is thrown again as a plain Exception that carries only the message, so
            // the original type and stack trace are lost.
            try
            {
                // Executa uma validação especial caso tenha escolhido para gerar um arquivo no layout CNAB400
                if (cnabModelo == EnumCobranca.CNAB.CNAB_400)
                {
                    // Garante que o valor dentro do campo vai ser sempre [1]
                    identificacaoRegistro = 1;
                    // Esses dados são obrigatórios
                    if (enderecoSacado == null || enderecoSacado.Equals(string.Empty))
                        // The payer name is put in the message so the caller can see which record
                        // failed.
                        throw new Exception("O Sacado [ " + nomeSacado + "] não possui nenhum endereço relacionado!");
                    // A CEP made only of a dash passes this check and ends up as 00000000 after
                    // padding.
                    else if (cepSacado == null || cepSacado.Equals(string.Empty))
                        throw new Exception("O Sacado [ " + nomeSacado + "] não possui nenhum CEP relacionado!");
                }

                // Define qual CNAB será usado para a geração da linha
                this.cnab = cnabModelo;
                // From here the arguments are copied one to one, except that the documents lose
                // their punctuation and the free-text fields lose their accents.
                this._01identificacaoRegistro = identificacaoRegistro;
                this._02tipoInscricaoCliente = tipoInscricaoCliente;
                // Punctuation is removed so a formatted CNPJ such as 12.345.678/0001-90 fits the
                // 14 digits.
                this._03cnpjCliente = cnpjCliente.Replace(".", "").Replace("/", "").Replace("-", "");
                this._04codAgenciaCliente = codAgenciaCliente;
                this._05digAgenciaCliente = digAgenciaCliente;
                this._06codContaCorrenteCliente = codContaCorrenteCliente;
                this._07digContaCorrenteCliente = digContaCorrenteCliente;
                this._08codConvenio = codConvenio;
                this._09codControleCliente = codControleCliente;
                // The nosso número and its check digit are stored separately; WriteLine writes the
                // number in 11 columns and the digit, upper-cased, right after it.
                this._10nossoNumero = nossoNumero;
                this._11dignossoNumero = dignossoNumero;
                this._12numParcela = numParcela;
                this._16prefixoTitulo = prefixoTitulo;
                this._17variacao = variacao;
                this._18contaCaucao = contaCaucao;
                this._19codigoResponsabilidade = codigoResponsabilidade;
                this._21numeroBordero = numeroBordero;
                this._23carteiraModalidade = carteiraModalidade;
                this._24comandoMovimento = comandoMovimento;
                this._25numeroDocumento = numeroDocumento;
                // Dates are stored whole; only WriteLine reduces them to six ddMMyy digits.
                this._26dataVenctoTitulo = dataVenctoTitulo;
                this._27valorTitulo = valorTitulo;
                this._28codBanco = codBanco;
                this._29codAgenciaCobradora = codAgenciaCobradora;
                this._30digAgenciaCobradora = digAgenciaCobradora;
                this._31especieTitulo = especieTitulo;
                this._32aceiteTitulo = aceiteTitulo;
                this._33dataEmissaoTitulo = dataEmissaoTitulo;
                this._34codInstrucao1 = codInstrucao1;
                this._35codInstrucao2 = codInstrucao2;
                // Money and percentage values stay decimals here; WriteLine multiplies them by 100
                // and converts them to whole numbers.
                this._36valorJurosDia = valorJurosDia;
                this._37percMulta = percMulta;
                this._41valorIOF = valorIOF;
                this._42valorAbatimento = valorAbatimento;
                this._43tipoInscricaoSacado = tipoInscricaoSacado;
                this._44numInscricaoSacado = numInscricaoSacado.Replace(".", "").Replace("/", "").Replace("-", "");
                // Name, address, district, city and observations go through
                // Utilitarios.RemoverAcentos. For CNAB 400 the address check above has already
                // ruled out a null or empty address.
                this._45nomeSacado = Utilitarios.RemoverAcentos(nomeSacado);
                this._46enderecoSacado = Utilitarios.RemoverAcentos(enderecoSacado);
                this._47bairroSacado = Utilitarios.RemoverAcentos(bairroSacado);
                // The dash is removed so 12345-678 becomes the 8 digits 12345678.
                this._48cEPSacado = cepSacado.Replace("-", "");
                this._49cidadeSacado = Utilitarios.RemoverAcentos(cidadeSacado);
                // The state code and the protest code are stored as given; WriteLine pads them but
                // never cuts them.
                this._50ufSacado = ufSacado;
                this._51observacoes = Utilitarios.RemoverAcentos(observacoes);
                this._52protesto = protesto;
                this._54numeroSequencialRegistro = numeroSequencialRegistro;
            }
            catch (Exception ex)
            {
                // Only the message is kept; the original exception type and stack trace are
                // dropped.
                throw new Exception(ex.Message);
            }
        }

        #region Métodos

        /// <summary>
        /// Write Line
        /// This builds the CNAB 400 detail record by appending the fields in the bank's column
        /// order. Any other CNAB value returns an empty string. Fields without a Substring are not
        /// cut, so an oversized value moves all later columns. Null string fields throw here.
        /// </summary>
        /// <returns>Devolve uma linha do Arquivo CNAB.</returns>
        private string WriteLine()
        {
            try
            {
                System.Text.StringBuilder strLinha = new System.Text.StringBuilder();
                // Taken in order, the widths sum to 400; for instance, the payer name starts at
                // column 235 and the record number at column 395. That holds only when every
                // unpadded field has one character and no field is longer than its width.
                if (this.cnab == EnumCobranca.CNAB.CNAB_400)
                {
                    //Criação da Estrutura de acordo com o CNAB 400.
                    // An Int32 has no padding, so the single column depends on the value staying 0
                    // to 9; LoadStruct forces it to 1.
                    strLinha.Append(this._01identificacaoRegistro);
                    // Each numeric code is zero-filled on the left and each text field is
                    // space-filled on the right, each to its own column width.
                    strLinha.Append(this._02tipoInscricaoCliente.PadLeft(2, '0'));
                    strLinha.Append(this._03cnpjCliente.PadLeft(14, '0'));
                    strLinha.Append(this._04codAgenciaCliente.PadLeft(4, '0'));
                    strLinha.Append(this._05digAgenciaCliente);
                    strLinha.Append(this._06codContaCorrenteCliente.PadLeft(8, '0'));
                    strLinha.Append(this._07digContaCorrenteCliente);
                    strLinha.Append(this._08codConvenio.PadLeft(6, '0'));
                    strLinha.Append(this._09codControleCliente.PadRight(25, ' '));
                    strLinha.Append(this._10nossoNumero.PadLeft(11, '0'));
                    strLinha.Append(this._11dignossoNumero.ToUpper());
                    strLinha.Append(this._12numParcela.PadLeft(2, '0'));
                    // The fixed literals below fill the layout's constant and blank columns, and
                    // their widths count toward the 400 columns.
                    strLinha.Append("00");
                    strLinha.Append("   ");
                    strLinha.Append(" ");
                    strLinha.Append(this._16prefixoTitulo.PadRight(3, ' '));
                    strLinha.Append(this._17variacao.PadLeft(3, '0'));
                    strLinha.Append(this._18contaCaucao.PadLeft(1, '0'));
                    strLinha.Append(this._19codigoResponsabilidade.PadLeft(5, '0'));
                    strLinha.Append("0");
                    strLinha.Append(this._21numeroBordero.PadLeft(6, '0'));
                    strLinha.Append("     ");
                    strLinha.Append(this._23carteiraModalidade.PadLeft(2, '0'));
                    strLinha.Append(this._24comandoMovimento.PadLeft(2, '0'));
                    strLinha.Append(this._25numeroDocumento.ToUpper().PadRight(10, ' ').Substring(0, 10));
                    strLinha.Append(this._26dataVenctoTitulo.ToString("ddMMyy"));
                    // Convert.ToInt64 rounds to the nearest even number on a tie.
                    strLinha.Append((Convert.ToInt64(this._27valorTitulo * 100)).ToString().PadLeft(13, '0'));
                    strLinha.Append(this._28codBanco.PadLeft(3, '0'));
                    strLinha.Append(this._29codAgenciaCobradora.PadLeft(4, '0'));
                    strLinha.Append(this._30digAgenciaCobradora);
                    strLinha.Append(this._31especieTitulo.PadLeft(2, '0'));
                    strLinha.Append(this._32aceiteTitulo.PadLeft(1, '0'));
                    strLinha.Append(this._33dataEmissaoTitulo.ToString("ddMMyy"));
                    strLinha.Append(this._34codInstrucao1.PadLeft(2, '0'));
                    strLinha.Append(this._35codInstrucao2.PadLeft(2, '0'));
                    // Daily interest and the fine use Convert.ToInt32, so their cents must fit an
                    // Int32 and stay within 6 digits to keep the width.
                    strLinha.Append((Convert.ToInt32(this._36valorJurosDia * 100)).ToString().PadLeft(6, '0'));
                    strLinha.Append((Convert.ToInt32(this._37percMulta * 100)).ToString().PadLeft(6, '0'));
                    // These three blank literals add 1, 6 and 13 columns, 20 in all, between the
                    // fine and the IOF value.
                    strLinha.Append(" ");
                    strLinha.Append("      ");
                    strLinha.Append("             ");
                    // IOF and abatimento share the 13-digit cents format of the bill value but go
                    // through Convert.ToInt32 rather than Convert.ToInt64, so their range is
                    // smaller.
                    strLinha.Append((Convert.ToInt32(this._41valorIOF * 100)).ToString().PadLeft(13, '0'));
                    strLinha.Append((Convert.ToInt32(this._42valorAbatimento * 100)).ToString().PadLeft(13, '0'));
                    strLinha.Append(this._43tipoInscricaoSacado.PadLeft(2, '0'));
                    strLinha.Append(this._44numInscricaoSacado.Replace(".", "").Replace("-", "").Replace("/", "").PadLeft(14, '0'));
                    // PadRight then Substring gives exactly 40 columns whether the name is short
                    // or long.
                    strLinha.Append(this._45nomeSacado.ToUpper().PadRight(40, ' ').Substring(0, 40));
                    strLinha.Append(this._46enderecoSacado.ToUpper().PadRight(37, ' ').Substring(0, 37));
                    strLinha.Append(this._47bairroSacado.ToUpper().PadRight(15, ' ').Substring(0, 15));
                    // For a seven-digit CEP such as 1234567 this yields 01234567; a nine-character
                    // value keeps only its first 8 characters.
                    strLinha.Append((this._48cEPSacado.Replace("-", "").PadLeft(8, '0')).Substring(0, 8));
                    strLinha.Append(this._49cidadeSacado.ToUpper().PadRight(15, ' ').Substring(0, 15));
                    strLinha.Append(this._50ufSacado.ToUpper().PadRight(2, ' '));
                    strLinha.Append(this._51observacoes.ToUpper().PadRight(40, ' ').Substring(0, 40));
                    strLinha.Append(this._52protesto.PadRight(2, ' '));
                    // A single blank column sits between the protest code and the record number.
                    strLinha.Append(" ");
                    // The record counter is padded to 6 digits; values above 999999 widen the
                    // line.
                    strLinha.Append(this._54numeroSequencialRegistro.ToString().PadLeft(6, '0'));
                }

                // This returns an empty line when the CNAB is not CNAB_400.
                return strLinha.ToString();
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception that keeps only the original message.
                throw new Exception(ex.Message);
            }
        }
        #endregion
    }
}
