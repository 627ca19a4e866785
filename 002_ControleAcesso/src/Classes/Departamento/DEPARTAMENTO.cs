/*
 * Reads departments for screens. GetDepartamento turns four optional filters into READ search
 * fields, joins each department with its company to carry the company's short name, and has
 * READ.Pesquisar fill a DsDEPARTAMENTO table ordered by description. GetListaDepartamento reshapes
 * that same result into list items for a drop-down. Each filter's column, type and match kind are
 * fixed here, and both methods rethrow failures as a plain Exception with the original message.
 */
using System;
using System.Configuration;
using System.Web.UI.WebControls;
using Utils.Classes;

namespace ControleAcesso.Classes.Departamento
{
    public class DEPARTAMENTO
    {
        /// <summary>
        /// Os departamentos, com o apelido da empresa, pela descrição; um filtro nulo não filtra, a
        /// descrição é o começo do texto.
        /// </summary>
        public DsDEPARTAMENTO.DEPARTAMENTODataTable GetDepartamento(decimal? idDepartamento, decimal? idEmpresa, string descricao, decimal? situacao)
        {
            try
            {
                using (DsDEPARTAMENTO.DEPARTAMENTODataTable retorno = new DsDEPARTAMENTO.DEPARTAMENTODataTable())
                {
                    READ.CamposPesq2 prmPesq = new READ.CamposPesq2(4);
                    // Convert.ToString on a null decimal? yields an empty string, which is how a
                    // null id, company or situation is left out of the filter.
                    prmPesq.ListaCampos[0] = new READ.Campo("D.IDDEPARTAMENTO") { NomeParametro = "idDepartamento", TipoCampo = READ.DomTipoCampo.tpDECIMAL, TipoPesquisa = READ.DomTipoPesq.igual, ValorPesquisa = Convert.ToString(idDepartamento) };
                    prmPesq.ListaCampos[1] = new READ.Campo("D.IDEMPRESA") { NomeParametro = "idEmpresa", TipoCampo = READ.DomTipoCampo.tpDECIMAL, TipoPesquisa = READ.DomTipoPesq.igual, ValorPesquisa = Convert.ToString(idEmpresa) };
                    // Matched with like against the start of DESCRICAO, e.g. "ADM" finds
                    // "ADMINISTRATIVO".
                    prmPesq.ListaCampos[2] = new READ.Campo("D.DESCRICAO") { NomeParametro = "descricao", TipoCampo = READ.DomTipoCampo.tpSTRING, TipoPesquisa = READ.DomTipoPesq.like, ValorPesquisa = descricao };
                    prmPesq.ListaCampos[3] = new READ.Campo("D.SITUACAO") { NomeParametro = "situacao", TipoCampo = READ.DomTipoCampo.tpDECIMAL, TipoPesquisa = READ.DomTipoPesq.igual, ValorPesquisa = Convert.ToString(situacao) };

                    // The INNER JOIN leaves out any department whose IDEMPRESA has no EMPRESA row;
                    // the company's APELIDO is returned as NOMEEMPRESA to fit the typed column.
                    READ.Pesquisar(retorno, "DEPARTAMENTO D INNER JOIN EMPRESA E ON D.IDEMPRESA = E.IDEMPRESA", prmPesq,
                        "D.IDDEPARTAMENTO, D.DESCRICAO, D.IDEMPRESA, D.SITUACAO, E.APELIDO AS NOMEEMPRESA", "D.DESCRICAO", null,
                        ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
                    return retorno;
                }
            }
            catch (Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }

        public ListItem[] GetListaDepartamento(decimal? idDepartamento, decimal? idEmpresa, string descricao, decimal? situacao)
        {
            try
            {
                // Builds the items from IDDEPARTAMENTO and DESCRICAO of the filtered result, so
                // the same filters and ordering apply.
                return Utilitarios.MontaListaDropDown(GetDepartamento(idDepartamento, idEmpresa, descricao, situacao), "IDDEPARTAMENTO", "DESCRICAO");
            }
            catch (Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }
    }
}
