/*
 * Runs a form that adds, edits or views a user. On the first request it fills the company and
 * department lists, sets up the fields for the action read from the request, and loads the user's
 * department and profile links into tables held in session. Later postbacks change only those
 * session tables (adding, deleting or changing the situation of department rows) and rebind the
 * grid from them. Saving checks the fields, fills in the login, the password hash and, for
 * external users, a configured department and profile, then passes the page and both tables to the
 * user class in one call. On inclusion a mail carries the generated password, and every successful
 * save redirects to the search page.
 */
using System;
using System.Text;
using System.Data;
using System.Linq;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ControleAcesso.Library.MasterPages;
using static ControleAcesso.Classes.DominioCA;
using DevExpress.Web;
using DevExpress.Web.Data;

using Utils.Classes;
using Utils.Controls;
using Lib;

namespace ControleAcesso.WebForms.Usuario
{
    public partial class CadUsuario : Utils.Classes.CadastroBase
    {
        #region "DECLARACOES"

        /// <summary>
        /// Search page that both the close button and a successful save redirect to, keeping the
        /// user's Id in the query when one is known.
        /// </summary>
        public const string PaginaConsulta = "/WebForms/Usuario/ConsUsuario.aspx";

        /// <summary>
        /// Department links of the user being edited, kept in session so that additions, deletions
        /// and situation changes build up over postbacks until Salvar sends the table to
        /// SalvarUsuario.
        /// </summary>
        private Classes.Usuario.DsUSUARIO.USUARIODEPARTAMENTODataTable usuarioDepartamento
        {
            get { return Utils.Classes.Utilitarios.GetSession<Classes.Usuario.DsUSUARIO.USUARIODEPARTAMENTODataTable>(this.Page, "usuarioDepartamento", false); }
            set { Utils.Classes.Utilitarios.AddSession<Classes.Usuario.DsUSUARIO.USUARIODEPARTAMENTODataTable>(this.Page, "usuarioDepartamento", value); }
        }

        /// <summary>
        /// Profile links of the user, loaded together with the departments. On this page they
        /// change only when Salvar adds the configured external profile.
        /// </summary>
        private Classes.Usuario.DsUSUARIO.USUARIOPERFILDataTable usuarioPerfil
        {
            get { return Utils.Classes.Utilitarios.GetSession<Classes.Usuario.DsUSUARIO.USUARIOPERFILDataTable>(this.Page, "usuarioPerfil", false); }
            set { Utils.Classes.Utilitarios.AddSession<Classes.Usuario.DsUSUARIO.USUARIOPERFILDataTable>(this.Page, "usuarioPerfil", value); }
        }

        /// <summary>
        /// The cast throws when the ViewState entry is missing, so the getter returns 0 until one
        /// of the Prepara methods sets it. After a save it holds the id that SalvarUsuario
        /// returned.
        /// </summary>
        private decimal idUsuario
        {
            get
            {
                try
                {
                    return (decimal)Utils.Classes.Utilitarios.GetViewState(this.ViewState, "idUsuario");
                }
                catch
                {
                    return 0;
                }
            }
            set { Utils.Classes.Utilitarios.AddViewState(this.ViewState, "idUsuario", value); }
        }

        /// <summary>
        /// True only after PreparaVisualizacao. BindItens reads it on every rebind to keep the
        /// delete button off in view mode.
        /// </summary>
        private bool Visualizacao
        {
            get
            {
                if (Utils.Classes.Utilitarios.GetViewState(this.ViewState, "VISUALIZACAO") == null)
                    return false;
                else
                    return (bool)Utils.Classes.Utilitarios.GetViewState(this.ViewState, "VISUALIZACAO");
            }
            set { Utils.Classes.Utilitarios.AddViewState(this.ViewState, "VISUALIZACAO", value); }
        }

        /// <summary>
        /// Set once in PreencheCombos from the ADM_MULT_EMP restricted operation. It is held in
        /// ViewState so BindItens can disable the company list again on each postback.
        /// </summary>
        private bool MulTiplasEmpresa
        {
            get
            {
                if (Utils.Classes.Utilitarios.GetViewState(this.ViewState, "MulTiplasEmpresa") == null)
                    return false;
                else
                    return (bool)Utils.Classes.Utilitarios.GetViewState(this.ViewState, "MulTiplasEmpresa");
            }
            set { Utils.Classes.Utilitarios.AddViewState(this.ViewState, "MulTiplasEmpresa", value); }
        }

        #endregion

        #region "EVENTOS"

        protected void Page_Load(object sender, EventArgs e)
        {
            // The order matters. PreencheCombos sets MulTiplasEmpresa before BindItens uses it,
            // and a Prepara method must set idUsuario before AtualizaItens loads the items for
            // that id.
            if (!IsPostBack)
            {
                Visualizacao = false;
                PreencheCombos();
                // An action other than these three leaves idUsuario at 0, so AtualizaItens then
                // loads the items for id 0.
                switch (Utilitarios.GetAcao())
                {
                    case AcoesPagina.Incluir:
                        PreparaInclusao();
                        break;

                    case AcoesPagina.Alterar:
                        PreparaAlteracao();
                        break;

                    case AcoesPagina.Visualizar:
                        PreparaVisualizacao();
                        break;
                }
                AtualizaItens();
                Paginas.ActiveTabIndex = 0;
                ScriptManager.GetCurrent(this.Page).SetFocus(txtNomeCompleto);
                return;
            }
            // Rebinds the grid to the session table on every postback, so it has its rows again
            // before handlers such as RowUpdating or ExcluiItemListagem look them up.
            if (usuarioDepartamento != null)
                BindItens();
        }

        protected void btnSalvarFechar_Click(object sender, EventArgs e)
        {
            Salvar(true);
        }

        protected void btnFechar_Click(object sender, EventArgs e)
        {
            if (Request.QueryString["Id"] != null)
                Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Consultar, "Id", Request.QueryString["Id"]));
            else
                Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Consultar, null));
        }

        protected void ddlEmpresa_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reloads only the department list for the chosen company. Rows already added keep the
            // company name they were given.
            AtualizaDepartamento(decimal.Parse(ddlEmpresa.SelectedValue));
        }

        protected void btnExcluir_Click(object sender, EventArgs e)
        {
            ExcluiItemListagem();
        }

        protected void grdItem_RowUpdating(object sender, ASPxDataUpdatingEventArgs e)
        {
            // The key is the CompositeKey set as KeyFieldName in BindItens. Only the edited
            // SITUACAO value is copied into the session row.
            EditarLinha(e.Keys["CompositeKey"].ToString(), Convert.ToDecimal(e.NewValues["SITUACAO"]));
            // Cancelling stops the grid from applying the update itself, because EditarLinha has
            // already changed the row in the session table and rebound the grid.
            e.Cancel = true;
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            // Clears the grid's selection before the new department row is added and the grid is
            // rebound.
            grdItem.Selection.UnselectAll();
            AdicionaItemListagem();
        }

        protected void btnHistorico_Click(object sender, EventArgs e)
        {
            // Tab index 1 is the department tab, so history for department links is shown there
            // and history for the user record on any other tab.
            if (Paginas.ActiveTabIndex == 1)
                ChamaPopupHistorico(DomFuncionalidadeModuloCA.Cadastrar_Usuario_Departamento, "Departamentos do Usuário");
            else
                ChamaPopupHistorico(DomFuncionalidadeModuloCA.Cadastrar_Usuario, "Usuários");
        }

        #endregion

        #region "METODOS"

        private void PreparaAlteracao()
        {            
            try
            {
                ((Cadastro)Master).Titulo = "Alterar Usuários";
                idUsuario = decimal.Parse(Request.QueryString["Id"]);
                // The row is looked up in DadosPesquisa, the search results held by the base page.
                // A missing or non-numeric Id makes the parse throw, and the catch below shows
                // that as an alert.
                Classes.Usuario.DsUSUARIO.USUARIORow oRow = ((Classes.Usuario.DsUSUARIO.USUARIODataTable)this.DadosPesquisa).FindByIDUSUARIO(idUsuario);
                Utils.Classes.Utilitarios.PreparaAlteracao(this.Page, oRow);
                // Runs after the helper has filled the form, so the login field and department tab
                // follow the access type that was loaded.
                HabilitaLogin(rbTipoAcesso.SelectedValue == "1");
            }
            catch (Exception err)
            {
                Utils.Classes.Utilitarios.Alerta(txtNomeCompleto, Utils.Classes.Utilitarios.MensagemErro(err));
            }
        }

        private void PreparaInclusao()
        {
            try
            {
                ((Cadastro)Master).Titulo = "Incluir Usuários";
                // -1 marks a user that is not yet saved. It becomes the prefix of the composite
                // keys of rows added before saving, for example -1 and department 12 give "-112".
                idUsuario = -1;
                Utils.Classes.Utilitarios.PreparaInclusao(this.Page);
                HabilitaLogin(rbTipoAcesso.SelectedValue == "1");
                
                // A new user has no Id in the query string yet, and ChamaPopupHistorico would pass
                // that Id to the history page.
                btnHistorico.Enabled = false;
            }
            catch (Exception err)
            {
                Utils.Classes.Utilitarios.Alerta(txtNomeCompleto, Utils.Classes.Utilitarios.MensagemErro(err));
            }
        }

        private void PreparaVisualizacao()
        {
            try
            {
                ((Cadastro)Master).Titulo = "Visualizar Usuários";
                Visualizacao = true;
                idUsuario = decimal.Parse(Request.QueryString["Id"]);
                Classes.Usuario.DsUSUARIO.USUARIORow oRow = ((Classes.Usuario.DsUSUARIO.USUARIODataTable)this.DadosPesquisa).FindByIDUSUARIO(idUsuario);
                Utils.Classes.Utilitarios.PreparaVisualizacao(this.Page, oRow);
                // Saving, deleting and adding stay off in view mode. btnExcluir is also kept off
                // by Visualizacao each time BindItens runs.
                btnSalvarFechar.Enabled = false;
                btnExcluir.Enabled = false;
                btnAdd.Enabled = false;
            }
            catch (Exception err)
            {
                Utils.Classes.Utilitarios.Alerta(txtNomeCompleto, Utils.Classes.Utilitarios.MensagemErro(err));
            }
        }

        private void Salvar(bool fechar)
        {
            try
            {
                //VALIDAÇÕES
                if (txtNomeCompleto.Text == string.Empty)
                {
                    Utils.Classes.Utilitarios.Alerta(txtCodigo, "Informe o Nome do Usuário antes de continuar!");
                    Paginas.ActiveTabIndex = 0;
                    ScriptManager.GetCurrent(this.Page).SetFocus(txtNomeCompleto);
                    return;
                }

                if (txtCPF.Text == string.Empty)
                {
                    Utils.Classes.Utilitarios.Alerta(txtCodigo, "Informe o CPF do Usuário antes de continuar!");
                    Paginas.ActiveTabIndex = 0;
                    ScriptManager.GetCurrent(this.Page).SetFocus(txtCPF);
                    return;
                }
                else
                {
                    if (!Utils.Classes.Validacoes.ValidarCPF(txtCPF.Text))
                    {
                        Utils.Classes.Utilitarios.Alerta(txtCodigo, "O CPF informado não é Válido!");
                        Paginas.ActiveTabIndex = 0;
                        ScriptManager.GetCurrent(this.Page).SetFocus(txtCPF);
                        return;
                    }
                }

                if (txtEmail.Text == string.Empty)
                {
                    Utils.Classes.Utilitarios.Alerta(txtCodigo, "Informe o Email do Usuário antes de continuar!");
                    Paginas.ActiveTabIndex = 0;
                    ScriptManager.GetCurrent(this.Page).SetFocus(txtEmail);
                    return;
                }
                else
                {
                    if (!Utils.Classes.Validacoes.ValidarEmail(txtEmail.Text))
                    {
                        Utils.Classes.Utilitarios.Alerta(txtCodigo, "O Email informado não é Válido!");
                        Paginas.ActiveTabIndex = 0;
                        ScriptManager.GetCurrent(this.Page).SetFocus(txtEmail);
                        return;
                    }
                }

                // The login is required only while the field is enabled, which HabilitaLogin
                // allows only for access type "1".
                if (txtLogin.Text == string.Empty && txtLogin.Enabled)
                {
                    Utils.Classes.Utilitarios.Alerta(txtCodigo, "Informe o Login do Usuário antes de continuar!");
                    Paginas.ActiveTabIndex = 0;
                    ScriptManager.GetCurrent(this.Page).SetFocus(txtLogin);
                    return;
                }

                // An empty department list blocks the save only for access type "1". Type "2"
                // users get their department from parameters further below.
                if (usuarioDepartamento == null || usuarioDepartamento.Rows.Count == 0)
                {
                    if(rbTipoAcesso.SelectedValue == "1")
                    {
                        Utils.Classes.Utilitarios.Alerta(txtCodigo, "Informe pelo menos um departamento para o Usuário.");
                        Paginas.ActiveTabIndex = 1;
                        ScriptManager.GetCurrent(this.Page).SetFocus(ddlDepartamento);
                        return;
                    }
                }

                // The name is stored in upper case and the email in lower case. A type "2" user's
                // login is the CPF with its mask removed.
                txtNomeCompleto.Text = txtNomeCompleto.Text.ToUpper();
                txtEmail.Text = txtEmail.Text.ToLower();
                if (rbTipoAcesso.SelectedValue == "2")
                    txtLogin.Text = Utils.Classes.Utilitarios.RemoveMask(txtCPF.Text);

                //DECLARAÇÕES PARA ENVIO DE EMAIL               
                string senha = string.Empty;                
                string emailRemetente = string.Empty;
                string emailNomeRemetente = string.Empty;
                string emailSMTP = string.Empty;
                string emailUsuarioAut = string.Empty;
                string emailSenhaAut = string.Empty;

                Classes.Usuario.USUARIO USUARIO = new Classes.Usuario.USUARIO();
                // Everything in this block runs only when adding a user. Edits keep the existing
                // login and password and send no mail.
                if (Utils.Classes.Utilitarios.GetAcao() == AcoesPagina.Incluir && txtLogin.Text != string.Empty)
                {
                    Classes.Usuario.DsUSUARIO.USUARIODataTable dtLogin = USUARIO.GetUsuario(null, txtLogin.Text, null, null, null, null, null);
                    // A login already in use stops the save and names the user who holds it.
                    if (dtLogin.Rows.Count > 0)
                    {
                        Utils.Classes.Utilitarios.Alerta(txtLogin, "Já Existe uma Usuário Cadastrado com esse Login [" + dtLogin[0].NOMECOMPLETO.ToString() + "]");
                        return;
                    }
                    dtLogin.Dispose();

                    // The plain password stays in senha only for the mail. The control gets its
                    // MD5 hash, and SalvarUsuario receives the page.
                    senha = USUARIO.GerarSenha();
                    txtSenha.Text = FormsAuthentication.HashPasswordForStoringInConfigFile(senha, "md5");

                    Classes.Parametro.PARAMETRO PARAMETRO = new Classes.Parametro.PARAMETRO();

                    // All five mail settings are read for the logged-in company and the module. If
                    // any of them is empty the inclusion stops before saving, so no user is
                    // created without a way to send its password.
                    emailRemetente = PARAMETRO.GetValorParametro(IdEmpresaLogada.ToString(), this.SiglaModulo, null, null, "CADUSUARIOEMAILREMETENTE", null);
                    emailNomeRemetente = PARAMETRO.GetValorParametro(IdEmpresaLogada.ToString(), this.SiglaModulo, null, null, "CADUSUARIOEMAILNOMEREMETENTE", null);
                    emailSMTP = PARAMETRO.GetValorParametro(IdEmpresaLogada.ToString(), this.SiglaModulo, null, null, "CADUSUARIOEMAILSMTP", null);
                    emailUsuarioAut = PARAMETRO.GetValorParametro(IdEmpresaLogada.ToString(), this.SiglaModulo, null, null, "CADUSUARIOEMAILUSUARIOAUT", null);
                    emailSenhaAut = PARAMETRO.GetValorParametro(IdEmpresaLogada.ToString(), this.SiglaModulo, null, null, "CADUSUARIOEMAILSENHAAUT", null);

                    if (emailRemetente.Equals(string.Empty) || emailNomeRemetente.Equals(string.Empty) || emailSMTP.Equals(string.Empty)
                        || emailUsuarioAut.Equals(string.Empty) || emailSenhaAut.Equals(string.Empty))
                    {
                        Utils.Classes.Utilitarios.Alerta(txtLogin, "ATENÇÃO: As Configurações de Envio de Email para Usuários não foram definidas! Contate o Administrador do Sistema.");
                        return;
                    }

                    if (rbTipoAcesso.SelectedValue == "2") //EXTERNO
                    {
                        // Both the department and the profile for external users come from
                        // parameters. Either one missing stops the save. The rows are added with
                        // idUsuario (-1 at this point) as the key prefix.
                        string departUsuarioExt = PARAMETRO.GetValorParametro(IdEmpresaLogada.ToString(), this.SiglaModulo.ToString(), null, null, "DEPARTUSUARIOESCOLAR", null);
                        string perfilUsuarioExt = PARAMETRO.GetValorParametro(IdEmpresaLogada.ToString(), this.SiglaModulo.ToString(), null, null, "PERFILUSUARIOESCOLARSUP", null);
                        if (string.IsNullOrEmpty(departUsuarioExt) || string.IsNullOrEmpty(perfilUsuarioExt))
                        {
                            Utils.Classes.Utilitarios.Alerta(txtLogin, "ATENÇÃO: As Configurações para o cadastro de Usuários Externos não foram definidas! Contate o Administrador do Sistema.");
                            return;
                        }
                        //Associa o departamento e perfil (once: a save tried again finds them already in the lists)
                        if (usuarioDepartamento.FindByCompositeKey(idUsuario.ToString() + departUsuarioExt) == null)
                            usuarioDepartamento.AddUSUARIODEPARTAMENTORow(idUsuario, decimal.Parse(departUsuarioExt), 1, "XX", "XX", idUsuario.ToString() + departUsuarioExt);
                        if (usuarioPerfil.FindByCompositeKey(idUsuario.ToString() + perfilUsuarioExt) == null)
                            usuarioPerfil.AddUSUARIOPERFILRow(idUsuario, decimal.Parse(perfilUsuarioExt), "XX", "XX", idUsuario.ToString() + perfilUsuarioExt);
                    }
                }

                // SalvarUsuario receives a new, empty row of the user table along with the page,
                // the session tables and the current action. It returns the saved user's id, which
                // is then used for the redirect.
                Classes.Usuario.DsUSUARIO.USUARIODataTable dtUsuario = new Classes.Usuario.DsUSUARIO.USUARIODataTable();
                DataRow Row = dtUsuario.NewRow();
                
                idUsuario = USUARIO.SalvarUsuario(Row, txtLogin.Text, IdEmpresaLogada.ToString(), IdUsuarioLogado.ToString(),
                                       SiglaModulo, Page.Request.UserHostName, Page.Request.Url.ToString(),
                                       this.Page, usuarioDepartamento, usuarioPerfil, Utils.Classes.Utilitarios.GetAcao());

                //ENVIA EMAIL PARA O USUÁRIO
                if (Utils.Classes.Utilitarios.GetAcao() == AcoesPagina.Incluir)
                    EnviarEmailUsuario(txtLogin.Text, senha, txtEmail.Text, emailRemetente, emailNomeRemetente, emailSMTP, emailUsuarioAut, emailSenhaAut);
            }
            catch (Exception err)
            {
                Utils.Classes.Utilitarios.Alerta(txtCodigo, Utils.Classes.Utilitarios.MensagemErro(err));
                return;
            }            
            ((Cadastro)Master).Salvo = null;
            if (Utils.Classes.Utilitarios.GetAcao() == AcoesPagina.Incluir)
                Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Consultar, "Id", idUsuario.ToString(), "Msg", "Um email foi enviado para o usuário informando seu Login e Senha!"));
            else
                Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Consultar, "Id", idUsuario.ToString()));
        }

        private void ChamaPopupHistorico(DomFuncionalidadeModuloCA funcionalidade, string tituloPopup)
        {
            Hashtable parametros = new Hashtable();
            parametros.Add("Sigla", SiglaModulo);
            // The functionality is passed as the string of its GetHashCode() value, and the user
            // is identified by the Id from the query string.
            parametros.Add("Func", funcionalidade.GetHashCode().ToString());
            parametros.Add("Id1", Request.QueryString["Id"]);
            parametros.Add("Titulo", tituloPopup);
            parametros.Add("GeraPostBackVolta", "n");

            // Opens the audit search page in a modal popup, using the parameters collected above.
            PopUpModalDX.CriarPopupModal(popUp, 470, 770, true, true, PopupVerticalAlign.WindowCenter, "Histórico", Utilitarios.Redirecionar("/ControleAcesso/WebForms/Auditoria/ConsAuditoria.aspx", Utils.Classes.AcoesPagina.Consultar, parametros));
        }

        private void PreencheCombos()
        {
            int ativo = (int)Utilitarios.Ativo.Ativo;
            try
            {
                Classes.Empresa.EMPRESA EMPRESA = new Classes.Empresa.EMPRESA();

                ddlEmpresa.Items.Clear();
                // Only active companies are listed.
                ddlEmpresa.Items.AddRange(EMPRESA.GetListaEmpresaTodas(null, null, ativo, null));

                // The permission check uses the menu table held in session.
                MulTiplasEmpresa = Seguranca.ControlaOperacaoRestrita(this.Page, "ADM_MULT_EMP", null, (DataTable)Classes.SessionsRep.GetSession(this.Page, Classes.Sessoes.Menu));

                // The logged-in company is preselected, and its departments are loaded right away
                // so the department list matches it.
                ddlEmpresa.SelectedValue = IdEmpresaLogada.ToString();
                AtualizaDepartamento(IdEmpresaLogada);
            }
            catch (Exception err)
            {
                Utils.Classes.Utilitarios.Alerta(ddlEmpresa, Utils.Classes.Utilitarios.MensagemErro(err));
            }
        }

        private void AtualizaDepartamento(decimal idEmpresa)
        {
            int ativo = (int)Utilitarios.Ativo.Ativo;
            try
            {
                Classes.Departamento.DEPARTAMENTO DEPARTAMENTO = new Classes.Departamento.DEPARTAMENTO();

                ddlDepartamento.Items.Clear();
                // Only active departments of the given company are listed. The list is cleared
                // first so departments from an earlier company do not remain.
                ddlDepartamento.Items.AddRange(DEPARTAMENTO.GetListaDepartamento(null, idEmpresa, null, ativo));
            }
            catch (Exception err)
            {
                Utils.Classes.Utilitarios.Alerta(ddlDepartamento, Utils.Classes.Utilitarios.MensagemErro(err));
            }
        }

        private void AtualizaItens()
        {
            try
            {
                Classes.Usuario.USUARIO USUARIO = new Classes.Usuario.USUARIO();

                // Both tables are replaced in session for the current idUsuario, which drops any
                // unsaved changes from an earlier visit to this page.
                usuarioDepartamento = USUARIO.GetDepartamentoByUsuario(idUsuario);
                usuarioPerfil = USUARIO.GetPerfilByUsuario(idUsuario);

                BindItens();
            }
            catch (Exception err)
            {
                Utils.Classes.Utilitarios.Alerta(ddlEmpresa, Utils.Classes.Utilitarios.MensagemErro(err));
            }
        }

        private void AdicionaItemListagem()
        {
            // An empty selected value means no department was chosen. The method returns before
            // the session table is changed.
            if (ddlDepartamento.SelectedValue == "")
            {
                Utils.Classes.Utilitarios.Alerta(ddlDepartamento, "Selecione o Departamento!");
                return;
            }

            try
            {
                decimal idDepart = decimal.Parse(ddlDepartamento.SelectedValue);

                // The composite key is the user id and department id joined as strings. With user
                // 7 and department 12 the key is "712", so adding department 12 a second time is
                // rejected.
                if (usuarioDepartamento.FindByCompositeKey(Convert.ToString(idUsuario) + Convert.ToString(idDepart)) != null)
                {
                    Utils.Classes.Utilitarios.Alerta(ddlDepartamento, "Departamento já Relacionado na Listagem!");
                    return;
                }

                Classes.Usuario.DsUSUARIO.USUARIODEPARTAMENTORow dr = usuarioDepartamento.NewUSUARIODEPARTAMENTORow();
                dr.IDUSUARIO = idUsuario;
                dr.IDDEPARTAMENTO = idDepart;
                dr.DESCDEPARTAMENTO = ddlDepartamento.SelectedItem.Text;
                // The company name is taken from whatever company is selected at that moment,
                // because the department list was loaded for that company.
                dr.NOMEEMPRESA = ddlEmpresa.SelectedItem.Text;
                dr.SITUACAO = (int)Utilitarios.Ativo.Ativo;
                
                dr.CompositeKey = idUsuario.ToString() + idDepart.ToString();
                usuarioDepartamento.AddUSUARIODEPARTAMENTORow(dr);

                // The department list is reset so the same item is not submitted again by
                // accident.
                ddlDepartamento.SelectedIndex = -1;

                BindItens();
            }
            catch (Exception err)
            {
                Utils.Classes.Utilitarios.Alerta(ddlEmpresa, Utils.Classes.Utilitarios.MensagemErro(err));
            }
        }

        private void BindItens()
        {
            try
            {
                // CompositeKey is the key that grdItem_RowUpdating reads from e.Keys.
                grdItem.KeyFieldName = "CompositeKey";
                grdItem.DataSource = usuarioDepartamento;
                grdItem.DataBind();

                //ATIVA/DESATIVA OS BOTÕES
                btnExcluir.Enabled = !Visualizacao && usuarioDepartamento != null && usuarioDepartamento.Rows.Count > 0;

                // Without the multi-company permission, the company list is disabled and the user
                // stays on the logged-in company. Nothing in this class enables the list again.
                if (!MulTiplasEmpresa)
                    ddlEmpresa.Enabled = MulTiplasEmpresa;
            }
            catch (Exception err)
            {
                Utils.Classes.Utilitarios.Alerta(ddlEmpresa, Utils.Classes.Utilitarios.MensagemErro(err));
            }
        }

        private void ExcluiItemListagem()
        {
            try
            {
                String chavesSelecionadas = null;
                // Builds a string such as ";12;15" from the IDDEPARTAMENTO of each selected
                // visible row. Split then gives "", "12" and "15", and the empty entry is skipped.
                for (int i = 0; i < grdItem.VisibleRowCount; i++)
                {
                    if (grdItem.Selection.IsRowSelected(i))
                        chavesSelecionadas = chavesSelecionadas + ";" +  grdItem.GetRowValues(i, "IDDEPARTAMENTO").ToString();
                }
                if (chavesSelecionadas != null)
                {
                    foreach (string record in chavesSelecionadas.Split(';'))
                    {
                        if (record.Trim() != "")
                            usuarioDepartamento.FindByCompositeKey(idUsuario.ToString() + record).Delete();
                    }
                }
                BindItens();
            }
            catch (Exception err)
            {
                Utils.Classes.Utilitarios.Alerta(ddlEmpresa, Utils.Classes.Utilitarios.MensagemErro(err));
            }
        }

        private void EditarLinha(string compositeKey, decimal situacao)
        {
            try
            {
                // Only the session row is changed. CancelEdit closes the grid's edit form, and the
                // rebind shows the new situation.
                usuarioDepartamento.FindByCompositeKey(compositeKey).SITUACAO = situacao;
                grdItem.CancelEdit();
                BindItens();                
            }
            catch (Exception err)
            {
                Utils.Classes.Utilitarios.Alerta(ddlEmpresa, Utils.Classes.Utilitarios.MensagemErro(err));
            }
        }

        private void EnviarEmailUsuario(string login, string senha, string emailUsuario, string emailRemetente, string emailNomeRemetente, 
            string emailSMTP, string emailUsuarioAut, string emailSenhaAut)
        {
            try
            {
                string assunto = "DRALERIA - Login e Senha de Acesso ao Sistema VT Manager";
                StringBuilder corpoEmail = new StringBuilder();
                // The plain-text body contains the user's name, the login, the plain generated
                // password and the sender name taken from the parameters.
                corpoEmail.Append(txtNomeCompleto.Text);
                corpoEmail.Append(System.Environment.NewLine);
                corpoEmail.Append("Segue abaixo o Login e Senha para acesso ao sistema VT Manager. ");
                corpoEmail.Append(System.Environment.NewLine);
                corpoEmail.Append("Login: " + login);
                corpoEmail.Append(System.Environment.NewLine);
                corpoEmail.Append("Senha: " + senha);
                corpoEmail.Append(System.Environment.NewLine);
                corpoEmail.Append(System.Environment.NewLine);
                corpoEmail.Append("Atenciosamente,");
                corpoEmail.Append(System.Environment.NewLine);
                corpoEmail.Append(System.Environment.NewLine);
                corpoEmail.Append(emailNomeRemetente);

                Utils.Classes.EmailHelper gerenciaEmail = new Utils.Classes.EmailHelper(emailRemetente,
                          emailNomeRemetente, emailUsuario, null, assunto,
                          corpoEmail.ToString(), false, System.Net.Mail.MailPriority.Normal, emailSMTP, emailUsuarioAut, emailSenhaAut,
                          587, false, null);
                // Sends the mail through the SMTP server and the authenticated account read from
                // the parameters.
                gerenciaEmail.EnviarEmail();
            }
            catch (Exception err)
            {                
                // The error is rethrown with only its message, and Salvar's catch shows it as an
                // alert.
                throw new Exception(err.Message);
            }
        }

        protected void rbTipoAcesso_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the access type toggles the login field and the department tab at once,
            // using the same rule applied when the page is first prepared.
            HabilitaLogin(rbTipoAcesso.SelectedValue == "1");
        }

        /// <summary>
        /// Type "1" needs a typed login and a department list. For other types the login is filled
        /// from the CPF and the department comes from parameters, so the login field and tab 1 are
        /// disabled.
        /// </summary>
        private void HabilitaLogin(bool habilitar)
        {
            lblLogin.Enabled = habilitar;
            txtLogin.Enabled = habilitar;

            txtLogin.Required = habilitar;

            Paginas.TabPages[1].Enabled = habilitar;
        }

        protected void Paginas_ActiveTabChanged(object source, TabControlEventArgs e)
        {
            
        }

        #endregion
    }
}
