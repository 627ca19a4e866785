/*
 * Sends one email over SMTP. The constructor does all the building: it creates the sender address,
 * the recipient and copy lists, and a MailMessage with a UTF-8 subject, body, HTML flag, priority
 * and attachments. It also creates an SmtpClient with host, port, SSL flag and credentials.
 * EnviarEmail then sends that prebuilt message through that client. The properties expose the same
 * objects, but several of them hold their own references, so replacing one after construction may
 * leave the message or client unchanged.
 */
using System.Net;
using System.Net.Mail;
using System.Text;

namespace Utils.Classes
{
    public class EmailHelper
    {

        #region Atributos
        /// <summary>
        /// Sender address; the constructor also assigns it to _eMail.From.
        /// </summary>
        private MailAddress _from;
        private MailAddressCollection _to;
        private MailAddressCollection _cc;
        /// <summary>
        /// The message EnviarEmail sends; replacing it through EMail discards everything the
        /// constructor put into it.
        /// </summary>
        private MailMessage _eMail;
        private bool _isBodyHtml;
        private SmtpClient _smtpCliente;
        private NetworkCredential _networkCredential;
        private MailPriority _priority;
        #endregion

        #region Properties
        /// <summary>
        /// Assigning a new address here does not change _eMail.From, which still holds the
        /// constructor's object.
        /// </summary>
        public MailAddress From
        {
            get { return _from; }
            set { _from = value; }
        }

        public MailAddressCollection To
        {
            get { return _to; }
            set { _to = value; }
        }

        public MailAddressCollection CC
        {
            get { return _cc; }
            set { _cc = value; }
        }

        public MailMessage EMail
        {
            get { return _eMail; }
            set { _eMail = value; }
        }

        /// <summary>
        /// EnviarEmail calls Send on whatever client this holds, so a replacement brings its own
        /// host, port and credentials.
        /// </summary>
        public SmtpClient SmtpCliente
        {
            get { return _smtpCliente; }
            set { _smtpCliente = value; }
        }
        
        /// <summary>
        /// Setting this does not touch _smtpCliente.Credentials, which keeps the object assigned in
        /// the constructor.
        /// </summary>
        public NetworkCredential NetworkCredential
        {
            get { return _networkCredential; }
            set { _networkCredential = value; }
        }

        public bool IsBodyHtml
        {
            get { return _isBodyHtml; }
            set
            {
                // Keeps the flag and the built message in step; before the message exists only the
                // field changes.
                _isBodyHtml = value;
                if (_eMail != null)
                {
                    _eMail.IsBodyHtml = value;
                }
            }
        }

        public MailPriority Priority
        {
            get { return _priority; }
            // Only the field changes here; the message keeps the priority given to the
            // constructor.
            set { _priority = value; }
        }

        #endregion

        #region Metodo Construtor

        /// <summary>
        /// Construtor da classe EmailHelper
        /// </summary>
        /// <param name="remetenteEnd">String contendo o endereço de email de quem esta enviando a mensagem.</param>
        /// <param name="remetenteDisplayName">String contendo o nome de quem envia a mensagem.</param>
        /// <param name="destinatarioEnd">String o enderenço de email de quem que recebe a mensagem.</param>
        /// <param name="ccEnd">string contendo o enderenço de email de quem também recebera uma cópia.</param>
        /// <param name="assunto">Assunto da mensagem</param>
        /// <param name="conteudo">Conteúdo da mensagem</param>
        /// <param name="isHtml">Se o conteúdo é HTML</param>
        /// <param name="smtpHost">System.String contendo o HOST de saida</param>
        /// <param name="port">System.Int32 contendo a porta usada no smtpHost</param>
        /// <param name="enableSsl">System.Boolean contendo se o servidor usa protocolo seguro</param>
        /// <param name="userName">System.String contendo o usuario no servidor que permite fazer a mensagem ser encaminhada</param>
        /// <param name="passWord">System.String contendo a senha do usuario</param>
        public EmailHelper(string remetenteEnd, string remetenteDisplayName,
                           string destinatarioEnd,
                           string ccEnd,
                           string assunto,
                           string conteudo,
                           bool isHtml,
                           MailPriority prioridade,
                           string smtpHost, string userName,
                           string passWord, int? port,
                           bool enableSsl = false,
                           System.Collections.Generic.List<System.Net.Mail.Attachment> anexos = null)
        {
            // The display name is encoded in UTF-8 so accented sender names reach the mail header
            // intact.
            _from = new MailAddress(remetenteEnd, remetenteDisplayName, Encoding.UTF8);

            // A malformed address makes Add throw a FormatException, so construction stops before
            // the message is built.
            MailAddressCollection para = new MailAddressCollection();
            // MailAddressCollection.Add accepts a comma-separated list, so several recipients can
            // be passed in one string.
            para.Add(destinatarioEnd);
            _to = para;

            // A copy is only set up when ccEnd has text; otherwise CC stays null.
            if (ccEnd != null && ccEnd != string.Empty)
            {
                MailAddressCollection cc = new MailAddressCollection();
                cc.Add(ccEnd);
                _cc = cc;
            }

            // The message keeps its own To and CC lists, filled from the same strings; changing
            // the To or CC properties later does not change what is sent.
            _eMail = new MailMessage();
            _eMail.From = _from;

            _eMail.To.Add(destinatarioEnd);

            if (ccEnd != null && ccEnd != string.Empty)
            {
                _eMail.CC.Add(ccEnd);
            }

            _eMail.Subject = assunto;
            // UTF-8 subject encoding lets accented subjects pass through the mail header.
            _eMail.SubjectEncoding = Encoding.UTF8;
            // The body is taken as given; the HTML flag decides whether mail clients render it as
            // HTML.
            _eMail.Body = conteudo;
            _eMail.IsBodyHtml = isHtml;
            _eMail.Priority = prioridade;

            // Without a port, 25 is used, e.g. null gives 25 and 587 gives 587.
            int numeroPorta = port ?? 25;
            // Host and port are fixed here; the client connects to the server only when
            // EnviarEmail calls Send.
            _smtpCliente = new SmtpClient(smtpHost, numeroPorta);
            _smtpCliente.EnableSsl = enableSsl;
            // Credentials are always set, even when userName and passWord are null.
            _networkCredential = new NetworkCredential(userName, passWord);
            _smtpCliente.Credentials = _networkCredential;
            // Network delivery makes Send talk to the SMTP host rather than write to a pickup
            // directory.
            _smtpCliente.DeliveryMethod = SmtpDeliveryMethod.Network;

            // Attachments are added by reference, so streams in them must stay open until
            // EnviarEmail runs.
            if (anexos != null && anexos.Count > 0)
            {
                foreach (Attachment anexo in anexos)
                {
                    _eMail.Attachments.Add(anexo);
                }
            }            
        }

        #endregion

        /// <summary>
        /// Método responsavel pelo envio da mensagem
        /// </summary>
        public void EnviarEmail()
        {
            // Sends synchronously; a server or network failure throws from Send to the caller.
            _smtpCliente.Send(_eMail);
        }
    }
}
