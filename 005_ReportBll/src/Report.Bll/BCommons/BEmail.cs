/*
 * Sends report emails over SMTP with Aspose.Email. EamilSendModel holds the sender account and
 * server settings, and EmailInboxModel holds the subject, body, recipients and attachment paths.
 * CheckSendModel and CheckInboxModel validate each model and return the first problem as an
 * ActionResult. SendMail(EamilSendModel, EmailInboxModel) copies both into an MEmail, keeping only
 * attachments whose files exist, and passes it to SendMail(MEmail). That overload builds the
 * MailMessage, logs in with the sender address and password, sends, and disposes the attachments.
 * Failures come back as ActionResult status and message rather than as exceptions.
 */
using Report.Model;
using Pro.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Report.Bll.Log;
using Aspose.Email.Mail;

namespace Report.Bll.BCommons
{
    /// <summary>
    /// Holds the sender-side settings. SendMail(MEmail) also uses the sender address as the SMTP
    /// user name.
    /// </summary>
    public class EamilSendModel
    {
        public string SendEmailAddr = "";

        public string SendEmailPassword = "";

        public string SendHost = "";

        public int SendPort;

        public bool IsEnableSsl;

        /// <summary>
        /// Bodies are sent as HTML unless this is cleared.
        /// </summary>
        public bool IsBodyHtml = true;

        /// <summary>
        /// The display name shown next to the sender address.
        /// </summary>
        public string SendManTitle = "";
    }

    /// <summary>
    /// Holds the message content. Its lists start empty rather than null, so CheckInboxModel and
    /// SendMail can read Count directly.
    /// </summary>
    public class EmailInboxModel
    {
        public string EmailTitle = "";

        public string EmailBoday = "";

        public List<string> ToMails = new List<string>();

        public List<string> CCMails = new List<string>();

        public List<string> BCMails = new List<string>();

        /// <summary>
        /// Holds file paths. SendMail drops any path that does not exist on disk, without reporting
        /// an error.
        /// </summary>
        public List<string> Attachments = new List<string>();
    }


    public class BEmail
    {
        /// <summary>
        /// 校验InbosModel是否合法
        /// </summary>
        /// <param name="inboxModel"></param>
        /// <returns></returns>
        public static ActionResult CheckInboxModel(EmailInboxModel inboxModel)
        {
            // Starts as OK and changes only when a check fails.
            ActionResult result = new ActionResult();
            result.Status = ResultStatus.OK;
            result.ErrorMessage = "";

            try
            {
                // Only the To list is required, so CC, BCC, subject and body may be empty. A list
                // holding only empty strings passes, and SendMail(MEmail) later skips those
                // entries. A null model or list throws here, is logged and is returned as an
                // Exception result.
                if (inboxModel.ToMails.Count <= 0)
                {
                    result.Status = ResultStatus.Exception;
                    result.ErrorMessage = "收件人不能为空";
                    return result;
                }
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                result.Status = ResultStatus.Exception;
                result.ErrorMessage = ex.Message;
            }
            return result;
        }
        /// <summary>
        /// 校验SendModel是否合法
        /// </summary>
        /// <param name="sendModel"></param>
        /// <returns></returns>
        public static ActionResult CheckSendModel(EamilSendModel sendModel)
        {
            ActionResult result = new ActionResult();
            result.Status = ResultStatus.OK;
            result.ErrorMessage = "";
            try
            {
                // Runs the checks in order (address, password, host, port) and returns only the
                // first failure. Port 0, the int default, counts as missing.
                if (string.IsNullOrEmpty(sendModel.SendEmailAddr))
                {
                    result.Status = ResultStatus.Exception;
                    result.ErrorMessage = "发件人地址不能为空";
                    return result;
                }
                if (string.IsNullOrEmpty(sendModel.SendEmailPassword))
                {
                    result.Status = ResultStatus.Exception;
                    result.ErrorMessage = "发件人密码不能为空";
                    return result;
                }
                if (string.IsNullOrEmpty(sendModel.SendHost))
                {
                    result.Status = ResultStatus.Exception;
                    result.ErrorMessage = "Host不能为空";
                    return result;
                }
                if (sendModel.SendPort == 0)
                {
                    result.Status = ResultStatus.Exception;
                    result.ErrorMessage = "Port不能为空";
                    return result;
                }
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                result.Status = ResultStatus.Exception;
                result.ErrorMessage = ex.Message;
            }
            return result;
        }
        /// <summary>
        /// 发送邮件
        /// </summary>
        /// <returns></returns>
        public static ActionResult SendMail(EamilSendModel aSendModel, EmailInboxModel aInboxModel)
        {
            ActionResult result = new ActionResult();
            // Stays None until the inner SendMail decides. Any exception while copying the models
            // becomes an Exception result.
            result.Status = ResultStatus.None;
            result.ErrorMessage = "";
            try
            {
                MEmail member = new MEmail();
                //邮件正文
                member.Boday = aInboxModel.EmailBoday;
                member.SendEmailAddr = aSendModel.SendEmailAddr;
                member.SendEmailPassword = aSendModel.SendEmailPassword;
                member.SendHost = aSendModel.SendHost;
                member.SendPort = aSendModel.SendPort;
                member.IsEnableSsl = aSendModel.IsEnableSsl;
                member.IsBodyHtml = aSendModel.IsBodyHtml;
                member.SendManTitle = aSendModel.SendManTitle;

                member.Subject = aInboxModel.EmailTitle;
                member.ToMails = aInboxModel.ToMails;
                member.CCMails = aInboxModel.CCMails;
                member.BCMails = aInboxModel.BCMails;
                // Missing attachment files are skipped silently rather than failing the send.
                if (aInboxModel.Attachments != null && aInboxModel.Attachments.Count > 0)
                {
                    foreach (var item in aInboxModel.Attachments)
                    {
                        if (File.Exists(item))
                        {
                            member.Attachments.Add(item);
                        }
                    }
                }
                result = BEmail.SendMail(member);
            }
            catch (System.Exception ex)
            {
                result.Status = ResultStatus.Exception;
                result.ErrorMessage = ex.Message;

            }
            return result;
        }


        /// <summary>
        /// 发送邮件
        /// </summary>
        /// <returns></returns>
        public static ActionResult SendMail(MEmail SendMan)
        {
            ActionResult result = new ActionResult();
            result.Status = ResultStatus.None;
            result.ErrorMessage = "";
            try
            {
                MailMessage mailItem = new MailMessage();
                // Null or empty addresses are skipped in each recipient list.
                foreach (string item in SendMan.ToMails)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        mailItem.To.Add(item);
                    }
                }
                foreach (string item in SendMan.CCMails)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        mailItem.CC.Add(item);
                    }
                }
                foreach (string item in SendMan.BCMails)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        mailItem.Bcc.Add(item);
                    }
                }
                // The sender name, subject and body are all encoded as UTF-8 so non-ASCII text is
                // kept.
                mailItem.From = new MailAddress(SendMan.SendEmailAddr, SendMan.SendManTitle, System.Text.Encoding.UTF8);

                mailItem.Subject = SendMan.Subject;
                mailItem.SubjectEncoding = System.Text.Encoding.UTF8;
                mailItem.Body = SendMan.Boday;
                mailItem.BodyEncoding = System.Text.Encoding.UTF8;
                mailItem.IsBodyHtml = SendMan.IsBodyHtml;
                mailItem.Priority = MailPriority.Normal;
                if (SendMan.Attachments != null && SendMan.Attachments.Count > 0)
                {
                    foreach (string item in SendMan.Attachments)
                    {
                        // Each Attachment is built from a file path, and all of them are disposed
                        // in the finally block below whether or not sending succeeds.
                        mailItem.Attachments.Add(new Attachment(item));
                    }
                }

                using (SmtpClient smtpclient = new SmtpClient())
                {
                    try
                    {
                        // The sender address is also the login user name.
                        smtpclient.Username = SendMan.SendEmailAddr;
                        smtpclient.Password = SendMan.SendEmailPassword;
                        smtpclient.Port = SendMan.SendPort;
                        smtpclient.Host = SendMan.SendHost;
                        smtpclient.EnableSsl = SendMan.IsEnableSsl;

                        smtpclient.Send(mailItem);
                        result.Status = ResultStatus.OK;
                        result.ErrorMessage = "";
                    }
                    catch (System.Exception ex)
                    {
                        BllLog.Bll.Print.Error(ex);
                        result.Status = ResultStatus.Exception;
                        result.ErrorMessage = ex.Message;
                        // The inner exception's message is appended right after the outer one,
                        // with no separator.
                        if (ex.InnerException != null)
                        {
                            result.ErrorMessage += ex.InnerException.Message;
                        }
                        // Returning here still runs the finally block, so attachments are released
                        // on failure too.
                        return result;
                    }
                    finally
                    {
                        //释放邮件附件
                        if (mailItem != null && mailItem.Attachments != null && mailItem.Attachments.Count > 0)
                        {
                            foreach (var item in mailItem.Attachments)
                            {
                                item.Dispose();
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {

                // Catches failures while building the message, for example a null recipient list
                // or an attachment that cannot be created.
                BllLog.Bll.Print.Error(ex);
                result.Status = ResultStatus.Exception;
                result.ErrorMessage = ex.Message;
            }
            return result;
        }
    }
}
