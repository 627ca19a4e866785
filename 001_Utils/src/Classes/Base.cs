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
    /// Base page for the intranet. Holds the five per-page rights in ViewState and reads the
    /// logged-in user, company and module from Session.
    /// </summary>
    public class Base : Page
    {
        #region "Direitos de Acesso"
        /// <summary>
        /// Each right is kept in view state. Reading it before it is set unboxes null to bool and
        /// throws.
        /// </summary>
        [System.ComponentModel.Category("Utils.Classes.Base"), System.ComponentModel.Description("Usuário possui direito de Inclusão?"), System.ComponentModel.DefaultValue(null)]
        public bool PermiteIncluir
        {
            get { return (bool)Utilitarios.GetViewState(ViewState, "PermiteIncluir", false, null); }
            set { Utilitarios.AddViewState(this.ViewState, "PermiteIncluir", value); }
        }

        [System.ComponentModel.Category("Utils.Classes.Base"), System.ComponentModel.Description("Usuário possui direito de Alteração?"), System.ComponentModel.DefaultValue(null)]
        public bool PermiteAlterar
        {
            get { return (bool)Utilitarios.GetViewState(ViewState, "PermiteAlterar", false, null); }
            set { Utilitarios.AddViewState(this.ViewState, "PermiteAlterar", value); }
        }

        [System.ComponentModel.Category("Utils.Classes.Base"), System.ComponentModel.Description("Usuário possui direito de Exclusão?"), System.ComponentModel.DefaultValue(null)]
        public bool PermiteExcluir
        {
            get { return (bool)Utilitarios.GetViewState(ViewState, "PermiteExcluir", false, null); }
            set { Utilitarios.AddViewState(this.ViewState, "PermiteExcluir", value); }
        }

        [System.ComponentModel.Category("Utils.Classes.Base"), System.ComponentModel.Description("Usuário possui direito de Visualização?"), System.ComponentModel.DefaultValue(null)]
        public bool PermiteVisualizar
        {
            get { return (bool)Utilitarios.GetViewState(ViewState, "PermiteVisualizar", false, null); }
            set { Utilitarios.AddViewState(this.ViewState, "PermiteVisualizar", value); }
        }

        [System.ComponentModel.Category("Utils.Classes.Base"), System.ComponentModel.Description("Usuário possui direito de Log?"), System.ComponentModel.DefaultValue(null)]
        public bool PermiteLog
        {
            get { return (bool)Utilitarios.GetViewState(ViewState, "PermiteLog", false, null); }
            set { Utilitarios.AddViewState(this.ViewState, "PermiteLog", value); }
        }
        #endregion

        /// <summary>
        /// Usuário logado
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
        /// Código da empresa atualmente logado no sistema. Propriedade somente leitura.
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
        /// Nome do usuário atualmente logado ao sistema. Propriedade somente leitura
        /// </summary>
        public string NomeUsuarioLogado
        {
            get
            {
                try
                {
                    // Returns null when the session has no value or holds a non-string.
                    // For the string getters a missing key already returns null. The catch
                    // only matters when the stored value is not a string.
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
        /// Nome da empresa atualmente logado ao sistema. Propriedade somente leitura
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
        /// Sigla do Módulo do Sistema atualmente logado.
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
                // This lives in Session, not ViewState, so the list is shared by every page of
                // the same session. It is null until set.
                return (List<BotaoAcao>)this.Page.Session["BotaoAcao"];
            }
            set
            {
                // HttpSessionState.Add overwrites an existing key, so every setter here
                // replaces the previous value.
                this.Page.Session.Add("BotaoAcao", value);
            }
        }

        /// <summary>
        /// Dados da pesquisa
        /// Os dados pesquisados estarão destas propriedade que é do tipo Session para a página que estiver sendo utilizada.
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
        /// Os filtros de pesquisa estarão locaizados nesta propriedade que é do tipo Session para a página que estiver sendo utilizada.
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
                        this.Page.Session.Add("Filtros_Pesquisa", null);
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
        /// Carrega os direitos do funcionario na página.
        /// </summary>
        /// <param name="incluir">Número do direito de incluir da página que está sendo trabalhada</param>
        /// <param name="alterar">Número do direito de alterar da página que está sendo trabalhada</param>
        /// <param name="excluir">Número do direito de excluir da página que está sendo trabalhada</param>
        /// <param name="visualizar">Número do direito de visualizar da página que está sendo trabalhada</param>
        /// <param name="log">Número do direito de log da página que está sendo trabalhada</param>
        /// <param name="dt">DataTable direito atribuido ao usuário logado.
        /// <para>Esse DataTable deve ser populado na página que está sendo carregada.</para></param>
        public void LoadRights(int incluir, int alterar, int excluir, int visualizar, int log, System.Data.DataTable dt)
        {
            // Every right is evaluated from dt before the check, so all five flags are always
            // written.
            PermiteIncluir = Seguranca.GetRight(incluir, dt);
            PermiteAlterar = Seguranca.GetRight(alterar, dt);
            PermiteExcluir = Seguranca.GetRight(excluir, dt);
            PermiteVisualizar = Seguranca.GetRight(visualizar, dt);
            PermiteLog = Seguranca.GetRight(log, dt);

            // With none of the five rights, the session is emptied, the forms ticket dropped
            // and the user sent to ~/Default.aspx. Redirect ends the request, so the caller's
            // code after LoadRights does not run.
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

            // When sairSemDireitos is false, a user with no rights stays on the page with
            // all five flags false, and the page has to check them itself.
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
