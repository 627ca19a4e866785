using System.Net;
using System.Net.Mail;
using System.Text;

namespace Utils.Classes
{
    public class EmailHelper
    {

        #region Atributos
        private MailAddress _from;
        private MailAddressCollection _to;
        private MailAddressCollection _cc;
        private MailMessage _eMail;
        private bool _isBodyHtml;
        private SmtpClient _smtpCliente;
        private NetworkCredential _networkCredential;
        private MailPriority _priority;
        #endregion

        #region Properties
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

        public SmtpClient SmtpCliente
        {
            get { return _smtpCliente; }
            set { _smtpCliente = value; }
        }
        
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
            set { _priority = value; }
        }

        #endregion

        #region Metodo Construtor

        public EmailHelper(string remetenteEnd, string remetenteDisplayName,
                           string destinatarioEnd,
                           string ccEnd,
                           string assunto,
                           string conteudo,
                           bool isHtml,
                           MailPriority prioridade,
                           string smtpHost, string userName,
                           string passWord, int? port,
                           bool enableSsl,
                           System.Collections.Generic.List<System.Net.Mail.Attachment> anexos)
        {
            _from = new MailAddress(remetenteEnd, remetenteDisplayName, Encoding.UTF8);

            MailAddressCollection para = new MailAddressCollection();
            para.Add(destinatarioEnd);
            _to = para;

            if (ccEnd != null && ccEnd != string.Empty)
            {
                MailAddressCollection cc = new MailAddressCollection();
                cc.Add(ccEnd);
                _cc = cc;
            }

            _eMail = new MailMessage();
            _eMail.From = _from;

            _eMail.To.Add(destinatarioEnd);

            if (ccEnd != null && ccEnd != string.Empty)
            {
                _eMail.CC.Add(ccEnd);
            }

            _eMail.Subject = assunto;
            _eMail.SubjectEncoding = Encoding.UTF8;
            _eMail.Body = conteudo;
            _eMail.IsBodyHtml = isHtml;
            _eMail.Priority = prioridade;

            int numeroPorta = port == null ? 25 : int.Parse(port.ToString());
            _smtpCliente = new SmtpClient(smtpHost, numeroPorta);
            _smtpCliente.EnableSsl = enableSsl;
            _networkCredential = new NetworkCredential(userName, passWord);
            _smtpCliente.Credentials = _networkCredential;
            _smtpCliente.DeliveryMethod = SmtpDeliveryMethod.Network;

            if (anexos != null && anexos.Count > 0)
            {
                foreach (Attachment anexo in anexos)
                {
                    _eMail.Attachments.Add(anexo);
                }
            }            
        }

        #endregion

        public void EnviarEmail()
        {
            _smtpCliente.Send(_eMail);
        }
    }
}
