/*
 * Looks up holiday rows in the FERIADO table for a date, filling a typed DsFERIADO table through
 * the shared Pesquisar helper with the "ConnectionString" configuration entry. GetFeriado matches
 * the exact date only, while GetFeriadoByMunicipio filters by SITUACAO and adds a raw filter for
 * recurring dates and municipality scope. Both order by DATA and rethrow failures as a plain
 * Exception keeping only the message.
 */
using System;
using System.Text;
using static Utils.Classes.READ;
using System.Configuration;

namespace ControleAcesso.Classes.Feriado
{
    public class FERIADO
    {
		public DsFERIADO.FERIADODataTable GetFeriado(DateTime data)
		{

			try
			{
				using (DsFERIADO.FERIADODataTable dt = new DsFERIADO.FERIADODataTable())
				{
					CamposPesq2 CP2 = new CamposPesq2(1);

					CP2.ListaCampos[0].NomeCampo = "DATA";
					CP2.ListaCampos[0].NomeParametro = "data";
					CP2.ListaCampos[0].TipoCampo = DomTipoCampo.DATA;
					CP2.ListaCampos[0].TipoPesquisa = DomTipoPesq.IGUAL;
					// The date is passed as day/month/year text, so 5 March 2024 becomes
					// "05/03/2024".
					CP2.ListaCampos[0].ValorPesquisa = data.ToString("dd/MM/yyyy");

					StringBuilder Campos = new StringBuilder("DATA, DESCRICAO, ESFERA, IDMUNICIPIO, FIXO, SITUACAO ");
					StringBuilder Tabelas = new StringBuilder("FERIADO ");

					Pesquisar(dt, Tabelas.ToString(), CP2, Campos.ToString(), "DATA", null, ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
					

					return dt;
				}
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}		

		public DsFERIADO.FERIADODataTable GetFeriadoByMunicipio(DateTime data, int idMunicipio, string situacao)
		{

			try
			{
				using (DsFERIADO.FERIADODataTable dt = new DsFERIADO.FERIADODataTable())
				{
					CamposPesq2 CP2 = new CamposPesq2(1);
					CP2.ListaCampos[0].NomeCampo = "SITUACAO";
					CP2.ListaCampos[0].NomeParametro = "situacao";
					CP2.ListaCampos[0].TipoCampo = DomTipoCampo.TEXTO;
					CP2.ListaCampos[0].TipoPesquisa = DomTipoPesq.IGUAL;
					CP2.ListaCampos[0].ValorPesquisa = situacao;

					StringBuilder Campos = new StringBuilder("DATA, DESCRICAO, ESFERA, IDMUNICIPIO, FIXO, SITUACAO ");
					StringBuilder Tabelas = new StringBuilder("FERIADO ");

                    StringBuilder filtro = new StringBuilder();
                    // Matches the exact date, or any row with FIXO = 1 on the same day and month
                    // in another year; for 25/12/2024 the second branch compares
                    // TO_CHAR(DATA,'DD/MM') with "25/12".
                    filtro.AppendLine("(DATA = TO_DATE('"+ data.ToString("dd/MM/yyyy")+"','DD/MM/YYYY') OR (TO_CHAR(DATA,'DD/MM') = '"+ data.ToString("dd/MM")+"' AND FIXO = 1)) ");
                    // Rows with ESFERA 2 or 3 match for any municipality, while ESFERA 1 rows
                    // match only when their idMunicipio equals the argument.
                    filtro.AppendLine("AND (ESFERA IN(2,3) OR (ESFERA = 1 AND idMunicipio = "+ idMunicipio+")) "); 

					Pesquisar(dt, Tabelas.ToString(), CP2, Campos.ToString(), "DATA", filtro.ToString(), ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
					

					return dt;
				}
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

	}
}
