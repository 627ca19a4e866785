/*
 * Builds the DevExpress menu for the CA module on first load and handles a few special menu
 * clicks. The user's full menu table is fetched once per session and cached under Sessoes.Menu.
 * Each first load reuses that cache, copies only the rows for this module into a fresh
 * CarregaMenuDataTable, and hands that table to MenuDx.CarregarMenu. Clicking "Sair" ends the
 * session. "VT MANAGER" and "CONFIGURAÇÕES" write an authentication cookie from session values and
 * redirect elsewhere.
 */
using System;
using System.Data;

namespace ControleAcesso.Library.UserControls
{
    public partial class UCMenuDevExpress : System.Web.UI.UserControl
    {
        /// <summary>
        /// Filters the cached menu rows and is also passed to CarregarMenu, so rows with any other
        /// SIGLAMODULO are dropped.
        /// </summary>
        const string Modulo = "CA";

        protected void Page_Load(object sender, EventArgs e)
        {
            // The menu is built only on the first request, not rebuilt on postbacks.
            if (!IsPostBack)
            {
                ControleAcesso.Classes.Menu.DsMENU.CarregaMenuDataTable dt = new ControleAcesso.Classes.Menu.DsMENU.CarregaMenuDataTable();
                if (ControleAcesso.Classes.SessionsRep.GetSession(this.Page, ControleAcesso.Classes.Sessoes.Menu) == null)
                {
                    ControleAcesso.Classes.Usuario.USUARIO usuario = new ControleAcesso.Classes.Usuario.USUARIO();
                    // Convert.ToDecimal turns a null user id into 0, but a null company id makes
                    // ToString throw.
                    ControleAcesso.Classes.SessionsRep.AddSession(this.Page, ControleAcesso.Classes.Sessoes.Menu, usuario.GetItemAcessoByUsuario(Convert.ToDecimal(ControleAcesso.Classes.SessionsRep.GetSession(this.Page, ControleAcesso.Classes.Sessoes.IdUsuario_Logado)), ControleAcesso.Classes.SessionsRep.GetSession(this.Page, ControleAcesso.Classes.Sessoes.IdEmpresa_Logado).ToString()));
                }
                // The cast requires the cached value to be a CarregaMenuDataTable. With Modulo
                // "CA" the Select expression is SIGLAMODULO = 'CA'.
                DataRow[] rows = ((ControleAcesso.Classes.Menu.DsMENU.CarregaMenuDataTable)ControleAcesso.Classes.SessionsRep.GetSession(this.Page, ControleAcesso.Classes.Sessoes.Menu)).Select("SIGLAMODULO = '" + Modulo + "'");

                // Suspends notifications, index upkeep and constraints while rows are copied.
                // EndLoadData restores them and can throw if the copied rows break a constraint.
                dt.BeginLoadData();

                foreach (DataRow drow in rows)
                {
                    // With false, each row is added or merged by primary key without
                    // AcceptChanges. ItemArray assumes both tables share the same column layout.
                    dt.LoadDataRow(drow.ItemArray, false);
                }
                dt.EndLoadData();

                //Classe que contém os métodos de carregamento do menu.
                ControleAcesso.Classes.MenuDx MenuDX = new ControleAcesso.Classes.MenuDx(ASPxMenu1, null, "~/Default.aspx", "~/WebForms/Senha/ManutencaoSenha.aspx");

                MenuDX.CarregarMenu(dt, this.Page, Modulo);
            }
        }

        protected void ASPxMenu1_ItemClick(object source, DevExpress.Web.MenuItemEventArgs e)
        {
            // Items are matched by exact display text. Other items get no server-side action here.
            if (e.Item.Text == "Sair")
            {
                // Clearing the session also drops the cached menu, so the next login rebuilds it.
                Session.Clear();
                Response.Redirect("~/Login/Login.aspx");
            }
            else if (e.Item.Text == "VT MANAGER")
            {
                // Grava o cookie de autenticação
                Utils.Classes.Seguranca.CriarCookieAutenticacao(this.Page, ControleAcesso.Classes.SessionsRep.GetSession(this.Page, ControleAcesso.Classes.Sessoes.LoginUsuario_Logado).ToString(), 80, "idModulo=ControleAcesso" +
                        "&idUsuario=" + ControleAcesso.Classes.SessionsRep.GetSession(this.Page, ControleAcesso.Classes.Sessoes.IdUsuario_Logado).ToString() +
                        "&NomeCompleto=" + ControleAcesso.Classes.SessionsRep.GetSession(this.Page, ControleAcesso.Classes.Sessoes.NomeUsuario_Logado).ToString() +
                        "&AlteraSenha=" + ControleAcesso.Classes.SessionsRep.GetSession(this.Page, ControleAcesso.Classes.Sessoes.AlteraSenha_Login).ToString() +
                        "&idEmpresa=" + ControleAcesso.Classes.SessionsRep.GetSession(this.Page, ControleAcesso.Classes.Sessoes.IdEmpresa_Logado).ToString() +
                        "&nomeEmpresa=" + ControleAcesso.Classes.SessionsRep.GetSession(this.Page, ControleAcesso.Classes.Sessoes.NomeEmpresa_Logado).ToString() +
                        "&dataHoraLogon=" + ControleAcesso.Classes.SessionsRep.GetSession(this.Page, ControleAcesso.Classes.Sessoes.DataHora_Logon).ToString());

                // Every session value in the cookie string is read with ToString, so any missing
                // entry throws before the redirect.
                Response.Redirect("/VTManager/");
            }
            else if (e.Item.Text == "CONFIGURAÇÕES")
            {
                // Grava o cookie de autenticação
                Utils.Classes.Seguranca.CriarCookieAutenticacao(this.Page, ControleAcesso.Classes.SessionsRep.GetSession(this.Page, ControleAcesso.Classes.Sessoes.LoginUsuario_Logado).ToString(), 80, "idModulo=ControleAcesso" +
                        "&idUsuario=" + ControleAcesso.Classes.SessionsRep.GetSession(this.Page, ControleAcesso.Classes.Sessoes.IdUsuario_Logado).ToString() +
                        "&NomeCompleto=" + ControleAcesso.Classes.SessionsRep.GetSession(this.Page, ControleAcesso.Classes.Sessoes.NomeUsuario_Logado).ToString() +
                        "&AlteraSenha=" + ControleAcesso.Classes.SessionsRep.GetSession(this.Page, ControleAcesso.Classes.Sessoes.AlteraSenha_Login).ToString() +
                        "&idEmpresa=" + ControleAcesso.Classes.SessionsRep.GetSession(this.Page, ControleAcesso.Classes.Sessoes.IdEmpresa_Logado).ToString() +
                        "&nomeEmpresa=" + ControleAcesso.Classes.SessionsRep.GetSession(this.Page, ControleAcesso.Classes.Sessoes.NomeEmpresa_Logado).ToString() +
                        "&dataHoraLogon=" + ControleAcesso.Classes.SessionsRep.GetSession(this.Page, ControleAcesso.Classes.Sessoes.DataHora_Logon).ToString());

                // Writes the same cookie as the VT MANAGER branch; only the target root differs.
                Response.Redirect("/Configuracoes/");
            }
        }
    }
}
