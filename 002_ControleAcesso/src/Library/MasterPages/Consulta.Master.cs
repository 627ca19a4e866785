using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ControleAcesso.Library.MasterPages
{
    public partial class Consulta : System.Web.UI.MasterPage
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
        /// Identifica o caminho da pasta root usado como base para criação da URL das páginas
        /// </summary>
        public string Pasta_ROOT
        {
            // Defaults to "/" at the site root; under a virtual directory, for example "/App", it
            // becomes "/App/". The value is cached in the session.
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
            this.lblInfLogin.Text = "Usuário Logado: " + ControleAcesso.Classes.SessionsRep.GetSession(this.Page, ControleAcesso.Classes.Sessoes.NomeUsuario_Logado);
        }

        protected override void OnPreRender(EventArgs e)
        {
            // Registered per page type under a fixed key, so the script is included only once.
            this.Page.ClientScript.RegisterClientScriptInclude(this.Page.GetType(), "MaskManagement", Pasta_ROOT + "Library/Javascripts/MaskManagement.js");
        }
        #endregion
    }
}
