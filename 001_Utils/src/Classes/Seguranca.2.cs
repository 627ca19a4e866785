namespace Utils.Classes
{
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using System.Collections.Generic;
    using System.Linq;


    using Utils;
    using Utils.Controls;
    using Utils.Struct;

    public class Seguranca
    {
        /// <summary>
        /// Rebuilds the Session keys from the Forms Authentication cookie. Returns false when the
        /// cookie is missing, cannot be decrypted or cannot be parsed.
        /// </summary>
        public static Boolean ObterCookieAutenticacao(System.Web.UI.Page pagina)
        {

            String cookie = FormsAuthentication.FormsCookieName;
            HttpCookie authCookie = pagina.Request.Cookies[cookie];

            if (authCookie == null)
            {
                return false;//Nao existe cookie de autenticacao
            }
            FormsAuthenticationTicket authTicket = null;
            try
            {
                // Decrypt throws on a tampered or malformed value, which is treated the same as
                // having no cookie.
                authTicket = FormsAuthentication.Decrypt(authCookie.Value);//Decriptografa o valor do cookie
            }
            catch (Exception)
            {
                return false;
            }

            if (authTicket == null)
            {
                return false;//O ticket nao pode ser descriptografado ou nao é válido
            }
            // Obtém os dados do usuario do cookie para a Session do usuario.
            try
            {
                pagina.Session["LoginUsuario_Logado"] = authTicket.Name;
                // UserData is read by position, not by key: index 0 is idModulo, then idUsuario,
                // NomeCompleto, AlteraSenha, idEmpresa, nomeEmpresa and dataHoraLogon. For example
                // "idModulo=PortalUsuario&idUsuario=7&..." gives idModulo at 0. With fewer than 7
                // parts the indexing throws and the method returns false, but LoginUsuario_Logado
                // and any earlier keys are already in Session.
                String[] dadosUsuario_Array = authTicket.UserData.Split('&');
                if (dadosUsuario_Array[0].Contains("idModulo"))
                {
                    // Removing the "key=" prefix leaves only the value. Any idModulo other than
                    // PortalUsuario sends the exit page to the login screen.
                    String idModuloSaida = dadosUsuario_Array[0].Replace("idModulo=", String.Empty);
                    switch (idModuloSaida)
                    {
                        case "PortalUsuario":
                            pagina.Session["PAGINASAIR"] = "/PortalUsuario/Default.aspx";
                            break;
                        default:
                            pagina.Session["PAGINASAIR"] = "/ControleAcesso/Login/Login.aspx";
                            break;
                    }
                }
                if (dadosUsuario_Array[1].Contains("idUsuario"))
                {
                   String idUsuario = dadosUsuario_Array[1].Replace("idUsuario=", String.Empty);
                   // A non-numeric idUsuario makes Convert.ToInt32 throw, so the method returns
                   // false.
                   pagina.Session["IdUsuario_Logado"] = Convert.ToInt32(idUsuario);
                }
                if (dadosUsuario_Array[2].Contains("NomeCompleto"))
                {
                    String nomeUsuario = dadosUsuario_Array[2].Replace("NomeCompleto=", String.Empty);
                    pagina.Session["NomeUsuario_Logado"] = nomeUsuario;
                }
                if (dadosUsuario_Array[3].Contains("AlteraSenha"))
                {
                    String alteraSenha = dadosUsuario_Array[3].Replace("AlteraSenha=", String.Empty);
                    pagina.Session["AlteraSenha_Login"] = alteraSenha;
                }
                if (dadosUsuario_Array[4].Contains("idEmpresa"))
                {
                    String idEmpresa = dadosUsuario_Array[4].Replace("idEmpresa=", String.Empty);
                    pagina.Session["IdEmpresa_Logado"] = Convert.ToInt32(idEmpresa);
                }
                if (dadosUsuario_Array[5].Contains("nomeEmpresa"))
                {
                    String nomeEmpresa = dadosUsuario_Array[5].Replace("nomeEmpresa=", String.Empty);
                    pagina.Session["NomeEmpresa_Logado"] = nomeEmpresa;
                }
                if (dadosUsuario_Array[6].Contains("dataHoraLogon"))
                {
                    String dataHoraLogon = dadosUsuario_Array[6].Replace("dataHoraLogon=", String.Empty);
                    // Convert.ToDateTime parses with the current culture, so dataHoraLogon must be
                    // written in a format that culture can read.
                    pagina.Session["DataHora_Logon"] = Convert.ToDateTime(dataHoraLogon);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        public static Boolean CriarCookieAutenticacao(System.Web.UI.Page pagina, String Usuario, int minutos, String dadosUsuario)
        {
            try 
	        {	        
                // Ticket version 1, not persistent, expiring now plus minutos. dadosUsuario must
                // follow the '&' layout that ObterCookieAutenticacao reads by position.
                String cookieStr = FormsAuthentication.Encrypt(new FormsAuthenticationTicket(1, Usuario, DateTime.Now, DateTime.Now.AddMinutes(minutos), false, dadosUsuario));
                // The cookie has no Expires value, so the browser drops it when it closes.
                HttpCookie ck = new HttpCookie(FormsAuthentication.FormsCookieName, cookieStr);
                pagina.Response.Cookies.Add(ck);
		        return true;
	        }
	        catch
	        {
		        return false;
	        }
        }
        /// <summary>
        /// Returns true only when a TIPOOBJ 3 row named NomeOperacaoRestrita exists and its URL
        /// fits the URL rule.
        /// </summary>
        public static Boolean ControlaOperacaoRestrita(System.Web.UI.Page pagina, String NomeOperacaoRestrita, String URL, DataTable dtPermissoes)
        {
            try 
	        {
                DataRow[] linha;

                if ((URL != null) && (URL != String.Empty))
                {
                    // Quotes are doubled before the name goes into the filter, so a name
                    // containing an apostrophe keeps the expression valid.
                    linha = dtPermissoes.Select("TIPOOBJ = 3 AND NOMEOBJ = '" + EscapaFiltro(NomeOperacaoRestrita.Trim()) + "'");
                    if ((linha != null) && (linha.Length > 0))
                    {
                        if (linha[0]["URL"] != DBNull.Value)
                        {
                            // The operation is approved only when the current path contains the
                            // row's URL, compared ignoring case. Only the first matching row is
                            // checked.
                            if (!pagina.Request.Path.ToString().ToLower().Contains(linha[0]["URL"].ToString().ToLower()))
                            {
                                linha = null;//Nega a operacao, pois a página solicitada e diferente da página autorizada para a operacao
                            }
                        }
                        else
                        {
                            linha = null;//Nega a operacao, pois a página solicitada e diferente da página autorizada para a operacao
                        }
                    }
                    else
                    {
                        linha = null;//Nega a operacao, pois nao existe registro na tela para ser consultado
                    }
                }
                else
                {
                    // When no URL is given, the operation is approved only if its row has a null
                    // URL. An operation tied to a page is denied here.
                    linha = dtPermissoes.Select("TIPOOBJ = 3 AND NOMEOBJ = '" + EscapaFiltro(NomeOperacaoRestrita.Trim()) + "'");
                    if ((linha != null) && (linha.Length > 0))
                    {
                        if (linha[0]["URL"] != DBNull.Value)
                        {
                            linha = null;//Nega a operacao, pois a página solicitada e diferente da página autorizada para a operacao
                        }
                    }
                    else
                    {
                        linha = null;//Nega a operacao, pois nao existe registro na tela para ser consultado
                    }
                }

                if ((linha != null) && (linha.Length > 0))
                {
                    return true;//Aprova a operacao
                }
                else
                {
                    return false;//Nega a operacao
                }	        
	        }
	        catch (Exception Ex)
	        {
	            throw new Exception(Ex.Message);;
	        }
        }
        /// <summary>
        /// Sets the page's rights from the permission rows. With no matching page row it signs the
        /// user out and redirects.
        /// </summary>
        public static void ControlaAcesso(System.Web.UI.Page pagina, DataTable dtPermissoes)
        {
            bool permiteAcesso = false;

            //Seta as propriedades da tela para os botões padrões (Incluir, Alterar, etc)
            List<BotaoAcao> botaoesAcaoEspecifica = new List<BotaoAcao>();
            
            for (int i = 0; i < dtPermissoes.Rows.Count; i++)
            {
                if (dtPermissoes.Rows[i]["URL"].ToString() != String.Empty)
                {
                    // TIPOOBJ 0 is a page and 1 is a query. Only these types grant access to the
                    // page. TIPOOBJ 3 rows are restricted operations.
                    if (dtPermissoes.Rows[i]["TIPOOBJ"].ToString() == "0" || dtPermissoes.Rows[i]["TIPOOBJ"].ToString() == "1")//Página ou Consulta
                    {
                        // The request path is matched by case-insensitive substring, so a short
                        // URL in the table can match many pages.
                        if (pagina.Page.Request.Path.ToString().ToLower().Contains(dtPermissoes.Rows[i]["URL"].ToString().ToLower()))
                        {
                            permiteAcesso = true;

                            if (pagina is ConsultaBase)
                            {
                                ((ConsultaBase)(pagina)).PermiteIncluir = dtPermissoes.Rows[i]["PERMITEINC"].ToString() == "1" ? true : false;
                                ((ConsultaBase)(pagina)).PermiteAlterar = dtPermissoes.Rows[i]["PERMITEALT"].ToString() == "1" ? true : false;
                                ((ConsultaBase)(pagina)).PermiteExcluir = dtPermissoes.Rows[i]["PERMITEEXC"].ToString() == "1" ? true : false;
                                ((ConsultaBase)(pagina)).PermiteVisualizar = dtPermissoes.Rows[i]["PERMITEVIS"].ToString() == "1" ? true : false;
                            }
                            // The loop stops at the first matching page row. Any TIPOOBJ 2 button
                            // rows that come after it are never added to BotoesAcaoEspecifica.
                            break;
                        }
                    }
                }
                // TIPOOBJ 2 rows are buttons for specific actions on the current page. Each match
                // is added to the list, and the whole list is assigned to the page again.
                if (dtPermissoes.Rows[i]["URL"].ToString() != String.Empty && dtPermissoes.Rows[i]["TIPOOBJ"].ToString() == "2" && dtPermissoes.Rows[i]["NOMEOBJ"].ToString() != String.Empty && pagina.Page.Request.Path.ToString().ToLower().Contains(dtPermissoes.Rows[i]["URL"].ToString().ToLower()))
                {
                    // Foi Colocado este IF para controlar os botões de ação específica dentro de uma pagina que e herança de um consulta padrão
                    // Sendo assim os botões (Incluir, Alterar, Excluir, Visualizar) e seus objetos (Facebox, iframe, reset dos campos, etc.) são atualizados corretamente
                    // quando for permitido este direito para acada grupo


                        // Add o objeto na coleção de Ação Especifica
                        BotaoAcao botaoAcaoEspecifica = default(BotaoAcao);

                        botaoAcaoEspecifica.nomeBotao = dtPermissoes.Rows[i]["NOMEOBJ"].ToString();

                        botaoesAcaoEspecifica.Add(botaoAcaoEspecifica);
                        // Seta a Propriedades dos botões de Ação Especifica na coleção
                        ((ConsultaBase)(pagina)).BotoesAcaoEspecifica = botaoesAcaoEspecifica;
                    
                }
            }

            if (!permiteAcesso)
            {
                // Session is cleared and the ticket removed before the redirect.
                // Response.Redirect(string) ends the response, so nothing after it runs.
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
        /// <summary>
        /// Applies the per-page button images held in Application["BOTOES"]. It does nothing when
        /// that table is not loaded.
        /// </summary>
        public static void ControlaImagensBotoesPaginas(System.Web.UI.Control pagina)
        {
            try
            {
                DataTable dtBotoes = new DataTable();
                dtBotoes = (DataTable)pagina.Page.Application["BOTOES"];
                if (dtBotoes != null)
                {
                    // This sets the flag on the table shared in Application, so the change stays
                    // for every later request.
                    dtBotoes.CaseSensitive = false;

                    // The filter runs in reverse: the request path is the literal, and a row
                    // matches when its URL is contained in that path. For example, path
                    // "/Cadastro/Cliente.aspx" matches URL "Cliente.aspx". Because of
                    // CaseSensitive on the previous line, the match ignores case.
                    DataRow[] resultado = dtBotoes.Select("'" + EscapaFiltro(pagina.Page.Request.Path.ToString()) + "' LIKE '%'+URL+'%'");

                    foreach (DataRow linha in resultado)
                    {
                        if ((linha["IMAGEMATIVA"] != DBNull.Value && linha["IMAGEMATIVA"].ToString() != String.Empty)
                           || (linha["IMAGEMHOVER"] != DBNull.Value && linha["IMAGEMHOVER"].ToString() != String.Empty)
                           || (linha["IMAGEMDESAT"] != DBNull.Value && linha["IMAGEMDESAT"].ToString() != String.Empty))
                        {
                            ProcuraBotao(pagina, linha);
                        }                        
                    }
                }
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
        }
        private static void TrocaImagemBotao(System.Web.UI.Control pagina, DataRow linha)
        {
            // The control ID and NOMEOBJ are compared ignoring case. Only non-empty image columns
            // replace the current URLs.
            if (((HoverImageButton)(pagina)).ID.ToUpper() == linha["NOMEOBJ"].ToString().ToUpper())
            {
                if (linha["IMAGEMATIVA"] != DBNull.Value && linha["IMAGEMATIVA"].ToString() != String.Empty)
                {
                    ((HoverImageButton)(pagina)).ImageUrl = linha["IMAGEMATIVA"].ToString();
                }
                if (linha["IMAGEMDESAT"] != DBNull.Value && linha["IMAGEMDESAT"].ToString() != String.Empty)
                {
                    ((HoverImageButton)(pagina)).DisabledImageUrl = linha["IMAGEMDESAT"].ToString();
                }
                if (linha["IMAGEMHOVER"] != DBNull.Value && linha["IMAGEMHOVER"].ToString() != String.Empty)
                {
                    ((HoverImageButton)(pagina)).HoverImageUrl = linha["IMAGEMHOVER"].ToString();
                }
            }
        }
        private static void ProcuraBotao(System.Web.UI.Control pagina, DataRow linha)
        {
            // This walks the control tree depth-first, looking for HoverImageButton controls to
            // pass to TrocaImagemBotao.
            if (pagina.Controls.Count > 0)
            {
                foreach (Control controle in pagina.Controls)
                {
                    if (pagina.GetType() == typeof(HoverImageButton))
                    {
                        TrocaImagemBotao(pagina, linha);
                    }
                    else
                    {
                        ProcuraBotao(controle, linha);
                    }
                }
            }
            else
            {
                if (pagina.GetType() == typeof(HoverImageButton))
                {
                    TrocaImagemBotao(pagina, linha);
                }
            }
        }
        public static Boolean ValidaAcessoUrl(String url, DataTable dtPermissao)
        {
            try
            {
                Boolean possuiAcesso = false;
                
                if (dtPermissao != null)
                {
                    for (int i = 0; i < dtPermissao.Rows.Count; i++)
                    {
                        // Unlike ControlaAcesso, this match is case-sensitive. Any row with a URL
                        // counts, whatever its TIPOOBJ. A null url throws and returns false.
                        if (dtPermissao.Rows[i]["URL"].ToString() != String.Empty && url.Contains(dtPermissao.Rows[i]["URL"].ToString()))
                        {
                            possuiAcesso = true;//Usuario possui acesso
                            break;
                        }
                    }
                }

                return possuiAcesso;
            }
            catch 
            {
                return false;//Existe erro no parâmetro
            }
        }
        /// <summary>
        /// An empty or null table gives false.
        /// </summary>
        public static Boolean ValidaAcessoModulo(String siglaModulo, DataTable dtPermissao)
        {
            try
            {
                Boolean possuiAcesso = false;

                if (dtPermissao != null)
                {
                    DataRow[] row = dtPermissao.Select("SIGLAMODULO = '" + EscapaFiltro(siglaModulo) +"'");

                    // One row for the module is enough to grant access.
                    possuiAcesso = row.Length > 0 ? true : false;
                }

                return possuiAcesso;
            }
            catch
            {
                return false;//Existe erro no parâmetro
            }
        }
        public static Boolean HabilitaBotaoAcaoEspecifica(List<BotaoAcao> botoesAcaoEspecifica, String nomeBotao)
        {
            try
            {
                if (botoesAcaoEspecifica != null)
                {
                    // Names are compared exactly, so case matters.
                    return botoesAcaoEspecifica.Exists(delegate(BotaoAcao btn) { return btn.nomeBotao == nomeBotao; });
                }

                return false;//Nao existe coleção de botões para poder habilitar
            }
            catch
            {
                return false;//Existe erro no parâmetro
            }
        }
        public static Boolean GetRight(int right, DataTable dt)
        {
            // right is an int, so it goes into the filter with no quotes and needs no escaping.
            return dt.Select("Direito = " + right.ToString()).Length > 0;
        }
        private static String EscapaFiltro(String valor)
        {
            // In DataTable filter literals a quote is written as two quotes. A null value is
            // returned unchanged.
            return valor == null ? null : valor.Replace("'", "''");
        }
    }
}
