/*
 * Builds the 400-character header record of a CNAB 400 remittance file. LoadStruct validates the
 * caller's company and bank fields, replaces the fixed header values with constants for the
 * CNAB_400 model, strips accents from the two names and stores everything in the struct. The linha
 * property then calls WriteLine, which pads, truncates and joins the stored fields into one
 * fixed-width line. LoadStruct must run before linha is read, and for any model other than
 * CNAB_400 WriteLine produces an empty string.
 */
namespace Utils.Classes.Cobranca.Bradesco
{
    public struct Remessa_Header_Bradesco
    {
        public int _01identificacaoRegistro { get; set; }
        public int _02identificacaoArquivoRemessa { get; set; }
        public string _03literalRemessa { get; set; }
        public string _04codigoServico { get; set; }
        public string _05literalServico { get; set; }
        public string _06codigoEmpresa { get; set; }
        public string _07nomeEmpresa { get; set; }
        public string _08codBanco { get; set; }
        public string _09nomeBancoExtenso { get; set; }
        public System.DateTime _10dataGravacaoArq { get; set; }
        public string _11branco { get; set; }
        public string _12identificacaoSistema { get; set; }
        public int _13sequencialRemessa { get; set; }
        public string _14branco { get; set; }
        public int _15numeroSeqRegistro { get; set; }
        public EnumCobranca.CNAB cnab { get; set; }
        /// <summary>
        /// Recomputed on every read, so changing a property after LoadStruct changes the next line
        /// returned.
        /// </summary>
        public string linha { get { return WriteLine(); } }
        /// <summary>
        /// For CNAB_400 the values passed for identificacaoRegistro, identificacaoArquivoRemessa,
        /// literalRemessa, codigoServico, literalServico and identificacaoSistema are ignored and
        /// replaced by constants. Other models get no checks and no replacements.
        /// </summary>
        public void LoadStruct(EnumCobranca.CNAB cnabModelo, int identificacaoRegistro, int identificacaoArquivoRemessa, string literalRemessa, string codigoServico, string literalServico, string codigoEmpresa, string nomeEmpresa, string codBanco, string nomeBancoExtenso, System.DateTime dataGravacaoArq, string identificacaoSistema, int sequencialRemessa, int numeroSeqRegistro)
        {
            switch (cnabModelo)
            {
                case (EnumCobranca.CNAB.CNAB_400):
                    identificacaoRegistro = 0;
                    identificacaoArquivoRemessa = 1;
                    literalRemessa = "REMESSA";
                    codigoServico = "01";
                    literalServico = "COBRANCA";
                    identificacaoSistema = "MX";

                    // The upper bounds match the widths used in WriteLine. For example, the
                    // company code is left-padded to 20, so a longer value would shift every later
                    // field out of position.
                    if (codigoEmpresa == null || codigoEmpresa.Equals(string.Empty) || codigoEmpresa.Length > 20)
                    {
                        throw new System.Exception("O valor da Propriedade [codigoEmpresa] deve conter entre 1 e 20 digítos !");
                    }
                    if (nomeEmpresa == null || nomeEmpresa.Equals(string.Empty) || nomeEmpresa.Length > 30)
                    {
                        throw new System.Exception("O valor da Propriedade [nomeEmpresa] deve conter entre 1 e 30 digítos !");
                    }
                    if (codBanco == null || codBanco.Equals(string.Empty) || codBanco.Length > 3)
                    {
                        throw new System.Exception("O valor da Propriedade [codBanco] deve conter entre 1 e 3 digítos inteiros !");
                    }
                    if (nomeBancoExtenso == null || nomeBancoExtenso.Equals(string.Empty) || nomeBancoExtenso.Length > 15)
                    {
                        throw new System.Exception("O valor da Propriedade [nomeBancoExtenso] deve conter entre 1 e 15 digítos !");
                    }
                    break;
            }

            cnab = cnabModelo;
            _01identificacaoRegistro = identificacaoRegistro;
            _02identificacaoArquivoRemessa = identificacaoArquivoRemessa;
            _03literalRemessa = literalRemessa;
            _04codigoServico = codigoServico;
            _05literalServico = literalServico;
            _06codigoEmpresa = codigoEmpresa;
            // Accents are removed after the length checks, so the limits apply to the text as it
            // was passed in.
            _07nomeEmpresa = Utilitarios.RemoverAcentos(nomeEmpresa);
            _08codBanco = codBanco;
            _09nomeBancoExtenso = Utilitarios.RemoverAcentos(nomeBancoExtenso);
            _10dataGravacaoArq = dataGravacaoArq;
            _11branco = string.Empty;
            _12identificacaoSistema = identificacaoSistema;
            _13sequencialRemessa = sequencialRemessa;
            _14branco = string.Empty;
            _15numeroSeqRegistro = numeroSeqRegistro;
        }
        /// <summary>
        /// For CNAB_400 the widths add up to 1+1+7+2+15+20+30+3+15+6+8+2+7+277+6 = 400 when each
        /// value fits its width. PadLeft and PadRight only widen a value, and only the company name
        /// is cut to size.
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
                        sbOutput.Append(_02identificacaoArquivoRemessa);
                        sbOutput.Append(_03literalRemessa.ToUpper());
                        sbOutput.Append(_04codigoServico.ToUpper());
                        sbOutput.Append(_05literalServico.ToUpper().PadRight(15, ' '));
                        // Zero-filled on the left: "12345" becomes "00000000000000012345".
                        sbOutput.Append(_06codigoEmpresa.PadLeft(20, '0'));
                        // Padding first means Substring(0, 30) never runs past the end, and names
                        // longer than 30 characters are cut.
                        sbOutput.Append(_07nomeEmpresa.ToUpper().PadRight(30, ' ').Substring(0, 30));
                        // The bank code is zero-filled on the left to 3 characters.
                        sbOutput.Append(_08codBanco.PadLeft(3, '0'));
                        sbOutput.Append(_09nomeBancoExtenso.ToUpper().PadRight(15, ' '));
                        // Day, month and two-digit year, six characters in all.
                        sbOutput.Append(_10dataGravacaoArq.ToString("ddMMyy"));
                        sbOutput.Append(_11branco.PadRight(8, ' '));
                        sbOutput.Append(_12identificacaoSistema.ToUpper());
                        // Zero-filled to 7 digits, so 42 becomes "0000042"; a number above 9999999
                        // would lengthen the line.
                        sbOutput.Append(_13sequencialRemessa.ToString().PadLeft(7, '0'));
                        // The 277 spaces fill the record up to position 394, which leaves the last
                        // six positions for the record sequence number.
                        sbOutput.Append(_14branco.PadRight(277, ' '));
                        sbOutput.Append(_15numeroSeqRegistro.ToString().PadLeft(6, '0'));
                        break;
                    default:
                        break;
                }
                return sbOutput.ToString();
            }
            catch (System.Exception ex)
            {
                // Only the message survives, because the original exception type and stack trace
                // are replaced by a plain System.Exception.
                throw new System.Exception(ex.Message);
            }
        }
    }
}
