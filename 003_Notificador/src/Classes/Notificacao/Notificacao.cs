/*
 * Loads pending e-mail and SMS sends from Oracle into the typed tables of DsNOTIFICACAO. Each
 * method opens its own connection and runs a three-branch UNION over send rows whose dataHora is
 * still null. It then fills the matching table of a newly created dataset and hands that table to
 * the caller. Nothing is marked as sent here: the caller stamps dataHora after delivering each
 * item, and that is what keeps the item out of later fetches.
 */
using System;
using System.Data.OracleClient;
using System.Linq;

namespace Notificador.Classes.Notificacao
{
    /// <summary>
    /// Holds no state, since both methods take the connection string per call, so one instance can
    /// be reused across timer runs.
    /// </summary>
    class NOTIFICACAO
    {
        /// <summary>
        /// Returns at most 1000 pending e-mail rows, or an empty table when nothing is pending.
        /// </summary>
        public DsNOTIFICACAO.NOTIFICACAOENVIOMAILDataTable GetNotificacaoMail(string connectionString)
        {
            // The using block closes the connection even when the catch below rethrows.
            using (OracleConnection con = new OracleConnection(connectionString))
            {
                try
                {
                    con.Open();
                    // ROWNUM is applied in the outer query, after the UNION and ORDER BY, so the
                    // 1000-row cap takes rows from the sorted result.
                    string s = "SELECT * from ( SELECT ne.idNotificacaoEnvioMail, ne.dataHora, ne.mensagem, ne.complemento, ne.idPessoa, pe.nome, pe.mail, ne.idnotificacao, n.tipo ";
                    // First branch: every pending send joined to its notificacao and pessoa, with
                    // no vendedor condition.
                    s = s + " FROM Notificacao n inner join NotificacaoEnvioMail ne on n.idNotificacao = ne.idNotificacao inner join pessoa pe on ne.idPessoa = pe.idPessoa ";
                    s = s + " WHERE ne.dataHora is null ";
                    // UNION, not UNION ALL, so a row returned identically by several branches
                    // appears only once.
                    s = s + " UNION ";
                    s = s + " SELECT ne.idNotificacaoEnvioMail, ne.dataHora, ne.mensagem, ne.complemento, ne.idPessoa, pe.nome, pe.mail, ne.idnotificacao, n.tipo ";
                    // Second branch joins vendedor on idPessoa and keeps only vendedores whose
                    // IDTIPOPESSOA is not 1 or 2 and whose dataInativacao is set and later than
                    // today at midnight.
                    s = s + " FROM Notificacao n inner join NotificacaoEnvioMail ne on n.idNotificacao = ne.idNotificacao inner join vendedor ve on ne.idPessoa = ve.idPessoa inner join pessoa pe on ve.idPessoa = pe.idPessoa ";
                    s = s + " WHERE ne.dataHora is null  AND ve.IDTIPOPESSOA not in (1,2) AND ve.dataInativacao is not null AND ve.dataInativacao > trunc(sysdate)";
                    s = s + " UNION ";
                    s = s + " SELECT ne.idNotificacaoEnvioMail, ne.dataHora, ne.mensagem, ne.complemento, ne.idPessoa, pe.nome, pe.mail, ne.idnotificacao, n.tipo ";
                    // Third branch matches the send's idPessoa against vendedor.idTransferencia
                    // instead, under the same vendedor filters.
                    s = s + " FROM Notificacao n inner join NotificacaoEnvioMail ne on n.idNotificacao = ne.idNotificacao inner join vendedor ve on ne.idPessoa = ve.idTransferencia inner join pessoa pe on ve.idTransferencia = pe.idPessoa ";
                    s = s + " WHERE ne.dataHora is null  AND ve.IDTIPOPESSOA not in (1,2) AND ve.dataInativacao is not null AND ve.dataInativacao > trunc(sysdate)";
                    s = s + "     ";
                    s = s + " ORDER BY dataHora ) WHERE ROWNUM <= 1000 ";

                    OracleCommand cmd = new OracleCommand(s, con);
                    OracleDataAdapter adap = new OracleDataAdapter(cmd);
                    DsNOTIFICACAO dsNotificacaoMail = new DsNOTIFICACAO();
                    // Fill adds columns named after the select list, and the typed row properties
                    // look them up by those names, so renaming a selected column breaks the
                    // matching property.
                    adap.Fill(dsNotificacaoMail.NOTIFICACAOENVIOMAIL);

                    return dsNotificacaoMail.NOTIFICACAOENVIOMAIL;
                }
                catch (Exception err)
                {
                    // Replaces the original with a plain Exception whose message carries the old
                    // message and stack trace; the original type and inner exception are not kept.
                    throw new Exception(err.Message + " Detalhe: " + err.StackTrace);
                }
            }
        }

        /// <summary>
        /// Same query shape as GetNotificacaoMail, but over NotificacaoEnvioSms and selecting
        /// pe.celular in place of pe.mail.
        /// </summary>
        public DsNOTIFICACAO.NOTIFICACAOENVIOSMSDataTable GetNotificacaoSMS(string connectionString)
        {
            using (OracleConnection con = new OracleConnection(connectionString))
            {
                try
                {
                    con.Open();
                    string s = "SELECT * from ( SELECT ne.idNotificacaoEnvioSms, ne.dataHora, ne.mensagem, ne.complemento, ne.idPessoa, pe.nome, pe.celular, ne.idnotificacao, n.tipo ";
                    s = s + " FROM Notificacao n inner join NotificacaoEnvioSms ne on n.idNotificacao = ne.idNotificacao inner join pessoa pe on ne.idPessoa = pe.idPessoa ";
                    s = s + " WHERE ne.dataHora is null ";
                    s = s + " UNION ";
                    s = s + " SELECT ne.idNotificacaoEnvioSms, ne.dataHora, ne.mensagem, ne.complemento, ne.idPessoa, pe.nome, pe.celular, ne.idnotificacao, n.tipo ";
                    s = s + " FROM Notificacao n inner join NotificacaoEnvioSms ne on n.idNotificacao = ne.idNotificacao inner join vendedor ve on ne.idPessoa = ve.idPessoa inner join pessoa pe on ve.idPessoa = pe.idPessoa ";
                    s = s + " WHERE ne.dataHora is null  AND ve.IDTIPOPESSOA not in (1,2) AND ve.dataInativacao is not null AND ve.dataInativacao > trunc(sysdate)";
                    s = s + " UNION ";
                    s = s + " SELECT ne.idNotificacaoEnvioSms, ne.dataHora, ne.mensagem, ne.complemento, ne.idPessoa, pe.nome, pe.celular, ne.idnotificacao, n.tipo ";
                    s = s + " FROM Notificacao n inner join NotificacaoEnvioSms ne on n.idNotificacao = ne.idNotificacao inner join vendedor ve on ne.idPessoa = ve.idTransferencia inner join pessoa pe on ve.idTransferencia = pe.idPessoa ";
                    s = s + " WHERE ne.dataHora is null  AND ve.IDTIPOPESSOA not in (1,2) AND ve.dataInativacao is not null AND ve.dataInativacao > trunc(sysdate)";
                    s = s + "     ";
                    s = s + " ORDER BY dataHora ) WHERE ROWNUM <= 1000 ";

                    OracleCommand cmd = new OracleCommand(s, con);
                    OracleDataAdapter adap = new OracleDataAdapter(cmd);
                    DsNOTIFICACAO dsNotificacaoSms = new DsNOTIFICACAO();
                    // Only the SMS table of this new dataset is filled; its mail table stays
                    // empty.
                    adap.Fill(dsNotificacaoSms.NOTIFICACAOENVIOSMS);

                    return dsNotificacaoSms.NOTIFICACAOENVIOSMS;
                }
                catch (Exception err)
                {
                    throw new Exception(err.Message + " Detalhe: " + err.StackTrace);
                }
            }
        }
    }
}
