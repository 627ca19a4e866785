using DevExpress.Web;

namespace Lib
{
    /// <summary>
    /// Posicionamento de linhas em ASPxGridView.
    /// </summary>
    public static class GridViewDX
    {
        /// <summary>
        /// Foca a linha cujo valor do KeyFieldName, como texto, é a chave dada e mostra a página que a contém.
        /// Sem linha com essa chave, volta à primeira página e à primeira linha.
        /// </summary>
        public static void PosicionaLinha(ASPxGridView grid, string chave)
        {
            for (int i = 0; i < grid.VisibleRowCount; i++)
            {
                if (System.Convert.ToString(grid.GetRowValues(i, grid.KeyFieldName)) == chave)
                {
                    grid.PageIndex = grid.SettingsPager.Mode == GridViewPagerMode.ShowPager ? i / grid.SettingsPager.PageSize : 0;
                    grid.FocusedRowIndex = i;
                    return;
                }
            }
            grid.PageIndex = 0;
            grid.FocusedRowIndex = 0;
        }
    }
}
