using System.Collections.Generic;

namespace Report.Model
{
    /// <summary>
    /// 一封邮件: 发件人设置, 收件人, 正文与附件
    /// </summary>
    public class MEmail
    {
        public string SendEmailAddr { get; set; }

        public string SendEmailPassword { get; set; }

        public string SendHost { get; set; }

        public int SendPort { get; set; }

        public bool IsEnableSsl { get; set; }

        public bool IsBodyHtml { get; set; }

        public string SendManTitle { get; set; }

        public string Subject { get; set; }

        /// <summary>
        /// 正文
        /// </summary>
        public string Boday { get; set; }

        public List<string> ToMails { get; set; } = new List<string>();

        public List<string> CCMails { get; set; } = new List<string>();

        public List<string> BCMails { get; set; } = new List<string>();

        public List<string> Attachments { get; set; } = new List<string>();
    }
}
