/*
 * Search page for users that filters on name, login, company, access type and status, lists the
 * results in a grid, and acts on the focused row. From there it opens the edit, view, profile,
 * department and password pages, or deletes the row. Results live in the inherited DadosPesquisa,
 * which outlives a single request, so postbacks rebind the grid from it without querying again.
 * Only the search button, a delete, or a first load in Consultar mode runs GetUsuario. Before
 * leaving for another page the filters are saved in FiltrosPesquisa, and a return in Consultar
 * mode restores them and reruns the search.
 */
using ControleAcesso.Classes;
using ControleAcesso.Classes.Auditoria;
using ControleAcesso.Classes.Empresa;
using ControleAcesso.Classes.Usuario;
using Lib;
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.OleDb;
using System.Web.UI;
using System.Web.UI.WebControls;
using Utils.Classes;

namespace ControleAcesso.WebForms.Usuario
{
    public partial class ConsUsuario : ConsultaBase
    {
        #region Constantes

        public const string PaginaCadastro = "/WebForms/Usuario/CadUsuario.aspx";
        /// <summary>
        /// ManutencaoSenha is opened with an IdUsuario parameter, and after saving it returns here
        /// through its own path constant.
        /// </summary>
        public const string PaginaAlterarSenha = "/WebForms/Senha/ManutencaoSenha.aspx";
        public const string PaginaRelacionarPerfil = "/WebForms/Usuario/CadUsuarioPerfil.aspx";
        public const string PaginaRelacionarDepartamento = "/WebForms/Usuario/CadUsuarioDepartamento.aspx";
        public const string PaginaRelacionarLocalExterno = "/WebForms/Usuario/CadUsuarioLocalExterno.aspx";
        /// <summary>
        /// The IDUSUARIO column is both the grid key and the source of the id that every row action
        /// sends to the next page.
        /// </summary>
        public const string KeyField = "IDUSUARIO";

        #endregion

        #region Propriedades

        /// <summary>
        /// Records whether the logged-in user holds ADM_MULT_EMP. It is set by PreencheCombos on
        /// first load and kept in view state, and a missing value reads as false.
        /// </summary>
        private Boolean MulTiplasEmpresa
        {
            get
            {
                if (Utilitarios.GetViewState(ViewState, "MulTiplasEmpresa", false, null) == null)
                {
                    return false;
                }

                return (Boolean)Utilitarios.GetViewState(ViewState, "MulTiplasEmpresa", false, null);
            }
            set { Utilitarios.AddViewState(ViewState, "MulTiplasEmpresa", value); }
        }

        #endregion

        #region Eventos

        protected void Page_Load(object sender, EventArgs e)
        {
            // Configura Título da Página
            ((Library.MasterPages.Consulta)Master).Titulo = "Consultar Usuários";

            // Configura Click do botão de pesquisa no textbox Descrição
            Utilitarios.AddEnterActionTextBox(txtDesc, btnPesquisar);

            // Configura Click do botão de pesquisa no textbox Login
            Utilitarios.AddEnterActionTextBox(txtLogin, btnPesquisar);

            // On postbacks the grid is rebound from DadosPesquisa before any click handler runs,
            // so it keeps its rows and a focused row can be read. A search click then queries and
            // binds again.
            if (IsPostBack)
            {
                Bind();
            }
            else
            {
                // Controla acesso à página
                Seguranca.ControlaAcesso(this.Page, (DataTable)SessionsRep.GetSession(this.Page, Sessoes.Menu));

                // Habilitar Botão Incluir
                btnIncluir.Enabled = PermiteIncluir;               

                // The combos are filled before the filters are restored, because RecuperaFiltros
                // selects a company value that must already be in the list.
                PreencheCombos();

                // A missing stored result, or one of another table type, is replaced with an empty
                // user table. The grid then starts empty and the saved filters are not used.
                if (DadosPesquisa == null || !(DadosPesquisa is DsUSUARIO.USUARIODataTable))
                {
                    DadosPesquisa = new DsUSUARIO.USUARIODataTable();
                }
                else
                {
                    // Only a first load in Consultar mode restores the saved filters and reruns
                    // the search. Otherwise the grid is not bound on this first request.
                    if (Utilitarios.GetAcao() == AcoesPagina.Consultar)
                    {                    
                        
                        // Recupera os filtros na sessão
                        RecuperaFiltros();

                        // Efetua a consulta
                        Consultar();

                        // Shows any Msg text passed by the page that redirected here. Query-string
                        // keys are matched without regard to case, so msg works as well.
                        if (Request.QueryString["Msg"] != null)
                        {
                            Utilitarios.Alerta(txtDesc, Request.QueryString["Msg"]);
                        }
                    }
                }

                ScriptManager.GetCurrent(Page).SetFocus(txtDesc);
            }
        }

        /// <summary>
        /// Runs after the click handlers, so it decides the final grid position. With no Id in the
        /// query string it always moves to the first page and first row, even after a search. With
        /// an Id, GridViewDX.PosicionaLinha moves the focus to that row.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // recupera o Id do registro que veio via QueryString
            string id = Request.QueryString["Id"];

            // caso não tenha localizado
            if (string.IsNullOrEmpty(id))
            {
                // aplica o filtro
                grdConsulta.PageIndex = 0;

                // aponta para primera linha da consulta
                grdConsulta.FocusedRowIndex = 0;
            }
            else
            {
                // posiciona na linha de acordo com o Id
                GridViewDX.PosicionaLinha(grdConsulta, id);
            }
        }

        protected void btnPesquisar_Click(object sender, EventArgs e)
        {
            Consultar();
        }

        /// <summary>
        /// Including a user needs no selected row. The filters are saved so that returning can
        /// restore them.
        /// </summary>
        protected void btnIncluir_Click(object sender, EventArgs e)
        {
            // Guarda os filtros pesquisados para voltar a página com os mesmos valores
            GuardaFiltros();

            Response.Redirect(Utilitarios.Redirecionar(PaginaCadastro, AcoesPagina.Incluir, null));
        }

        protected void btnAlterar_Click(object sender, EventArgs e)
        {
            // FocusedRowIndex is -1 when no row is focused, for example when the grid is empty.
            // Every row action checks it first.
            if (grdConsulta.FocusedRowIndex != -1)
            {
                // Guarda os filtros pesquisados para voltar a página com os mesmos valores
                GuardaFiltros();

                // The id is read from the IDUSUARIO column of the focused row in the bound data
                // and passed as Id.
                Response.Redirect(Utilitarios.Redirecionar(PaginaCadastro, AcoesPagina.Alterar, "Id", grdConsulta.GetDataRow(grdConsulta.FocusedRowIndex)[KeyField].ToString()));
            }
            else
            {
                Utilitarios.Alerta(txtDesc, "Selecione na lista o registro que deseja alterar!");
            }
        }

        protected void btnExcluir_Click(object sender, EventArgs e)
        {
            // Deleting neither saves the filters nor leaves the page, and Excluir reruns the
            // current search afterwards.
            if (grdConsulta.FocusedRowIndex != -1)
            {
                Excluir();
            }
            else
            {
                Utilitarios.Alerta(txtDesc, "Selecione na lista o registro que deseja excluir!");
            }
        }

        protected void btnVisualizar_Click(object sender, EventArgs e)
        {
            if (grdConsulta.FocusedRowIndex != -1)
            {
                GuardaFiltros();

                Response.Redirect(Utilitarios.Redirecionar(PaginaCadastro, AcoesPagina.Detalhar, "Id", grdConsulta.GetDataRow(grdConsulta.FocusedRowIndex)[KeyField].ToString()));
            }
            else
            {
                Utilitarios.Alerta(txtDesc, "Selecione na lista o registro que deseja visualizar!");
            }
        }

        protected void btnPerfil_Click(object sender, EventArgs e)
        {
            if (grdConsulta.FocusedRowIndex != -1)
            {
                // Guarda os filtros pesquisados para voltar a página com os mesmos valores
                GuardaFiltros();

                // Passes the id as Id and the focused row's NOMECOMPLETO as Desc.
                Response.Redirect(Utilitarios.Redirecionar(PaginaRelacionarPerfil, AcoesPagina.Alterar, "Id", grdConsulta.GetDataRow(grdConsulta.FocusedRowIndex)[KeyField].ToString(),
                                                                                                            "Desc", grdConsulta.GetDataRow(grdConsulta.FocusedRowIndex)["NOMECOMPLETO"].ToString()));
            }
            else
            {
                Utilitarios.Alerta(txtDesc, "Selecione na lista o registro que deseja relacionar os perfis!");
            }
        }

        protected void btnDepartamento_Click(object sender, EventArgs e)
        {
            if (grdConsulta.FocusedRowIndex != -1)
            {
                // Guarda os filtros pesquisados para voltar a página com os mesmos valores
                GuardaFiltros();

                Response.Redirect(Utilitarios.Redirecionar(PaginaRelacionarDepartamento, AcoesPagina.Alterar, "Id", grdConsulta.GetDataRow(grdConsulta.FocusedRowIndex)[KeyField].ToString(),
                                                                                                            "Desc", grdConsulta.GetDataRow(grdConsulta.FocusedRowIndex)["NOMECOMPLETO"].ToString()));
            }
            else
            {
                Utilitarios.Alerta(txtDesc, "Selecione na lista o registro que deseja relacionar os departamentos!");
            }
        }       

        protected void btnAltSenha_Click(object sender, EventArgs e)
        {
            if (grdConsulta.FocusedRowIndex != -1)
            {
                // Unlike the other navigations, this one does not save the filters. IdUsuario is
                // the parameter that ManutencaoSenha honours only for callers with ADM_USU, and
                // NomeUsuario is sent along with it.
                Response.Redirect(Utilitarios.Redirecionar(PaginaAlterarSenha, AcoesPagina.Alterar, "IdUsuario", grdConsulta.GetDataRow(grdConsulta.FocusedRowIndex)[KeyField].ToString(),
                                                                                                            "NomeUsuario", grdConsulta.GetDataRow(grdConsulta.FocusedRowIndex)["NOMECOMPLETO"].ToString()));
            }
            else
            {
                Utilitarios.Alerta(txtDesc, "Selecione na lista o Usuário ao qual deseja alterar a senha!");
            }
        }

        #endregion

        #region Metodos

        private void PreencheCombos()
        {
            int iAtivo = (int)Utilitarios.Ativo.Ativo;

            try
            {
                EMPRESA oEMPRESA = new EMPRESA();

                // Carrega a lista de Empresa
                ddlEmpresa.Items.Clear();
                // The list is rebuilt from scratch, with iAtivo passed as the third filter to
                // GetListaEmpresaTodas.
                ddlEmpresa.Items.AddRange(oEMPRESA.GetListaEmpresaTodas(null, null, iAtivo, null));

                // Seleciona a empresa logada e só permite trocá-la caso o usuário logado possa acessar múltiplas empresas
                MulTiplasEmpresa = Seguranca.ControlaOperacaoRestrita(this.Page, "ADM_MULT_EMP", null, (DataTable)SessionsRep.GetSession(this.Page, Sessoes.Menu));
                ddlEmpresa.SelectedValue = IdEmpresaLogada.ToString();
                // For users without ADM_MULT_EMP the company list stays disabled on the logged-in
                // company, so their searches use that company.
                ddlEmpresa.Enabled = MulTiplasEmpresa;                
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(ddlEmpresa, Utilitarios.MensagemErro(ex));
            }
        }

        private void Consultar()
        {
            try
            {
                USUARIO usuario = new USUARIO();
                // Empty text boxes are sent as empty strings. rbTipoAcesso value 3 and rbSit value
                // 2 mean no filter and become null, while any other value is passed through; for
                // example, rbSit 2 sends null and rbSit 1 sends "1".
                DadosPesquisa = usuario.GetUsuario(txtDesc.Text, txtLogin.Text, null, null, ddlEmpresa.SelectedValue, 
                    (rbTipoAcesso.SelectedValue == "3" ? null : rbTipoAcesso.SelectedValue), (rbSit.SelectedValue == "2" ? null : rbSit.SelectedValue));                
                Bind();
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(txtDesc, Utilitarios.MensagemErro(ex));
            }
        }

        /// <summary>
        /// Bind do Grid de Resultado
        /// </summary>
        private void Bind()
        {
            // Rows are keyed by IDUSUARIO before DataBind so that positioning by Id matches this
            // column.
            grdConsulta.KeyFieldName = KeyField;
            grdConsulta.DataSource = DadosPesquisa;
            grdConsulta.DataBind();

            // Habilitar Botões Alterar, Excluir, e Visualizar
            btnAlterar.Enabled = PermiteAlterar && DadosPesquisa != null && DadosPesquisa.Rows.Count > 0;
            // Each action needs its inherited permission and at least one result row. A null or
            // empty DadosPesquisa disables them all.
            btnExcluir.Enabled = PermiteExcluir && DadosPesquisa != null && DadosPesquisa.Rows.Count > 0;
            btnVisualizar.Enabled = PermiteVisualizar && DadosPesquisa != null && DadosPesquisa.Rows.Count > 0;
            // These three buttons use the per-button rights in BotoesAcaoEspecifica instead of the
            // standard permission flags.
            btnAltSenha.Enabled = Seguranca.HabilitaBotaoAcaoEspecifica(BotoesAcaoEspecifica, "btnAltSenha") && DadosPesquisa != null && DadosPesquisa.Rows.Count > 0;
            btnDepartamento.Enabled = Seguranca.HabilitaBotaoAcaoEspecifica(BotoesAcaoEspecifica, "btnDepartamento") && DadosPesquisa != null && DadosPesquisa.Rows.Count > 0;
            btnPerfil.Enabled = Seguranca.HabilitaBotaoAcaoEspecifica(BotoesAcaoEspecifica, "btnPerfil") && DadosPesquisa != null && DadosPesquisa.Rows.Count > 0;            
        }

        /// <summary>
        /// Exclui a seleção do registro do grid
        /// </summary>
        private void Excluir()
        {
            try
            {
                // Recupera a instância da DataTable USUARIO
                USUARIO usuario = new USUARIO();
                // Reloads the focused user from the database by id and deletes that row. If the
                // user no longer exists, ds[0] throws and the outer catch reports it.
                DsUSUARIO.USUARIODataTable ds = usuario.GetUsuario(null, null, grdConsulta.GetDataRow(grdConsulta.FocusedRowIndex)[KeyField].ToString(), null, null, null, null);                

                // The audit setup and the delete share one connection. The audit receives the
                // connection with operation OPEXCCAD before the transaction starts, and only the
                // delete is given the transaction.
                using (OleDbConnection cn = new OleDbConnection(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString))
                {
                    OleDbTransaction trans = null;
                    try
                    {
                        cn.Open();

                        // indica a operação que está sendo realizada
                        int iTipoOperacao = (int)TipoOperacao.OPEXCCAD;

                        //Instancia a instanica da classe de Auditoria e configura variaveis
                        AUDITORIA auditoria = new AUDITORIA();
                        auditoria.SetarParametrosAuditoria(IdEmpresaLogada.ToString(), IdUsuarioLogado.ToString(), SiglaModulo,
                                                            this.Page.Request.UserHostName, this.Page.Request.Url.ToString(), "s", cn, iTipoOperacao);

                        // Cria um objeto de transacao para excluir os registros
                        trans = cn.BeginTransaction();

                        // exclui os registros
                        Utilitarios.Gravar(null, ds[0], AcoesPagina.Excluir, cn, trans);

                        // Efetua o commit
                        trans.Commit();
                    }
                    catch (Exception ex)
                    {
                        // trans is still null if Open or the audit setup failed before
                        // BeginTransaction, leaving nothing to roll back. Otherwise the failed
                        // work is rolled back.
                        if (trans != null)
                        {
                            trans.Rollback();
                        }
                        // The error is shown but not rethrown, so the search below still reruns
                        // and the grid reflects whatever the database now holds.
                        Utilitarios.Alerta(this.txtDesc, Utilitarios.MensagemErro(ex));
                    }
                }

                // Refaz a consulta 
                Consultar();
            }
            catch (Exception ex)
            {
                // Reached when reloading the user, creating the connection or rerunning the search
                // fails.
                Utilitarios.Alerta(this.txtDesc, Utilitarios.MensagemErro(ex));
            }
        }

        /// <summary>
        /// Guarda os filtros de pesquisa para voltar a página com os mesmos valores
        /// </summary>
        private void GuardaFiltros()
        {
            // The positions matter: RecuperaFiltros reads back description, login, company, access
            // type and status in this same order.
            FiltrosPesquisa = new string[] { txtDesc.Text, txtLogin.Text, ddlEmpresa.SelectedValue, rbTipoAcesso.SelectedValue, rbSit.SelectedValue };
        }

        /// <summary>
        /// Recupera os filtros informados na página anterior
        /// </summary>
        private void RecuperaFiltros()
        {
            // Expects the five values GuardaFiltros wrote. It is called only on a first load in
            // Consultar mode with a stored user table.
            txtDesc.Text = FiltrosPesquisa[0];
            txtLogin.Text = FiltrosPesquisa[1];
            ddlEmpresa.SelectedValue = FiltrosPesquisa[2];
            rbTipoAcesso.SelectedValue = FiltrosPesquisa[3];
            rbSit.SelectedValue = FiltrosPesquisa[4];
        }

        #endregion      
    }
}
