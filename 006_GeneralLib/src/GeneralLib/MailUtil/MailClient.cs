/*
 * Wraps one SmtpClient, configured once with host, port, SSL and credentials, to send plain or
 * HTML mail to a single address or a list. Callers queue attachments first: one reusable
 * Attachment object and a growing list of file paths, both applied to every later send. Each
 * public send funnels into the private SendMail. It builds the MailMessage, sends it synchronously
 * or asynchronously, and reports failures as text through the out message instead of throwing.
 * ReleaseResources must be the last call, because it disposes the shared client.
 */
using System;
using System.Net.Mail;
using System.Net;
using System.Collections.Generic;

namespace GeneralLib.MailUtil
{
    public class MailClient
    {
        private string mailServer;
        private int smtpPort;
        private string loginMailAddress;
        private string password;
        private bool emailSslEnabed;
        /// <summary>
        /// The path list is never cleared, so each send attaches every file added so far.
        /// </summary>
        private List<string> attachmentFiles;
        private SmtpClient smtpClient;
        private Attachment attachment;

        public MailClient(string host, int port, string loginAddress, string password, bool sslEnabed)
        {
            this.mailServer = host;
            this.smtpPort = port;
            this.loginMailAddress = loginAddress;
            this.password = password;

            this.attachmentFiles = new List<string>();
            this.smtpClient = new SmtpClient(this.mailServer, this.smtpPort);
            SetSmtpClientSslEnabed(this.smtpClient, sslEnabed);
            SetSmtpClientCredntials(this.smtpClient, new NetworkCredential(this.loginMailAddress, password));
            this.emailSslEnabed = sslEnabed;
        }

        public void AddAttachment(Attachment attachment)
        {
            // Replaces any earlier attachment, since only one is held. The same object is reused
            // on every send and is kept out of the per-message disposal.
            this.attachment = attachment;
        }

        public void AddAttachmentFile(string filePath)
        {
            this.attachmentFiles.Add(filePath);
        }

        public void AddAttachmentFiles(List<string> filesPath)
        {
            this.attachmentFiles.AddRange(filesPath);
        }

        public void SendMail(string senderId, string recipientId, string subject, string body, bool isHtml, out string message)
        {
            this.SendMail(senderId, recipientId, subject, body, isHtml, false, out message);
        }

        public void SendASyncMail(string senderId, string recipientId, string subject, string body, bool isHtml, out string message)
        {
            this.SendMail(senderId, recipientId, subject, body, isHtml, true, out message);
        }

        public void SendMail(string senderId, List<string> recipients, string subject, string body, bool isHtml, out string message)
        {
            this.SendMail(senderId, recipients, subject, body, isHtml, false, out message);
        }

        public void SendASyncMail(string senderId, List<string> recipients, string subject, string body, bool isHtml, out string message)
        {
            this.SendMail(senderId, recipients, subject, body, isHtml, true, out message);
        }

        /// <summary>
        /// toIds is either a string or a List&lt;string&gt;; list entries are joined with commas,
        /// the form MailMessage accepts for several recipients. An empty fromId falls back to the
        /// login address.
        /// </summary>
        private void SendMail(string fromId, object toIds, string subject, string body, bool isHtml, bool isAsync, out string message)
        {
            MailMessage mailMessage = null;

            message = string.Empty;

            try
            {
                string recipient = toIds is string ? toIds.ToString() : string.Join(",", (toIds as List<string>).ToArray());
                mailMessage = new MailMessage(string.IsNullOrEmpty(fromId) ? this.loginMailAddress : fromId, recipient, subject, body);

                // Rewinding a seekable stream lets the same attachment be read again on a later
                // send after an earlier send has consumed it.
                if (this.attachment != null) { if (this.attachment.ContentStream.CanSeek) { this.attachment.ContentStream.Position = 0; } mailMessage.Attachments.Add(this.attachment); }

                foreach (string file in this.attachmentFiles)
                {
                    mailMessage.Attachments.Add(new Attachment(file));
                }

                mailMessage.IsBodyHtml = isHtml;

                if (isAsync)
                {
                    MailMessage asyncMessage = mailMessage;
                    SendCompletedEventHandler onCompleted = null;
                    // The handler is declared as null first so the lambda can unsubscribe itself.
                    // It disposes the message once the send finishes, but it does not read
                    // e.Error, so async failures never reach message.
                    onCompleted = (sender, e) =>
                    {
                        this.smtpClient.SendCompleted -= onCompleted;
                        if (asyncMessage.Attachments != null) { asyncMessage.Attachments.Remove(this.attachment); asyncMessage.Attachments.Dispose(); asyncMessage.Dispose(); }
                    };
                    this.smtpClient.SendCompleted += onCompleted;
                    this.smtpClient.SendAsync(mailMessage, Guid.NewGuid().ToString());
                    // Nulling the local keeps the finally block from disposing a message that
                    // SendAsync is still using; message stays empty on this path.
                    mailMessage = null;
                }
                else 
                {
                    this.smtpClient.Send(mailMessage);
                    message = Messages.Empty;
                }
            }
            catch (Exception ex) { message = ex.Message; }
            finally
            {
                // The shared attachment is removed before the collection is disposed so it
                // survives for later sends, while the file attachments created above are disposed.
                if (mailMessage != null && mailMessage.Attachments != null) { mailMessage.Attachments.Remove(this.attachment); mailMessage.Attachments.Dispose(); mailMessage.Dispose(); }
            }
        }

        public void ReleaseResources() 
        {
            // Later sends throw on the disposed client, and that error surfaces through message.
            this.smtpClient.Dispose(); 
        }

        static internal void SetSmtpClientCredntials(SmtpClient smtpClient, NetworkCredential networkCredential)
        {
            smtpClient.Credentials = networkCredential;
        }

        static internal void SetSmtpClientSslEnabed(SmtpClient smtpClient, bool value)
        {
            smtpClient.EnableSsl = value;
        }
    }
}
