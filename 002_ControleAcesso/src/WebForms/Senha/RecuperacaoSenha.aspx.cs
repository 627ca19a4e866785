/*
 * Resets a forgotten password from a pop-up. The user types a login, and if it names an active
 * user with an email address, a generated password is mailed to that user and then stored as their
 * new MD5 hash. Enviar runs a chain of checks, and each failure ends with an alert. The checks
 * cover the login, the user, the system company and user ids read from appSettings (which must be
 * numeric and exist in the database), and five per-company mail parameters. EnviarEmailUsuario
 * sends the mail first and only then writes the hash, and Fechar hides the parent window's pop-up
 * with a startup script.
 */
using ControleAcesso.Classes;
using ControleAcesso.Classes.Empresa;
using ControleAcesso.Classes.Parametro;
using ControleAcesso.Classes.Usuario;
using System;
using System.Configuration;
using System.Text;
using System.Web.Security;
using System.Web.UI;
using Utils.Classes;

namespace ControleAcesso.WebForms.Senha
{
    public partial class RecuperacaoSenha : Page
    {
        #region Eventos

        /// <summary>
        /// Evento da carga da página
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Configura título da página
            ((Library.MasterPages.PopUp)Master).Titulo = "Esqueceu sua Senha ? Enviaremos uma nova senha para seu email.";

            // Seta o foco
            txtLogin.Focus();
        }

        /// <summary>
        /// Evento click do botão Enviar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnEnviar_Click(object sender, EventArgs e)
        {
            // Any exception from Enviar is shown here as an alert, including those
            // EnviarEmailUsuario rethrows. Because Fechar is then skipped, the pop-up stays open.
            try
            {
                Enviar();
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(txtLogin, Utilitarios.MensagemErro(ex));
            }
        }

        /// <summary>
        /// Evento click do botão fechar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnFechar_Click(object sender, EventArgs e)
        {
            // Closing runs the same client script as a successful send, and nothing is changed.
            Fechar();
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Método do botão enviar, responsável por recuperar os dados à partir da validação do login e enviar um email com uma nova senha para o usuario
        /// </summary>
        private void Enviar()
        {
            // Every failed check below shows an alert and returns. Only a pass through all of them
            // reaches the Fechar call at the end.
            if (!string.IsNullOrEmpty(txtLogin.Text))
            {
                // The lookup is by login only, with no company filter. If several rows match, only
                // the first is used.
                USUARIO usuario = new USUARIO();
                // Carrega os dados à partir do login
                DsUSUARIO.USUARIODataTable dsUsuario = usuario.GetUsuario(null, txtLogin.Text, null, null, null, null, null);

                // Valida se localizou registro
                if (dsUsuario.Rows.Count > 0)
                {
                    // 1 - Ativo / 2 - Inativo
                    if (dsUsuario[0].SITUACAO == (int)Utilitarios.Ativo.Ativo)
                    {
                        // Valida se o usuário está com o email cadastrado
                        if (!dsUsuario[0].IsEMAILNull())
                        {
                            // Efetuar recuperação dos parâmetro de configurações cadastrados no WebConfig para utilizar o id de Empresa e de Usuário dos mesmos

                            string idEmpresaLogado;
                            string idUsuarioLogado;
                            // There is no logged-in session during a recovery, so the company and
                            // user recorded as making the change come from the appSettings keys
                            // AcaoSistemaIDEmpresaLogado and AcaoSistemaIDUsuarioLogado.
                            idEmpresaLogado = ConfigurationSettings.AppSettings["AcaoSistemaIDEmpresaLogado"];
                            idUsuarioLogado = ConfigurationSettings.AppSettings["AcaoSistemaIDUsuarioLogado"];

                            // Validar se as configurações do id de empresas e usuario não está null
                            if (!String.IsNullOrEmpty(idEmpresaLogado) && !String.IsNullOrEmpty(idUsuarioLogado))
                            {
                                decimal idEmpresaLogadoConverted;
                                decimal idUsuarioLogadoConverted;
                                // The zeros only satisfy definite assignment; a parse failure
                                // returns before they are read.
                                idEmpresaLogadoConverted = 0;
                                idUsuarioLogadoConverted = 0;

                                try
                                {
                                    // Convert.ToDecimal parses with the current culture. For
                                    // example, "12" becomes 12, while "abc" throws FormatException
                                    // into the catch that reports the bad setting.
                                    idEmpresaLogadoConverted = Convert.ToDecimal(idEmpresaLogado);
                                    idUsuarioLogadoConverted = Convert.ToDecimal(idUsuarioLogado);
                                }
                                catch
                                {
                                    Utilitarios.Alerta(txtLogin, "Funcionalidade indisponível no momento ! Detalhes: Parâmetros [AcaoSistemaIDEmpresaLogado] e [AcaoSistemaIDUsuarioLogado] no WebConfig devem conter valores numericos.");
                                    return;
                                }

                                // Checar se os ids de acao no sistema correspondem a valores validos no banco de dados

                                EMPRESA empresa = new EMPRESA();
                                // validação do id da empresa gravado no webconfig
                                if (empresa.GetEmpresaByIDEmpresa(idEmpresaLogadoConverted).Rows.Count > 0)
                                {
                                    // usuário é apenas para exibição do resultado com mais detalhes de erro por não encontrar os usuarios pelo id da ação no sistema
                                    if (usuario.GetUsuario(null, null, idUsuarioLogadoConverted.ToString(), null, idEmpresaLogadoConverted.ToString(), null, null).Rows.Count > 0)
                                    {
                                        // Recupera as configurações de email a partir dos parâmetros cadastrados para a empresa
                                        PARAMETRO parametro = new PARAMETRO();

                                        // All five mail settings are read for the configured
                                        // company, not for the recovering user's own company. An
                                        // empty value stops the recovery before any password is
                                        // generated or mailed.
                                        string emailRemetente = parametro.GetValorParametro(idEmpresaLogadoConverted.ToString(), "CA", null, null, "CADUSUARIOEMAILREMETENTE", null);
                                        string emailNomeRemetente = parametro.GetValorParametro(idEmpresaLogadoConverted.ToString(), "CA", null, null, "CADUSUARIOEMAILNOMEREMETENTE", null);
                                        string emailSMTP = parametro.GetValorParametro(idEmpresaLogadoConverted.ToString(), "CA", null, null, "CADUSUARIOEMAILSMTP", null);
                                        string emailUsuarioAut = parametro.GetValorParametro(idEmpresaLogadoConverted.ToString(), "CA", null, null, "CADUSUARIOEMAILUSUARIOAUT", null);
                                        string emailSenhaAut = parametro.GetValorParametro(idEmpresaLogadoConverted.ToString(), "CA", null, null, "CADUSUARIOEMAILSENHAAUT", null);

                                        // Valida se há configuração de Email Remetente, Nomde de Remetente e Smtp
                                        if (emailRemetente.Equals(string.Empty) || emailNomeRemetente.Equals(string.Empty) || emailSMTP.Equals(string.Empty) || emailUsuarioAut.Equals(string.Empty) || emailSenhaAut.Equals(string.Empty))
                                        {
                                            Utilitarios.Alerta(txtLogin, "Funcionalidade indisponível no momento ! Detalhes: As Configurações de Envio de Email para Usuários não foram definidas.");
                                            return;
                                        }

                                        // Enviar Email para usuário com a nova senha
                                        EnviarEmailUsuario(dsUsuario[0].IDUSUARIO.ToString(), dsUsuario[0].LOGIN, usuario.GerarSenha(), dsUsuario[0].EMAIL, emailRemetente, emailNomeRemetente, emailSMTP, emailUsuarioAut, emailSenhaAut, dsUsuario[0].NOMECOMPLETO, idEmpresaLogadoConverted.ToString(), idUsuarioLogadoConverted.ToString());
                                        // Reached only after EnviarEmailUsuario returns, which
                                        // means both the mail and the database update succeeded.
                                        // The password itself came from usuario.GerarSenha in the
                                        // call above.
                                        Utilitarios.Alerta(txtLogin, "A nova senha foi enviada para o email cadastrado.");
                                    }
                                    else
                                    {
                                        // The configured user id is looked up inside the
                                        // configured company, so an id that belongs to a different
                                        // company also lands here.
                                        Utilitarios.Alerta(txtLogin, "Funcionalidade indisponível no momento ! Detalhes: O valor do Parâmetro [AcaoSistemaIDUsuarioLogado] no WebConfig não corresponde a um usuario cadastrado.");
                                        return;
                                    }
                                }
                                else
                                {
                                    Utilitarios.Alerta(txtLogin, "Funcionalidade indisponível no momento ! Detalhes: O valor do Parâmetro [AcaoSistemaIDEmpresaLogado] no WebConfig não corresponde a uma empresa cadastrada.");
                                    return;
                                }
                            }
                            else
                            {
                                Utilitarios.Alerta(txtLogin, "Funcionalidade indisponível no momento ! Detalhes: Parâmetros [AcaoSistemaIDEmpresaLogado] e [AcaoSistemaIDUsuarioLogado] não definidos no WebConfig.");
                                return;
                            }

                        }
                        else
                        {
                            // A null EMAIL column stops the recovery, because there is nowhere to
                            // send the password.
                            Utilitarios.Alerta(txtLogin, "Funcionalidade indisponível no momento ! Detalhes: Usuário não possui email cadastrado.");
                            return;
                        }
                    }
                    else
                    {
                        // Users whose SITUACAO is anything other than Utilitarios.Ativo.Ativo get
                        // no new password.
                        Utilitarios.Alerta(txtLogin, "Login Informado corresponde a um Usuário Inativo!");
                        return;
                    }
                }
                else
                {
                    Utilitarios.Alerta(txtLogin, "Login Informado não corresponde a um Usuário!");
                    return;
                }
            }
            else
            {
                // An empty login box is rejected before any database access.
                Utilitarios.Alerta(txtLogin, "Informe o seu Login!");
                return;
            }

            // Fecha o sistema após o envio
            Fechar();
        }

        /// <summary>
        /// Fecha ou redireciona quando é necessário
        /// </summary>
        private void Fechar()
        {
            // Assumes the hosting page exposes a client-side object named popUp with a Hide
            // method. The script runs once the response or partial update reaches the browser.
            string script = @"
                function Retorno() 
                {
                    window.parent.popUp.Hide();
                };
                Retorno();";

            // The key includes ClientID, so repeated registrations for this page instance collapse
            // into one script. The final true makes ScriptManager add the script tags.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Retorno_" + this.ClientID, script, true);
        }

        /// <summary>
        /// Método de envio de emails para os usuários e responsável por recuperar a senha.
        /// </summary>
        /// <param name="idUsuario"></param>
        /// <param name="login"></param>
        /// <param name="novaSenha"></param>
        /// <param name="emailUsuario"></param>
        /// <param name="emailRemetente"></param>
        /// <param name="emailNomeRemetente"></param>
        /// <param name="emailSMTP"></param>
        /// <param name="emailUsuarioAut"></param>
        /// <param name="emailSenhaAut"></param>
        /// <param name="nomeUsuario"></param>
        /// <param name="idEmpresaLogado"></param>
        /// <param name="idUsuarioLogado"></param>
        private void EnviarEmailUsuario(string idUsuario, string login, string novaSenha, string emailUsuario, string emailRemetente,
                                        string emailNomeRemetente, string emailSMTP, string emailUsuarioAut, string emailSenhaAut,
                                        string nomeUsuario, string idEmpresaLogado, string idUsuarioLogado)
        {
            // Sending comes before the database update, so if the mail cannot be sent, the
            // exception is thrown before the stored password is touched.
            try
            {
                //envia email
                string dsAssunto = "Transvia - Login e Senha de Acesso ao Sistema VT Manager";

                // The body is plain lines joined by Environment.NewLine: the user's full name, an
                // intro line, the login, the new password, a blank line, a sign-off and the sender
                // name.
                StringBuilder dsMsg = new StringBuilder();
                dsMsg.Append(nomeUsuario);
                dsMsg.Append(Environment.NewLine);
                dsMsg.Append("Segue abaixo a nova senha para acesso ao sistema VT Manager.");
                dsMsg.Append(Environment.NewLine);
                dsMsg.Append("Login: " + login);
                dsMsg.Append(Environment.NewLine);
                dsMsg.Append("Nova Senha: " + novaSenha);
                dsMsg.Append(Environment.NewLine);
                dsMsg.Append(Environment.NewLine);
                dsMsg.Append("Atenciosamente,");
                dsMsg.Append(Environment.NewLine);
                dsMsg.Append(Environment.NewLine);
                dsMsg.Append(emailNomeRemetente);

                // The arguments follow EmailHelper's own order: sender address and name,
                // recipient, a null, subject, body, a false flag, normal priority, SMTP host, the
                // authentication user and password, and port 587, the standard mail submission
                // port.
                EmailHelper email = new EmailHelper(emailRemetente,
                                                    emailNomeRemetente,
                                                    emailUsuario,
                                                    null,
                                                    dsAssunto,
                                                    dsMsg.ToString(),
                                                    false,
                                                    System.Net.Mail.MailPriority.Normal,
                                                    emailSMTP,
                                                    emailUsuarioAut,
                                                    emailSenhaAut,
                                                    587);

                email.EnviarEmail();

                //gera Hash da senha para atualização no banco
                string HashNovaSenha = FormsAuthentication.HashPasswordForStoringInConfigFile(novaSenha, "md5");

                USUARIO usuario = new USUARIO();
                // The password is hashed the same way as in ManutencaoSenha.Salvar. The third
                // argument is 1 here and 0 there, and the configured system ids are recorded as
                // the changer.
                usuario.AlteraSenhaUsuario(idUsuario, HashNovaSenha, 1, idEmpresaLogado, idUsuarioLogado, "CA", Page.Request.UserHostName, Page.Request.Url.ToString());

            }
            catch (Exception ex)
            {
                // Only the message is carried into the new exception, so btnEnviar_Click shows
                // just that text.
                throw (new Exception(ex.Message));
            }
        }

        #endregion
    }
}
