using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.Security;
using Utils.Struct;

namespace Utils.Classes
{
    /// <summary>
    /// Base para definir direitos no sistema.
    /// </summary>
    public class Base : Page
    {
        #region "Direitos de Acesso"
        /// <summary>
        /// Each right is kept in view state. Reading it before it is set unboxes null to bool and
        /// throws.
        /// </summary>
        public bool PermiteIncluir
        {
            get { return (bool)Utilitarios.GetViewState(ViewState, "PermiteIncluir", false, null); }
            set { Utilitarios.AddViewState(this.ViewState, "PermiteIncluir", value); }
        }

        public bool PermiteAlterar
        {
            get { return (bool)Utilitarios.GetViewState(ViewState, "PermiteAlterar", false, null); }
            set { Utilitarios.AddViewState(this.ViewState, "PermiteAlterar", value); }
        }

        public bool PermiteExcluir
        {
            get { return (bool)Utilitarios.GetViewState(ViewState, "PermiteExcluir", false, null); }
            set { Utilitarios.AddViewState(this.ViewState, "PermiteExcluir", value); }
        }

        public bool PermiteVisualizar
        {
            get { return (bool)Utilitarios.GetViewState(ViewState, "PermiteVisualizar", false, null); }
            set { Utilitarios.AddViewState(this.ViewState, "PermiteVisualizar", value); }
        }

        public bool PermiteLog
        {
            get { return (bool)Utilitarios.GetViewState(ViewState, "PermiteLog", false, null); }
            set { Utilitarios.AddViewState(this.ViewState, "PermiteLog", value); }
        }
        #endregion

        /// <summary>
        /// Usuário logado
        /// </summary>
        public int IdUsuarioLogado
        {
            // A missing or non-int session value falls back to -1 rather than throwing.
            get
            {
                try
                {
                    return (int)this.Page.Session["IdUsuario_Logado"];
                }
                catch
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// Empresa logada
        /// </summary>
        public int IdEmpresaLogada
        {
            get
            {
                try
                {
                    return (int)this.Page.Session["IdEmpresa_Logado"];
                }
                catch
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// Nome do Usuário logado
        /// </summary>
        public string NomeUsuarioLogado
        {
            get
            {
                try
                {
                    // Returns null when the session has no value or holds a non-string.
                    return (string)this.Page.Session["NomeUsuario_Logado"];
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Nome da Empresa logada
        /// </summary>
        public string NomeEmpresaLogada
        {
            get
            {
                try
                {
                    return (string)this.Page.Session["NomeEmpresa_Logado"];
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Sigla do módulo logado no Sistema. Ex: PU
        /// </summary>
        public string SiglaModulo
        {
            get
            {
                try
                {
                    return (string)this.Page.Session["Sigla_Modulo"];
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Nome dos botões de ações especificas de cada tela
        /// </summary>
        public List<BotaoAcao> BotoesAcaoEspecifica
        {
            // Returns null when nothing is stored. A stored value of another type throws.
            get
            {
                return (List<BotaoAcao>)this.Page.Session["BotaoAcao"];
            }
            set
            {
                this.Page.Session.Add("BotaoAcao", value);
            }
        }

        /// <summary>
        /// Dados da pesquisa
        /// </summary>
        public DataTable DadosPesquisa
        {
            get
            {
                try
                {
                    return (DataTable)this.Page.Session["Dados_Pesquisa"];
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            set
            {
                this.Page.Session.Add("Dados_Pesquisa", value);
            }
        }

        /// <summary>
        /// Filtros da pesquisa
        /// </summary>
        public string[] FiltrosPesquisa
        {
            get
            {
                try
                {
                    // Stores null under the key when it is absent, so the getter returns null in
                    // that case.
                    if (this.Page.Session["Filtros_Pesquisa"] == null)
                    {
                        string[] FiltrosNull = null;
                        this.Page.Session.Add("Filtros_Pesquisa", FiltrosNull);
                    }
                    return (string[])this.Page.Session["Filtros_Pesquisa"];
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            set
            {
                this.Page.Session.Add("Filtros_Pesquisa", value);
            }
        }

        /// <summary>
        /// Verifica se o usuario pode realizar a operação escolhida
        /// </summary>
        /// <param name="incluir">Operação Incluir</param>
        /// <param name="alterar">Operação Alterar</param>
        /// <param name="excluir">Operação Excluir</param>
        /// <param name="visualizar">Operação Visualizar</param>
        /// <param name="log">Operação Log</param>
        /// <param name="dt">Tabela de direitos do usuario</param>
        public void LoadRights(int incluir, int alterar, int excluir, int visualizar, int log, System.Data.DataTable dt)
        {
            // Every right is evaluated from dt before the check, so all five flags are always
            // written.
            PermiteIncluir = Seguranca.GetRight(incluir, dt);
            PermiteAlterar = Seguranca.GetRight(alterar, dt);
            PermiteExcluir = Seguranca.GetRight(excluir, dt);
            PermiteVisualizar = Seguranca.GetRight(visualizar, dt);
            PermiteLog = Seguranca.GetRight(log, dt);

            // A user with none of the five rights is signed out, has the session cleared, and is
            // sent to the start page. Response.Redirect ends the request there.
            if (!PermiteIncluir
                && !PermiteAlterar
                && !PermiteExcluir
                && !PermiteVisualizar
                && !PermiteLog)
            {
                Page.Session.Clear();
                FormsAuthentication.SignOut();
                Page.Response.Redirect("~/Default.aspx");
            }
        }

        /// <summary>
        /// Verifica se o usuario pode realizar a operação escolhida
        /// </summary>
        /// <param name="incluir">Operação Incluir</param>
        /// <param name="alterar">Operação Alterar</param>
        /// <param name="excluir">Operação Excluir</param>
        /// <param name="visualizar">Operação Visualizar</param>
        /// <param name="log">Operação Log</param>
        /// <param name="dt">Tabela de direitos do usuario</param>
        public void LoadRights(int incluir, int alterar, int excluir, int visualizar, int log, System.Data.DataTable dt, bool sairSemDireitos)
        {
            PermiteIncluir = Seguranca.GetRight(incluir, dt);
            PermiteAlterar = Seguranca.GetRight(alterar, dt);
            PermiteExcluir = Seguranca.GetRight(excluir, dt);
            PermiteVisualizar = Seguranca.GetRight(visualizar, dt);
            PermiteLog = Seguranca.GetRight(log, dt);

            if (!PermiteIncluir
                && !PermiteAlterar
                && !PermiteExcluir
                && !PermiteVisualizar
                && !PermiteLog &&
                sairSemDireitos)
            {
                Page.Session.Clear();
                FormsAuthentication.SignOut();
                Page.Response.Redirect("~/Default.aspx");
            }
        }
    }
}
