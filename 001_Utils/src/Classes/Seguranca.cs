using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.Security;
using Utils.Controls;
using Utils.Struct;

namespace Utils.Classes
{
    public class Seguranca
    {
        /// <summary>Obtém o cookie de autenticação pelo seu nome</summary>
        /// <param name="pagina">Página atual</param>
        /// <returns>Se o ticket de autenticação é válido ou não</returns>
        /// <remarks>
        /// Rebuilds the Session keys from the Forms Authentication cookie. Returns false when the
        /// cookie is missing, cannot be decrypted, has expired or cannot be parsed.
        /// </remarks>
        public static bool ObterCookieAutenticacao(Page pagina)
        {
            string cookieName = FormsAuthentication.FormsCookieName;
            HttpCookie authCookie = pagina.Request.Cookies[cookieName];
            // With no cookie, the session is left untouched.
            if (authCookie == null)
            {
                return false;
            }

            FormsAuthenticationTicket authTicket = null;
            try
            {
                // Decrypt can throw on a malformed cookie value; that is treated as not
                // authenticated.
                authTicket = FormsAuthentication.Decrypt(authCookie.Value);
            }
            catch (Exception)
            {
                return false;
            }

            // An expired ticket is not authenticated.
            if (authTicket == null || authTicket.Expired)
            {
                return false;
            }
            try
            {
                // Obtém os dados do usuario do cookie para a Session do usuario.
                // The login name is stored before UserData is parsed, so it is set even if parsing
                // fails.
                pagina.Session["LoginUsuario_Logado"] = authTicket.Name;
                // UserData is read by position, not by key: index 0 is idModulo, then idUsuario,
                // NomeCompleto, AlteraSenha, idEmpresa, nomeEmpresa and dataHoraLogon. For example
                // "idModulo=PortalUsuario&idUsuario=7&..." gives idModulo at 0. With fewer than 7
                // parts the indexing throws and the method returns false, but LoginUsuario_Logado
                // and any earlier keys are already in Session.
                string[] perfil = authTicket.UserData.Split('&');
                string valor; //varíavel que contém os dados a serem atribuídos a session.
                //VERIFICA MODULO
                if (perfil[0].Contains("idModulo"))
                {
                    // Replace removes the key text wherever it appears, leaving the value.
                    valor = perfil[0].Replace("idModulo=", string.Empty);
                    // Only "PortalUsuario" sends the user to the portal on exit; any other module
                    // uses the login page.
                    switch (valor)
                    {
                        case "PortalUsuario":
                            {
                                pagina.Session["PAGINASAIR"] = "/PortalUsuario/Default.aspx";
                                break;
                            }

                        default:
                            {
                                pagina.Session["PAGINASAIR"] = "/ControleAcesso/Login/Login.aspx";
                                break;
                            }
                    }
                }

                //IDUSUARIO
                if (perfil[1].Contains("idUsuario"))
                {
                    valor = perfil[1].Replace("idUsuario=", string.Empty);
                    // A non-numeric id makes Convert throw, which ends in the catch and returns
                    // false.
                    pagina.Session["IdUsuario_Logado"] = Convert.ToInt32(valor);
                }

                //NOME USUARIO
                if (perfil[2].Contains("NomeCompleto"))
                {
                    valor = perfil[2].Replace("NomeCompleto=", string.Empty);
                    pagina.Session["NomeUsuario_Logado"] = valor;
                }

                //ALTERA SENHA
                if (perfil[3].Contains("AlteraSenha"))
                {
                    valor = perfil[3].Replace("AlteraSenha=", string.Empty);
                    pagina.Session["AlteraSenha_Login"] = valor;
                }

                //ID EMPRESA
                if (perfil[4].Contains("idEmpresa"))
                {
                    valor = perfil[4].Replace("idEmpresa=", string.Empty);
                    pagina.Session["IdEmpresa_Logado"] = Convert.ToInt32(valor);
                }

                //NOME EMPRESA
                if (perfil[5].Contains("nomeEmpresa"))
                {
                    valor = perfil[5].Replace("nomeEmpresa=", string.Empty);
                    pagina.Session["NomeEmpresa_Logado"] = valor;
                }

                //DATAHORA LOGON
                if (perfil[6].Contains("dataHoraLogon"))
                {
                    valor = perfil[6].Replace("dataHoraLogon=", string.Empty);
                    // Parsed with the current culture, so the format written into the ticket must
                    // match it.
                    pagina.Session["DataHora_Logon"] = Convert.ToDateTime(valor);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>Grava o cookie de autenticação</summary>
        /// <param name="pagina">Página atual</param>
        /// <param name="Usuario">Nome do usuário que está logado no sistema</param>
        /// <param name="minutos">Quantidade de minutos que o cookie vai durar</param>
        /// <param name="dadosUsuario">Informações relevantes a respeito do usuário logado</param>
        /// <returns>Se o cookie foi gravado ou não</returns>
        public static bool CriarCookieAutenticacao(Page pagina, string Usuario, int minutos, string dadosUsuario)
        {
            try
            {
                // Version 1 and non-persistent. The ticket expires "minutos" after DateTime.Now.
                // dadosUsuario must use the '&'-separated key=value layout that
                // ObterCookieAutenticacao reads, for example
                // "idModulo=PortalUsuario&idUsuario=12&...".
                FormsAuthenticationTicket ticket = new FormsAuthenticationTicket(
                1,
                Usuario,
                DateTime.Now,
                DateTime.Now.AddMinutes(minutos),
                false,
                dadosUsuario);
                string encriptografado = FormsAuthentication.Encrypt(ticket);
                // The cookie has no Expires value, so the browser drops it when it closes.
                HttpCookie authCookie = new HttpCookie(FormsAuthentication.FormsCookieName, encriptografado);
                pagina.Response.Cookies.Add(authCookie);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>Controla a exibição e utilização das operações restritas</summary>
        /// <param name="pagina">Página atual</param>
        /// <param name="NomeOperacaoRestrita">Nome da operação restrita</param>
        /// <param name="URL">Caminho da página no final: "CadastroCliente.aspx" onde a operação terá efeito</param>
        /// <param name="dtPermissoes">Tabela com as permissões do usuário na página atual ex.: CadastroCliente.aspx</param>
        /// <returns>Se a operação é permitida ou não</returns>
        /// <remarks>
        /// Returns true only when a TIPOOBJ 3 row named NomeOperacaoRestrita exists and its URL
        /// fits the URL rule.
        /// </remarks>
        public static bool ControlaOperacaoRestrita(Page pagina, string NomeOperacaoRestrita, string URL, DataTable dtPermissoes)
        {
            try
            {
                DataRow[] linhaTabela;
                // Only whether URL is empty matters here. The row's own URL is compared against
                // the request path, not this argument.
                if (URL != null && URL != string.Empty) //ESTA ÚLTIMA CONDIÇÃO VALIDA A OPERAÇÃO EM UMA PÁGINA ESPECÍFICA
                {
                    // Type 3 is a restricted operation. Single quotes are doubled so the name
                    // cannot break the filter expression. Only the first matching row is
                    // considered.
                    linhaTabela = dtPermissoes.Select("TIPOOBJ = 3 AND NOMEOBJ = '" + NomeOperacaoRestrita.Trim().Replace("'", "''") + "'");
                    if (linhaTabela != null && linhaTabela.Length > 0)
                    {
                        if (linhaTabela[0]["URL"] != DBNull.Value)
                        {
                            // A case-insensitive substring test, so the stored URL may be just the
                            // page file name.
                            if (!pagina.Request.Path.ToLower().Contains(linhaTabela[0]["URL"].ToString().ToLower()))
                            {
                                linhaTabela = null;
                            }
                        }
                        else
                        {
                            linhaTabela = null;
                        }
                    }
                    else
                    {
                        linhaTabela = null;
                    }
                }
                else
                {
                    // Without a URL, the operation is allowed only when its first row is not tied
                    // to any page.
                    linhaTabela = dtPermissoes.Select("TIPOOBJ = 3 AND NOMEOBJ = '" + NomeOperacaoRestrita.Trim().Replace("'", "''") + "'");
                    if (linhaTabela != null && linhaTabela.Length > 0)
                    {
                        if (linhaTabela[0]["URL"] != DBNull.Value)
                        {
                            linhaTabela = null;
                        }
                    }
                    else
                    {
                        linhaTabela = null;
                    }
                }
                if (linhaTabela != null && linhaTabela.Length > 0)
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                // Rethrown as a plain Exception that keeps only the message.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>Controla as permissões de acesso na página exibindo botões, abas, campos, etc. conforme permissão</summary>
        /// <param name="pagina">Página atual</param>
        /// <param name="dtPermissoes">Tabela com as permissões do usuário na página atual ex: CadastroLinha.aspx</param>
        /// <remarks>
        /// Sets the page's rights from the permission rows. With no matching page row it signs the
        /// user out and redirects.
        /// </remarks>
        public static void ControlaAcesso(Page pagina, DataTable dtPermissoes)
        {
            bool autorizado = false;
            BotaoAcao botao;

            //Seta as propriedades da tela para os botões padrões (Incluir, Alterar, etc)
            System.Collections.Generic.List<BotaoAcao> listaBotEspecifico = new System.Collections.Generic.List<BotaoAcao>();

            for (int i = 0; i < dtPermissoes.Rows.Count; i++)
            {
                // Rows without a URL take no part in page, tab or action checks.
                if (dtPermissoes.Rows[i]["URL"].ToString() != string.Empty)
                {
                    //0 (Pagina) / 1 (Aba) / 2 (Ação especifica) / 3 (Operação Restrita) / 4 (Módulo)
                    if (dtPermissoes.Rows[i]["TIPOOBJ"].ToString() == "0" || dtPermissoes.Rows[i]["TIPOOBJ"].ToString() == "1")
                    {
                        //Valida se a página atual possui alguma permissão diferente de "Ação Especifica":
                        // The request path is matched by case-insensitive substring, so a short
                        // URL in the table can match many pages.
                        if (!pagina.Page.Request.Path.ToLower().Contains(dtPermissoes.Rows[i]["URL"].ToString().ToLower())) continue;

                        autorizado = true;
                        // Permission flags are "1" for allowed; any other value, including empty,
                        // denies.
                        if (pagina is ConsultaBase)
                        {
                            ((ConsultaBase)pagina).PermiteIncluir = dtPermissoes.Rows[i]["PERMITEINC"].ToString() == "1";
                            ((ConsultaBase)pagina).PermiteAlterar = dtPermissoes.Rows[i]["PERMITEALT"].ToString() == "1";
                            ((ConsultaBase)pagina).PermiteExcluir = dtPermissoes.Rows[i]["PERMITEEXC"].ToString() == "1";
                            ((ConsultaBase)pagina).PermiteVisualizar = dtPermissoes.Rows[i]["PERMITEVIS"].ToString() == "1";
                        }

                        // The loop goes on, so type 2 rows that come after it are still added to
                        // the specific-action list.
                        continue;
                    }
                }

                //Busca todas ações especificas pertinentes a página e monta uma lista
                if (dtPermissoes.Rows[i]["URL"].ToString() != string.Empty &&
                    dtPermissoes.Rows[i]["TIPOOBJ"].ToString() == "2" &&
                    dtPermissoes.Rows[i]["NOMEOBJ"].ToString() != string.Empty &&
                    pagina.Page.Request.Path.ToLower().Contains(dtPermissoes.Rows[i]["URL"].ToString().ToLower()))
                {
                    // Foi Colocado este IF para controlar os botões de ação específica dentro de uma pagina que e herança de um consulta padrão
                    // Sendo assim os botões (Incluir, Alterar, Excluir, Visualizar) e seus objetos (Facebox, iframe, reset dos campos, etc.) são atualizados corretamente
                    // quando for permitido este direito para acada grupo
                    // Only a ConsultaBase keeps the list. The same list instance is assigned
                    // again for each matching row.
                    // Add o objeto na coleção de Ação Especifica
                    botao = new BotaoAcao();
                    botao.nomeBotao = dtPermissoes.Rows[i]["NOMEOBJ"].ToString();
                    listaBotEspecifico.Add(botao);
                    // Seta a Propriedades dos botões de Ação Especifica na coleção
                    if (pagina is ConsultaBase)
                        ((ConsultaBase)pagina).BotoesAcaoEspecifica = listaBotEspecifico;
                }
            }
            // With no matching page or tab row, the user is signed out. Response.Redirect ends the
            // response, so the button images are swapped only for authorised users.
            if (!autorizado)
            {
                pagina.Page.Session.Clear();
                FormsAuthentication.SignOut();
                pagina.Page.Response.Redirect("~/Default.aspx");
            }
            else
            {
                //Controla as imagens dos botões da página que não usam as imagens padrão
                ControlaImagensBotoesPaginas(pagina);
            }
        }

        /// <summary>Controla a exibição as imagens dos botões da página de acordo com os dados da tabela "MODURLBOTAO"</summary>
        /// <param name="pagina">Página atual</param>
        /// <remarks>
        /// Applies the per-page button images held in Application["BOTOES"]. It does nothing when
        /// that table is not loaded.
        /// </remarks>
        public static void ControlaImagensBotoesPaginas(Control pagina)
        {
            try
            {
                // Without an application "BOTOES" table nothing is changed.
                DataTable dt = (DataTable)pagina.Page.Application["BOTOES"];

                if (dt != null)
                {
                    // This is set on the table shared by the whole application, so it applies to
                    // every request that reads it.
                    dt.CaseSensitive = false;

                    string url = pagina.Page.Request.Path;
                    // This LIKE is reversed: a row matches when the current request path contains
                    // its URL, compared without case. For example,
                    // "/Cadastro/CadastroCliente.aspx" matches "CadastroCliente.aspx".
                    foreach (DataRow linha in dt.Select("'" + url.Replace("'", "''") + "' LIKE '%'+URL+'%'"))
                    {
                        // Rows without any image are skipped, so the buttons keep their markup
                        // images.
                        if ((linha["IMAGEMATIVA"] != DBNull.Value && linha["IMAGEMATIVA"].ToString() != string.Empty) ||
                           (linha["IMAGEMHOVER"] != DBNull.Value && linha["IMAGEMHOVER"].ToString() != string.Empty) ||
                           (linha["IMAGEMDESAT"] != DBNull.Value && linha["IMAGEMDESAT"].ToString() != string.Empty))
                        {
                            ProcuraBotao(pagina, linha);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>Troca dinâmicamente as imagens dos botões de acordo com a configurada na tabela "MODURLBOTAO"</summary>
        /// <param name="botao">Botão da página</param>
        /// <param name="linha">Linha da operação restrita com as informações das imagens dos botões</param>
        private static void TrocaImagemBotao(Control botao, DataRow linha)
        {
            // The ID is compared to NOMEOBJ without case. Each empty image column leaves that
            // image unchanged.
            if (((HoverImageButton)botao).ID.ToUpper() == linha["NOMEOBJ"].ToString().ToUpper())
            {
                if (linha["IMAGEMATIVA"] != DBNull.Value && linha["IMAGEMATIVA"].ToString() != string.Empty)
                {
                    ((HoverImageButton)botao).ImageUrl = linha["IMAGEMATIVA"].ToString();
                }

                if (linha["IMAGEMDESAT"] != DBNull.Value && linha["IMAGEMDESAT"].ToString() != string.Empty)
                {
                    ((HoverImageButton)botao).DisabledImageUrl = linha["IMAGEMDESAT"].ToString();
                }

                if (linha["IMAGEMHOVER"] != DBNull.Value && linha["IMAGEMHOVER"].ToString() != string.Empty)
                {
                    ((HoverImageButton)botao).HoverImageUrl = linha["IMAGEMHOVER"].ToString();
                }
            }
        }

        /// <summary>Busca todos botões contidos na página</summary>
        /// <param name="controle">Página atual, ou controle dentro dela</param>
        /// <param name="linha">Linha da operação restrita com as informações das imagens dos botões</param>
        private static void ProcuraBotao(Control controle, DataRow linha)
        {
            // This walks the control tree depth-first, looking for HoverImageButton controls to
            // pass to TrocaImagemBotao.
            //Se essa página contiver controles
            if (controle.Controls.Count > 0)
            {
                foreach (Control filho in controle.Controls)
                {
                    // The test is on the container and not on the child. Only the exact
                    // HoverImageButton type matches; derived types are searched as containers.
                    if (controle.GetType() == typeof(HoverImageButton))
                    {
                        TrocaImagemBotao(controle, linha);
                    }
                    else
                    {
                        ProcuraBotao(filho, linha);
                    }
                }
            }
            else if (controle.GetType() == typeof(HoverImageButton))
            {
                TrocaImagemBotao(controle, linha);
            }
        }

        /// <summary>Valida se o usuário tem permissão a acessar um endereço de página especifica</summary>
        /// <param name="url">Endereço completo da página que está sendo tentado o acesso</param>
        /// <param name="dtPermissao">Tabela de permissões do usuário na respectiva página: 'Permissao'</param>
        /// <returns>Se o usuário tem permissão ou não</returns>
        public static bool ValidaAcessoUrl(string url, DataTable dtPermissao)
        {
            try
            {
                bool autoriza = false;

                if (dtPermissao != null)
                {
                    for (int i = 0; i < dtPermissao.Rows.Count; i++)
                    {
                        // A case-sensitive test on rows of any TIPOOBJ: the address, without its
                        // query string, must end with the row's URL. A null url throws here and
                        // returns false.
                        if (dtPermissao.Rows[i]["URL"].ToString() != string.Empty &&
                            url.Split('?')[0].EndsWith(dtPermissao.Rows[i]["URL"].ToString()))
                        {
                            autoriza = true;
                            break;
                        }
                    }
                }

                return autoriza;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>Valida se o usuário tem permissão a acessar a página de acordo com o módulo</summary>
        /// <param name="siglaModulo">Sigla do módulo do sistema</param>
        /// <param name="dtPermissao">Tabela de permissões do usuário na respectiva página: 'Permissao'</param>
        /// <returns>Se o usuário tem permissão ou não</returns>
        /// <remarks>
        /// An empty or null table gives false.
        /// </remarks>
        public static bool ValidaAcessoModulo(string siglaModulo, DataTable dtPermissao)
        {
            try
            {
                bool autoriza = false;

                if (dtPermissao != null)
                {
                    // A null sigla is searched as empty, and quotes are doubled for the filter.
                    // One row for the module is enough to grant access.
                    autoriza = dtPermissao.Select(@"SIGLAMODULO = '" + (siglaModulo ?? string.Empty).Replace("'", "''") + "'").Length > 0;
                }

                return autoriza;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>Habilita os botões definidos como ação específica</summary>
        /// <param name="botoesAcaoEspecifica">Lista com os nomes dos botões acessados na página atual</param>
        /// <param name="nomeBotao">Nome do botão a ser verificado</param>
        /// <returns>Retorna True|False</returns>
        public static bool HabilitaBotaoAcaoEspecifica(System.Collections.Generic.List<BotaoAcao> botoesAcaoEspecifica, string nomeBotao)
        {
            try
            {
                // Exact, case-sensitive name match; a null list means no buttons are enabled.
                return botoesAcaoEspecifica != null ? botoesAcaoEspecifica.Exists(btn => btn.nomeBotao == nomeBotao) : false;
            }
            catch
            {
                return false;
            }
        }

        public static bool GetRight(int right, DataTable dt)
        {
            // There is no catch here, so a null table or missing "Direito" column throws to the
            // caller.
            // right is an int, so it goes into the filter with no quotes and needs no escaping.
            DataRow[] rows = dt.Select("Direito = " + right.ToString());
            return rows.Length > 0;
        }
    }
}
