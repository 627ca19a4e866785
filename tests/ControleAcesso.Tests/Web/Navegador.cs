using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;

namespace ControleAcesso.Tests.Web
{
    // A browser over HTTP for the page tests, talking to the application that scripts/web.sh serves
    // (WEB_HOST:WEB_PORT of scripts/settings.env, at /ControleAcesso). It keeps the cookies, follows
    // redirects and posts the page's form back as WebForms does.
    //
    //   var n = new Navegador();
    //   n.Entrar();                                    // logged in behind the licence check (see Entrar)
    //   n.Abrir("WebForms/Usuario/ConsUsuario.aspx");  // GET, relative to /ControleAcesso/ (or an absolute path)
    //   n.OutraAba()                                   // another tab in the same session
    //   n.Preencher("txtDesc", "Adm");                 // a form field by its name or its id (ctl00$ContentFiltros$txtDesc)
    //   n.Clicar("btnPesquisar");                      // a button's click (an image button posts name.x/name.y)
    //   n.ClicarLink("Sair");                          // a link by its text: __doPostBack links post back, others are opened
    //   n.Postback("ASPxMenu1", "3");                  // __EVENTTARGET (name or id) / __EVENTARGUMENT
    //   n.Html, n.Url, n.Status, n.Alertas (the alert() texts), n.Campos (the form's fields),
    //   n.Redirecionamentos (every URL redirected to on the last request)
    public class Navegador
    {
        public readonly CookieContainer Cookies = new CookieContainer();
        public readonly string Raiz = "http://" + Banco.Valor("WEB_HOST") + ":" + Banco.Valor("WEB_PORT") + "/ControleAcesso/";
        public string Html { get; private set; }
        public string Url { get; private set; }
        public int Status { get; private set; }
        public List<string> Redirecionamentos { get; } = new List<string>();
        public Dictionary<string, string> Campos { get; } = new Dictionary<string, string>();
        // Submit and image buttons of the form: name -> value (null for an image button).
        readonly Dictionary<string, string> botoes = new Dictionary<string, string>();
        static readonly object Trava = new object();

        // Behind Login's licence check: the forms ticket Login.btnLogar_Click writes (same name, 80 minutes,
        // same UserData; the seed's admin by default), minted with the machineKey of App.config (that of
        // web.config), then Default.aspx, which fills the session from the ticket and the menu.
        public Navegador Entrar(int idUsuario = 1, string login = "admin", string nomeCompleto = "Administrador",
            string alteraSenha = "N", int idEmpresa = 1, string nomeEmpresa = "EXEMPLO")
        {
            string dados = "idModulo=ControleAcesso" + "&idUsuario=" + idUsuario + "&NomeCompleto=" + nomeCompleto +
                "&AlteraSenha=" + alteraSenha + "&idEmpresa=" + idEmpresa + "&nomeEmpresa=" + nomeEmpresa +
                "&dataHoraLogon=" + DateTime.Now.ToString(new CultureInfo("pt-BR"));
            FormsAuthenticationTicket ticket = new FormsAuthenticationTicket(1, login, DateTime.Now, DateTime.Now.AddMinutes(80), false, dados);
            string valor;
            lock (Trava) valor = FormsAuthentication.Encrypt(ticket); // Mono's machineKey HMAC is not thread-safe; test classes run in parallel
            Cookies.Add(new Uri(Raiz), new Cookie(FormsAuthentication.FormsCookieName, valor, FormsAuthentication.FormsCookiePath));
            return Abrir("Default.aspx");
        }

        // A second tab of the same browser: the same cookies, so the same session.
        public Navegador OutraAba()
        {
            Navegador aba = new Navegador();
            aba.Cookies.Add(Cookies.GetCookies(new Uri(Raiz)));
            return aba;
        }

        public Navegador Abrir(string url)
        {
            return Enviar(new Uri(new Uri(Raiz), url).ToString(), null);
        }

        public Navegador Preencher(string campo, string valor)
        {
            Campos[Nome(Campos.Keys, campo)] = valor;
            return this;
        }

        public Navegador Clicar(string botao)
        {
            string nome = Nome(botoes.Keys, botao);
            Dictionary<string, string> extras = botoes[nome] == null
                ? new Dictionary<string, string> { { nome + ".x", "1" }, { nome + ".y", "1" } }
                : new Dictionary<string, string> { { nome, botoes[nome] } };
            return Postar(extras);
        }

        public Navegador Postback(string alvo, string argumento)
        {
            IEnumerable<string> alvos = Regex.Matches(HttpUtility.HtmlDecode(Html), @"__doPostBack\(\\?'([^'\\]*)").Cast<Match>().Select(m => m.Groups[1].Value);
            Campos["__EVENTTARGET"] = Nome(alvos.Distinct(), alvo);
            Campos["__EVENTARGUMENT"] = argumento;
            return Postar(new Dictionary<string, string>());
        }

        public Navegador ClicarLink(string texto)
        {
            Match link = Regex.Matches(Html, @"<a\b[^>]*?href=""([^""]*)""[^>]*>(.*?)</a>", RegexOptions.Singleline).Cast<Match>()
                .FirstOrDefault(m => HttpUtility.HtmlDecode(m.Groups[2].Value).Trim() == texto);
            if (link == null)
                throw new ArgumentException("link not in the page: " + texto);
            string href = HttpUtility.HtmlDecode(link.Groups[1].Value);
            Match postback = Regex.Match(href, @"^javascript:__doPostBack\('([^']*)','([^']*)'\)");
            return postback.Success ? Postback(postback.Groups[1].Value, postback.Groups[2].Value) : Enviar(new Uri(new Uri(Url), href).ToString(), null);
        }

        // The texts of the alert('...') calls the page runs.
        public List<string> Alertas
        {
            get { return Regex.Matches(Html, @"alert\('((?:[^'\\]|\\.)*)'\)").Cast<Match>().Select(m => Regex.Unescape(m.Groups[1].Value)).ToList(); }
        }

        Navegador Postar(Dictionary<string, string> extras)
        {
            string acao = Regex.Match(Html, @"<form\b[^>]*\baction=""([^""]*)""").Groups[1].Value;
            string corpo = string.Join("&", Campos.Concat(extras).Select(c => HttpUtility.UrlEncode(c.Key) + "=" + HttpUtility.UrlEncode(c.Value)));
            return Enviar(new Uri(new Uri(Url), HttpUtility.HtmlDecode(acao)).ToString(), corpo);
        }

        Navegador Enviar(string url, string corpo)
        {
            Redirecionamentos.Clear();
            while (true)
            {
                HttpWebRequest pedido = (HttpWebRequest)WebRequest.Create(url);
                pedido.CookieContainer = Cookies;
                pedido.AllowAutoRedirect = false;
                if (corpo != null)
                {
                    pedido.Method = "POST";
                    pedido.ContentType = "application/x-www-form-urlencoded";
                    byte[] bytes = Encoding.UTF8.GetBytes(corpo);
                    using (Stream s = pedido.GetRequestStream())
                        s.Write(bytes, 0, bytes.Length);
                }
                HttpWebResponse resposta;
                try
                {
                    resposta = (HttpWebResponse)pedido.GetResponse();
                }
                catch (WebException e) when (e.Response != null)
                {
                    resposta = (HttpWebResponse)e.Response;
                }
                using (resposta)
                {
                    Status = (int)resposta.StatusCode;
                    string destino = resposta.Headers["Location"];
                    if (Status >= 300 && Status < 400 && destino != null)
                    {
                        url = new Uri(new Uri(url), destino).ToString();
                        Redirecionamentos.Add(url);
                        corpo = null;
                        continue;
                    }
                    Url = url;
                    using (StreamReader leitor = new StreamReader(resposta.GetResponseStream(), Encoding.UTF8))
                        Html = leitor.ReadToEnd();
                }
                LerFormulario();
                return this;
            }
        }

        // The fields a browser would post: hidden, text and password boxes, ticked boxes, each list's selection.
        void LerFormulario()
        {
            Campos.Clear();
            botoes.Clear();
            foreach (Match m in Regex.Matches(Html, @"<input\b[^>]*>"))
            {
                Dictionary<string, string> a = Atributos(m.Value);
                string tipo = a.ContainsKey("type") ? a["type"].ToLowerInvariant() : "text";
                if (!a.ContainsKey("name"))
                    continue;
                string valor = a.ContainsKey("value") ? a["value"] : "";
                if (tipo == "submit" || tipo == "button")
                    botoes[a["name"]] = valor;
                else if (tipo == "image")
                    botoes[a["name"]] = null;
                else if ((tipo != "checkbox" && tipo != "radio") || a.ContainsKey("checked"))
                    Campos[a["name"]] = tipo == "checkbox" && !a.ContainsKey("value") ? "on" : valor;
            }
            foreach (Match m in Regex.Matches(Html, @"(<select\b[^>]*>)(.*?)</select>", RegexOptions.Singleline))
            {
                Dictionary<string, string> a = Atributos(m.Groups[1].Value);
                List<Dictionary<string, string>> opcoes = Regex.Matches(m.Groups[2].Value, @"<option\b[^>]*>").Cast<Match>().Select(o => Atributos(o.Value)).ToList();
                Dictionary<string, string> escolhida = opcoes.FirstOrDefault(o => o.ContainsKey("selected")) ?? opcoes.FirstOrDefault();
                if (a.ContainsKey("name") && escolhida != null)
                    Campos[a["name"]] = escolhida.ContainsKey("value") ? escolhida["value"] : "";
            }
            foreach (Match m in Regex.Matches(Html, @"(<textarea\b[^>]*>)(.*?)</textarea>", RegexOptions.Singleline))
            {
                Dictionary<string, string> a = Atributos(m.Groups[1].Value);
                if (a.ContainsKey("name"))
                    Campos[a["name"]] = HttpUtility.HtmlDecode(m.Groups[2].Value);
            }
        }

        static Dictionary<string, string> Atributos(string tag)
        {
            Dictionary<string, string> a = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(tag, @"([\w:.$-]+)(?:\s*=\s*""([^""]*)"")?"))
                a[m.Groups[1].Value.ToLowerInvariant()] = HttpUtility.HtmlDecode(m.Groups[2].Value);
            return a;
        }

        // The name itself, or the one whose last part ($ or _ separated) is it.
        static string Nome(IEnumerable<string> nomes, string nome)
        {
            string achado = nomes.FirstOrDefault(n => n == nome) ?? nomes.FirstOrDefault(n => n.EndsWith("$" + nome) || n.EndsWith("_" + nome));
            if (achado == null)
                throw new ArgumentException("not in the page's form: " + nome);
            return achado;
        }
    }
}
