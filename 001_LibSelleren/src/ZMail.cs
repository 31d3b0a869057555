/*
 * Sends one e-mail over SMTP from settings placed in its public fields. Send builds a MailMessage
 * from the address, subject, body and priority fields, then an SmtpClient from the host, port, SSL
 * and credential fields, and delivers synchronously.
 */
using System.Net.Mail;
using System.Windows.Forms;

namespace LibSelleren
{
    public class ZMail
    {
        public string AddressTo;
        public string AddressFrom;
        public string Subject;
        public string Body;

        public string SMTP_Host;
        public int SMTP_Port;
        public string SMTP_Username;
        public string SMTP_Password;

        public bool EnableSSL;

        public Attachment Attachment;
        public MailPriority Priority;
        public bool UseDefaultCredentials;
        public bool IsBodyHtml;

        public void Send()
        {
            // Only SmtpException is handed to BasicFunctions.exception_handler; other exception
            // types, such as those from constructing a MailAddress, reach the caller.
            try
            {
                MailAddress To = new MailAddress(AddressTo);
                MailAddress From = new MailAddress(AddressFrom);

                MailMessage Message = new MailMessage(From, To);
                Message.Subject = Subject;
                Message.Body = Body;

                Message.Priority = Priority;

                // The attachment is optional; a null field simply sends the message without one.
                if (Attachment != null)
                {
                    Message.Attachments.Add(Attachment);
                }
                Message.IsBodyHtml = IsBodyHtml;

                SmtpClient Client = new SmtpClient();

                Client.Host = SMTP_Host;
                Client.Port = SMTP_Port;
                Client.UseDefaultCredentials = UseDefaultCredentials;
                // With UseDefaultCredentials true the username and password fields are ignored.
                if (!UseDefaultCredentials)
                    Client.Credentials = new System.Net.NetworkCredential(SMTP_Username, SMTP_Password);
                Client.EnableSsl = EnableSSL;
                Client.DeliveryMethod = SmtpDeliveryMethod.Network;

                Client.Send(Message);
                Client.Dispose();
            }
            catch (SmtpException smtpEx)
            {
                BasicFunctions.exception_handler(smtpEx);
            }
        }
    }
}
