using Lib;
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using Utils.Classes;

namespace ControleAcesso.Login
{
    public partial class Login : Utils.Classes.Base
    {
        #region Declarações
        private const string LOGIN = "__login";
        private const string DATAVIGENCIA = "01/01/2025";
        #endregion

        #region Propriedades
        /// <summary>
        /// Login informado na tela (campo de digitação ou valor vindo do cookie)
        /// </summary>
        public string LoginAtual
        {
            get
            {
                // Reads the textbox when the user typed the login, otherwise the label filled from
                // the cookie; the label holds HTML-encoded text, so it is decoded back to the raw
                // login.
                string login = string.Empty;
                if (txtUsuario.Visible)
                    login = txtUsuario.Text;
                else
                    login = HttpUtility.HtmlDecode(lblUsuario.Text);
                return login;
            }
        }
        #endregion

        #region Métodos de Eventos da Página
        /// <summary>
        /// On first load the session and forms ticket are cleared and the cookie decides whether
        /// only the password is asked for; the Enter binding and focus run on every request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //valida se é diferente do post back
            if (!IsPostBack)
            {
                // seta o estado inicial dos controle na página
                EstadoInicial();

                // Se tiver um cookie, deixa apenas a senha em modo de digitação
                ConfigurarCookie(Request.Cookies[LOGIN]);
            }

            //configura o Enter do campo para executar o botão Logar
            Utilitarios.AddEnterActionTextBox(txtSenha, btnLogar);

            // coloca o foco no primeiro textbox vazio
            if (txtUsuario.Text != string.Empty)
                txtSenha.Focus();
            else
                txtUsuario.Focus();
        }

        /// <summary>
        /// Order matters: licence check, then credentials, then company choice, then session,
        /// cookie, menu and redirect. Each early return leaves the session only partly filled.
        /// </summary>
        protected void btnLogar_Click(object sender, EventArgs e)
        {
            // Validar data de vigência do sistema
            var dt1 = Convert.ToDateTime(DATAVIGENCIA);
            var dt2 = System.DateTime.Today;
            // Days is whole days until the licence date; on that date it is 0 and still allowed,
            // and the day after it is -1 and login is refused.
            TimeSpan ts = dt1 - dt2;

            if (ts.Days < 0)
            {
                Utilitarios.Alerta(txtUsuario, "ATENÇÃO: A LICENÇA DE USO DO SISTEMA EXPIROU, CONTATE O FORNECEDOR PARA A SUA RENOVAÇÃO.");
                return;
            }

            int logar;

            // A visible company list means credentials were accepted on an earlier post, so the
            // password is not checked again and the selected company is used.
            if (!ddlEmpresa.Visible)
                logar = Logar();
            else
                logar = 1; //vem de novo para o método logar para buscar as empresas relacionadas ao usuario

            // Logou normal e não é o primeiro acesso
            if (logar > 0)
            {
                // Returns -1 when the user has no company, 0 when the user must choose one, and
                // otherwise the id of the company to log in with.
                int exibirEmpRel = ExibirEmpresas();

                if (exibirEmpRel == -1)
                {
                    Utilitarios.Alerta(txtUsuario, "O usuário logado não está relacionado a uma empresa! Procure o Administrador do Sistema!");
                    return;
                }
                if (exibirEmpRel == 0)
                {
                    // Swaps the password field for the company list and stops; the next click
                    // comes back here with the list visible.
                    lblSenha.Text = "Empresa";
                    txtSenha.Visible = false;
                    ddlEmpresa.Visible = true;
                    RequiredFieldValidatorEmp.Visible = true;
                    ddlEmpresa.Focus();
                    return;
                }

                // The company comes from the list's selected item, either picked by the user or
                // set automatically when the user has just one.
                ControleAcesso.Classes.SessionsRep.AddSession(this.Page, ControleAcesso.Classes.Sessoes.IdEmpresa_Logado, Convert.ToInt32(ddlEmpresa.SelectedValue));
                ControleAcesso.Classes.SessionsRep.AddSession(this.Page, ControleAcesso.Classes.Sessoes.NomeEmpresa_Logado, ddlEmpresa.SelectedItem.Text);
                ControleAcesso.Classes.SessionsRep.AddSession(this.Page, ControleAcesso.Classes.Sessoes.DataHora_Logon, DateTime.Now);

                // Adiciona a quantidade de dias para expirar
                if (ts.Days <= 30)
                {
                    // The days left are stored only when expiry is 30 days away or less, so the
                    // value is absent from the session at other times.
                    ControleAcesso.Classes.SessionsRep.AddSession(this.Page, ControleAcesso.Classes.Sessoes.NumDias_Expiracao, ts.Days);
                }

                //Criando um cookie para guardar o Login do Usuário logado e logar automaticamente
                HttpCookie cookie = null;
                // An existing cookie is reused and its value and expiry are renewed, so every
                // login pushes expiry 7 days ahead.
                if (Request.Cookies[LOGIN] != null)
                {
                    cookie = Request.Cookies[LOGIN];
                }
                else
                {
                    cookie = new HttpCookie(LOGIN);
                }

                //guarda o login do usuário
                cookie.Value = LoginAtual;
                //Cookie expira em 7 dias
                cookie.Expires = DateTime.Now.AddDays(7);
                Response.Cookies.Add(cookie);

                ControleAcesso.Classes.Usuario.USUARIO usuario = new ControleAcesso.Classes.Usuario.USUARIO();

                //carregando na session as opções de menu do sistema
                ControleAcesso.Classes.Menu.DsMENU.CarregaMenuDataTable dtMenu = usuario.GetItemAcessoByUsuario(IdUsuarioLogado, IdEmpresaLogada.ToString());
                ControleAcesso.Classes.SessionsRep.AddSession(this.Page, ControleAcesso.Classes.Sessoes.Menu, dtMenu);

                // GetRedirectUrl takes the ReturnUrl from the query string; when it points back to
                // this page the user goes to Default.aspx, which takes the change-password flag.
                string RedirecionamentoPaginaLogin = FormsAuthentication.GetRedirectUrl(txtUsuario.Text, false);
                if (RedirecionamentoPaginaLogin == Page.Request.Path)
                {
                    // Esta lógica abaixo é importante para a atualização geral dos dados na session, para que o método valida session não se perca
                    // e para que o método GetRedirectUrl() tenha uma referência da página atual e possa redirecionar quando o usuário não está logado.
                    Response.Redirect("~/Default.aspx?AlteraSenha=" + ControleAcesso.Classes.SessionsRep.GetSession(this.Page, ControleAcesso.Classes.Sessoes.AlteraSenha_Login));
                }
                else
                {
                    // Grava o cookie de autenticação
                    Seguranca.CriarCookieAutenticacao(this.Page, ControleAcesso.Classes.SessionsRep.GetSession(this.Page, ControleAcesso.Classes.Sessoes.LoginUsuario_Logado).ToString(), 80, "idModulo=ControleAcesso" +
                      "&idUsuario=" + IdUsuarioLogado.ToString() + "&NomeCompleto=" + NomeUsuarioLogado + "&AlteraSenha=" + ControleAcesso.Classes.SessionsRep.GetSession(this.Page, ControleAcesso.Classes.Sessoes.AlteraSenha_Login).ToString() + "&idEmpresa=" + IdEmpresaLogada.ToString() + "&nomeEmpresa=" + NomeEmpresaLogada + "&dataHoraLogon=" + ControleAcesso.Classes.SessionsRep.GetSession(this.Page, ControleAcesso.Classes.Sessoes.DataHora_Logon).ToString());

                    // Redireciona
                    Response.Redirect(RedirecionamentoPaginaLogin, false);
                }
            }
        }

        /// <summary>
        /// Clears the session and deletes the remembered login so that another user can type their
        /// own login.
        /// </summary>
        protected void LimparCookieLogin_Click(object sender, EventArgs e)
        {
            // seta o estado inicial dos controle na página
            EstadoInicial();

            // Remove o cookie e libera o campo de usuário para digitação
            ConfigurarCookie(null);
        }

        protected void RecuperarSenha_Click(object sender, EventArgs e)
        {
            PopUpModalDX.CriarPopupModal(popUp, 170, 600, true, true, DevExpress.Web.PopupVerticalAlign.WindowCenter, "Recuperação de Senha", Utilitarios.Redirecionar("/WebForms/Senha/RecuperacaoSenha.aspx", AcoesPagina.Novo, null));
        }

        #endregion

        #region Métodos
        /// <summary>
        /// A null cookie means log off: an expired cookie is sent to remove the browser copy, and
        /// the login field is shown empty.
        /// </summary>
        private void ConfigurarCookie(HttpCookie cookie)
        {
            if (cookie != null)
            {
                ConfigurarCamposLogin(true, cookie.Value);
            }
            else
            {
                // Remove o cookie (log off), caso ele esteja aberto
                if (Request.Cookies[LOGIN] != null)
                {
                    // apaga o cookie
                    HttpCookie aCookie = new HttpCookie(LOGIN);
                    // Setting a past expiry is the way to make the browser drop the cookie.
                    aCookie.Expires = DateTime.Now.AddDays(-1);
                    Response.Cookies.Add(aCookie);
                }

                ConfigurarCamposLogin(false, string.Empty);
            }
        }

        /// <summary>
        /// When true, the login is shown as a read-only label and only the password is asked for;
        /// when false, the textbox is shown for typing.
        /// </summary>
        private void ConfigurarCamposLogin(bool lblLoginVisivel, string valueLogin)
        {
            // lblUsuario.Text = valueLogin             => atribui o valor do login que esta no cookie
            // lblUsuario.Visible = lblLoginVisivel     => caso lblLoginVisivel = true          return = true   => o valor é exibido ao usuário (Senha em modo de digitação)
            //                                             caso lblLoginVisivel = false         retutnr = false  => o valor login é apenas atribuido 

            // lblUsuario.Text = valueLogin             => atribui o valor para exibir na tela
            // txtUsuario.Visible = !lblLoginVisivel;   => deixa o campo Usuario invisivel e fica a espera apenas da senha
            lblUsuario.Text = HttpUtility.HtmlEncode(valueLogin);
            lblUsuario.Visible = lblLoginVisivel;

            txtUsuario.Text = valueLogin;
            txtUsuario.Visible = !lblLoginVisivel;

            if (!lblLoginVisivel)
                txtUsuario.Focus();
            else
                txtSenha.Focus();
        }

        /// <summary>
        /// Returns 1 when credentials are valid and the user is active, otherwise 0 after showing
        /// an alert; session values are set only on success.
        /// </summary>
        private int Logar()
        {
            string senha = txtSenha.Text;

            try
            {
                ControleAcesso.Classes.Usuario.USUARIO usuario = new ControleAcesso.Classes.Usuario.USUARIO();
                ControleAcesso.Classes.Usuario.DsUSUARIO.USUARIODataTable dt = usuario.AutenticarUsuario(LoginAtual, senha);

                if (dt.Rows.Count > 0)
                {
                    // A status of 0 blocks login even with the correct password.
                    if (dt[0].SITUACAO == 0)
                    {
                        Utilitarios.Alerta(txtUsuario, "Usuário inativo!");
                        return 0;
                    }

                    //carregando as variaveis de sessão
                    ControleAcesso.Classes.SessionsRep.AddSession(this.Page, ControleAcesso.Classes.Sessoes.IdUsuario_Logado, Convert.ToInt32(dt[0].IDUSUARIO));
                    ControleAcesso.Classes.SessionsRep.AddSession(this.Page, ControleAcesso.Classes.Sessoes.NomeUsuario_Logado, dt[0].NOMECOMPLETO);
                    ControleAcesso.Classes.SessionsRep.AddSession(this.Page, ControleAcesso.Classes.Sessoes.LoginUsuario_Logado, dt[0].LOGIN);
                    // The flag is stored as "S" or "N" and passed on in the redirect query string
                    // and in the authentication cookie data.
                    if (dt[0].ALTSENHAPRXLOGIN == 1)
                    {
                        ControleAcesso.Classes.SessionsRep.AddSession(this.Page, ControleAcesso.Classes.Sessoes.AlteraSenha_Login, "S");
                    }
                    else
                    {
                        ControleAcesso.Classes.SessionsRep.AddSession(this.Page, ControleAcesso.Classes.Sessoes.AlteraSenha_Login, "N");
                    }

                    return 1;
                }
                else
                {
                    Utilitarios.Alerta(txtUsuario, "Senha inválida ou usuário inexistente!");
                    return 0;
                }
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(txtUsuario, Utilitarios.MensagemErro(ex));
                return 0;
            }
        }

        /// <summary>
        /// The list is loaded with a "--selecione" placeholder at index 0, so a count of 1 means no
        /// companies and a count of 2 means exactly one.
        /// </summary>
        private int ExibirEmpresas()
        {
            if (!ddlEmpresa.Visible)
            {
                ControleAcesso.Classes.Usuario.USUARIO usuario = new ControleAcesso.Classes.Usuario.USUARIO();
                ddlEmpresa.Items.Clear();
                ddlEmpresa.Items.AddRange(usuario.GetListaEmpresaByUsuario(IdUsuarioLogado));

                if (ddlEmpresa.Items.Count == 1) //pegando a lista de empresas baseado no usuário logado. Se não ter nenhuma, levar erro
                    return -1;
                else if (ddlEmpresa.Items.Count == 2)//se tiver uma empresa selecionada logar direto. OBS: Começa na posição 1, pois o filtro pega a --selecione
                {
                    // With one company it is selected automatically so the user is not asked.
                    ddlEmpresa.SelectedIndex = 1;
                    return int.Parse(ddlEmpresa.SelectedValue);
                }
                else
                    return 0;
            }
            else
                return int.Parse(ddlEmpresa.SelectedValue);
        }
        /// <summary>
        /// Signs out and clears the session so that a new login never inherits the previous user's
        /// values.
        /// </summary>
        private void EstadoInicial()
        {
            FormsAuthentication.SignOut();
            Session.Clear();

            // estado inicial do componente para exibir a senha em modo de digitação
            lblSenha.Visible = true;
            txtSenha.Visible = true;
            ddlEmpresa.Visible = false;
            RequiredFieldValidatorEmp.Visible = false;
        }
        #endregion
    }
}
