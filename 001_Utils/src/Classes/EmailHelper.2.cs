using System;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Collections.Generic;

namespace Utils.Classes
{
    public class EmailHelper
    {
        #region Atributos
        private MailAddress _from;
        private MailAddressCollection _to;
        private MailAddressCollection _cc;
        private MailMessage _eMail;                

        private Boolean _isBodyHtml;

        #region Smtp
        private SmtpClient _smtpCliente;
        private NetworkCredential _networkCredential;
        #endregion

        #region Prioridade

        private MailPriority _priority;
        #endregion

        #endregion

        #region Propriedades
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

        #region Smtp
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
        #endregion

        public bool IsBodyHtml
        {
            get { return _isBodyHtml; }
            set
            {
                _isBodyHtml = value;
                // Keeps the flag and the built message in step; before the message exists only the
                // field changes.
                if (_eMail != null)
                    _eMail.IsBodyHtml = value;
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
        public EmailHelper(String remetenteEnd, String remetenteDisplayName, String destinatarioEnd, String ccEnd, string assunto, string conteudo, bool isHtml, MailPriority prioridade, string smtpHost, string userName, string passWord, int? port, bool enableSsl, List<Attachment> anexos)
        {
            // The display name is encoded in UTF-8 so accented sender names reach the mail header
            // intact.
            this._from = new MailAddress(remetenteEnd, remetenteDisplayName, Encoding.UTF8);
            MailAddressCollection enderecoEmail = new MailAddressCollection();
            // MailAddressCollection.Add accepts a comma-separated list, so several recipients can
            // be passed in one string.
            enderecoEmail.Add(destinatarioEnd);
            this._to = enderecoEmail;

            // A copy is only set up when ccEnd has text; otherwise CC stays null.
            if (ccEnd != null && ccEnd != string.Empty)
            {
                MailAddressCollection enderecoEmailCC = new MailAddressCollection();
                enderecoEmailCC.Add(ccEnd);
                this._cc = enderecoEmailCC;
            }

            // The message keeps its own To and CC lists, filled from the same strings; changing
            // the To or CC properties later does not change what is sent.
            this._eMail = new MailMessage();
            this._eMail.From = this._from;
            this._eMail.To.Add(destinatarioEnd);

            if (ccEnd != null && ccEnd != string.Empty)
            {
                this._eMail.CC.Add(ccEnd);
            }

            this._eMail.Subject = assunto;
            this._eMail.SubjectEncoding = Encoding.UTF8;
            this._eMail.Body = conteudo;
            this._eMail.IsBodyHtml = isHtml;
            this._eMail.Priority = prioridade;

            // Without a port, 25 is used, e.g. null gives 25 and 587 gives 587.
            int portNumber = port.HasValue ? int.Parse(port.ToString()) : 25;
            this._smtpCliente = new SmtpClient(smtpHost, portNumber);
            this._smtpCliente.EnableSsl = enableSsl;
            // Credentials are always set, even when userName and passWord are null.
            this._networkCredential = new NetworkCredential(userName, passWord);
            this._smtpCliente.Credentials = this._networkCredential;
            this._smtpCliente.DeliveryMethod = SmtpDeliveryMethod.Network;

            // Attachments are added by reference, so streams in them must stay open until
            // EnviarEmail runs.
            if (anexos != null && anexos.Count > 0)
            {
                foreach (Attachment anexo in anexos)
                {
                    this._eMail.Attachments.Add(anexo);
                }
            }
        }

        /// <summary>
        /// Método responsavel pelo envio da mensagem
        /// </summary>
        public void EnviarEmail()
        {
            // Sends synchronously; a server or network failure throws from Send to the caller.
            this._smtpCliente.Send(this._eMail);
        }
    }
}
