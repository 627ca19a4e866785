using System;
using System.Linq;
using System.Text;
using Utils.Classes;
using Utils.Classes.Cobranca;

namespace Utils.Classes.Cobranca.Sicoob
{
    /// <summary>
    /// CNAB 400 header record for Sicoob. linha is rebuilt from the properties on every read.
    /// </summary>
    public struct Remessa_Header_Sicoob
    {
        public int _01identificacaoRegistro { get; set; }
        public int _02identificacaoArquivoRemessa { get; set; }
        public string _03literalRemessa { get; set; }
        public string _04codigoServico { get; set; }
        public string _05literalServico { get; set; }
        public string _06branco { get; set; }
        public string _07codAgencia { get; set; }
        public string _08digAgencia { get; set; }
        public string _09codCedente { get; set; }
        public string _10digCedente { get; set; }
        public string _11codContaCorrente { get; set; }
        public string _12nomeCedente { get; set; }
        public string _13identifBanco { get; set; }
        public DateTime _14dataGravacaoArq { get; set; }
        public int _15sequencialRemessa { get; set; }
        public string _16branco { get; set; }
        public int _17numeroSeqRegistro { get; set; }


        public EnumCobranca.CNAB cnab { get; set; }

        public string linha
        {
            get { return WriteLine(); }
        }

        public void LoadStruct(EnumCobranca.CNAB cnabModelo, int identificacaoRegistro, int identificacaoArquivoRemessa, string literalRemessa, string codigoServico, string literalServico, string nomeEmpresa, string codAgencia, string digAgencia, string codCedente, string digCedente, string codContaCorrente, DateTime dataGravacaoArq, int sequencialRemessa, int numeroSeqRegistro)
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

            cnab = cnabModelo;
            _01identificacaoRegistro = identificacaoRegistro;
            _02identificacaoArquivoRemessa = identificacaoArquivoRemessa;
            _03literalRemessa = literalRemessa;
            _04codigoServico = codigoServico;
            _05literalServico = literalServico;
            _06branco = string.Empty;
            _07codAgencia = codAgencia;
            _08digAgencia = digAgencia;
            _09codCedente = codCedente;
            _10digCedente = digCedente;
            _11codContaCorrente = codContaCorrente;
            _12nomeCedente = Utilitarios.RemoverAcentos(nomeEmpresa); 
            // The bank identification is fixed regardless of input and padded to 18 characters in
            // WriteLine.
            _13identifBanco = "756BANCOOBCED" ;
            _14dataGravacaoArq = dataGravacaoArq;
            _15sequencialRemessa = sequencialRemessa;
            _16branco = string.Empty;           
            _17numeroSeqRegistro = numeroSeqRegistro;
        }

        /// <summary>
        /// Field widths add up to 400: 1+1+7+2+8+7+4+1+8+1+6+30+18+6+7+287+6. Any other CNAB model
        /// returns an empty string.
        /// </summary>
        private string WriteLine()
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                //CNAB 400
                if (cnab == EnumCobranca.CNAB.CNAB_400)//400
                {
                    // An int is appended as its decimal text, so this relies on 0 and 1 each being
                    // a single digit.
                    sb.Append(_01identificacaoRegistro);//0
                    sb.Append(_02identificacaoArquivoRemessa);//1
                    sb.Append(_03literalRemessa.ToUpper());//REMESSA
                    sb.Append(_04codigoServico.ToUpper());//01
                    sb.Append(_05literalServico.ToUpper());//COBRANCA
                    sb.Append(_06branco.PadRight(7, ' '));
                    sb.Append(_07codAgencia.PadLeft(4, '0'));
                    // The digit fields are not padded, so each must be exactly one character or
                    // the record length shifts.
                    sb.Append(_08digAgencia);
                    sb.Append(_09codCedente.PadLeft(8, '0'));
                    sb.Append(_10digCedente);
                    // PadLeft never truncates, so longer codes overflow their columns. Only the
                    // name and bank-id fields are cut to size.
                    sb.Append(_11codContaCorrente.PadLeft(6, '0'));
                    // ToUpper runs before padding and cutting, so the name is cut to exactly 30
                    // characters. A null name throws here, and RemoverAcentos receives it first.
                    sb.Append(_12nomeCedente.ToUpper().PadRight(30, ' ').Substring(0, 30));
                    sb.Append(_13identifBanco.ToUpper().PadRight(18, ' ').Substring(0, 18));
                    sb.Append(_14dataGravacaoArq.ToString("ddMMyy"));
                    sb.Append(_15sequencialRemessa.ToString().PadLeft(7, '0'));
                    sb.Append(_16branco.PadRight(287, ' '));
                    sb.Append(_17numeroSeqRegistro.ToString().PadLeft(6, '0'));
                }

                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw (new Exception(ex.Message));
            }
        }
    }
}
