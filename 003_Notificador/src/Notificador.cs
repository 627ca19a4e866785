/*
 * Runs as a Windows service that polls the database on a timer and delivers pending notifications.
 * OnStart creates the timer. On each tick OnElapsedTime turns the timer off, fetches pending
 * e-mail rows through NOTIFICACAO and sends each one, does the same for SMS, then turns the timer
 * back on. A successful delivery is followed by an UPDATE that stamps dataHora, which drops the
 * row from the next fetch; a failed delivery leaves it pending for the next tick. Errors go to the
 * event log, and run-level errors and stops are also mailed to a configured address.
 */
using Notificador.Classes.Notificacao;
using ObroLor.Integration;
using System;
using System.Data.OracleClient;
using System.Diagnostics;
using System.Threading;
using System.Timers;
using Utils;
using Utils.Classes;
using Timer = System.Timers.Timer;
using System.Configuration;

namespace Notificador {
    public partial class Notificador : System.ServiceProcess.ServiceBase {
        #region SETTINGS
        /// <summary>
        /// Opened once per instance, and the properties below parse from it on every access, so a
        /// missing key or non-numeric value fails only when that property is read, for example
        /// intervaloExecucao inside OnStart.
        /// </summary>
        Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
        private Timer timer;
        /// <summary>
        /// Milliseconds between the end of one run and the start of the next, because
        /// Timer.Interval is in milliseconds and the timer is off while a run works; 60000 gives
        /// one minute.
        /// </summary>
        private int intervaloExecucao { get { return Convert.ToInt32(config.AppSettings.Settings["intervaloExecucao"].Value); } }

        /// <summary>
        /// Every query and UPDATE in this class uses this OracleClient connection string.
        /// </summary>
        private string connectionStringVTManager_OracleClient { get { return config.ConnectionStrings.ConnectionStrings["ConnectionStringOracleProvider"].ConnectionString; } }
        private string connectionStringVTManager_OraOLEDB { get { return config.ConnectionStrings.ConnectionStrings["ConnectionString"].ConnectionString; } }

        private int idEmpresa { get { return Convert.ToInt32(config.AppSettings.Settings["idEmpresa"].Value); } }
        private int idUsuario { get { return Convert.ToInt32(config.AppSettings.Settings["idUsuario"].Value); } }

        private string emailLogin { get { return config.AppSettings.Settings["emailLogin"].Value; } }
        private string emailSenha { get { return config.AppSettings.Settings["emailSenha"].Value; } }
        private string emailSMTP { get { return config.AppSettings.Settings["emailSMTP"].Value; } }
        private int emailPort { get { return Convert.ToInt32(config.AppSettings.Settings["emailPort"].Value); } }
        /// <summary>
        /// Convert.ToBoolean accepts only "True" or "False" in any letter case; any other text
        /// throws when the value is read.
        /// </summary>
        private bool emailEnableSSL { get { return Convert.ToBoolean(config.AppSettings.Settings["emailEnableSSL"].Value); } }
        private string emailNomeRemetente { get { return config.AppSettings.Settings["emailNomeRemetente"].Value; } }
        private string emailAssunto { get { return config.AppSettings.Settings["emailAssunto"].Value; } }
        private string emailAssuntoErro { get { return config.AppSettings.Settings["emailAssuntoErro"].Value; } }
        private string emailDestinatarioErro { get { return config.AppSettings.Settings["emailDestinatarioErro"].Value; } }

        /// <summary>
        /// Method name put into the error e-mail; while null, the first error fills it with
        /// OnElapsedTime, and it keeps that value afterwards.
        /// </summary>
        private string metodoErro;
        // Set by OnStop, so a run still in progress does not start the timer again.
        private bool parado;

        /// <summary>
        /// Supplies the SMS client used by EnviarSMSNotificacao.
        /// </summary>
        protected readonly IUnitOfWorkAPI UnitOfWorkAPI;
        /// <summary>
        /// Replaced by a newly loaded table on each run; this empty instance serves only until the
        /// first fetch.
        /// </summary>
        private DsNOTIFICACAO.NOTIFICACAOENVIOMAILDataTable dtNotificacaoEmail = new DsNOTIFICACAO.NOTIFICACAOENVIOMAILDataTable();
        private DsNOTIFICACAO.NOTIFICACAOENVIOSMSDataTable dtNotificacaoSMS = new DsNOTIFICACAO.NOTIFICACAOENVIOSMSDataTable();
        private NOTIFICACAO notificacao = new NOTIFICACAO();
        #endregion

        /// <summary>
        /// AutoLog is off, so ServiceBase writes no automatic start or stop entries; OnStart and
        /// OnStop write their own.
        /// </summary>
        public Notificador() {
            InitializeComponent();
            UnitOfWorkAPI = new UnitOfWorkAPI();
            this.AutoLog = false;
        }

        protected override void OnStart(string[] args) {
            try {
                timer = new Timer();
                // A zero or negative interval makes this setter throw, and the catch below logs
                // that and rethrows.
                timer.Interval = intervaloExecucao;
                base.OnStart(args);
                // Elapsed is raised on a thread-pool thread, so each run happens apart from the
                // service control thread.
                timer.Elapsed += new ElapsedEventHandler(this.OnElapsedTime);
                // The first run comes one full interval after start, not at once.
                timer.Enabled = true;
                this.EventLog.WriteEntry("O serviço " + this.ServiceName + " foi iniciado.", EventLogEntryType.Information);
            } catch (Exception ex) {
                // The error is logged and passed on, so the service fails to start instead of
                // showing as running with no timer.
                this.EventLog.WriteEntry("Ocorreu um erro no serviço " + this.ServiceName + " Erro Original: " + ex.Message + " " + ex.StackTrace, EventLogEntryType.Error);
                throw;
            }
        }

        protected override void OnStop() {
            try {
                base.OnStop();
                // Set before the timer is disabled, so a run that is finishing at the same time
                // sees it and leaves the timer off.
                parado = true;
                timer.Enabled = false;
                this.EventLog.WriteEntry("O serviço " + this.ServiceName + " foi parado.", EventLogEntryType.Information);
                // The stop notice takes the error-mail path, so it goes to emailDestinatarioErro
                // with emailAssuntoErro as the subject.
                this.EnviarEmailErro("O serviço " + this.ServiceName + " foi parado.");
            } catch (Exception ex) {
                this.EventLog.WriteEntry("Ocorreu um erro no serviço " + this.ServiceName + " Erro Original: " + ex.Message + " " + ex.StackTrace, EventLogEntryType.Error);
            }
        }

        public void OnElapsedTime(object source, ElapsedEventArgs e) {
            // Disabling first keeps a new Elapsed from being raised while this run is still
            // sending.
            timer.Enabled = false;

            try {
                // Connection or query errors here jump to the catch below, which skips the SMS
                // part of this run.
                dtNotificacaoEmail = notificacao.GetNotificacaoMail(connectionStringVTManager_OracleClient);
                
                if(dtNotificacaoEmail != null && dtNotificacaoEmail.Rows.Count > 0) {
                    // Each send catches its own errors, so one bad row is logged and the loop
                    // moves on to the next row.
                    foreach (DsNOTIFICACAO.NOTIFICACAOENVIOMAILRow rowEmail in dtNotificacaoEmail) {
                        EnviarEmailNotificacao(rowEmail.IDNOTIFICACAOENVIOMAIL, rowEmail.NOME, rowEmail.MAIL, rowEmail.MENSAGEM, rowEmail.DATAHORA);
                    }
                }

                dtNotificacaoSMS = notificacao.GetNotificacaoSMS(connectionStringVTManager_OracleClient);

                if (dtNotificacaoSMS != null && dtNotificacaoSMS.Rows.Count > 0) {
                    foreach (DsNOTIFICACAO.NOTIFICACAOENVIOSMSRow rowSMS in dtNotificacaoSMS) {
                        EnviarSMSNotificacao(rowSMS.IDNOTIFICACAOENVIOSMS, rowSMS.CELULAR, rowSMS.MENSAGEM);
                    }
                }
                // Written even when both tables came back empty.
                EventLog.WriteEntry("O serviço " + ServiceName + " foi executado!", EventLogEntryType.Information);
            } catch (Exception err) {
                if (metodoErro == null) metodoErro = "OnElapsedTime";
                // Mailed rather than written to the event log; if that mail also fails,
                // EnviarEmailErro logs its own failure.
                EnviarEmailErro("Ocorreu um erro no serviço " + ServiceName + " no método: " + metodoErro + ": " + err.Message + " Detalhe: " + err.StackTrace);
            }
            // This line sits outside the try, so the timer restarts after both success and
            // failure, unless the service was stopped meanwhile.
            if (!parado)
                timer.Enabled = true;
        }
        /// <summary>
        /// Builds an HTML body, sends it, and stamps the row as sent only after a successful send.
        /// Any exception, including one from a null msg, is logged and leaves the row pending; if
        /// the UPDATE fails after the mail went out, the row is mailed again on the next run.
        /// </summary>
        private void EnviarEmailNotificacao(decimal idNotificacaoEnvioEmail, string nomeDestinatario, string emailDestinatario, string msg, DateTime dataHoraGerNotificacao) {
            try {
                // Example: "Alerta[A][B]" splits into "Alerta", "A]" and "B]" and becomes
                // "<strong>Alerta</strong></p>[A]</p>[B]", so the text before the first bracket is
                // bold and each later part gets its bracket back.
                var parts = msg.Split('[');
                var formatted = String.Empty;
                foreach (var part in parts) {
                    // formatted is empty only before the first part, because even an empty first
                    // part yields the non-empty "<strong></strong>".
                    if (string.IsNullOrEmpty(formatted)) {
                        formatted = "<strong>" + part + "</strong>";
                    } else {
                        formatted = formatted + "</p>[" + part;
                    }
                }

                // The event time is rendered as dd/MM/yyyy, then the word às, then 24-hour HH:mm
                // with a trailing h.
                var body = "<p class='ecxMsoNormal'> " + nomeDestinatario + ", </p>" +
                                "<p class='ecxMsoNormal'> " + formatted + "</ p > " +
                                "<p class='ecxMsoNormal'><strong>Data e Hora do Evento: </strong><span style='COLOR: red'> &nbsp;" +
                                "<strong>" +
                                dataHoraGerNotificacao.ToString("dd/MM/yyyy 'às' HH:mm'h'") +
                                "</strong></span></p>" +
                                "<p class='ecxMsoNormal'>&nbsp;</p>" +
                                "<p class='ecxMsoNormal'>Esse email foi enviado automaticamente pelo sistema, por favor não responda.</p>";

                // emailLogin is passed as the sender and again next to emailSenha, together with
                // the SMTP host, port and SSL settings.
                var email = new EmailHelper(emailLogin, emailNomeRemetente, emailDestinatario, null, emailAssunto, body, true, System.Net.Mail.MailPriority.Normal, emailSMTP, emailLogin, emailSenha, emailPort, emailEnableSSL, null);
                email.EnviarEmail();
                // Reached only when EnviarEmail returned without throwing, so a failed send leaves
                // dataHora null and the row is fetched again on the next run.
                ConfirmarEnvioNotificacaoEmail(idNotificacaoEnvioEmail);
                this.EventLog.WriteEntry("O serviço " + this.ServiceName + " enviou o Email para os destinatários.", EventLogEntryType.Information);
            } catch (Exception ex) {
                this.EventLog.WriteEntry("Ocorreu um erro no serviço " + this.ServiceName + " Erro Original: " + ex.Message + " " + ex.StackTrace, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Catches and logs its own failures, which lets the catch blocks in OnElapsedTime and
        /// OnStop call it without another try.
        /// </summary>
        private void EnviarEmailErro(string msgErro) {
            try {
                // DateTime.Now is the service machine's local time, unlike the SYSDATE stamps,
                // which come from the database server.
                var body = "<p class='ecxMsoNormal'><strong>Data e Hora: </strong>" + DateTime.Now.ToString("dd/MM/yyyy 'às' HH:mm'h'") + "<p class='ecxMsoNormal'><strong>Erro Original: </strong>" + msgErro;

                var email = new EmailHelper(emailLogin, emailNomeRemetente, emailDestinatarioErro, null, emailAssuntoErro, body, true, System.Net.Mail.MailPriority.Normal, emailSMTP, emailLogin, emailSenha, emailPort, emailEnableSSL, null);
                email.EnviarEmail();
                this.EventLog.WriteEntry("O serviço " + this.ServiceName + " enviou o Email para os destinatários.", EventLogEntryType.Information);
            } catch (Exception ex) {
                this.EventLog.WriteEntry("Ocorreu um erro no serviço " + this.ServiceName + " Erro Original: " + ex.Message + " " + ex.StackTrace, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Uses its own connection and transaction per row and commits before returning, so rows
        /// already confirmed stay confirmed even if a later row fails.
        /// </summary>
        private void ConfirmarEnvioNotificacaoEmail(decimal idNotificacaoEnvioEmail) {
            using (OracleConnection connOracle = new OracleConnection(connectionStringVTManager_OracleClient)) {
                OracleTransaction oracleTransaction = null;
                try {
                    connOracle.Open();
                    oracleTransaction = connOracle.BeginTransaction();
                    OracleCommand oracleCommand = new OracleCommand();
                    oracleCommand.Connection = connOracle;
                    oracleCommand.Transaction = oracleTransaction;
                    oracleCommand.CommandType = System.Data.CommandType.Text;
                    // The id is bound as a parameter; the :IDNOTIFICACAOENVIOMAIL placeholder
                    // matches the parameter name added below without the colon.
                    oracleCommand.CommandText = "UPDATE NOTIFICACAOENVIOMAIL SET DATAHORA = SYSDATE WHERE IDNOTIFICACAOENVIOMAIL = :IDNOTIFICACAOENVIOMAIL ";
                    oracleCommand.Parameters.AddWithValue("IDNOTIFICACAOENVIOMAIL", idNotificacaoEnvioEmail);
                    oracleCommand.ExecuteNonQuery();
                    oracleTransaction.Commit();
                }
                catch (Exception err) {
                    if (oracleTransaction != null) {
                        // The null check covers a failure in Open or BeginTransaction, before any
                        // transaction exists.
                        oracleTransaction.Rollback();
                    }
                    // The wrapped exception goes up to the calling send method, which logs it.
                    throw new Exception(err.Message + " Detalhe: " + err.StackTrace);
                }
            }
        }

        /// <summary>
        /// Follows the same send-then-confirm order as the e-mail path, so a failed send leaves the
        /// row pending for the next run.
        /// </summary>
        private void EnviarSMSNotificacao(decimal idNotificacaoEnvioSms, string foneDestinatario, string msg) {
            try {
                // The message id is "NTF" followed by the row id, so row 42 is sent as "NTF42".
                UnitOfWorkAPI.ZenviaAPI.SendSMS("NTF" + idNotificacaoEnvioSms.ToString(), "titulo", msg, foneDestinatario);
                ConfirmarEnvioNotificacaoSMS(idNotificacaoEnvioSms);
                this.EventLog.WriteEntry("O serviço " + this.ServiceName + " enviou o SMS para os destinatários.", EventLogEntryType.Information);
            } catch (Exception ex) {
                this.EventLog.WriteEntry("Ocorreu um erro no serviço " + this.ServiceName + " Erro Original: " + ex.Message + " " + ex.StackTrace, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Mirrors ConfirmarEnvioNotificacaoEmail, but against NOTIFICACAOENVIOSMS.
        /// </summary>
        private void ConfirmarEnvioNotificacaoSMS(decimal idNotificacaoEnvioSms) {
            using (OracleConnection connOracle = new OracleConnection(connectionStringVTManager_OracleClient)) {
                OracleTransaction oracleTransaction = null;
                try {
                    connOracle.Open();
                    oracleTransaction = connOracle.BeginTransaction();
                    OracleCommand oracleCommand = new OracleCommand();
                    oracleCommand.Connection = connOracle;
                    oracleCommand.Transaction = oracleTransaction;
                    oracleCommand.CommandType = System.Data.CommandType.Text;
                    oracleCommand.CommandText = "UPDATE NOTIFICACAOENVIOSMS SET DATAHORA = SYSDATE WHERE IDNOTIFICACAOENVIOSMS = :IDNOTIFICACAOENVIOSMS ";
                    oracleCommand.Parameters.AddWithValue("IDNOTIFICACAOENVIOSMS", idNotificacaoEnvioSms);
                    oracleCommand.ExecuteNonQuery();
                    oracleTransaction.Commit();
                }
                catch (Exception err) {
                    if (oracleTransaction != null) {
                        oracleTransaction.Rollback();
                    }
                    throw new Exception(err.Message + " Detalhe: " + err.StackTrace);
                }
            }
        }
    }
}
