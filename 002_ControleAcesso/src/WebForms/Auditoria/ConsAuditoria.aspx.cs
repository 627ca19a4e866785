/*
 * Shows the audit history of one record inside a popup. On the first request ArmazenaChaves copies
 * the record keys, module code and function code from the query string into session and ViewState.
 * AtualizarHistorico then chooses a query by module and function, stores the resulting table in
 * session, and BindHistorico fills the grid from it. Later postbacks only rebind the grid from
 * that session table without querying again. Closing runs Sair, which emits script that either
 * calls a function on the parent window or hides the parent's popup, as the GeraPostBackVolta
 * parameter selects.
 */
using ControleAcesso.Classes;
using ControleAcesso.Classes.Auditoria;
using static ControleAcesso.Classes.DominioCA;
using DevExpress.Web;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ControleAcesso.WebForms.Auditoria
{
    public partial class ConsAuditoria : System.Web.UI.Page
    {
        #region Variáveis de estado

        /// <summary>
        /// Numeric function code, set by ArmazenaChaves on the first request and carried through
        /// postbacks in ViewState.
        /// </summary>
        private decimal Funcionalidade
        {
            get
            {
                return (decimal)Utils.Classes.Utilitarios.GetViewState(this.ViewState, "Funcionalidade", false, null);
            }
            set
            {
                Utils.Classes.Utilitarios.AddViewState(this.ViewState, "Funcionalidade", value);
            }
        }

        /// <summary>
        /// The ViewState key is "historico". The session key below starts with the same name, but the
        /// two are kept in different stores.
        /// </summary>
        private string SiglaModulo
        {
            get
            {
                return (string)Utils.Classes.Utilitarios.GetViewState(this.ViewState, "historico", false, null);
            }
            set
            {
                Utils.Classes.Utilitarios.AddViewState(this.ViewState, "historico", value);
            }
        }

        /// <summary>
        /// The history is kept in session, so postbacks rebind without querying again. The entry
        /// is named after the popup's query string, so each record's popup keeps its own.
        /// </summary>
        private DsAUDITORIA.AUDITORIADataTable historico
        {
            get
            {
                return Utils.Classes.Utilitarios.GetSession<DsAUDITORIA.AUDITORIADataTable>(this.Page, "historico" + Request.QueryString, false);
            }
            set
            {
                Utils.Classes.Utilitarios.AddSession(this.Page, "historico" + Request.QueryString, value);
            }
        }

        /// <summary>
        /// The six record keys, Id1 to Id6 in that order. They are kept in session under the fixed
        /// key Chaves, so unlike historico they are not kept apart per query string.
        /// </summary>
        private ListItem[] Chaves
        {
            get
            {
                return Utils.Classes.Utilitarios.GetSession<ListItem[]>(this.Page, "Chaves", false);
            }
            set
            {
                Utils.Classes.Utilitarios.AddSession(this.Page, "Chaves", value);
            }
        }

        /// <summary>
        /// Holds the GeraPostBackVolta parameter, or "s" when it is absent; Sair compares it with
        /// "s" to decide how the popup closes.
        /// </summary>
        private string geraPostBackVolta
        {
            get
            {
                return (string)Utils.Classes.Utilitarios.GetViewState(this.ViewState, "geraPostBackVolta", false, null);
            }
            set
            {
                Utils.Classes.Utilitarios.AddViewState(this.ViewState, "geraPostBackVolta", value);
            }
        }
        #endregion

        /// <summary>
        /// Name of the parent-window function that Sair calls when geraPostBackVolta is "s".
        /// </summary>
        private const string FuncaoRetorno = "CallBackHistorico";

        #region Eventos
        protected void Page_Load(object sender, EventArgs e)
        {
            // The popup master's title comes from the Titulo parameter, or is empty when that
            // parameter is absent.
            if (Request.QueryString["Titulo"] != null)
            {
                ((Library.MasterPages.PopUp)Master).Titulo = Request.QueryString["Titulo"];
            }
            else
            {
                ((Library.MasterPages.PopUp)Master).Titulo = string.Empty;
            }

            // ArmazenaChaves must run first, because AtualizarHistorico reads the SiglaModulo,
            // Funcionalidade and Chaves values that it sets.
            if (!IsPostBack)
            {
                this.ArmazenaChaves();
                this.AtualizarHistorico();
            }
            else
            {
                // The grid's DataSource is not kept between requests, so each postback sets it
                // again from the session table instead of querying again.
                this.BindHistorico();
            }
        }

        protected void btnFechar_Click(object sender, EventArgs e)
        {
            Sair();
        }
        #endregion

        #region Métodos

        /// <summary>
        /// Modules CF, VT and CC each have one function whose history is looked up by a composite
        /// key. That key is the first two keys joined by a comma, so Id1=5 and Id2=7 give "5,7",
        /// which goes to GetAuditoriaComposta. Every other module and function goes to GetAuditoria
        /// with the six keys as separate arguments. If a query throws, historico is not assigned
        /// and the error is shown as an alert on the grid.
        /// </summary>
        private void AtualizarHistorico()
        {
            try
            {
                AUDITORIA auxHistorico = new AUDITORIA();
                if (SiglaModulo == "CF")
                {
                    // GetHashCode on the enum value yields its numeric code, which is compared
                    // with the stored decimal.
                    if (Funcionalidade == (decimal)DomFuncionalidadeModuloCF.Cadastrar_Instituicao_Ensino.GetHashCode())
                    {
                        historico = auxHistorico.GetAuditoriaComposta(null, null, SiglaModulo, Funcionalidade,
                                                                      null, null, null, null, Chaves[0].Value + "," + Chaves[1].Value,
                                                                      null, null, null, null, null);
                    }
                    else
                    {
                        historico = auxHistorico.GetAuditoria(null, null, null, SiglaModulo, Funcionalidade, null, null, null, null,
                                                         Chaves[0].Value, Chaves[1].Value, Chaves[2].Value,
                                                         Chaves[3].Value, Chaves[4].Value, Chaves[5].Value, null);
                    }
                }
                else
                {
                    if(SiglaModulo == "VT")
                    {
                        if (Funcionalidade == (decimal)DomFuncionalidadeModuloVT.Cadastrar_Locations.GetHashCode())
                        {
                            historico = auxHistorico.GetAuditoriaComposta(null, null, SiglaModulo, Funcionalidade,
                                                          null, null, null, null, Chaves[0].Value + "," + Chaves[1].Value,
                                                          null, null, null, null, null);
                        }
                        else
                        {
                            historico = auxHistorico.GetAuditoria(null, null, null, SiglaModulo, Funcionalidade, null, null, null, null,
                                                          Chaves[0].Value, Chaves[1].Value, Chaves[2].Value,
                                                          Chaves[3].Value, Chaves[4].Value, Chaves[5].Value, null);
                        }
                    }
                    else
                    {
                        if (SiglaModulo == "CC")
                        {
                            if (Funcionalidade == (decimal)DomFuncionalidadeModuloCC.Cadastrar_Empresas_Transportes.GetHashCode())
                            {
                                historico = auxHistorico.GetAuditoriaComposta(null, null, SiglaModulo, Funcionalidade,
                                                              null, null, null, null, Chaves[0].Value + "," + Chaves[1].Value,
                                                              null, null, null, null, null);
                            }
                            else
                            {
                                historico = auxHistorico.GetAuditoria(null, null, null, SiglaModulo, Funcionalidade, null, null, null, null,
                                                              Chaves[0].Value, Chaves[1].Value, Chaves[2].Value,
                                                              Chaves[3].Value, Chaves[4].Value, Chaves[5].Value, null);
                            }
                        }
                        else
                        {
                            // Modules other than CF, VT and CC, including the default CA, have no
                            // composite-key case.
                            historico = auxHistorico.GetAuditoria(null, null, null, SiglaModulo, Funcionalidade, null, null, null, null,
                                                          Chaves[0].Value, Chaves[1].Value, Chaves[2].Value,
                                                          Chaves[3].Value, Chaves[4].Value, Chaves[5].Value, null);
                        }
                    }
                    
                }
                this.BindHistorico();
            }
            catch (Exception ex)
            {
                Utils.Classes.Utilitarios.Alerta(this.grdHistorico, Utils.Classes.Utilitarios.MensagemErro(ex));
            }
        }

        private void BindHistorico()
        {
            // KeyFieldName is set before DataBind so the grid identifies its rows by IDAUDITORIA.
            this.grdHistorico.KeyFieldName = "IDAUDITORIA";
            this.grdHistorico.DataSource = this.historico;
            this.grdHistorico.DataBind();
        }

        /// <summary>
        /// A missing IdN parameter leaves the matching key null, so positions stay fixed: Id3
        /// always lands in Chaves[2], even when Id2 is missing.
        /// </summary>
        private void ArmazenaChaves()
        {
            Chaves = new ListItem[6];

            Chaves[0] = new ListItem();
            Chaves[1] = new ListItem();
            Chaves[2] = new ListItem();
            Chaves[3] = new ListItem();
            Chaves[4] = new ListItem();
            Chaves[5] = new ListItem();
            if (Request.QueryString["Id1"] != null)
            {
                Chaves[0].Value = Request.QueryString["Id1"];
            }
            else
            {
                Chaves[0].Value = null;
            }
            if (Request.QueryString["Id2"] != null)
            {
                Chaves[1].Value = Request.QueryString["Id2"];
            }
            else
            {
                Chaves[1].Value = null;
            }
            if (Request.QueryString["Id3"] != null)
            {
                Chaves[2].Value = Request.QueryString["Id3"];
            }
            else
            {
                Chaves[2].Value = null;
            }
            if (Request.QueryString["Id4"] != null)
            {
                Chaves[3].Value = Request.QueryString["Id4"];
            }
            else
            {
                Chaves[3].Value = null;
            }
            if (Request.QueryString["Id5"] != null)
            {
                Chaves[4].Value = Request.QueryString["Id5"];
            }
            else
            {
                Chaves[4].Value = null;
            }
            if (Request.QueryString["Id6"] != null)
            {
                Chaves[5].Value = Request.QueryString["Id6"];
            }
            else
            {
                Chaves[5].Value = null;
            }

            //Armazena Funcionalidade e Siglas:

            if (Request.QueryString["Sigla"] != null)
            {
                SiglaModulo = Request.QueryString["Sigla"];
            }
            else
            {
                // Without a Sigla parameter the module defaults to CA.
                SiglaModulo = "CA";
            }

            decimal codFunc;
            if (Request.QueryString["Func"] != null)
            {
                // TryParse leaves codFunc at zero when Func is not a number, which gives the same
                // result as when Func is absent.
                decimal.TryParse(Request.QueryString["Func"], out codFunc);
            }
            else
            {
                codFunc = decimal.Zero;
            }

            ListItem[] dominio;

            // Picks the function list of the module; any code other than CA, CF, ES, CC and IT
            // falls through to the VT list.
            if(SiglaModulo == "CA")
            {
                dominio = DominioCA.GetDominio(Dominios.DomFuncionalidadeModuloCA);
            }
            else
            {
                if(SiglaModulo == "CF")
                {
                    dominio = DominioCA.GetDominio(Dominios.DomFuncionalidadeModuloCF);
                }
                else
                {
                    if(SiglaModulo == "ES")
                    {
                        dominio = DominioCA.GetDominio(Dominios.DomFuncionalidadeModuloES);
                    }
                    else
                    {
                        if(SiglaModulo == "CC")
                        {
                            dominio = DominioCA.GetDominio(Dominios.DomFuncionalidadeModuloCC);
                        }
                        else
                        {
                            if (SiglaModulo == "IT")
                            {
                                dominio = DominioCA.GetDominio(Dominios.DomFuncionalidadeModuloIT);
                            }
                            else
                            {
                                dominio = DominioCA.GetDominio(Dominios.DomFuncionalidadeModuloVT);
                            }
                        }
                    }
                }
            }
             

            // Funcionalidade stays zero unless the parsed code matches a value in the module's
            // list. The match compares strings, so Func=12 gives codFunc 12 and the text "12",
            // which matches an item valued "12". Func=12.0 keeps its decimal scale and prints as
            // "12.0", which does not match.
            this.Funcionalidade = decimal.Zero;
            for (int i = 0; i <= dominio.Length - 1; i++)
            {
                if (dominio[i].Value == codFunc.ToString())
                {
                    this.Funcionalidade = decimal.Parse(dominio[i].Value);
                }
            }

            if (Request.QueryString["GeraPostBackVolta"] != null)
            {
                geraPostBackVolta = Request.QueryString["GeraPostBackVolta"];
            }
            else
            {
                // Without the parameter the popup calls back into the parent window when it
                // closes.
                geraPostBackVolta = "s";
            }

        }

        /// <summary>
        /// Sai da página
        /// </summary>
        public void Sair()
        {
            string funcao = string.Empty;

            // With "s" the script calls window.parent.CallBackHistorico, passing this. Otherwise
            // it only hides the parent's popUp control, which is the path CadDepartamento asks for
            // by sending "n".
            if(geraPostBackVolta == "s")
            {
                funcao = @"
                function fecha() 
                {
                    eval('window.parent." + ConsAuditoria.FuncaoRetorno + @"(this);');
                };
                fecha();";
            }
            else
            {
                funcao = @"
                function fecha() 
                {
                    window.parent.popUp.Hide();
                };
                fecha();";
            }

            // The key joins a fixed prefix with the page's ClientID, and ScriptManager registers a
            // script only once per type and key within a request.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Historico_" + this.ClientID, funcao, true);
        }
        #endregion
    }
}
