using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.Security;

namespace Utils
{
    namespace Classes
    {
        /// <summary>
        /// Base page for the intranet. Holds the five per-page rights in ViewState and reads the
        /// logged-in user, company and module from Session.
        /// </summary>
        public class Base : Page
        {
            [System.ComponentModel.Category("Utils.Classes.Base"), System.ComponentModel.Description("Usuário possui direito de Inclusão?"), System.ComponentModel.DefaultValue(null)]
            public bool PermiteIncluir
            {
                get
                {
                    // Rights live in ViewState and read false until LoadRights sets them. On
                    // postback they come back from ViewState rather than from the rights table.
                    return (bool)Utilitarios.GetViewState(ViewState, "PermiteIncluir", false, null);
                }
                set
                {
                    Utilitarios.AddViewState(ViewState, "PermiteIncluir", value);
                }
            }

            [System.ComponentModel.Category("Utils.Classes.Base"), System.ComponentModel.Description("Usuário possui direito de Alteração?"), System.ComponentModel.DefaultValue(null)]
            public bool PermiteAlterar
            {
                get
                {
                    return (bool)Utilitarios.GetViewState(ViewState, "PermiteAlterar", false, null);
                }
                set
                {
                    Utilitarios.AddViewState(ViewState, "PermiteAlterar", value);
                }
            }

            [System.ComponentModel.Category("Utils.Classes.Base"), System.ComponentModel.Description("Usuário possui direito de Exclusão?"), System.ComponentModel.DefaultValue(null)]
            public bool PermiteExcluir
            {
                get
                {
                    return (bool)Utilitarios.GetViewState(ViewState, "PermiteExcluir", false, null);
                }
                set
                {
                    Utilitarios.AddViewState(ViewState, "PermiteExcluir", value);
                }
            }

            [System.ComponentModel.Category("Utils.Classes.Base"), System.ComponentModel.Description("Usuário possui direito de Visualização?"), System.ComponentModel.DefaultValue(null)]
            public bool PermiteVisualizar
            {
                get
                {
                    return (bool)Utilitarios.GetViewState(ViewState, "PermiteVisualizar", false, null);
                }
                set
                {
                    Utilitarios.AddViewState(ViewState, "PermiteVisualizar", value);
                }
            }

            [System.ComponentModel.Category("Utils.Classes.Base"), System.ComponentModel.Description("Usuário possui direito de Log?"), System.ComponentModel.DefaultValue(null)]
            public bool PermiteLog
            {
                get
                {
                    return (bool)Utilitarios.GetViewState(ViewState, "PermiteLog", false, null);
                }
                set
                {
                    Utilitarios.AddViewState(ViewState, "PermiteLog", value);
                }
            }

            /// <summary>
            /// Código do usuário atualmente logado no sistema. Propriedade somente leitura.
            /// </summary>
            public int IdUsuarioLogado
            {
                get
                {
                    try
                    {
                        // A missing key gives null, and unboxing null to int throws. So -1 means
                        // either no logged-in user or a stored value that is not an int.
                        return (int)Page.Session["IdUsuario_Logado"];
                    }
                    catch
                    {
                        return -1;
                    }
                }
            }

            /// <summary>
            /// Código da empresa atualmente logado no sistema. Propriedade somente leitura.
            /// </summary>
            public int IdEmpresaLogada
            {
                get
                {
                    try
                    {
                        return (int)Page.Session["IdEmpresa_Logado"];
                    }
                    catch
                    {
                        return -1;
                    }
                }
            }

            /// <summary>
            /// Nome do usuário atualmente logado ao sistema. Propriedade somente leitura
            /// </summary>
            public string NomeUsuarioLogado
            {
                get
                {
                    try
                    {
                        // For the string getters a missing key already returns null. The catch
                        // only matters when the stored value is not a string.
                        return (string)Page.Session["NomeUsuario_Logado"];
                    }
                    catch
                    {
                        return null;
                    }
                }
            }

            /// <summary>
            /// Nome da empresa atualmente logado ao sistema. Propriedade somente leitura
            /// </summary>
            public string NomeEmpresaLogada
            {
                get
                {
                    try
                    {
                        return (string)Page.Session["NomeEmpresa_Logado"];
                    }
                    catch
                    {
                        return null;
                    }
                }
            }

            /// <summary>
            /// Sigla do Módulo do Sistema atualmente logado.
            /// </summary>
            public string SiglaModulo
            {
                get
                {
                    try
                    {
                        return (string)Page.Session["Sigla_Modulo"];
                    }
                    catch
                    {
                        return null;
                    }
                }
            }

            public List<Struct.BotaoAcao> BotoesAcaoEspecifica
            {
                get
                {
                    // This lives in Session, not ViewState, so the list is shared by every page of
                    // the same session. It is null until set.
                    return (List<Struct.BotaoAcao>)Page.Session["BotaoAcao"];
                }
                set
                {
                    // HttpSessionState.Add overwrites an existing key, so every setter here
                    // replaces the previous value.
                    Page.Session.Add("BotaoAcao", value);
                }
            }

            /// <summary>
            /// Os dados pesquisados estarão destas propriedade que é do tipo Session para a página que estiver sendo utilizada.
            /// </summary>
            public DataTable DadosPesquisa
            {
                get
                {
                    try { return (DataTable)Page.Session["Dados_Pesquisa"]; }
                    catch (Exception e) { throw e; }
                }
                set { Page.Session.Add("Dados_Pesquisa", value); }
            }

            /// <summary>
            /// Os filtros de pesquisa estarão locaizados nesta propriedade que é do tipo Session para a página que estiver sendo utilizada.
            /// </summary>
            public string[] FiltrosPesquisa
            {
                get
                {
                    try
                    {
                        // The getter returns null whenever no filters were stored.
                        if (Page.Session["Filtros_Pesquisa"] == null)
                        {
                            string[] Filtros = null;
                            Page.Session.Add("Filtros_Pesquisa", Filtros);
                        }

                        return (string[])Page.Session["Filtros_Pesquisa"];
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                }
                set { Page.Session.Add("Filtros_Pesquisa", value); }
            }

            /// <summary>
            /// Carrega os direitos do funcionario na página.
            /// </summary>
            /// <param name="incluir">Número do direito de incluir da página que está sendo trabalhada</param>
            /// <param name="alterar">Número do direito de alterar da página que está sendo trabalhada</param>
            /// <param name="excluir">Número do direito de excluir da página que está sendo trabalhada</param>
            /// <param name="visualizar">Número do direito de visualizar da página que está sendo trabalhada</param>
            /// <param name="log">Número do direito de log da página que está sendo trabalhada</param>
            /// <param name="dt">DataTable direito atribuido ao usuário logado.
            /// <para>Esse DataTable deve ser populado na página que está sendo carregada.</para></param>
            public void LoadRights(int incluir, int alterar, int excluir, int visualizar, int log, DataTable dt)
            {
                PermiteIncluir = Seguranca.GetRight(incluir, dt);
                PermiteAlterar = Seguranca.GetRight(alterar, dt);
                PermiteExcluir = Seguranca.GetRight(excluir, dt);
                PermiteVisualizar = Seguranca.GetRight(visualizar, dt);
                PermiteLog = Seguranca.GetRight(log, dt);

                // With none of the five rights, the session is emptied, the forms ticket dropped
                // and the user sent to ~/Default.aspx. Redirect ends the request, so the caller's
                // code after LoadRights does not run.
                if ((!PermiteIncluir) && (!PermiteAlterar) && (!PermiteExcluir) && (!PermiteVisualizar) && (!PermiteLog))
                {
                    Page.Session.Clear();
                    FormsAuthentication.SignOut();                 
                    
                    Page.Response.Redirect("~/Default.aspx");
                }
            }


            public void LoadRights(int incluir, int alterar, int excluir, int visualizar, int log, DataTable dt, bool sairSemDireitos)
            {
                PermiteIncluir = Seguranca.GetRight(incluir, dt);
                PermiteAlterar = Seguranca.GetRight(alterar, dt);
                PermiteExcluir = Seguranca.GetRight(excluir, dt);
                PermiteVisualizar = Seguranca.GetRight(visualizar, dt);
                PermiteLog = Seguranca.GetRight(log, dt);

                if ((!PermiteIncluir) && (!PermiteAlterar) && (!PermiteExcluir) && (!PermiteVisualizar) && (!PermiteLog))
                {
                    // When sairSemDireitos is false, a user with no rights stays on the page with
                    // all five flags false, and the page has to check them itself.
                    if (sairSemDireitos)
                    {
                        Page.Session.Clear();
                        FormsAuthentication.SignOut();
                        Page.Response.Redirect("~/Default.aspx");
                    }
                }
            }
        }
    

    
    /// <summary>
    /// Page base that adds module-session control on top of the rights handling in Base.
    /// </summary>
    public class CadastroBase : Base
    {
        /// <summary>
        /// Controla as cessões com a criação de sessões dos modulos
        /// </summary>
        public bool ControlaSessaomodulo()
        {
            //Verifica se o cookie 'autenticacao' foi criado na página de login
            if (!Seguranca.ObterCookieAutenticacao(Page))
            {
                // Redirect ends the request, so no module session is created without the
                // authentication cookie.
                Response.Redirect("/ControleAcesso/Login/Login.aspx");
            } 
            
            //Cria a sessão do módulo no sistema.
            if (Session["Sigla_Modulo"] == null)
            {
                // On the first call this only sets the module to "PU" and returns true. The
                // AlteraSenha_Login check runs only when Sigla_Modulo already exists.
                Session.Add("Sigla_Modulo", "PU");
            }
            else if (Convert.ToString(Session["AlteraSenha_Login"]) == "S")
            {
                Response.Redirect("~/WebForms/Senha/ManutencaoSenha.aspx");
                return false;
            }
            return true;
        }
    }
    }
}

namespace Utils.Classes.Cobranca.BB
{
          /// <summary>
          /// Header record of a CNAB 400 return file. Only CNAB_400 is accepted.
          /// </summary>
          public struct Retorno_Header_BB
          {
              //NUMERO DE SEQUENCIA = 394 /6
              public int _seq { get; set; }
              //LITERAL [RETORNO] = 2 /7
              public string _literal { get; set; }    

              public EnumCobranca.CNAB _cnab { get; set; }

              public void LoadStruct(EnumCobranca.CNAB cnabModelo, string linha)
              {
                  try
                  {
                      _cnab = cnabModelo;
                      // Reading offset 394 needs a line of at least 400 characters. A shorter line
                      // throws and is reported through the outer catch. The header sequence must
                      // be 1.
                      _seq = Int32.Parse(linha.Substring(394, 6));
                      if (_seq != 1) { throw new System.Exception("Conteúdo Diferente de [000001] "); }


                      if(cnabModelo == EnumCobranca.CNAB.CNAB_400)
                      {
                          // Positions 3 to 9 (1-based) must read RETORNO, ignoring case.
                          try { _literal = linha.Substring(2, 7); if (_literal.ToUpper() != "RETORNO"){ throw new System.Exception("Conteúdo Diferente de [Retorno]"); } }catch (System.Exception e) { throw new System.Exception("Ocorreu um Erro na Leitura do Literal [Linha: " + _seq.ToString() + " Coluna: 3 + 7 Posições]: " + e.Message); }
                      }
                      else
                      {
                          throw new System.Exception("Sistema Não Habilitado para Leitura de Arquivos de Retorno no Formato " + cnabModelo.ToString());                       
                      }
                  }
                  catch(System.Exception e)
                  {
                      // The rethrow keeps only the message. The exception type and stack trace are
                      // lost, so callers can match only on the text.
                      throw new System.Exception(e.Message);
                  }
              }
          } 
      
          /// <summary>
          /// One detail record of a CNAB 400 return file. Each field is read with its own try, so
          /// an error message names the field and column.
          /// </summary>
          public struct Retorno_Transacao_BB
          {
              //NUMERO DE SEQUENCIA = 394 /6
              public int _seq { get; set; }
              //NOSSO NUMERO = 70 /10
              public string _nossoNumero { get; set; }
              //NUMERO DOCUMENTO = 38 /25
              public string _numeroDocumento { get; set; }
              //ID DA OCORRENCIA = 108 /2
              public EnumCobranca.RETORNO_OCORRENCIA _idOcorrencia { get; set; }
              //DATA DE OCORRENCIA = 110 /6
              public DateTime _dataOcorrencia { get; set; }
              //VALOR NOMINAL DO TITULO = 152 /13
              public decimal _valorTitulo { get; set; }
              //VALOR DO PAGAMENTO = 253 / 13
              public decimal _valorPago { get; set; }
              //VALOR PAGO DE JUROS = 266 / 13
              public decimal _valorJuros { get; set; }
              //VALOR PAGO DE MULTA
              public decimal _valorMulta { get; set; }
              //VALOR DO DESCONTO CONCEDIDO = 240 / 13
              public decimal _valorDesconto { get; set; }
              //DATA DE CREDITO = 175 / 6
              public DateTime? _dataCredito { get; set; }
              //CNAB
              public EnumCobranca.CNAB _cnab { get; set; }
              //ID DO TITULO
              public decimal _idTitulo { get; set; }
              //Carteira
              public string _codCarteira { get; set; }

              public void LoadStruct(EnumCobranca.CNAB cnabModelo, string linha)
              {
                  try
                  {
                      _cnab = cnabModelo;
                      // Unlike the header, the detail sequence number is read but not checked.
                      _seq = Int32.Parse(linha.Substring(394, 6));

                      if (cnabModelo == EnumCobranca.CNAB.CNAB_400)
                      {
                          // Offsets are 0-based while the messages give 1-based columns, so offset
                          // 70 is reported as column 71.
                          try { _nossoNumero = linha.Substring(70, 10); }catch (System.Exception e) { throw new System.Exception("Ocorreu um Erro na Leitura do Nosso Número [Linha:" + _seq.ToString() + " Coluna:71 + 10 Posições]: " + e.Message); }
                          try { _numeroDocumento = linha.Substring(38, 25).TrimEnd(); }catch (System.Exception e) { throw new System.Exception("Ocorreu um Erro na Leitura do Número do Documento [Linha:" + _seq.ToString() + " Coluna:39 + 25 Posições]: " + e.Message); }
                          try { _codCarteira = linha.Substring(91, 3).TrimEnd(); }catch (System.Exception e) { throw new System.Exception("Ocorreu um Erro na Leitura do Código da Carteira [Linha:" + _seq.ToString() + " Coluna:92 + 3 Posições]: " + e.Message); }
                          try { _idOcorrencia = getOcorrencia(linha.Substring(108, 2)); }catch (System.Exception e) { throw new System.Exception("Ocorreu um Erro na Leitura do ID da Ocorrencia [Linha:" + _seq.ToString() + " Coluna:109 + 2 Posições]: " + e.Message); }
                          // The date is DDMMYY at offset 110, with the two-digit year added to
                          // 2000. An impossible day or month throws and is reported as a date
                          // error.
                          try { _dataOcorrencia = new DateTime(Int32.Parse(linha.Substring(114, 2)) + 2000, Int32.Parse(linha.Substring(112, 2)), Int32.Parse(linha.Substring(110, 2))); }catch (System.Exception e) { throw new System.Exception("Ocorreu um Erro na Leitura da Data de Ocorrência [Linha:" + _seq.ToString() + " Coluna:111 + 6 Posições]: " + e.Message); }
                          // Amounts are 13 digits in cents, so "0000000012345" becomes 123.45.
                          // Truncar keeps two decimals.
                          try { _valorTitulo =  Utilitarios.Truncar(Convert.ToDecimal(linha.Substring(152, 13)) / 100,2); }catch (System.Exception e) { throw new System.Exception("Ocorreu um Erro na Leitura do Valor do Título [Linha:" + _seq.ToString() + " Coluna:153 + 13 Posições]: " + e.Message); }
                          try { _valorPago = Utilitarios.Truncar(Convert.ToDecimal(linha.Substring(253, 13)) / 100, 2); }catch (System.Exception e) { throw new System.Exception("Ocorreu um Erro na Leitura do Valor Pago Documento [Linha:" + _seq.ToString() + " Coluna:254 + 13 Posições]: " + e.Message); }
                          try { _valorJuros = Utilitarios.Truncar(Convert.ToDecimal(linha.Substring(266, 13)) / 100, 2); }catch (System.Exception e) { throw new System.Exception("Ocorreu um Erro na Leitura do Valor Pago de Juros [Linha:" + _seq.ToString() + " Coluna:267 + 13 Posições]: " + e.Message); }
                          try { _valorDesconto = Utilitarios.Truncar(Convert.ToDecimal(linha.Substring(240, 13)) / 100, 2); }catch (System.Exception e) { throw new System.Exception("Ocorreu um Erro na Leitura do Valor do Desconto Concedido [Linha:" + _seq.ToString() + " Coluna:241 + 13 Posições]: " + e.Message); }
                          // A blank or "000000" credit date becomes null. Otherwise it is read as
                          // DDMMYY like the occurrence date.
                          try { _dataCredito = (linha.Substring(175, 6).Trim() == string.Empty || linha.Substring(175, 6).Trim() == "000000") ? (DateTime?)null : new DateTime(Int32.Parse(linha.Substring(179,  2)) + 2000, Int32.Parse(linha.Substring(177, 2)), Int32.Parse(linha.Substring(175, 2)));}catch (System.Exception e) { throw new System.Exception("Ocorreu um Erro na Leitura da Data do Credito [Linha:" + _seq.ToString() + " Coluna:176 + 6 Posições]: " + e.Message); }
                      }
                      else
                      {
                          throw new System.Exception("Sistema Não Habilitado para Leitura de Arquivos de Retorno no Formato " + cnabModelo.ToString());
                      }
                  }
                  catch(System.Exception e)
                  {
                      throw new System.Exception(e.Message);
                  }
              }

              /// <summary>
              /// Only 02, 03, 05 and 06 are mapped. Every other code, blanks included, becomes
              /// OUTRAS.
              /// </summary>
              private EnumCobranca.RETORNO_OCORRENCIA getOcorrencia(string Ocorrencia)
              {
                  switch (Ocorrencia)
                  {
                      case "02":
                          return EnumCobranca.RETORNO_OCORRENCIA.ENTRADA_CONFIRMADA;
                      case "03":
                          return EnumCobranca.RETORNO_OCORRENCIA.ENTRADA_REJEITADA;
                      case "06":
                          return EnumCobranca.RETORNO_OCORRENCIA.LIQUIDAÇÃO_NORMAL;
                      case "05":
                          return EnumCobranca.RETORNO_OCORRENCIA.LIQUIDACAO_TITULO_NAO_REGISTRADO;
                      default:
                          return EnumCobranca.RETORNO_OCORRENCIA.OUTRAS;
                  }
              }
          }
}

namespace Utils.Classes.Cobranca
{
    /// <summary>
    /// A payment slip whose barcode and typed line are computed once, in the constructor, from the
    /// values passed in.
    /// </summary>
    public class Boleto
    {
        #region [Construtor]
        /// <summary>
        /// Construtor do Boleto
        /// </summary>
        public Boleto(
            string CodigoBanco, string NomeBanco,
            string NomeCedente, string CnpjCedente, string LocalPagamento,
            DateTime DataEmissaoDocumento,
            string NumeroDocumento, string EspecieDocumento,
            DateTime DataProcessamentoDocumento, int Carteira, DateTime DataVencimentoDocumento,
            string AgenciaNumero, string AgenciaDigito,
            string ContaCorrenteNumero, string ContaCorrenteDigito, string CodigoEmpresa,
            string NossoNumero, string NossoNumeroDigito,
            decimal ValorDocumento, decimal ValorDescontoAbatimento,
            decimal ValorOutrasDeducoes, decimal ValorMoraMulta,
            decimal ValorOutrosAcrescimos, decimal ValorCobrado,
            string InstrucaoLinha1, string InstrucaoLinha2, string InstrucaoLinha3, string InstrucaoLinha4, string InstrucaoLinha5,
            string NomeSacado, string CpfcnpjSacado, string EnderecoSacado, string CepSacado,
            string NomeAvalista)
        {
            _nomeBanco = NomeBanco;
            _codigoBanco = CodigoBanco;
            // A hash code of -1 is shown as "X". Any other value is printed as the bank digit.
            _digitoBanco = (EnumCobranca.GetBancoDigito(CodigoBanco).GetHashCode() == -1) ? "X" : (EnumCobranca.GetBancoDigito(CodigoBanco).GetHashCode()).ToString();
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
            // The barcode must be assigned before the typed-line fields, because campo 4 reads
            // codigoBarras. Every field above must already be set because both depend on them.
            // Changing a property later recomputes none of these.
            _codigoBarras = MontarCodigoBarras();
            _linhaDigitavelCampo1 = GetLinhaDigitavelCampo1();
            _linhaDigitavelCampo2 = GetLinhaDigitavelCampo2();
            _linhaDigitavelCampo3 = GetLinhaDigitavelCampo3();
            _linhaDigitavelCampo4 = GetLinhaDigitavelCampo4();
            _linhaDigitavelCampo5 = GetLinhaDigitavelCampo5();
        }
        #endregion

        #region [Atributos]
        private string _nomeBanco;
        public string nomeBanco
        {
            get { return _nomeBanco; }
            set { _nomeBanco = value; }
        }

        private string _codigoBanco;
        public string codigoBanco
        {
            get { return _codigoBanco; }
            set { _codigoBanco = value; }
        }

        private string _digitoBanco;
        public string digitoBanco
        {
            get { return _digitoBanco; }
            set { _digitoBanco = value; }
        }

        private string _linhaDigitavelCampo1;
        public string linhaDigitavelCampo1
        {
            get { return _linhaDigitavelCampo1; }
            set { _linhaDigitavelCampo1 = value; }
        }

        private string _linhaDigitavelCampo2;
        public string linhaDigitavelCampo2
        {
            get { return _linhaDigitavelCampo2; }
            set { _linhaDigitavelCampo2 = value; }
        }

        private string _linhaDigitavelCampo3;
        public string linhaDigitavelCampo3
        {
            get { return _linhaDigitavelCampo3; }
            set { _linhaDigitavelCampo3 = value; }
        }

        private string _linhaDigitavelCampo4;
        public string linhaDigitavelCampo4
        {
            get { return _linhaDigitavelCampo4; }
            set { _linhaDigitavelCampo4 = value; }
        }

        private string _linhaDigitavelCampo5;
        public string linhaDigitavelCampo5
        {
            get { return _linhaDigitavelCampo5; }
            set { _linhaDigitavelCampo5 = value; }
        }

        private string _localPagamento;
        public string localPagamento
        {
            get { return _localPagamento; }
            set { _localPagamento = value; }
        }

        private string _nomeCedente;
        public string nomeCedente
        {
            get { return _nomeCedente; }
            set { _nomeCedente = value; }
        }

        private string _cnpjCedente;
        public string cnpjCedente
        {
            get { return _cnpjCedente; }
            set { _cnpjCedente = value; }
        }

        private DateTime _dataEmissaoDocumento;
        public DateTime dataEmissaoDocumento
        {
            get { return _dataEmissaoDocumento; }
            set { _dataEmissaoDocumento = value; }
        }

        private string _numeroDocumento;
        public string numeroDocumento
        {
            get { return _numeroDocumento; }
            set { _numeroDocumento = value; }
        }

        private string _especieDocumento;
        public string especieDocumento
        {
            get { return _especieDocumento; }
            set { _especieDocumento = value; }
        }

        /// <summary>
        /// Aceite and cip are not taken by the constructor, so they keep "N" and "000" unless set
        /// afterwards.
        /// </summary>
        private string _aceite = "N";
        public string aceite
        {
            get
            {
                return _aceite;
            }
            set
            {
                _aceite = value;
            }
        }

        private string _cip = "000";
        public string cip
        {
            get
            {
                return _cip;
            }
            set
            {
                _cip = value;
            }
        }

        private DateTime _dataProcessamentoDocumento;
        public DateTime dataProcessamentoDocumento
        {
            get { return _dataProcessamentoDocumento; }
            set { _dataProcessamentoDocumento = value; }
        }

        private int _carteira;
        public int carteira
        {
            get { return _carteira; }
            set { _carteira = value; }
        }

        private DateTime _dataVencimentoDocumento;
        public DateTime dataVencimentoDocumento
        {
            get { return _dataVencimentoDocumento; }
            set { _dataVencimentoDocumento = value; }
        }

        private string _agenciaNumero;
        public string agenciaNumero
        {
            get { return _agenciaNumero; }
            set { _agenciaNumero = value; }
        }

        private string _agenciaDigito;
        public string agenciaDigito
        {
            get { return _agenciaDigito; }
            set { _agenciaDigito = value; }
        }

        private string _contaCorrenteNumero;
        public string contaCorrenteNumero
        {
            get { return _contaCorrenteNumero; }
            set { _contaCorrenteNumero = value; }
        }

        private string _contaCorrenteDigito;
        public string contaCorrenteDigito
        {
            get { return _contaCorrenteDigito; }
            set { _contaCorrenteDigito = value; }
        }

        private string _codigoEmpresa;
        public string codigoEmpresa
        {
            get { return _codigoEmpresa; }
            set { _codigoEmpresa = value; }
        }

        private string _nossoNumero;
        public string nossoNumero
        {
            get { return _nossoNumero; }
            set { _nossoNumero = value; }
        }

        private string _nossoNumeroDigito;
        public string nossoNumeroDigito
        {
            get { return _nossoNumeroDigito; }
            set { _nossoNumeroDigito = value; }
        }

        private decimal _valorDocumento;
        public decimal valorDocumento
        {
            get { return _valorDocumento; }
            set { _valorDocumento = value; }
        }

        private decimal _valorDescontoAbatimento;
        public decimal valorDescontoAbatimento
        {
            get { return _valorDescontoAbatimento; }
            set { _valorDescontoAbatimento = value; }
        }

        private decimal _valorOutrasDeducoes;
        public decimal valorOutrasDeducoes
        {
            get { return _valorOutrasDeducoes; }
            set { _valorOutrasDeducoes = value; }
        }

        private decimal _valorMoraMulta;
        public decimal valorMoraMulta
        {
            get { return _valorMoraMulta; }
            set { _valorMoraMulta = value; }
        }

        private decimal _valorOutrosAcrescimos;
        public decimal valorOutrosAcrescimos
        {
            get { return _valorOutrosAcrescimos; }
            set { _valorOutrosAcrescimos = value; }
        }

        private decimal _valorCobrado;
        public decimal valorCobrado
        {
            get { return _valorCobrado; }
            set { _valorCobrado = value; }
        }

        private string _instrucaoLinha1;
        public string instrucaoLinha1
        {
            get { return _instrucaoLinha1; }
            set { _instrucaoLinha1 = value; }
        }

        private string _instrucaoLinha2;
        public string instrucaoLinha2
        {
            get { return _instrucaoLinha2; }
            set { _instrucaoLinha2 = value; }
        }

        private string _instrucaoLinha3;
        public string instrucaoLinha3
        {
            get { return _instrucaoLinha3; }
            set { _instrucaoLinha3 = value; }
        }

        private string _instrucaoLinha4;
        public string instrucaoLinha4
        {
            get { return _instrucaoLinha4; }
            set { _instrucaoLinha4 = value; }
        }

        private string _instrucaoLinha5;
        public string instrucaoLinha5
        {
            get { return _instrucaoLinha5; }
            set { _instrucaoLinha5 = value; }
        }

        private string _nomeSacado;
        public string nomeSacado
        {
            get { return _nomeSacado; }
            set { _nomeSacado = value; }
        }

        private string _cpfcnpjSacado;
        public string cpfcnpjSacado
        {
            get { return _cpfcnpjSacado; }
            set { _cpfcnpjSacado = value; }
        }

        private string _enderecoSacado;
        public string enderecoSacado
        {
            get { return _enderecoSacado; }
            set { _enderecoSacado = value; }
        }

        private string _cepSacado;
        public string cepSacado
        {
            get { return _cepSacado; }
            set { _cepSacado = value; }
        }

        private string _nomeAvalista;
        public string nomeAvalista
        {
            get { return _nomeAvalista; }
            set { _nomeAvalista = value; }
        }

        private string _codigoBarras;
        public string codigoBarras
        {
            get { return _codigoBarras; }
            set { _codigoBarras = value; }
        }

        #endregion

        #region [Codigo de Barras]
        /// <summary>
        /// Montar codigo de barras
        /// </summary>
        private string MontarCodigoBarras()
        {           
            string NumeroBanco = codigoBanco.ToString().PadLeft(3, '0');           
            string CodigoMoeda = "9";                   
            string FatorVencimento = GetFatorVencimentoCodBarras(dataVencimentoDocumento);                   
            // The amount is in cents, padded to 10 digits: 123.45 becomes "0000012345".
            // Convert.ToInt32 rounds fractions of a cent to the nearest even value and throws
            // OverflowException above 21474836.47.
            string Valor = Convert.ToInt32(valorDocumento * 100).ToString().PadLeft(10, '0');                   
            string CampoLivre = GetCampoLivreCodBarras();           
            // The check digit is computed over the other 43 digits and then inserted as the fifth
            // character. This gives bank(3) + currency(1) + digit(1) + factor(4) + value(10) +
            // free field(25) = 44 characters.
            int digito = GetDigitoVerificadorCodBarras(NumeroBanco + CodigoMoeda + FatorVencimento + Valor + CampoLivre); 

            return NumeroBanco + CodigoMoeda + digito + FatorVencimento + Valor + CampoLivre;
        }

        /// <summary>
        /// Obtém o Campo Livre(posições 20-44) do Código de Barras
        /// </summary>
        private string GetCampoLivreCodBarras()
        {            
            // Each branch must produce exactly 25 characters. PadLeft only pads and never cuts, so
            // a longer input lengthens the field and shifts every later position of the barcode
            // and typed line.
            System.Text.StringBuilder campolivre = new System.Text.StringBuilder(25);

            // BRADESCO
            if (codigoBanco == ((int)EnumCobranca.BANCO.BRADESCO).ToString())
            {
                campolivre.Append(agenciaNumero.PadLeft(4, '0'));                           //agência - x(4)
                campolivre.Append(carteira.ToString().PadLeft(2, '0'));                     //carteira - 9(2)
                campolivre.Append(nossoNumero.PadLeft(11, '0'));                            //nosso número - 9(11)
                campolivre.Append(contaCorrenteNumero.PadLeft(7,'0'));                      //conta corrente - x(7)
                campolivre.Append("0");                                                     //posição 44 do código de barras - 9(1)
            }

            // SICOOB
            else if (codigoBanco == ((int)EnumCobranca.BANCO.SICOOB).ToString())
            {
                // Only the first digit of carteira is used here.
                campolivre.Append(carteira.ToString().Substring(0, 1));                     //produto - 9(1)
                campolivre.Append(agenciaNumero.PadLeft(4, '0'));                           //agência - x(4)
                campolivre.Append("02");                                                    //carteira - 9(2)
                campolivre.Append(codigoEmpresa.PadLeft(7, '0'));                           //código do cliente - 9(7)
                campolivre.Append(nossoNumero.PadLeft(7, '0'));                             //nosso número - 9(7)
                // The digit is appended as given and must be a single character to keep the field
                // at 25.
                campolivre.Append(nossoNumeroDigito);                                       //dígito do nosso número - 9(1)
                campolivre.Append("001");                                                   //parcela - 999
            }

            // ITAU
            else if (codigoBanco == ((int)EnumCobranca.BANCO.ITAU).ToString())
            {
                campolivre.Append(carteira.ToString().PadLeft(3, '0'));                     //carteira - 3(3)
                campolivre.Append(nossoNumero.ToString().PadLeft(8, '0'));                  //nosso número - 9(8)
                campolivre.Append(nossoNumeroDigito.ToString());                            //digito do nosso número - 9(1)
                campolivre.Append(agenciaNumero.ToString().PadLeft(4, '0'));                //agência - 9(4)
                campolivre.Append(contaCorrenteNumero.ToString().PadLeft(5, '0'));          //conta corrente - 9(5)
                campolivre.Append(contaCorrenteDigito.ToString());                          //dígito da conta corrente - 9(1)
                campolivre.Append("000");                                                   //zeros - 9(3)      
            }

            // SICREDI
            else if (codigoBanco == ((int)EnumCobranca.BANCO.SICREDI).ToString())
            {
                campolivre.Append("3");                                                     //Identificação do Sistema - 9(1)
                campolivre.Append("1");                                                     //Código da Carteira(MODALIDADE RESSEGURO) - 9(1)
                campolivre.Append(nossoNumero.ToString().PadLeft(8, '0') +
                         nossoNumeroDigito.ToString());                                     //Identificação Título - 9(9)
                campolivre.Append(agenciaNumero.ToString().PadLeft(4, '0'));                //Cooperativa Beneficiário Título - 9(4)
                campolivre.Append("07");                                                    //Modalidade de cobrança da carteira - 9(2)
                campolivre.Append(codigoEmpresa.ToString().PadLeft(5, '0'));                //Identificação da Conta Corrente - 9(5)
                // This is "1" whenever valorDocumento is above zero, otherwise "0".
                campolivre.Append((valorDocumento > 0) ? "1" : "0");                                   //Código de Cálc Cobrança por taxa - 9(1)
                campolivre.Append("0");                                                     //zero - 9(1)
                // Sicredi's 25th position is the mod 11 digit of the 24 digits before it, so
                // everything above must be appended first.
                campolivre.Append(GetDigitoVerificadorCampoLivre(campolivre.ToString()));
            }
            
            // Se nenhum dos bancos acima foi encontrado lança exceção.
            else
            {
                throw new System.Exception("Método GetCampoLivreCodBarras não implementado para o banco com código " + codigoBanco.ToString() + ".");
            }

            return campolivre.ToString();
        }

        /// <summary>
        /// Retorna o fator do vencimento
        /// </summary>
        private string GetFatorVencimentoCodBarras(DateTime dataVencto)
        {
            // An unset DateTime (MinValue) gives the factor "0000".
            if (dataVencto > DateTime.MinValue)
            {
                // Bradesco, Itaú and Sicredi count days from the first base date. Every other
                // bank, Sicoob included, takes the else branch.
                if (codigoBanco == ((int)EnumCobranca.BANCO.BRADESCO).ToString() || codigoBanco == ((int)EnumCobranca.BANCO.ITAU).ToString() || codigoBanco == ((int)EnumCobranca.BANCO.SICREDI).ToString())
                {
                    // Calcula o fator de vencimento a partir da data base 07/10/1997
                    DateTime dataBase = new DateTime(1997, 10, 7);
                    TimeSpan intervalo = (dataVencto - dataBase);
                    // The day count is not padded, so it fills the 4 barcode positions only while
                    // it lies between 1000 and 9999.
                    return intervalo.Days.ToString();
                }
                else
                {
                    // Calcula o fator de vencimento para os demais bancos
                    DateTime dataBase = new DateTime(2000, 7, 3);
                    // Adding 1000 days makes a due date equal to this base yield "1000". Like the
                    // branch above, the result is not padded.
                    TimeSpan intervalo = (dataVencto.AddDays(1000) - dataBase);
                    return intervalo.Days.ToString();

                }
            }
            return "0000"; //Sem data de vencimento;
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
        /// </summary>
        private int Mod11(string seq, int b)
        {
            int d;
            int soma = 0;
            int peso = 2;
            for (int n = seq.Length; n > 0; n--)
            {
                // Mid is 1-based, so n walks from the last character to the first with weights 2,
                // 3 … b, then back to 2. A non-digit character throws FormatException.
                soma = soma + (System.Convert.ToInt32(Microsoft.VisualBasic.Strings.Mid(seq, n, 1)) * peso);
                if (peso == b)
                    peso = 2;
                else
                    peso = peso + 1;
            }
            d = 11 - (soma % 11);
            // Results 0, 1, 10 and 11 all become 1, so this digit is never 0. Example: "1" gives a
            // sum of 2 and the digit 9.
            if (d > 9 || d == 0 || d == 1)
                d = 1;
            return d;
        }

        /// <summary>
        /// Weights 2 to 9 cycle from the rightmost digit, as in Mod11, but the digit rule differs.
        /// </summary>
        private static string Mod11_2(string seq, int b)
        {
            try
            {
                int m2 = 2;
                int somaaux = 0;
                string mod = string.Empty;

                for (int counter = seq.Length - 1; counter >= 0; counter--)
                {
                    int val = System.Convert.ToInt32(seq[counter].ToString());

                    somaaux += System.Convert.ToInt32(val * m2);

                    m2 = m2 >= 9 ? 2 : m2 + 1;
                }

                int tmp = somaaux / 11;
                int dv = tmp * 11;
                int dcv = somaaux - dv;

                // A remainder of 0 or 1 gives "0", otherwise 11 minus the remainder. Example: "5"
                // sums to 10, the remainder is 10, and the digit is "1".
                if (dcv == 0 || dcv == 1)
                    mod = "0";
                else
                    mod = System.Convert.ToString(11 - dcv);

                return mod;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region [Linha Digitavel]
        /// <summary>
        /// Retorna o primeiro campo da linha digitável do boleto
        /// </summary>
        private string GetLinhaDigitavelCampo1()
        {
            string NumeroBanco = codigoBanco.ToString().PadLeft(3, '0');
            string CodigoMoeda = "9";
            string Campo = GetCampoLivreCodBarras().Substring(0, 5);
            int Dac = Mod10(NumeroBanco + CodigoMoeda + Campo);

            // The layout is bank, currency, first free-field digit, a dot, the next four digits,
            // then the DAC. The trailing space lets the five fields be concatenated into the
            // spaced typed line.
            return String.Format("{0}{1}{2}.{3}{4} ", NumeroBanco, CodigoMoeda, Campo.Substring(0, 1), Campo.Substring(1, 4), Dac);
        }

        private string GetLinhaDigitavelCampo2()
        {
            // Free-field positions 6 to 15, followed by their own mod 10 digit.
            string Campo = GetCampoLivreCodBarras().Substring(5, 10);
            int Dac = Mod10(Campo);

            return String.Format("{0}.{1}{2} ", Campo.Substring(0, 5), Campo.Substring(5, 5), Dac);
        }

        private string GetLinhaDigitavelCampo3()
        {
            // Free-field positions 16 to 25, followed by their own mod 10 digit.
            string Campo = GetCampoLivreCodBarras().Substring(15, 10);
            int Dac = Mod10(Campo);

            return String.Format("{0}.{1}{2} ", Campo.Substring(0, 5), Campo.Substring(5, 5), Dac);
        }

        private string GetLinhaDigitavelCampo4()
        {
            // Index 4 is the general check digit placed there by MontarCodigoBarras.
            return codigoBarras.Substring(4, 1);
        }

        private string GetLinhaDigitavelCampo5()
        {
            // This must repeat barcode positions 6 to 19, so factor and value are built exactly as
            // in MontarCodigoBarras.
            return GetFatorVencimentoCodBarras(dataVencimentoDocumento) + Convert.ToInt32(valorDocumento * 100).ToString().PadLeft(10, '0');
        }

        private int Mod10(string seq)
        {
            int d;
            int soma = 0;
            int peso = 2;
            for (int n = seq.Length; n > 0; n--)
            {
                int r = System.Convert.ToInt32(Microsoft.VisualBasic.Strings.Mid(seq, n, 1)) * peso;
                // A product above 9 counts as the sum of its digits, so 7 × 2 = 14 counts as 5.
                if (r > 9)
                    r = r / 10 + r % 10;
                soma = soma + r;
                // Weights alternate 2, 1, starting at 2 on the rightmost digit.
                if (peso == 2)
                    peso = 1;
                else
                    peso = peso + 1;
            }
            // The outer % 10 turns a sum that is already a multiple of 10 into 0 instead of 10.
            // Example: "12" gives 4 + 1 = 5 and the digit 5.
            d = (10 - (soma % 10)) % 10;
            return d;
        }

        #endregion
    }    
}
