/*
 * Lets a user set a new password, either their own or, when the page is opened with an IdUsuario
 * query parameter and the caller passes the ADM_USU restricted-operation check, another user's
 * chosen on the user search page. On first load PreparaAlteracao picks the target user, records in
 * view state whether the change came from the user search, and binds that user's row to the form.
 * Salvar later validates the two password boxes, hashes the new password with MD5 through
 * FormsAuthentication and stores it. The view-state flag then decides where to go: back to the
 * user search with a message, or, for a self-service change, a reissued authentication cookie and
 * the default page.
 */
using ControleAcesso.Classes;
using ControleAcesso.Classes.Usuario;
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using Utils.Classes;

namespace ControleAcesso.WebForms.Senha
{
    public partial class ManutencaoSenha : CadastroBase
    {
        /// <summary>
        /// Caminho da página de Usuários.
        /// </summary>
        private const string PaginaUsuario = "/WebForms/Usuario/ConsUsuario.aspx";

        #region Propriedades

        /// <summary>
        /// Kept in view state because Salvar runs on a later request than PreparaAlteracao and
        /// still needs to know whether the change was started from the user search. A missing entry
        /// or any failure while reading it yields false, which means a self-service change.
        /// </summary>
        private Boolean RetornoCadUsuario
        {
            get
            {
                try
                {
                    if (Utilitarios.GetViewState(ViewState, "RetornoCadUsuario", true, false) == null)
                    {
                        return false;
                    }
                    else
                    {
                        return (Boolean)Utilitarios.GetViewState(ViewState, "RetornoCadUsuario", true, false);
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }
            // Written on every first load, because PreparaAlteracao resets it to false before
            // deciding.
            set { Utilitarios.AddViewState(ViewState, "RetornoCadUsuario", value); }
        }

        #endregion

        #region Eventos

        /// <summary>
        /// Evento de carga da página
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Configura Título da Página            
            ((Library.MasterPages.Cadastro)Master).Titulo = "Manutenção de Senha";

            // Runs only on the first request. On postbacks ASP.NET keeps the control values, so
            // the target user is not chosen again and the fields are not rebound.
            if (!this.IsPostBack)
            {
                PreparaAlteracao();
                ScriptManager.GetCurrent(Page).SetFocus(txtNovaSenha);
            }
        }

        /// <summary>
        /// Evento click do botão salvar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnSalvarFechar_Click(object sender, EventArgs e)
        {
            Salvar();
        }

        /// <summary>
        /// Evento click do botão fechar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnFechar_Click(object sender, EventArgs e)
        {
            // Caso seja o primeiro login volta para a tela de login para a realização do mesmo sem a alteração da senha
            if (SessionsRep.GetSession(this.Page, Sessoes.AlteraSenha_Login) == null || SessionsRep.GetSession(this.Page, Sessoes.AlteraSenha_Login).ToString() == "N")
            {
                // A missing AlteraSenha_Login session value, or the value N, means no forced
                // password change is pending, so closing just returns to the default page.
                Response.Redirect(Utilitarios.Redirecionar("/Default.aspx", AcoesPagina.Nenhuma, null));
            }
            else
            {
                // Any other session value means the first-login change is mandatory, so closing is
                // refused and the user stays here until a password is saved.
                Utilitarios.Alerta(txtLogin, "A Alteração da Senha no Primeiro Login é Obrigatório!");
            }
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Chooses whose password will change and loads that user's record. The IdUsuario query
        /// value is honoured only when ControlaOperacaoRestrita grants ADM_USU for this path
        /// against the session menu. Otherwise, or when the parameter is absent, the logged-in
        /// user's id from session is used, so a caller without that right who adds IdUsuario still
        /// changes only their own password.
        /// </summary>
        private void PreparaAlteracao()
        {
            try
            {
                // Seta variaivel auxiliar as vindas dos Cadastro de Usuario
                RetornoCadUsuario = false;

                // Carrega os dados do usuário que está acessando para a alteração da senha
                string idUsuario;

                if (Request.QueryString["IdUsuario"] != null)
                {
                    if (Seguranca.ControlaOperacaoRestrita(this.Page, "ADM_USU", this.Page.Request.Path, (DataTable)SessionsRep.GetSession(this.Page, Sessoes.Menu)))
                    {
                        idUsuario = Request.QueryString["IdUsuario"];

                        // Seta Auxiliar para Cadastro de Usuário
                        RetornoCadUsuario = true;

                    }
                    else
                    {
                        idUsuario = SessionsRep.GetSession(this.Page, Sessoes.IdUsuario_Logado).ToString();
                    }
                }
                else
                {
                    idUsuario = SessionsRep.GetSession(this.Page, Sessoes.IdUsuario_Logado).ToString();
                }

                USUARIO usuario = new USUARIO();
                // The lookup is by id only. If the id matched no row, ds[0] throws, and the catch
                // shows the error instead of binding the form.
                DsUSUARIO.USUARIODataTable ds = usuario.GetUsuario(null, null, idUsuario, null, null, null, null);

                // Conecta os textoxbox de salvamento na fonte de dados
                Utilitarios.PreparaAlteracao(this.Page, ds[0]);
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(txtLogin, Utilitarios.MensagemErro(ex));
            }
        }

        /// <summary>
        /// Método de salvar a alteração
        /// </summary>
        private void Salvar()
        {
            // The checks run in order and stop at the first failure with an alert: empty new
            // password, then empty confirmation, then a mismatch. Nothing is hashed or stored
            // until all three pass.
            try
            {
                // Valida Nova Senha
                if (txtNovaSenha.Text == "")
                {
                    Utilitarios.Alerta(txtLogin, "Informe a Nova Senha!");
                    return;
                }

                // Valida Confirmação 
                if (txtConfere.Text == "")
                {
                    Utilitarios.Alerta(txtLogin, "Confirme a Nova Senha digitando-a novamente no campo Confirma Nova Senha!");
                    return;
                }

                // Valida se confere as senhas para alteração
                if (txtNovaSenha.Text != txtConfere.Text)
                {
                    Utilitarios.Alerta(txtLogin, "Confirmação da Senha não Confere com a Senha Digitada!");
                    return;
                }

                // Hashing da senha para gravação
                string novaSenha = FormsAuthentication.HashPasswordForStoringInConfigFile(txtNovaSenha.Text, "md5");

                //UPDATE na tabela USUARIO

                string IdUsuarioAltera = RetornoCadUsuario && Request.QueryString["IdUsuario"] != null ? Request.QueryString["IdUsuario"] : IdUsuarioLogado.ToString();

                // The target is the query-string user only when the view-state flag is set;
                // otherwise it is the logged-in user. The logged-in company and user are recorded
                // as the ones making the change. The third argument is 0 here, while the recovery
                // page passes 1.
                USUARIO usuario = new USUARIO();
                usuario.AlteraSenhaUsuario(IdUsuarioAltera, novaSenha, 0, IdEmpresaLogada.ToString(), IdUsuarioLogado.ToString(), "CA", this.Page.Request.UserHostName, this.Page.Request.Url.ToString());
            }
            catch (Exception ex)
            {
                // A failure in the lookup, the hashing or the update stops here with the message
                // and no redirect, so the user can try again.
                Utilitarios.Alerta(txtLogin, Utilitarios.MensagemErro(ex));
                return;
            }

            // Quando estiver em modo de alteração, seta o retorno para tela de consulta através da variável de sessão
            ((Library.MasterPages.Cadastro)Master).Salvo = null;

            // Retorna o foco para a página anterior e envia mensagem de alterado com sucesso
            if (RetornoCadUsuario)
            {
                // Admin path: returns to the user search and passes the success text as msg.
                Response.Redirect(Utilitarios.Redirecionar(PaginaUsuario, AcoesPagina.Nenhuma, "msg", "Senha Alterada com Sucesso!"));
            }
            else
            {
                // Atualiza cookie de autenticação para que se faça um novo acesso sem estar com flag de troca de senha
                Seguranca.CriarCookieAutenticacao(this.Page, SessionsRep.GetSession(this.Page, Sessoes.LoginUsuario_Logado).ToString(), 80,
                                                    "idModulo=ControleAcesso" + "&idUsuario=" + SessionsRep.GetSession(this.Page, Sessoes.IdUsuario_Logado).ToString() +
                                                    "&NomeCompleto=" + SessionsRep.GetSession(this.Page, Sessoes.NomeUsuario_Logado).ToString() + "&AlteraSenha=N" +
                                                    "&idEmpresa=" + SessionsRep.GetSession(this.Page, Sessoes.IdEmpresa_Logado).ToString() + "&nomeEmpresa=" + SessionsRep.GetSession(this.Page, Sessoes.NomeEmpresa_Logado).ToString() + "&dataHoraLogon=" + SessionsRep.GetSession(this.Page, Sessoes.DataHora_Logon).ToString()
                                                  );
                // The cookie call above rebuilt the authentication data from the same session
                // values but with AlteraSenha=N, so the next request no longer carries the
                // forced-change flag. The user then lands on the default page with the success
                // message.
                Response.Redirect(Utilitarios.Redirecionar("/Default.aspx", AcoesPagina.Nenhuma, "msg", "Senha Alterada com Sucesso!"));
            }
        }

        #endregion
    }
}
