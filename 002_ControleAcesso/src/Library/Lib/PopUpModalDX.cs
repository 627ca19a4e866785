using System.Web.UI.WebControls;
using DevExpress.Web;

namespace Lib
{
    /// <summary>
    /// Abre uma página em janela modal (ASPxPopupControl) na resposta atual.
    /// </summary>
    public static class PopUpModalDX
    {
        /// <summary>
        /// Mostra a página da url no popup, com a altura e a largura dadas (em pixels), centralizado na horizontal,
        /// com o alinhamento vertical dado e o título no cabeçalho.
        /// </summary>
        public static void CriarPopupModal(ASPxPopupControl popup, int altura, int largura, bool modal, bool botaoFechar, PopupVerticalAlign alinhamento, string titulo, string url)
        {
            popup.Height = Unit.Pixel(altura);
            popup.Width = Unit.Pixel(largura);
            popup.Modal = modal;
            popup.ShowCloseButton = botaoFechar;
            popup.PopupVerticalAlign = alinhamento;
            popup.HeaderText = titulo;
            popup.ContentUrl = url;
            popup.ShowOnPageLoad = true;
        }
    }
}
