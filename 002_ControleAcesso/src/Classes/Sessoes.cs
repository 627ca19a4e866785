/*
 * Enumerates named entries for logged-in user and company, logon time, search, menu and module
 * data.
 */
using System.Web;
using Utils;

namespace ControleAcesso.Classes
{
    public enum Sessoes
    {
        /// <summary>
        /// Value 0; each later member adds one, so reordering shifts their numbers.
        /// </summary>
        IdUsuario_Logado,
        NomeUsuario_Logado,
        LoginUsuario_Logado,
        IdEmpresa_Logado,
        NomeEmpresa_Logado,
        DataHora_Logon,
        Dados_Pesquisa,
        Filtros_Pesquisa,
        Menu,
        NumDias_Expiracao,
        AlteraSenha_Login,
        Sigla_Modulo
    }

}
