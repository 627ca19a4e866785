/*
 * Renders Utils web controls by pushing a Page subclass through ProcessRequest against an
 * in-memory HttpContext and inspecting the resulting HTML. Processar hands each test a callback
 * that adds controls during OnInit, so they join the page before load and render. The response is
 * written into a StringWriter, flushed and HTML-decoded before the assertions run. TextBoxUtils is
 * instead rendered alone, with no page, straight into an HtmlTextWriter.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Utils.Controls;
using Xunit;

namespace Utils.Tests
{
    // The web controls of Utils, in a page run through its life cycle as the host runs it.
    public class ControlesTests
    {
        class Pagina : Page
        {
            public Action<Pagina> Montar;
            /// <summary>
            /// Montar runs after base.OnInit, so controls it adds go through the rest of the life
            /// cycle; a Pagina built without Montar would throw here.
            /// </summary>
            protected override void OnInit(EventArgs e) { base.OnInit(e); Montar(this); }
            /// <summary>
            /// The base method throws for controls that need a server form, and none is added here,
            /// so the empty override lets them render outside a form.
            /// </summary>
            public override void VerifyRenderingInServerForm(Control control) { }
        }

        static string Processar(Action<Pagina> montar)
        {
            StringWriter saida = new StringWriter();
            // The request has an empty query string, and the response writes into saida so the
            // page output can be read back as text.
            HttpContext contexto = new HttpContext(new HttpRequest("p.aspx", "http://localhost/p.aspx", ""), new HttpResponse(saida));
            new Pagina { Montar = montar }.ProcessRequest(contexto);
            // Output may still be buffered after ProcessRequest, so it is flushed into saida
            // before being read.
            contexto.Response.Flush();
            // Decoding turns entities such as the escaped single quotes in the script back into
            // plain characters, so the expected strings can be written literally.
            return HttpUtility.HtmlDecode(saida.ToString());
        }

        [Fact]
        public void JanelaAbreNoCliqueDoControleDesenhadoAntes()
        {
            string html = Processar(p =>
            {
                // The link is added before the BrowserWindow, so the target already exists in the
                // page when the window looks it up by ControlToAttach.
                p.Controls.Add(new HyperLink { ID = "alvo", Text = "Abrir" });
                p.Controls.Add(new BrowserWindow { ControlToAttach = "alvo", URL = "https://exemplo.local/x", WindowName = "j" });
            });
            Assert.Contains("<a id=\"alvo\" onClick=\"javascript:wOpen = window.open('https://exemplo.local/x', 'j',", html);
            Assert.Contains("window.open('http://exemplo.local/x'", new BrowserWindow { URL = "exemplo.local/x" }.GetScriptCode());
        }

        [Fact]
        public void BotaoSemImagemEDesenhado()
        {
            // No image URL is set, and the button must still render its input tag with name and id
            // taken from ID.
            Assert.Contains("<input type=\"image\" name=\"img\" id=\"img\"", Processar(p => p.Controls.Add(new HoverImageButton { ID = "img" })));
        }

        [Fact]
        public void TextoDigitadoNaoDaLugarAoTextoDeAjuda()
        {
            StringWriter saida = new StringWriter();
            // Typed text is set together with the help text shown on lost focus, and the typed
            // text must win.
            TextBoxUtils texto = new TextBoxUtils { ID = "txt", Formato = TextBoxUtils.Formatacao.Data, TextoLostFocus = "dd/mm/aaaa", Text = "01/02/2026" };
            texto.RenderControl(new HtmlTextWriter(saida));
            Assert.Contains("value=\"01/02/2026\"", saida.ToString());
            saida = new StringWriter();
            // Once the text is cleared, the help text is what gets written as the value.
            texto.Text = "";
            texto.RenderControl(new HtmlTextWriter(saida));
            Assert.Contains("value=\"dd/mm/aaaa\"", saida.ToString());
        }
    }
}
