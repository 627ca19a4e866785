using System.Web.UI;

namespace ControleAcesso.Classes
{
    /// <summary>
    /// Valores de sessão do usuário, guardados sob o nome do membro de Sessoes (as mesmas chaves que
    /// Base e Seguranca leem diretamente).
    /// </summary>
    public static class SessionsRep
    {
        /// <summary>
        /// O valor guardado como foi gravado; null quando nada há.
        /// </summary>
        public static object GetSession(Page pagina, Sessoes sessao)
        {
            return pagina.Session[sessao.ToString()];
        }

        public static void AddSession(Page pagina, Sessoes sessao, object valor)
        {
            pagina.Session[sessao.ToString()] = valor;
        }
    }
}
