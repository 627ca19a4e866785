using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ControleAcesso.Library.MasterPages
{
    public partial class PopUpCadastro : System.Web.UI.MasterPage
    {
        #region Definições
        /// <summary>
        /// Module code used to filter the menu.
        /// </summary>
        const string Modulo = "CA";
        #endregion

        #region Propriedades

        /// <summary>
        /// Valor de Titulo em negrito no topo da página
        /// </summary>
        public string Titulo
        {
            get { return lblTituloPagina.Text; }
            set { lblTituloPagina.Text = value; }
        }

        /// <summary>
        /// Acesso ao controle de ScriptManager para evitar erros de método de UpdatePanel
        /// </summary>
        public ScriptManager SCRIPTMANAGER
        {
            get { return this.ScriptManager1; }
            set { this.ScriptManager1 = value; }
        }

        /// <summary>
        /// Literal responsável por exibir mensagens sobre o andamento da página
        /// </summary>
        public Literal LiteralControl
        {
            get { return this.ltrAlertaTemporario; }
            set { this.ltrAlertaTemporario = value; }
        }

        /// <summary>
        /// Informação que alimenta a session para informar se o registro foi salvo ou não
        /// </summary>
        public Nullable<bool> Salvo
        {
            // Uses the same "registroSalvo" session key as the Cadastro master, so either master
            // can show a result the other stored.
            get { return ((Nullable<bool>)this.Session["registroSalvo"]); }
            set { this.Session["registroSalvo"] = value; }
        }

        /// <summary>
        /// Identifica o caminho da pasta root usado como base para criação da URL das páginas
        /// </summary>
        public string Pasta_ROOT
        {
            // Defaults to "/" at the site root; under a virtual directory, for example "/App", it
            // becomes "/App/".
            get
            {
                //Valida se a pasta_root existe dentro da session, se não cria.
                if (this.Session["PASTA_ROOT"] == null)
                {
                    this.Session.Add("PASTA_ROOT", "/");
                    if (this.Request.ApplicationPath.Length > 1)
                        this.Session.Add("PASTA_ROOT", this.Request.ApplicationPath + "/");
                }

                //Retorna o valor da session que contém o nome da PASTA_ROOT do sistema em operação
                return (Convert.ToString(this.Session["PASTA_ROOT"]));
            }
            set
            {
                // The assigned value is ignored; the path is always recomputed.
                this.Session.Add("PASTA_ROOT", "/");
                if (this.Request.ApplicationPath.Length > 1)
                    this.Session.Add("PASTA_ROOT", this.Request.ApplicationPath + "/");
            }
        }
        #endregion

        #region Eventos de carregamento
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs after page events so that Salvo holds the current save result.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            this.Page.ClientScript.RegisterClientScriptInclude(this.Page.GetType(), "MaskManagement", Pasta_ROOT + "Library/Javascripts/MaskManagement.js");
            MensagemStatusSalvar();
        }
        #endregion

        #region Métodos
        private void MensagemStatusSalvar()
        {
            if (this.Salvo != null)
            {
                if (this.Salvo == true)
                    MasterPages.PopUpCadastro.AlertaTemporizado(ltrAlertaTemporario, "Registro Salvo com Sucesso !", 3, true);
                else
                    MasterPages.PopUpCadastro.AlertaTemporizado(ltrAlertaTemporario, "Ocorreu um Erro na Confirmação !", 3, false);
            }
            else
                ltrAlertaTemporario.Text = string.Empty;

            // Reset so the message is shown only once.
            this.Salvo = null;
        }
        /// <summary>
        /// Cria uma mensagem de alerta na parte superior da página
        /// </summary>
        /// <param name="literal"></param>
        /// <param name="mensagem"></param>
        /// <param name="segundos">Segundos que será exibida</param>
        /// <param name="sucesso">Indica o tipo da mensagem e a cor</param>
        public static void AlertaTemporizado(Literal literal, string mensagem, int segundos, bool sucesso)
        {
            StringBuilder css = new StringBuilder();
            //Configura a cor de fundo da mensagem conforme a informação de sucesso ou não
            css.Append("font-family: Tahoma; ");
            css.Append("font-size: 11px; ");
            css.Append("font-weight: bold; ");
            css.Append("visibility: visible; ");
            css.Append("height: 20px; ");
            css.Append("padding-top: 5px; ");
            css.Append("padding-right: 10px; ");
            css.Append("padding-left: 10px; ");
            css.Append("width: 170px; ");

            if (sucesso)
                css.Append("background-color: #FFCC33;");
            else
            {
                css.Append("background-color: #990000; ");
                css.Append("color: #ffffff; ");
            }

            //Monta o texto que será exibido pelo literal
            string texto = string.Format("<div id='divAlertaTemporario' style='{1}'>{0}</div>", mensagem, css.ToString());
            literal.Text = texto;

            //Monta um pedaço de script e executa o temporizador que irá ocultar a mensagem após os segundos indicados por parametro
            string script =
            "function FecharDivAlerta() { document.getElementById('divAlertaTemporario').style.visibility = 'hidden'; } " +
            string.Format("window.setTimeout(FecharDivAlerta, {0});", (segundos * 1000));

            //Registra um script na página atual
            literal.Page.ClientScript.RegisterStartupScript(literal.Page.GetType(), "AlertaSalvoSucesso", script, true);
        }
        #endregion
    }
}
