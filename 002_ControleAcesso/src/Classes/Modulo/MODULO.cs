/*
 * Reads modules from the database into a DsMODULO table and turns the result into dropdown items.
 * GetModulo builds one search field per filter and hands them to READ.Pesquisar, together with the
 * table name, the column list and the ordering. GetListaModulo calls GetModulo and passes the
 * table on to Utilitarios.MontaListaDropDown.
 */
using System;
using System.Configuration;
using System.Web.UI.WebControls;
using Utils.Classes;

namespace ControleAcesso.Classes.Modulo
{
    public class MODULO
    {
        /// <summary>
        /// Os módulos, pela descrição; um filtro nulo não filtra, a descrição é o começo do texto.
        /// </summary>
        public DsMODULO.MODULODataTable GetModulo(decimal? idModulo, string sigla, string descricao, decimal? situacao)
        {
            try
            {
                using (DsMODULO.MODULODataTable retorno = new DsMODULO.MODULODataTable())
                {
                    READ.CamposPesq2 prmPesq = new READ.CamposPesq2(4);
                    // Convert.ToString on a null decimal? gives string.Empty, because the nullable
                    // boxes to null. So an omitted id reaches the search as an empty value, while
                    // 7 becomes "7". SITUACAO below is converted the same way.
                    prmPesq.ListaCampos[0] = new READ.Campo("IDMODULO") { NomeParametro = "idModulo", TipoCampo = READ.DomTipoCampo.tpDECIMAL, TipoPesquisa = READ.DomTipoPesq.igual, ValorPesquisa = Convert.ToString(idModulo) };
                    prmPesq.ListaCampos[1] = new READ.Campo("SIGLA") { NomeParametro = "sigla", TipoCampo = READ.DomTipoCampo.tpSTRING, TipoPesquisa = READ.DomTipoPesq.igual, ValorPesquisa = sigla };
                    prmPesq.ListaCampos[2] = new READ.Campo("DESCRICAO") { NomeParametro = "descricao", TipoCampo = READ.DomTipoCampo.tpSTRING, TipoPesquisa = READ.DomTipoPesq.like, ValorPesquisa = descricao };
                    prmPesq.ListaCampos[3] = new READ.Campo("SITUACAO") { NomeParametro = "situacao", TipoCampo = READ.DomTipoCampo.tpDECIMAL, TipoPesquisa = READ.DomTipoPesq.igual, ValorPesquisa = Convert.ToString(situacao) };

                    READ.Pesquisar(retorno, "MODULO", prmPesq, "IDMODULO, SIGLA, DESCRICAO, SITUACAO", "DESCRICAO", null,
                        ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
                    return retorno;
                }
            }
            catch (Exception e)
            {
                // Any failure reaches the caller as a plain Exception that carries only the caught
                // exception's message, whatever its type was.
                throw new System.Exception(e.Message);
            }
        }

        public ListItem[] GetListaModulo(decimal? idModulo, string sigla, string descricao = null, decimal? situacao = null)
        {
            try
            {
                // IDMODULO is given as the value column and DESCRICAO as the text column.
                return Utilitarios.MontaListaDropDown(GetModulo(idModulo, sigla, descricao, situacao), "IDMODULO", "DESCRICAO");
            }
            catch (Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }
    }
}
