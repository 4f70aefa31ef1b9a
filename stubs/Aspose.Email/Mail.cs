// STAND-IN for Aspose.Email.Mail (see README: stubs/Aspose.Email): the members the report code calls, handing on to
// System.Net.Mail.
using System.Net;
using System.Text;

namespace Aspose.Email.Mail
{
    public enum MailPriority
    {
        Normal,
        Low,
        High
    }

    public class MailAddress : System.Net.Mail.MailAddress
    {
        public MailAddress(string address, string displayName, Encoding displayNameEncoding)
            : base(address, displayName, displayNameEncoding)
        {
        }
    }

    public class Attachment : System.Net.Mail.Attachment
    {
        public Attachment(string fileName)
            : base(fileName)
        {
        }
    }

    public class MailMessage : System.Net.Mail.MailMessage
    {
        public new MailPriority Priority
        {
            get { return (MailPriority)base.Priority; }
            set { base.Priority = (System.Net.Mail.MailPriority)value; }
        }
    }

    public class SmtpClient : System.IDisposable
    {
        public string Host { get; set; }

        public int Port { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public bool EnableSsl { get; set; }

        public void Send(MailMessage message)
        {
            using (System.Net.Mail.SmtpClient aClient = new System.Net.Mail.SmtpClient(Host, Port))
            {
                aClient.EnableSsl = EnableSsl;
                aClient.Credentials = new NetworkCredential(Username, Password);
                aClient.Send(message);
            }
        }

        public void Dispose()
        {
        }
    }
}
