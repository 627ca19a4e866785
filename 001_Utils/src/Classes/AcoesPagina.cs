namespace Utils.Classes
{
    /// <summary>
    /// Action a page is performing; Nenhuma is the first member and so the default value.
    /// </summary>
    public enum AcoesPagina
    {
        Nenhuma,
        Pesquisar,
        Incluir,
        Alterar,
        Excluir,
        Visualizar
    }
}
