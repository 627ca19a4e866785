/*
 * Enum of page actions; the aliases reuse the values of Incluir, Alterar, Visualizar and
 * Consultar, so they compare equal to them.
 */
namespace Utils.Classes
{
    public enum AcoesPagina
    {
        Nenhuma,
        Pesquisar,
        Incluir,
        Alterar,
        Excluir,
        Visualizar,
        Consultar,
        Cancelar,
        Retornar = Consultar,
        Voltar = Consultar,
        Fechar = Consultar,
        CONSULTAR = Consultar,
        Novo = Incluir,
        NOVO = Incluir,
        Inserir = Incluir,
        ALTERAR = Alterar,
        VISUALIZAR = Visualizar,
        Detalhar = Visualizar
    }
}
