/*
 * Reads service units, time slots and bookings from an Oracle database and saves bookings back.
 * Each query builds search criteria and SQL fragments and hands them to READ.Pesquisar with the
 * configured "ConnectionString", which fills a typed table from DsAGENDAMENTO. The slot query
 * first looks up the unit's municipality and returns nothing on a holiday. Otherwise it counts
 * active bookings per slot and drops slots that are not later than the current minute. The
 * dropdown methods wrap the unit and slot queries through Utilitarios.MontaListaDropDown, and
 * saving is delegated to Utilitarios.Gravar inside a transaction the caller supplies.
 */
using System;

using System.Data.OracleClient;
using System.Text;
using System.Configuration;

using Utils.Classes;
using static Utils.Classes.READ;
using System.Web.UI.WebControls;
using ControleAcesso.Classes.Feriado;

namespace ControleAcesso.Classes.Agendamento
{
    public class AGENDAMENTO
    {
        /// <summary>
        /// Both criteria are equality matches on integer columns, and rows come back ordered by
        /// ORDEM, so lists built from this table keep that display order.
        /// </summary>
        public DsAGENDAMENTO.AGDUNIDADEATDDataTable GetUnidadeAtd(string idUnidadeAtd, string situacao)
        {
            try
            {
                using (var ds = new DsAGENDAMENTO.AGDUNIDADEATDDataTable())
                {
                    var c = new CamposPesq2(2);
                    c.ListaCampos[0].NomeCampo = "IDUNIDADEATD";
                    c.ListaCampos[0].NomeParametro = "idUnidadeAtd";
                    c.ListaCampos[0].TipoCampo = DomTipoCampo.Inteiro;
                    c.ListaCampos[0].TipoPesquisa = DomTipoPesq.Igual;
                    c.ListaCampos[0].ValorPesquisa = idUnidadeAtd;

                    c.ListaCampos[1].NomeCampo = "SITUACAO";
                    c.ListaCampos[1].NomeParametro = "situacao";
                    c.ListaCampos[1].TipoCampo = DomTipoCampo.Inteiro;
                    c.ListaCampos[1].TipoPesquisa = DomTipoPesq.Igual;
                    c.ListaCampos[1].ValorPesquisa = situacao;

                    var camposSelect = new StringBuilder("IDUNIDADEATD, DESCRICAO, IDMUNICIPIO, ORDEM, SITUACAO ");

                    var tabelas = new StringBuilder("AGDUNIDADEATD ");

                    Utils.Classes.READ.Pesquisar(ds, tabelas.ToString(), c, camposSelect.ToString(), "ORDEM", null, ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);

                    return ds;
                }
            }
            catch (Exception ex)
            {
                // Every catch in this class rethrows a plain Exception holding only the original
                // message, so callers receive neither the original exception type nor its stack
                // trace.
                throw new Exception(ex.Message);
            }
        }

        public ListItem[] GetListaUnidadeAtd(string situacao)
        {
            try
            {
                // Each item shows DESCRICAO and carries IDUNIDADEATD as its value; the unit id
                // criterion is given null here.
                return Utilitarios.MontaListaDropDown(GetUnidadeAtd(null, situacao), "IDUNIDADEATD", "DESCRICAO");
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public DsAGENDAMENTO.AGDAGENDADataTable GetHorariosByUnidadeAndData(int idUnidadeAtd, DateTime data, bool somenteLiberado)
        {
            try
            {
                // Takes the first row of the unit lookup, so the unit must exist; with no row the
                // index fails and surfaces through the catch below as a plain Exception.
                int idMunicipio = Convert.ToInt32(GetUnidadeAtd(idUnidadeAtd.ToString(),null)[0].IDMUNICIPIO);

                FERIADO fd = new FERIADO();

                // Any holiday row for this date and municipality returns an empty table, so no
                // slots are offered that day.
                if (fd.GetFeriadoByMunicipio(data, idMunicipio, "1").Rows.Count > 0)
                {
                    return new DsAGENDAMENTO.AGDAGENDADataTable();
                }
                else
                {
                    using (var ds = new DsAGENDAMENTO.AGDAGENDADataTable())
                    {
                        // There are no parameterised criteria; all filtering for this query is in
                        // the raw filter text built below.
                        var c = new CamposPesq2(0);

                        var camposSelect = new StringBuilder();
                        camposSelect.AppendLine("A.IDUNIDADEATD, A.DIASEM, A.HORARIO, TO_CHAR(A.HORARIO,'HH24:MI') AS HORAMIN, A.QTDEATD, ");
                        // QTDEOCP counts bookings of the same unit on the same calendar day whose
                        // HH24:MI matches the slot time and whose SITUACAO is above 0. Cancelled
                        // bookings (SITUACAO 0) therefore do not occupy a slot.
                        camposSelect.AppendLine("(SELECT COUNT(*) FROM AGDAGENDAMENTO AG ");
                        camposSelect.AppendLine("                 WHERE AG.IDUNIDADEATD = A.IDUNIDADEATD AND ");
                        camposSelect.AppendLine("                       TRUNC(AG.DATAHORA) = TO_DATE('" + data.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') AND ");
                        camposSelect.AppendLine("                       TO_CHAR(AG.DATAHORA, 'HH24:MI') = TO_CHAR(A.HORARIO, 'HH24:MI') AND ");
                        camposSelect.AppendLine("                       AG.SITUACAO > 0) AS QTDEOCP ");

                        var tabelas = new StringBuilder();
                        tabelas.AppendLine("AGDAGENDA A ");

                        var filtro = new StringBuilder();
                        filtro.AppendLine("A.IDUNIDADEATD = " + idUnidadeAtd.ToString());
                        // DayOfWeek runs from Sunday = 0 to Saturday = 6, so DIASEM is matched as
                        // 1 to 7; a Wednesday (3) looks up DIASEM 4.
                        filtro.AppendLine(" AND A.DIASEM = " + ((Int32)data.DayOfWeek + 1).ToString());

                        if (somenteLiberado)
                        {
                            // Keeps only slots whose capacity exceeds the same occupied count:
                            // with QTDEATD 3, a slot with two active bookings stays and one with
                            // three is dropped.
                            filtro.AppendLine(" AND A.QTDEATD > (SELECT COUNT(*) FROM AGDAGENDAMENTO AG ");
                            filtro.AppendLine("                                  WHERE AG.IDUNIDADEATD = A.IDUNIDADEATD AND ");
                            filtro.AppendLine("                                  TRUNC(AG.DATAHORA) = TO_DATE('" + data.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') AND ");
                            filtro.AppendLine("                                  TO_CHAR(AG.DATAHORA, 'HH24:MI') = TO_CHAR(A.HORARIO, 'HH24:MI') AND ");
                            filtro.AppendLine("                                  AG.SITUACAO > 0) ");
                        }

                        Utils.Classes.READ.Pesquisar(ds, tabelas.ToString(), c, camposSelect.ToString(), "A.IDUNIDADEATD, A.DIASEM, A.HORARIO", filtro.Length > 0 ? filtro.ToString() : null, ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);

                        //Lista apenas os Horarios maiores que o Horario Atual
                        var dsF = new DsAGENDAMENTO.AGDAGENDADataTable();
                        // Today's date at the current hour and minute, with seconds dropped.
                        var hrAgora = DateTime.Today.AddHours(DateTime.Now.Hour).AddMinutes(DateTime.Now.Minute);
                        foreach (DsAGENDAMENTO.AGDAGENDARow dr in ds)
                        {
                            // Rebuilds the slot moment from the HH:MI text on the requested date,
                            // treating data as midnight; any time portion in data would be added
                            // on top. Example: slot 14:30 today while the clock reads 14:30:45
                            // gives 14:30, which is not later than hrAgora, so the slot is
                            // excluded, while 14:31 is kept. A date after today keeps every slot,
                            // and a past date keeps none.
                            var hrReg = data.AddHours(Convert.ToDouble(dr.HORAMIN.Substring(0, 2)));
                            if (hrReg.AddMinutes(Convert.ToDouble(dr.HORAMIN.Substring(3, 2))) > hrAgora)
                            {
                                // Matching rows are copied into a new table instead of being
                                // removed from ds while it is being enumerated.
                                dsF.AddAGDAGENDARow(dr.IDUNIDADEATD, dr.DIASEM, dr.HORARIO, dr.HORAMIN, dr.QTDEATD, dr.QTDEOCP);
                            }
                        }

                        return dsF;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public ListItem[] GetListaHorariosByUnidadeAndData(int idUnidadeAtd, DateTime data, bool somenteLiberado)
        {
            try
            {
                // Text and value are both the HH:MI string, so the selected value is the slot time
                // itself.
                return Utilitarios.MontaListaDropDown(GetHorariosByUnidadeAndData(idUnidadeAtd, data, somenteLiberado), "HORAMIN", "HORAMIN");
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// Looks up a single booking by id; the sort order matters only if more than one row
        /// matches.
        /// </summary>
        public DsAGENDAMENTO.AGDAGENDAMENTODataTable GetAgendamento(string idAgendamento)
        {
            try
            {
                using (var ds = new DsAGENDAMENTO.AGDAGENDAMENTODataTable())
                {
                    var c = new CamposPesq2(1);
                    c.ListaCampos[0].NomeCampo = "IDAGENDAMENTO";
                    c.ListaCampos[0].NomeParametro = "idAgendamento";
                    c.ListaCampos[0].TipoCampo = DomTipoCampo.Inteiro;
                    c.ListaCampos[0].TipoPesquisa = DomTipoPesq.Igual;
                    c.ListaCampos[0].ValorPesquisa = idAgendamento;

                    var camposSelect = new StringBuilder("IDAGENDAMENTO, IDUNIDADEATD, DATAHORA, NOME, CPF, FONECEL, FONEFIXO, EMAIL, IP, DATACAD, SITUACAO, DATAINIATD, DATAFIMATD, IDUSUARIOATD ");

                    var tabelas = new StringBuilder("AGDAGENDAMENTO ");

                    Utils.Classes.READ.Pesquisar(ds, tabelas.ToString(), c, camposSelect.ToString(), "IDUNIDADEATD, DATAHORA, IDAGENDAMENTO", null, ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);

                    return ds;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Lists the bookings of one unit within a date period, with the unit description and a
        /// status label, ordered by time and then by name.
        /// </summary>
        public DsAGENDAMENTO.AGDAGENDAMENTO_CONSULTADataTable GetAgendamento(string idUnidadeAtd, string dataIni, string dataFim)
        {
            try
            {
                using (var ds = new DsAGENDAMENTO.AGDAGENDAMENTO_CONSULTADataTable())
                {
                    var c = new CamposPesq2(2);
                    c.ListaCampos[0].NomeCampo = "AG.IDUNIDADEATD";
                    c.ListaCampos[0].NomeParametro = "idUnidadeAtd";
                    c.ListaCampos[0].TipoCampo = DomTipoCampo.Inteiro;
                    c.ListaCampos[0].TipoPesquisa = DomTipoPesq.Igual;
                    c.ListaCampos[0].ValorPesquisa = idUnidadeAtd;

                    // Compares only the day part of DATAHORA, so the time of day of a booking does
                    // not affect whether it matches the period.
                    c.ListaCampos[1].NomeCampo = "TRUNC(AG.DATAHORA)";
                    c.ListaCampos[1].NomeParametro = "dataHora";
                    c.ListaCampos[1].TipoCampo = DomTipoCampo.Data;
                    c.ListaCampos[1].TipoPesquisa = DomTipoPesq.Periodo;
                    c.ListaCampos[1].ValorPesquisa = dataIni;
                    c.ListaCampos[1].ValorPesquisaFinal = dataFim;

                    var camposSelect = new StringBuilder();
                    camposSelect.AppendLine("AG.IDAGENDAMENTO,");
                    camposSelect.AppendLine("AG.IDUNIDADEATD,");
                    camposSelect.AppendLine("UN.DESCRICAO AS UNIDADEATDDESC,");
                    camposSelect.AppendLine("AG.DATAHORA,");
                    camposSelect.AppendLine("AG.NOME,");
                    camposSelect.AppendLine("AG.CPF,");
                    camposSelect.AppendLine("AG.FONECEL,");
                    camposSelect.AppendLine("AG.FONEFIXO,");
                    camposSelect.AppendLine("AG.EMAIL,");
                    camposSelect.AppendLine("AG.IP,");
                    camposSelect.AppendLine("AG.DATACAD,");
                    camposSelect.AppendLine("AG.SITUACAO,");
                    // Maps the status codes to labels; any other SITUACAO value yields null.
                    camposSelect.AppendLine("CASE WHEN AG.SITUACAO = 0 THEN 'CANCELADA'");
                    camposSelect.AppendLine("    WHEN AG.SITUACAO = 1 THEN 'AGENDADO'");
                    camposSelect.AppendLine("    WHEN AG.SITUACAO = 2 THEN 'ATENDIDO'");
                    camposSelect.AppendLine("    END AS SITUACAODESC,");
                    camposSelect.AppendLine("AG.DATAINIATD,");
                    camposSelect.AppendLine("AG.DATAFIMATD,");
                    camposSelect.AppendLine("AG.IDUSUARIOATD");

                    var tabelas = new StringBuilder();
                    tabelas.AppendLine("AGDAGENDAMENTO AG ");
                    // This is an inner join, so a booking whose unit row is missing from
                    // AGDUNIDADEATD is not returned.
                    tabelas.AppendLine("INNER JOIN AGDUNIDADEATD UN ON AG.IDUNIDADEATD = UN.IDUNIDADEATD  ");

                    Utils.Classes.READ.Pesquisar(ds, tabelas.ToString(), c, camposSelect.ToString(), "AG.DATAHORA, AG.NOME", null, ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);

                    return ds;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// The connection and transaction come from the caller, who therefore owns the commit or
        /// rollback. acao is passed through as is, and the string from Utilitarios.Gravar is
        /// returned unchanged.
        /// </summary>
        public string Gravar(DsAGENDAMENTO.AGDAGENDAMENTORow dr, AcoesPagina acao, OracleConnection cnx, OracleTransaction tran)
        {
            try
            {
                return Utilitarios.Gravar(null, dr, acao, cnx, tran);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
