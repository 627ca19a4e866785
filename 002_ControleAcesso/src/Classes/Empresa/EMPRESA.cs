/*
 * Looks up companies joined with their municipality, filtering by any mix of name, CNPJ, status
 * and id, and hands the rows to the shared READ.Pesquisar routine with the configured
 * "ConnectionString" connection. The single-id lookup and the drop-down list builder both reuse
 * GetEmpresa, so any change to its filters or selected columns reaches them too.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Text;
using System.Web.UI.WebControls;
using Utils.Classes;

namespace ControleAcesso.Classes.Empresa
{
    public class EMPRESA
    {
        public DsEMPRESA.EMPRESADataTable GetEmpresa(string descricao, string cnpj, decimal? situacao, decimal? idEmpresa)
        {
            try
            {
                using (DsEMPRESA.EMPRESADataTable dtEMPRESA = new DsEMPRESA.EMPRESADataTable())
                {
                    #region Filtros da Pesquisa

                    // Each filter goes into its own fixed slot, 0 to 3, of FieldName and
                    // FieldValue. A null argument leaves its slot unset, so passing all nulls sets
                    // no filter here.
                    Utils.Classes.READ.CamposPesq campoPesq = new Utils.Classes.READ.CamposPesq();
                    if (descricao != null)
                    {
                        campoPesq.FieldName[0] = "E.RSOCIAL";
                        // A trailing % is added only when the text has no % anywhere, so "ACME"
                        // becomes "ACME%" while "%ACME" stays as given.
                        campoPesq.FieldValue[0] = descricao.Contains('%') ? descricao : descricao + "%";
                    }

                    if (cnpj != null) {
                        campoPesq.FieldName[1] = "E.CNPJ";
                        campoPesq.FieldValue[1] = cnpj.Contains('%') ? cnpj : cnpj + "%";
                    }
                    if (situacao != null)
                    {
                        campoPesq.FieldName[2] = "E.SITUACAO";
                        campoPesq.FieldValue[2] = Convert.ToString(situacao);
                    }
                    if (idEmpresa != null)
                    {
                        campoPesq.FieldName[3] = "E.IDEMPRESA";
                        campoPesq.FieldValue[3] = idEmpresa.ToString();
                    }
                    #endregion

                    // Vsql holds only the table part of the query: MUNICIPIO is joined on
                    // IDMUNICIPIO to supply NOMEMUNICIPIO and UF for each company.
                    StringBuilder Vsql = new StringBuilder();
                    Vsql.Append("EMPRESA E ");
                    Vsql.Append("INNER JOIN MUNICIPIO M ON E.IDMUNICIPIO = M.IDMUNICIPIO ");

                    Utils.Classes.READ.Pesquisar(dtEMPRESA, Vsql.ToString(),
                        campoPesq,
                        "E.IDEMPRESA, E.CNPJ, E.RSOCIAL, E.APELIDO, E.SITUACAO, E.ENDERECO, E.IDMUNICIPIO, E.FONE1, E.FONE2, E.CEP, M.NOME AS NOMEMUNICIPIO, M.UF",
                        "E.RSOCIAL, E.APELIDO", null, ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);

                    return dtEMPRESA;
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        public DsEMPRESA.EMPRESADataTable GetEmpresaByIDEmpresa(decimal idEmpresa)
        {
            try
            {
                // Name, CNPJ and status are passed as null, so only the id filter slot is set.
                return GetEmpresa(null, null, null, idEmpresa);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        public ListItem[] GetListaEmpresaTodas(string descricao, string cnpj, decimal? situacao, decimal? idEmpresa)
        {
            try
            {
                // The list is built from the IDEMPRESA and APELIDO columns of the GetEmpresa
                // result, under the same filters.
                return Utilitarios.MontaListaDropDown(GetEmpresa(descricao, cnpj, situacao, idEmpresa), "IDEMPRESA", "APELIDO");
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
    }
}
