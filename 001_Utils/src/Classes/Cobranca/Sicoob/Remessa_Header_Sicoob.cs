/*
 * Builds the 400-column header record of a Sicoob CNAB 400 remittance file. The caller fills the
 * struct through LoadStruct, which forces the fixed literals and the bank id and strips accents
 * from the company name. Reading linha then calls WriteLine, which fits each property to its
 * column width, zero-filling numeric codes on the left and space-filling text on the right. The
 * detail and trailer structs in the same namespace follow the same LoadStruct-then-linha pattern.
 */
using System;
using Utils;
using Utils.Classes;

namespace Utils.Classes.Cobranca.Sicoob
{
    /// <summary>
    /// CNAB 400 header record for Sicoob. linha is rebuilt from the properties on every read.
    /// </summary>
    public struct Remessa_Header_Sicoob
    {
        #region Propriedades Header do Arquivo - CNAB-400

        /// <summary>
        /// Identificação do Registro Header 001 Numérico = 0 ( Zero )
        /// </summary>
        public int _01identificacaoRegistro
        {
            get;
            set;
        }

        /// <summary>
        /// Identificação do Arquivo Remessa 002 Numérico = 1 ( Um )
        /// </summary>
        public int _02identificacaoArquivoRemessa
        {
            get;
            set;
        }

        /// <summary>
        /// Literal Remessa 003 Alfanumérico REMESSA
        /// </summary>
        public string _03literalRemessa
        {
            get;
            set;
        }

        /// <summary>
        /// Código de Serviço 004 Numérico 01
        /// </summary>
        public string _04codigoServico
        {
            get;
            set;
        }

        /// <summary>
        /// Literal Serviço 005 Alfanumérico COBRANCA
        /// </summary>
        public string _05literalServico
        {
            get;
            set;
        }

        /// <summary>
        /// Brancos 006 Alfanumérico ( Branco )
        /// </summary>
        public string _06branco
        {
            get;
            set;
        }

        /// <summary>
        /// Código da Cooperativa - Agência 007 Numérico sem DV Código da cooperativa e das agências definidas pelo Bancoob
        /// </summary>
        public string _07codAgencia
        {
            get;
            set;
        }

        /// <summary>
        /// Dígito da Cooperativa - Agência 008 Numérico com DV Código da cooperativa e das agências definidas pelo Bancoob
        /// </summary>
        public string _08digAgencia
        {
            get;
            set;
        }

        /// <summary>
        /// Cedente - Conta Corrente 009 Numérico Caso possua somente um convênio, enviar igual a ZEROS
        /// </summary>
        public string _09codCedente
        {
            get;
            set;
        }

        /// <summary>
        /// Dígito Verificador - Cedente 010 Alfanumérico Dígito verificador do campo Cedente
        /// </summary>
        public string _10digCedente
        {
            get;
            set;
        }

        /// <summary>
        /// Código da Conta Corrente 011 Numérico Código da Conta Corrente do Cliente
        /// </summary>
        public string _11codContaCorrente
        {
            get;
            set;
        }

        /// <summary>
        /// Nome do Cedente 012 Alfanumérico Nome do Cedente
        /// </summary>
        public string _12nomeCedente
        {
            get;
            set;
        }

        /// <summary>
        /// Identificação do Banco 013 Alfanumérico 756BANCOOBCED
        /// </summary>
        public string _13identifBanco
        {
            get;
            set;
        }

        /// <summary>
        /// Data de Gravação do Arquivo 014 Numérico Data de Gravação do Arquivo na forma DDMMAA
        /// </summary>
        public DateTime _14dataGravacaoArq
        {
            // WriteLine writes this as ddMMyy, six digits, so the time of day and the century
            // never reach the record.
            get;
            set;
        }

        /// <summary>
        /// Sequencial da Remessa 015 Numérico Número informado pela cooperativa, responsável pela Cobrança Bancária
        /// </summary>
        public int _15sequencialRemessa
        {
            get;
            set;
        }

        /// <summary>
        /// Brancos 016 Alfanumérico ( Branco )
        /// </summary>
        public string _16branco
        {
            get;
            set;
        }

        /// <summary>
        /// Nº Seqüencial do Registro no Arquivo 017 Numérico Número seqüencial no arquivo, iniciando de 1 até o valor que tenha sido gerado
        /// </summary>
        public int _17numeroSeqRegistro
        {
            get;
            set;
        }

        /// <summary>
        /// Formato do Arquivo
        /// </summary>
        public EnumCobranca.CNAB cnab
        {
            // Selects the layout WriteLine uses; only CNAB_400 yields any text, and LoadStruct
            // sets it from cnabModelo.
            get;
            set;
        }

        /// <summary>
        /// Linha Completa do Arquivo.
        /// </summary>
        public string linha
        {
            // linha keeps no text of its own; each read calls WriteLine again and builds the whole
            // line anew.
            get { return this.WriteLine(); }
        }

        #endregion

        /// <summary>
        /// Fills every property in one call. Because this is a struct, LoadStruct changes only the
        /// variable it is called on; calling it on a copy, such as a value taken from a list,
        /// leaves the stored element unfilled. Apart from the CNAB 400 literals and the fixed bank
        /// id, the arguments are stored as given and only shaped later in WriteLine.
        /// </summary>
        public void LoadStruct(EnumCobranca.CNAB cnabModelo, int identificacaoRegistro, int identificacaoArquivoRemessa,
            string literalRemessa, string codigoServico, string literalServico, string nomeEmpresa, string codAgencia,
            string digAgencia, string codCedente, string digCedente, string codContaCorrente, DateTime dataGravacaoArq,
            int sequencialRemessa, int numeroSeqRegistro)
        {

            if (cnabModelo == EnumCobranca.CNAB.CNAB_400)
            {
                // For CNAB 400 these arguments are overridden with fixed literals, so the values
                // passed in are ignored.
                identificacaoRegistro = 0;
                identificacaoArquivoRemessa = 1;
                literalRemessa = "REMESSA";
                codigoServico = "01";
                literalServico = "COBRANCA";
            }

            this.cnab = cnabModelo;
            this._01identificacaoRegistro = identificacaoRegistro;
            this._02identificacaoArquivoRemessa = identificacaoArquivoRemessa;
            this._03literalRemessa = literalRemessa;
            this._04codigoServico = codigoServico;
            this._05literalServico = literalServico;
            // Both blank fields start empty, so WriteLine's padding turns them into exactly 7 and
            // 287 spaces.
            this._06branco = string.Empty;
            this._07codAgencia = codAgencia;
            this._08digAgencia = digAgencia;
            this._09codCedente = codCedente;
            this._10digCedente = digCedente;
            this._11codContaCorrente = codContaCorrente;
            this._12nomeCedente = Utilitarios.RemoverAcentos(nomeEmpresa);
            // The bank identification is fixed regardless of input and padded to 18 characters in
            // WriteLine.
            this._13identifBanco = "756BANCOOBCED";
            // The full DateTime is kept here; the time part is dropped only when WriteLine formats
            // it.
            this._14dataGravacaoArq = dataGravacaoArq;
            this._15sequencialRemessa = sequencialRemessa;
            this._16branco = string.Empty;
            this._17numeroSeqRegistro = numeroSeqRegistro;
        }

        #region Métodos
        /// <summary>
        /// Write Line
        /// Field widths add up to 400: 1+1+7+2+8+7+4+1+8+1+6+30+18+6+7+287+6. Any other CNAB model
        /// returns an empty string.
        /// </summary>
        /// <returns>Devolve uma linha do Arquivo CNAB.</returns>
        private string WriteLine()
        {
            // Any failure while building, such as a null string property, comes back as a plain
            // Exception with the same message.
            try
            {
                System.Text.StringBuilder strLinha = new System.Text.StringBuilder();

                //CNAB 400
                if (this.cnab == EnumCobranca.CNAB.CNAB_400)
                {
                    // An int is appended as its decimal text, so this relies on 0 and 1 each being
                    // a single digit.
                    strLinha.Append(this._01identificacaoRegistro);
                    strLinha.Append(this._02identificacaoArquivoRemessa);
                    // The three literals are upper-cased but neither padded nor cut; the forced
                    // values REMESSA, 01 and COBRANCA fill exactly 7, 2 and 8 columns.
                    strLinha.Append(this._03literalRemessa.ToUpper());
                    strLinha.Append(this._04codigoServico.ToUpper());
                    strLinha.Append(this._05literalServico.ToUpper());
                    strLinha.Append(this._06branco.PadRight(7, ' '));
                    // The agency code is zero-filled on the left to 4 digits, e.g. 12 becomes
                    // 0012.
                    strLinha.Append(this._07codAgencia.PadLeft(4, '0'));
                    // The digit fields are not padded, so each must be exactly one character or
                    // the record length shifts.
                    strLinha.Append(this._08digAgencia);
                    // The cedente code is zero-filled to 8, so an empty string also comes out as
                    // 00000000.
                    strLinha.Append(this._09codCedente.PadLeft(8, '0'));
                    strLinha.Append(this._10digCedente);
                    // PadLeft never truncates, so longer codes overflow their columns. Only the
                    // name and bank-id fields are cut to size.
                    strLinha.Append(this._11codContaCorrente.PadLeft(6, '0'));
                    // ToUpper runs before padding and cutting, so the name is cut to exactly 30
                    // characters. A null name throws here, and RemoverAcentos receives it first.
                    strLinha.Append(this._12nomeCedente.ToUpper().PadRight(30, ' ').Substring(0, 30));
                    // The bank id has 13 characters, so 5 spaces follow it to reach 18 columns.
                    strLinha.Append(this._13identifBanco.ToUpper().PadRight(18, ' ').Substring(0, 18));
                    strLinha.Append(this._14dataGravacaoArq.ToString("ddMMyy"));
                    // A remittance number of 42 is written 0000042, filling columns 101 to 107.
                    strLinha.Append(this._15sequencialRemessa.ToString().PadLeft(7, '0'));
                    // With _16branco empty this appends 287 spaces, bringing the line to 394
                    // columns before the record number.
                    strLinha.Append(this._16branco.PadRight(287, ' '));
                    // The record number fills columns 395 to 400, e.g. 1 becomes 000001.
                    strLinha.Append(this._17numeroSeqRegistro.ToString().PadLeft(6, '0'));
                }

                return strLinha.ToString();
            }
            catch(Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion
    }
}
