/*
 * Looks up parameters in the database and reads a single value from them. GetParametro passes six
 * optional filters, all as strings, to READ.Pesquisar along with the column list and the ordering.
 * GetValorParametro calls it and takes the first row, so its answer depends on that ordering.
 */
using System;
using System.Configuration;
using Utils.Classes;

namespace ControleAcesso.Classes.Parametro
{
    public class PARAMETRO
    {
        /// <summary>
        /// Os parâmetros, pelo nome e do ano mais recente ao mais antigo; um filtro nulo ou vazio não filtra.
        /// </summary>
        public DsPARAMETRO.PARAMETRODataTable GetParametro(string idEmpresa, string sigla, string idParametro, string grupoParametro, string nomeParametro, string ano)
        {
            try
            {
                using (DsPARAMETRO.PARAMETRODataTable retorno = new DsPARAMETRO.PARAMETRODataTable())
                {
                    READ.CamposPesq2 prmPesq = new READ.CamposPesq2(6);
                    // The filters are passed through exactly as given, with no parsing here, even
                    // for the decimal fields IDEMPRESA, IDPARAMETRO and ANO.
                    prmPesq.ListaCampos[0] = new READ.Campo("IDEMPRESA") { NomeParametro = "idEmpresa", TipoCampo = READ.DomTipoCampo.tpDECIMAL, TipoPesquisa = READ.DomTipoPesq.igual, ValorPesquisa = idEmpresa };
                    prmPesq.ListaCampos[1] = new READ.Campo("SIGLA") { NomeParametro = "sigla", TipoCampo = READ.DomTipoCampo.tpSTRING, TipoPesquisa = READ.DomTipoPesq.igual, ValorPesquisa = sigla };
                    prmPesq.ListaCampos[2] = new READ.Campo("IDPARAMETRO") { NomeParametro = "idParametro", TipoCampo = READ.DomTipoCampo.tpDECIMAL, TipoPesquisa = READ.DomTipoPesq.igual, ValorPesquisa = idParametro };
                    prmPesq.ListaCampos[3] = new READ.Campo("GRUPOPARAMETRO") { NomeParametro = "grupoParametro", TipoCampo = READ.DomTipoCampo.tpSTRING, TipoPesquisa = READ.DomTipoPesq.igual, ValorPesquisa = grupoParametro };
                    prmPesq.ListaCampos[4] = new READ.Campo("NOMEPARAMETRO") { NomeParametro = "nomeParametro", TipoCampo = READ.DomTipoCampo.tpSTRING, TipoPesquisa = READ.DomTipoPesq.igual, ValorPesquisa = nomeParametro };
                    prmPesq.ListaCampos[5] = new READ.Campo("ANO") { NomeParametro = "ano", TipoCampo = READ.DomTipoCampo.tpDECIMAL, TipoPesquisa = READ.DomTipoPesq.igual, ValorPesquisa = ano };

                    // This ordering decides which row GetValorParametro returns. For one name
                    // found with ANO 1 and ANO 2, the ANO 2 row comes first. Without a name
                    // filter, the first row is the lowest name in the database's sort order.
                    READ.Pesquisar(retorno, "PARAMETRO", prmPesq, "IDPARAMETRO, IDEMPRESA, SIGLA, GRUPOPARAMETRO, NOMEPARAMETRO, VALORPARAMETRO, ANO",
                        "NOMEPARAMETRO, ANO DESC", null, ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
                    return retorno;
                }
            }
            catch (Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }

        /// <summary>
        /// O valor do primeiro parâmetro achado; string.Empty quando não há parâmetro ou valor.
        /// </summary>
        public string GetValorParametro(string idEmpresa, string sigla, string idParametro, string grupoParametro, string nomeParametro, string ano)
        {
            DsPARAMETRO.PARAMETRODataTable parametros = GetParametro(idEmpresa, sigla, idParametro, grupoParametro, nomeParametro, ano);
            // An empty table short-circuits to string.Empty, and Convert.ToString turns a DBNull
            // value into an empty string, so the caller never receives null from this line.
            return parametros.Rows.Count > 0 ? Convert.ToString(parametros[0]["VALORPARAMETRO"]) : string.Empty;
        }
    }
}
