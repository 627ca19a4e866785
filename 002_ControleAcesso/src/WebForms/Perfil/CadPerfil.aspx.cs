/*
 * Code-behind for the page that creates, edits or views an access profile and the list of
 * companies linked to it. On first load it fills the company and module dropdowns, reads the page
 * action, and prepares the page for inclusion, alteration or viewing. The profile's company rows
 * live in a session DataTable. The grid is rebound from that table on every postback, and the add
 * and delete buttons change only that in-memory table, where new rows get negative ids from a
 * counter in ViewState. Saving validates the form into a detached PERFIL row and hands it,
 * together with the company table, to PERFIL.SalvarPerfil, then redirects either to the
 * consultation page or to a fresh inclusion page.
 */
using System;
using System.Collections;
using System.Data;
using ControleAcesso.Classes;
using ControleAcesso.Classes.Empresa;
using static ControleAcesso.Classes.DominioCA;
using ControleAcesso.Classes.Perfil;
using ControleAcesso.Classes.Modulo;
using Lib;
using Utils.Classes;
using System.Web.UI;
using System.Web.UI.WebControls;
using ControleAcesso.Library.MasterPages;
namespace ControleAcesso.WebForms.Perfil
{
    public partial class CadPerfil : CadastroBase
    {
/// <summary>
/// Path da Página Consulta de Pefile
/// </summary>
        public const string PaginaConsulta = "/WebForms/Perfil/ConsPerfil.aspx";
        /// <summary>
        /// Profile id parsed from the "Id" query string in alteration and view. It is a plain
        /// field, so it only holds its value for the current request.
        /// </summary>
        decimal codigo;

        #region Propriedades

        /// <summary>
        /// Company rows of the profile, kept in session under "PerfilEmpresa" so they survive
        /// postbacks. The grid, the add and delete handlers, and the save all work on this same
        /// table.
        /// </summary>
        private DsPERFIL.PERFILEMPRESADataTable PerfilEmpresa
        {
            get { return Utilitarios.GetSession<DsPERFIL.PERFILEMPRESADataTable>(this,"PerfilEmpresa"); }
            set { Utilitarios.AddSession<DsPERFIL.PERFILEMPRESADataTable>(this,"PerfilEmpresa", value); }
        }

        //id utilizado para que ao inserir um item na grid das empresas do perfil esse id seja unico de referencia
        private decimal idPerfilEmpresa
        {
            // A missing ViewState entry makes the unboxing cast throw, and the catch then returns
            // 0, so the first GeraValor call yields -1.
            get
            {
                try
                {
                    return (decimal)Utilitarios.GetViewState(ViewState, "idPerfilEmpresa");
                }
                catch
                {
                    return 0;
                }
            }
            set
            {
                Utilitarios.AddViewState(ViewState, "idPerfilEmpresa", value);
            }
        }

        // variavel que verifica testa se vai ser é só alteração da descriçao dos perfis
        private bool Visualizacao
        {
            // False until PreparaVisualizacao sets it. It is kept in ViewState so that later
            // rebinds keep the delete button off in view mode.
            get
            {
                if (Utilitarios.GetViewState(ViewState, "VISUALIZACAO") == null)
                    return false;
                return (bool)Utilitarios.GetViewState(ViewState, "VISUALIZACAO");
            }
            set { Utilitarios.AddViewState(ViewState, "VISUALIZACAO", value); }
        }

        //verifica se o usuario pode trocar de empresa para o seu CPF
        private bool MulTiplasEmpresa
        {
            // Computed once in CarregarListaEmpresas on the first request and read back from
            // ViewState on postbacks. It defaults to false when it is absent.
            get
            {
                if (Utilitarios.GetViewState(ViewState, "MulTiplasEmpresa") == null)
                    return false;
                return (bool)Utilitarios.GetViewState(ViewState, "MulTiplasEmpresa");
            }
            set { Utilitarios.AddViewState(ViewState, "MulTiplasEmpresa", value); }
        }

        #endregion

        #region [### PAGE_LOAD ###]
        /// <summary>
        /// On the first request this prepares the form for the action in the query. On postbacks it
        /// only rebinds the company grid from session.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            ((Cadastro)Master).Titulo = "Cadastrar Perfis de Acesso";

            // CarregarListaEmpresas must run before the Prepara methods, because it sets
            // MulTiplasEmpresa, which BindPerfilEmpresa reads.
            if (!IsPostBack)
            {
                CarregarListaEmpresas();

                // Any action other than these three leaves the form unprepared.
                switch (Utilitarios.GetAcao())
                {
                    case AcoesPagina.NOVO:
                        PreparaInclusao();
                        break;

                    case AcoesPagina.ALTERAR:
                        PreparaAlteracao();
                        break;

                    case AcoesPagina.VISUALIZAR:
                        PreparaVisualizacao();
                        break;
                }
                ASPxPageControl1.ActiveTabIndex = 0;

                ScriptManager.GetCurrent(this.Page).SetFocus(txtDesc);
            }
            else
                if (PerfilEmpresa != null)
                {
                    // The grid is rebound before the event handlers run, so the row selection and
                    // GetRowValues see the session data; this is skipped when no table exists yet.
                    BindPerfilEmpresa();
                }
        }
        #endregion

        #region [### EVENTOS ###]
        /// <summary>
        /// Salvar(false) reopens the page empty for another record, while Salvar(true) returns to
        /// the consultation page.
        /// </summary>
        protected void btnSalvarNovo_Click(object sender, EventArgs e)
        {
                Salvar(false);
        }
        protected void btnSalvarFechar_Click(object sender, EventArgs e)
        {
                Salvar(true);
        }
        protected void btnHistorico_Click(object sender, EventArgs e)
        {
            // The history popup is keyed by the "Id" in the current query string.
            ChamaPopupHistorico(DomFuncionalidadeModuloCA.Cadastrar_Perfil, "Perfil de Acesso");
        }
        protected void btnFechar_Click(object sender, EventArgs e)
        {
            // Passes the code back when the code box has one, so the consultation page can
            // position on that record.
            if (!txtCodigo.Text.Equals(string.Empty))
                Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.CONSULTAR, "Id", txtCodigo.Text));
            else
                Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.CONSULTAR));
        }
        /// <summary>
        /// Adds the company selected in ddlEmpresa to the grid.
        /// </summary>
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            CarregaEmpresaDrop();
        }

        /// <summary>
        /// Removes the rows checked in the grid from the session table.
        /// </summary>
        protected void btnExcluir_Click(object sender, EventArgs e)
        {
            ExcluiItemListagem();
        }
#endregion

        #region [### OPERACOES_PAGINA ##]
        /// <summary>
        /// Module list is loaded without a situation filter, unlike inclusion, which passes the
        /// active value. The profile row comes from DadosPesquisa, looked up by IDPERFIL.
        /// </summary>
        private void PreparaAlteracao()
        {
            try
            {
                ((Cadastro)Master).Titulo = "Alterar Perfis";

                CarregaListaModulo(null);

                // A missing "Id" converts to 0, and a non-numeric one throws FormatException,
                // which the catch below shows as an alert.
                codigo = Convert.ToDecimal(Request.QueryString["Id"]);

                DsPERFIL.PERFILRow perfilrw = ((DsPERFIL.PERFILDataTable)DadosPesquisa).FindByIDPERFIL(codigo);

                Utilitarios.PreparaAlteracao(Page, perfilrw);

                PERFIL perfil = new PERFIL();
                // Replaces any earlier session table with the company links read for this profile.
                PerfilEmpresa = perfil.GetEmpresasByPerfil(codigo.ToString());

                BindPerfilEmpresa();

            }
            catch (Exception x)
            {
                Utilitarios.Alerta(txtCodigo, Utilitarios.MensagemErro(x));
            }
        }

        /// <summary>
        /// Loads the same data as PreparaAlteracao but leaves the page read-only.
        /// </summary>
        private void PreparaVisualizacao()
        {
            try
            {
                ((Cadastro)Master).Titulo = "Visualizar Perfis";

                CarregaListaModulo(null);

                codigo = Convert.ToDecimal(Request.QueryString["Id"]);

                DsPERFIL.PERFILRow perfilrw = ((DsPERFIL.PERFILDataTable)DadosPesquisa).FindByIDPERFIL(codigo);

                Utilitarios.PreparaVisualizacao(Page, perfilrw);

                PERFIL perfil = new PERFIL();
                PerfilEmpresa = perfil.GetEmpresasByPerfil(codigo.ToString());

                // Must be set before BindPerfilEmpresa, which reads it to decide whether to enable
                // delete.
                Visualizacao = true;
                BindPerfilEmpresa();

                // In view mode the grid is still bound, but saving, adding and removing are switched off.
                btnSalvarFechar.Enabled = false;
                btnSalvarNovo.Enabled = false;
                btnAdd.Enabled = false;
            }
            catch (Exception x)
            {
                Utilitarios.Alerta(txtCodigo, Utilitarios.MensagemErro(x));
            }
        }

        /// <summary>
        /// Only active modules are offered. The company list starts with just the logged-in
        /// company.
        /// </summary>
        private void PreparaInclusao()
        {
            int ativo = (int)Utilitarios.Ativo.Ativo;
            try
            {
                ((Cadastro)Master).Titulo = "Incluir Perfis";

                CarregaListaModulo(ativo);

                Utilitarios.PreparaInclusao(Page);

                // A fresh empty table drops any company rows left in session from an earlier
                // record.
                PerfilEmpresa = new DsPERFIL.PERFILEMPRESADataTable();

                CarregaEmpresaAtual();

                // History is off because the record does not exist yet.
                btnHistorico.Enabled = false;
            }
            catch (Exception x)
            {
                Utilitarios.Alerta(txtCodigo, Utilitarios.MensagemErro(x));
            }
        }
        #endregion

        #region [### METODOS ###]
        /// <summary>
        /// ValidaPreenchimento copies the form into the detached row dr and returns an empty string
        /// when all fields pass, or otherwise the message to show.
        /// </summary>
        private void Salvar(bool fechar)
        {
            DsPERFIL.PERFILDataTable perfildt = new DsPERFIL.PERFILDataTable();
            DataRow dr = perfildt.NewRow();

            string msg = Utilitarios.ValidaPreenchimento(Page, dr);

            if (msg == string.Empty)
            {
                try
                {
                    PERFIL perfil = new PERFIL();

                    // Redirects only when SalvarPerfil returns true. Any exception is shown as an
                    // alert and the page stays as it is.
                    if (perfil.SalvarPerfil(dr, IdEmpresaLogada.ToString(), IdUsuarioLogado.ToString(), SiglaModulo, Page.Request.UserHostName, Page.Request.Url.ToString(), Page, PerfilEmpresa, Utilitarios.GetAcao()))
                    {
                        Salvo(fechar);
                    }
                }
                catch (Exception x)
                {
                    Utilitarios.Alerta(txtCodigo, Utilitarios.MensagemErro(x));
                }
            }
            else
                Utilitarios.Alerta(txtCodigo, msg);
        }

        /// <summary>
        /// Clears the master's Salvo flag when closing, or sets it to true when reopening in NOVO
        /// mode on the same path.
        /// </summary>
        private void Salvo(bool fechar)
        {
            if (fechar)
            {
                ((Cadastro)Master).Salvo = null;

                if (Request.QueryString["Id"] != null)
                {
                    // Keeps the original "Id" so the consultation page can locate the saved
                    // record.
                    Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.CONSULTAR, "Id", Request.QueryString["Id"]));
                }
                else
                {
                    Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.CONSULTAR));
                }
            }
            else
            {
                ((Cadastro)Master).Salvo = true;
                Response.Redirect(Utilitarios.Redirecionar(Page.Request.Path, AcoesPagina.NOVO));
            }
        }

        // operação para carregar os dados de Empresa dentro da Grid usado em alteração
        private void BindPerfilEmpresa()
        {
            try
            {
                // IDPERFILEMPRESA is the key that ExcluiItemListagem reads back from selected
                // rows.
                grdItem.KeyFieldName = "IDPERFILEMPRESA";
                grdItem.DataSource = PerfilEmpresa;
                grdItem.DataBind();

                // With the multi-company permission, delete is enabled only outside view mode and
                // when rows exist. Without it, delete, add and the dropdown are all disabled,
                // since MulTiplasEmpresa is false there.
                if (MulTiplasEmpresa)
                    btnExcluir.Enabled = !Visualizacao && PerfilEmpresa != null && PerfilEmpresa.Rows.Count > 0;
                else
                {
                    btnExcluir.Enabled = MulTiplasEmpresa;
                    btnAdd.Enabled = MulTiplasEmpresa;
                    ddlEmpresa.Enabled = MulTiplasEmpresa;
                }
            }
            catch (Exception x)
            {
                Utilitarios.Alerta(ddlEmpresa, Utilitarios.MensagemErro(x));
            }
        }

        // operação usada em Inclusão para inserir a empresa ativa na grid
        private void CarregaEmpresaAtual()
        {
            // In inclusion txtCodigo is normally empty, so InserirPerfilEmpresa stores -1 as the
            // profile id.
            InserirPerfilEmpresa(IdEmpresaLogada.ToString(), txtCodigo.Text, NomeEmpresaLogada, GetCnpjEmpresa(IdEmpresaLogada));
        }

        // operação para empresa vim do ddlEmpresa quando o botao de add empresa é setado se for Alteração
        private void CarregaEmpresaDrop()
        {
            try
            {
                // An empty selection is ignored here without an alert.
                if (ddlEmpresa.SelectedValue != string.Empty)
                    InserirPerfilEmpresa(ddlEmpresa.SelectedValue, txtCodigo.Text, ddlEmpresa.SelectedItem.Text, GetCnpjEmpresa(decimal.Parse(ddlEmpresa.SelectedValue)));
            }
            catch (Exception x)
            {
                Utilitarios.Alerta(ddlEmpresa, Utilitarios.MensagemErro(x));
            }
        }

        /// <summary>
        /// Returns an empty string when no company row exists or CNPJ is DBNull. The DBNull check
        /// comes first because the typed CNPJ accessor throws on null columns.
        /// </summary>
        private string GetCnpjEmpresa(decimal idEmpresa)
        {
            EMPRESA empresa = new EMPRESA();

            DsEMPRESA.EMPRESADataTable dt = empresa.GetEmpresaByIDEmpresa(idEmpresa);
            if (dt.Rows.Count > 0)
            {
                if (dt[0]["CNPJ"] != DBNull.Value)
                    return dt[0].CNPJ;
                return string.Empty;
            }
            return string.Empty;
        }

        //gera um valor unico para o ID da Empresa usado na Grid  que é negativo por causa do Relacionamento com o banco de dados(IDPERFILEMPRESA -> ID_PERFIL)
        private decimal GeraValor()
        {
            // The counter is incremented and then negated. From 0, the first call gives -1 and the
            // second -2, and the counter persists in ViewState across postbacks.
            idPerfilEmpresa = idPerfilEmpresa + 1;
            return idPerfilEmpresa * -1;
        }

        //operação para inserir uma nova empresa dentro da Grid de Empresa
        private void InserirPerfilEmpresa(string idEmpresa, string idPerfil,string DescricaoEmpresa,string CNPJEmpresa)
        {
            if (idEmpresa == "")
            {
                Utilitarios.Alerta(ddlEmpresa, "Selecione a Empresa antes de continuar!");
                return;
            }

            // DataTable.Select skips rows marked Deleted by default, so a company removed from the
            // grid can be added again.
            if(PerfilEmpresa.Select("IDEMPRESA = " + idEmpresa).Length != 0)
            {
                Utilitarios.Alerta(ddlEmpresa, "Empresa já Relacionada na Listagem do Perfil!");
                return;
            }

            // A profile that is not yet saved gets -1 as its id in the row.
            if(idPerfil == null || idPerfil == string.Empty)
            {
                idPerfil = "-1";
            }

            try
            {
                DsPERFIL.PERFILEMPRESARow newRowEmpresaPerfil = PerfilEmpresa.NewPERFILEMPRESARow();

                newRowEmpresaPerfil.IDPERFILEMPRESA = GeraValor();
                newRowEmpresaPerfil.IDPERFIL = decimal.Parse(idPerfil);
                newRowEmpresaPerfil.IDEMPRESA = decimal.Parse(idEmpresa);
                newRowEmpresaPerfil.APELIDO = DescricaoEmpresa;
                newRowEmpresaPerfil.CNPJ = CNPJEmpresa;

                // The row goes into the session table, so it persists across postbacks until save.
                // A parse failure above is caught and shown as an alert.
                PerfilEmpresa.AddPERFILEMPRESARow(newRowEmpresaPerfil);

                BindPerfilEmpresa();
            }
            catch (Exception x)
            {
                Utilitarios.Alerta(ddlEmpresa, Utilitarios.MensagemErro(x));
            }
        }

        //operação para ecluir uma empresa da Grid de Empresa, usada em alteração
        private void ExcluiItemListagem()
        {
            try
            {
                string chavesSelecionadas = null;                
                // Builds a ";"-joined key list; for example, keys -1 and 5 give ";-1;5", and the
                // leading empty piece is skipped below.
                for (int i = 0; i < grdItem.VisibleRowCount; i++)
                {
                    if (grdItem.Selection.IsRowSelected(i))
                    {
                        chavesSelecionadas = chavesSelecionadas + ";" + grdItem.GetRowValues(i, "IDPERFILEMPRESA");

                    }
                }
                if (chavesSelecionadas != null)
                {
                    string[] arr = chavesSelecionadas.Split(';');
                    foreach (string str in arr)
                    {
                        if (str.Trim() != "")
                        {
                            // Rows still in the Added state are removed outright by Delete, while
                            // other rows stay in the table marked Deleted.
                            PerfilEmpresa.FindByIDPERFILEMPRESA(decimal.Parse(str)).Delete();
                        }
                    }
                }
                else
                {
                    // The grid is rebound in both branches.
                    Utilitarios.Alerta(ddlEmpresa, "Nenhuma Empresa foi selecionada para a operação de Exclusão.");
                }

                BindPerfilEmpresa();
            }
            catch (Exception x)
            {
                Utilitarios.Alerta(ddlEmpresa, Utilitarios.MensagemErro(x));
            }
        }

        /// <summary>
        /// situacao filters the module list, and null is passed through unchanged; existing items
        /// are cleared first.
        /// </summary>
        private void CarregaListaModulo(decimal? situacao)
        {
            MODULO modulo = new MODULO();

            ddlModulo.Items.Clear();
            ddlModulo.Items.AddRange(modulo.GetListaModulo(null, null, null, situacao));
        }

        //Usada para popular a Drop de Empresa e preparar alguns Controles
        private void CarregarListaEmpresas()
        {
            // Only active companies are listed. The ADM_MULT_EMP check against the session menu
            // table then decides whether more than one company can be linked.
            int ativo = (int)Utilitarios.Ativo.Ativo;
            EMPRESA empresa = new EMPRESA();

            ddlEmpresa.Items.Clear();
            ddlEmpresa.Items.AddRange(empresa.GetListaEmpresaTodas(null, null, ativo, null));

            // Verificacao para a continuação da possibilidade de acrecentar mais de uma empresa
            MulTiplasEmpresa = Seguranca.ControlaOperacaoRestrita(this.Page, "ADM_MULT_EMP", null, (DataTable)Classes.SessionsRep.GetSession(this.Page, Classes.Sessoes.Menu));
        }

        private void ChamaPopupHistorico(DomFuncionalidadeModuloCA funcionalidade, string tituloPopup)
        {
            try
            {
                // Parameters for the audit consultation page: module, feature, record id, title
                // and the "GeraPostBackVolta" flag.
                Hashtable pars = new Hashtable();
                pars.Add("Sigla", SiglaModulo);
                pars.Add("Func", funcionalidade.GetHashCode().ToString());
                pars.Add("Id1", Request.QueryString["Id"]);
                pars.Add("Titulo", tituloPopup);
                pars.Add("GeraPostBackVolta", "n");
                // Opens a 470 by 770 modal centred in the window showing the audit consultation
                // page.
                PopUpModalDX.CriarPopupModal(popUp, 470, 770, true, true, DevExpress.Web.PopupVerticalAlign.WindowCenter, "Histórico", Utilitarios.Redirecionar("/ControleAcesso/WebForms/Auditoria/ConsAuditoria.aspx", AcoesPagina.CONSULTAR, pars));
            }
            catch (Exception x)
            {
                Utilitarios.Alerta(txtCodigo, Utilitarios.MensagemErro(x));
            }
        }
        #endregion
    }
}
