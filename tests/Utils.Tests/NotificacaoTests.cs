/*
 * Runs integration tests against a live database, seeding rows with id 9001 in the notification,
 * person, mail-queue and SMS-queue tables. In the queues a NULL DATAHORA stands for a pending send
 * and a filled one for a send already done. xUnit builds a new instance per test, so the
 * constructor and Dispose wrap every test in the same seed-and-clean cycle. One test checks that
 * only pending rows are listed. The other repeats the service's confirm-in-transaction step to
 * show that a commit sticks and a failure rolls the update back.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using Notificador.Classes.Notificacao;
using Xunit;

namespace Utils.Tests
{
    public class NotificacaoTests : IDisposable
    {
        public NotificacaoTests()
        {
            // Clearing first removes leftovers from an interrupted run, which would otherwise make
            // the inserts with fixed ids collide.
            Dispose();
            // Mail rows 9001 and 9003 and SMS row 9001 are pending; the two 9002 rows already have
            // a send time and must be filtered out.
            Banco.Executar(@"INSERT INTO NOTIFICACAO (IDNOTIFICACAO, TIPO) VALUES (9001, 1);
                INSERT INTO PESSOA (IDPESSOA, NOME, MAIL, CELULAR) VALUES (9001, 'Teste', 'teste@localhost', '11990009001');
                INSERT INTO NOTIFICACAOENVIOMAIL (IDNOTIFICACAOENVIOMAIL, IDNOTIFICACAO, IDPESSOA, DATAHORA, MENSAGEM) VALUES
                    (9001, 9001, 9001, NULL, 'a'), (9002, 9001, 9001, '2020-01-01', 'b'), (9003, 9001, 9001, NULL, 'c');
                INSERT INTO NOTIFICACAOENVIOSMS (IDNOTIFICACAOENVIOSMS, IDNOTIFICACAO, IDPESSOA, DATAHORA, MENSAGEM) VALUES
                    (9001, 9001, 9001, NULL, 'a'), (9002, 9001, 9001, '2020-01-01', 'b')");
        }

        public void Dispose()
        {
            // Queue rows are deleted before the person and notification rows they reference, and
            // every delete is limited to the test ids.
            Banco.Executar(@"DELETE FROM NOTIFICACAOENVIOMAIL WHERE IDNOTIFICACAO = 9001; DELETE FROM NOTIFICACAOENVIOSMS WHERE IDNOTIFICACAO = 9001;
                DELETE FROM PESSOA WHERE IDPESSOA = 9001; DELETE FROM NOTIFICACAO WHERE IDNOTIFICACAO = 9001");
        }

        [Fact]
        public void GetNotificacao_RetornaSoOsPendentes()
        {
            DataTable mail = new NOTIFICACAO().GetNotificacaoMail(Banco.Oracle);
            DataTable sms = new NOTIFICACAO().GetNotificacaoSMS(Banco.Oracle);

            // The m suffix makes the expected ids decimals, matching the values the assertions
            // compare them with.
            Assert.Contains(9001m, Banco.Ids(mail, "IDNOTIFICACAOENVIOMAIL"));
            Assert.Contains(9003m, Banco.Ids(mail, "IDNOTIFICACAOENVIOMAIL"));
            Assert.DoesNotContain(9002m, Banco.Ids(mail, "IDNOTIFICACAOENVIOMAIL"));
            Assert.Contains(9001m, Banco.Ids(sms, "IDNOTIFICACAOENVIOSMS"));
            Assert.DoesNotContain(9002m, Banco.Ids(sms, "IDNOTIFICACAOENVIOSMS"));
            // The pending row must also carry the MAIL of the person it was seeded for.
            Assert.Equal("teste@localhost", mail.Select("IDNOTIFICACAOENVIOMAIL = 9001")[0]["MAIL"]);
        }

        // As the service confirms a send: UPDATE with a parameter inside a transaction.
        static void Confirmar(decimal id, bool falhar)
        {
            using (OracleConnection cn = new OracleConnection(Banco.Oracle))
            {
                // tran stays null until BeginTransaction succeeds, so the catch rolls back only
                // when a transaction was actually started.
                OracleTransaction tran = null;
                try
                {
                    cn.Open();
                    tran = cn.BeginTransaction();
                    OracleCommand cmd = new OracleCommand();
                    cmd.Connection = cn;
                    cmd.Transaction = tran;
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = "UPDATE NOTIFICACAOENVIOMAIL SET DATAHORA = SYSDATE WHERE IDNOTIFICACAOENVIOMAIL = :IDNOTIFICACAOENVIOMAIL ";
                    // The parameter is named without the colon that marks it in the SQL text.
                    cmd.Parameters.AddWithValue("IDNOTIFICACAOENVIOMAIL", id);
                    cmd.ExecuteNonQuery();
                    // The insert reuses notification id 9001, already seeded, so it throws after
                    // the UPDATE has run and sends control to the rollback.
                    if (falhar)
                        new OracleCommand("INSERT INTO NOTIFICACAO (IDNOTIFICACAO) VALUES (9001)", cn).ExecuteNonQuery();
                    tran.Commit();
                }
                catch
                {
                    // Rollback undoes the UPDATE on the failing path, and throw rethrows the
                    // original exception so the caller still sees the failure.
                    if (tran != null)
                        tran.Rollback();
                    throw;
                }
            }
        }

        [Fact]
        public void Confirmacao_GravaNoCommitEDesfazNoErro()
        {
            // The first call commits a send time for 9001; the second updates 9003, fails and is
            // rolled back.
            Confirmar(9001, false);
            Assert.ThrowsAny<Exception>(() => Confirmar(9003, true));

            DataTable pendentes = new NOTIFICACAO().GetNotificacaoMail(Banco.Oracle);
            Assert.DoesNotContain(9001m, Banco.Ids(pendentes, "IDNOTIFICACAOENVIOMAIL"));
            // 9003 still being pending proves the rolled-back UPDATE left no send time behind.
            Assert.Contains(9003m, Banco.Ids(pendentes, "IDNOTIFICACAOENVIOMAIL"));
        }
    }
}
