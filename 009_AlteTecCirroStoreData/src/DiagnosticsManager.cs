/*
 * Collects a profile's log and configuration files into an in-memory zip and mails it to a fixed
 * support address, and separately sends a test email to check a user's SMTP settings.
 * SendDiagnosticInfo builds the message, adds each file that exists to the archive and appends a
 * note to the body for each one that is missing, then sends it through the SMTP server from
 * GlobalConfig. A log of 10,485,760 bytes or more is first cut down by SantiseLogFile to its first
 * and last five megabytes. SendTestEmail turns every outcome into a message string for the user,
 * using ConvertSmtpStatusCodeToDescription for SMTP failures.
 */
using System;
using System.Net.Mail;
using System.IO;
using Ionic.Zip;
using NLog;

using AlteTec.CirroStore.Common;

namespace AlteTec.CirroStore.Data
{
    public class DiagnosticsManager
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Failures never reach the caller: the outer catch logs any exception, including a failed
        /// send, and returns normally. A failure while building the zip is caught separately, so
        /// the email still goes out with the error text in its body and no attachment.
        /// </summary>
        public static void SendDiagnosticInfo(string processName, ProfileConfig profile, GlobalConfig global, DateTime timeStamp, ProcessStatus Status)
        {
            try
            {
                logger.Info("Sending diagnostics information to AlteTec");
                MailMessage email = new MailMessage();

                // MailAddress throws on an empty or malformed configured address; that lands in
                // the outer catch, so no email is sent in that case.
                email.From = new MailAddress(global.EmailAddress, global.UserName);
                email.To.Add("cs-logs@backupvendor.example");

                // The time stamp is formatted with the current culture's default date and time
                // pattern.
                email.Subject = string.Format("CirroStore Logdump {0}, ({1})", global.UserName, timeStamp);
                email.Body = string.Format("{0} of profile {1}\nStatus {2}\nVersion {3}", processName, profile.Name, Status, "1.17.0001 Built 2013-06-17"); 

                // The log path is derived from the process name, profile name and time stamp; if
                // no file exists at that path, the body records the path instead.
                string logFile = Util.GetLogFile(processName, profile.Name, timeStamp);
                // These config paths are relative, so they resolve against the process's current
                // working directory.
                string globalConfig = Path.Combine("config", "global.config");
                string profileConfig = Path.Combine("config", profile.Name + ".profile");
                string filtersFile = profile.FiltersFile;
                string fileTypeFiltersFile = profile.FileTypeFiltersFile;
                string preScript = profile.PreScriptFile;
                string postScript = profile.PostScriptFile;

                // The archive is saved into this stream rather than to disk, and the stream then
                // becomes the attachment's content.
                MemoryStream memStream = new MemoryStream();

                try
                {
                    using (ZipFile zip = new ZipFile())
                    {
                        // The log, the two config files and the public key are always expected, so
                        // each missing one adds a line to the body.
                        if (File.Exists(logFile))
                        {
                            // A large log is replaced by a trimmed copy, and the copy's path is
                            // what goes into the archive.
                            string fileToAdd = SantiseLogFile(logFile);
                            zip.AddFile(fileToAdd);
                        }
                        else
                            email.Body += "\nCould not find the log file: " + logFile;

                        if (File.Exists(globalConfig))
                            zip.AddFile(globalConfig);
                        else
                            email.Body += "\nCould not find the global config file: " + globalConfig;

                        if (File.Exists(profileConfig))
                            zip.AddFile(profileConfig);
                        else
                            email.Body += "\nCould not find the profile config file: " + profileConfig;

                        if (File.Exists(@"config\.ssh\sshkey.pub"))
                            zip.AddFile(@"config\.ssh\sshkey.pub");
                        else
                            email.Body += "\nCould not find the public key file: config\\.ssh\\sshkey.pub";

                        // The filter files and scripts are optional: a blank path skips them
                        // silently, and only a configured path that does not exist is reported in
                        // the body.
                        if (!string.IsNullOrWhiteSpace(filtersFile))
                        {
                            if (File.Exists(filtersFile))
                                zip.AddFile(filtersFile);
                            else
                                email.Body += "\nCould not find the filters file: " + filtersFile;
                        }

                        if (!string.IsNullOrWhiteSpace(fileTypeFiltersFile))
                        {
                            if (File.Exists(fileTypeFiltersFile))
                                zip.AddFile(fileTypeFiltersFile);
                            else
                                email.Body += "\nCould not find the file type filters file: " + fileTypeFiltersFile;
                        }

                        if (!string.IsNullOrWhiteSpace(preScript))
                        {
                            if (File.Exists(preScript))
                                zip.AddFile(preScript);
                            else
                                email.Body += "\nCould not find the pre script file: " + preScript;
                        }

                        if (!string.IsNullOrWhiteSpace(postScript))
                        {
                            if (File.Exists(postScript))
                                zip.AddFile(postScript);
                            else
                                email.Body += "\nCould not find the post script file: " + postScript;
                        }

                        // Saving writes the whole archive into memStream before the ZipFile is
                        // disposed.
                        zip.Save(memStream);
                    }
                    // Saving leaves the stream positioned at its end; rewinding lets the
                    // attachment read the archive from its first byte instead of finding nothing
                    // left to read.
                    memStream.Seek(0, SeekOrigin.Begin);
                    email.Attachments.Add(new Attachment(memStream, "DiagnosticData.zip"));
                }
                catch(Exception ex)
                {
                    // Only the exception message is kept. The send still goes ahead, without the
                    // zip, because the attachment is added as the last step of the try.
                    email.Body += "\n\nError occured while zipping files to send: " + ex.Message;
                }

                email.Body += "\n\n";

                // Server and port always come from GlobalConfig here, unlike SendTestEmail, which
                // takes them as arguments.
                SmtpClient client = new SmtpClient(global.SmtpServer, global.SmtpPort);
                // Credentials are set only when both the username and the encrypted password are
                // present, and then sent only over an encrypted (STARTTLS) connection; otherwise the
                // client's default credentials apply.
                if (!string.IsNullOrWhiteSpace(global.SmtpUsername) && !string.IsNullOrWhiteSpace(global.SmtpEncryptedPassword))
                {
                    System.Net.NetworkCredential SMTPUserInfo
                        = new System.Net.NetworkCredential(global.SmtpUsername,
                                                            Util.DecryptString(global.SmtpEncryptedPassword));
                    client.UseDefaultCredentials = false;
                    client.Credentials = SMTPUserInfo;
                    client.EnableSsl = true;
                }
                // Disposing the message also disposes the attachment and its stream.
                using (email)
                using (client)
                    client.Send(email);
                logger.Info("Finished sending diagnostics information to AlteTec");
            }
            catch (Exception ex)
            {
                logger.ErrorException("Error sending diagnostics to AlteTec", ex);
            }
        }
        /// <summary>
        /// Returns the path of the file to archive. A file shorter than two segments is returned
        /// unchanged. Otherwise the result is a new file holding the first SEG_LEN bytes, then a
        /// UTF-8 notice giving the omitted byte count, then the last SEG_LEN bytes.
        /// </summary>
        private static string SantiseLogFile(string logFile)
        {
            const int SEG_LEN = 5 * 1024 * 1024; //Five Megabytes. That should be plenty to allow us to know what happened at the start of the log and at the end        

            // FileShare.Read refuses to open a log that another process holds open for writing;
            // the resulting IOException surfaces in the caller's zip catch.
            using (FileStream fs = new FileStream(logFile, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // Past this check the file is at least 2 * SEG_LEN long, so the head and tail
                // segments never overlap.
                if (fs.Length < 2 * SEG_LEN) //We don't need to sanitise the file so just return it as is.
                    return logFile;

                byte[] startBytes = new byte[SEG_LEN];
                int remaining = SEG_LEN;
                int offset = 0;

                do //Read the first SEG_LEN of the file
                {
                    // Stream.Read may return fewer bytes than asked for, so the loop keeps reading
                    // at the next offset until the segment is full or Read returns 0 at end of
                    // file.
                    int read = fs.Read(startBytes, offset, remaining);
                    if (read == 0)
                        break;
                    offset += read;
                    remaining -= read;
                } while (remaining > 0);

                // For a 12,582,912-byte log, 12,582,912 − 5,242,880 − 5,242,880 gives 2,097,152
                // bytes reported as omitted.
                string middleBytesString = string.Format("\n\nThe file is too large so the next {0} bytes have been omitted.\n\n", (fs.Length - SEG_LEN - SEG_LEN));
                // GetBytes on a new UTF8Encoding emits no byte-order mark, so the notice sits
                // between the two segments as plain text.
                byte[] middleBytes = new System.Text.UTF8Encoding().GetBytes(middleBytesString);

                // Seeking SEG_LEN back from the end places the stream at the first byte of the
                // tail segment.
                fs.Seek(-SEG_LEN, SeekOrigin.End);
                byte[] endBytes = new byte[SEG_LEN];
                
                remaining = SEG_LEN;
                offset = 0;

                do //Read the last SEG_LEN of the file
                {
                    int read = fs.Read(endBytes, offset, remaining);
                    if (read == 0)
                        break;
                    offset += read;
                    remaining -= read;
                } while (remaining > 0);

                // For a log named app.log, the extension becomes "sanitised.log" and the result is
                // app.sanitised.log in the same folder.
                string santisedLogFile = Path.ChangeExtension(logFile, "sanitised" + Path.GetExtension(logFile));

                // FileMode.Create overwrites a trimmed copy left by an earlier run; the copy stays
                // on disk after zipping.
                using (FileStream output = new FileStream(santisedLogFile, FileMode.Create, FileAccess.Write))
                {
                    output.Write(startBytes, 0, startBytes.Length); //Copy the start bytes
                    output.Write(middleBytes, 0, middleBytes.Length); //Copy the middle (info) bytes
                    output.Write(endBytes, 0, endBytes.Length); //Copy the end bytes

                    return santisedLogFile;
                }
            }
        }
        /// <summary>
        /// Always returns a message for the user and does not let send failures escape. The server,
        /// port, username and password come from the arguments. Only the sender, the user's address
        /// and, when password is null, the stored password come from global.
        /// </summary>
        public static string SendTestEmail(GlobalConfig global, string server, int port, string username, string password)
        {
            string response = "Unknown Error";
            try
            {                
                // Only null falls back to the stored password. An empty string counts as no
                // password, so no credentials are set below.
                if (password == null)
                    password = Util.DecryptString(global.SmtpEncryptedPassword);
                
                // The log records only whether a password is present, never its value.
                logger.Info("Sending test email to AlteTec and User. Using server {0}, port {1}, {2}, and {3} password", server, port,
                    string.IsNullOrEmpty(username) ? "no username" : "username: " + username,
                    string.IsNullOrEmpty(password) ? "no" : "a");

                MailMessage email = new MailMessage();

                email.From = new MailAddress(global.EmailAddress, global.UserName);
                email.To.Add("cs-test@backupvendor.example");
                // The message goes both to the fixed test address and to the user's own configured
                // address.
                email.To.Add(global.EmailAddress);

                email.Subject = "CirroStore Test Email";
                email.Body = string.Format("This is a test email generated by CirroStore user: {0} to determine if their SMTP and email address settings are correct.\n\n" +
                    "If that's you, then you can be confident that your SMTP and email settings are correct.\n\n" +
                    "If you have received this email in error, please contact {1} for assistance.\n\n" +
                    "Generated by CirroStore version {2}\n\n",
                    global.UserName, "support@backupvendor.example", "1.17.0001 Built 2013-06-17");
                
                SmtpClient client = new SmtpClient(server, port);
                // Credentials and TLS are used only when both a username and a non-blank password
                // are present, the same rule SendDiagnosticInfo applies to its stored settings.
                if (!string.IsNullOrWhiteSpace(username) && !string.IsNullOrWhiteSpace(password))
                {
                    System.Net.NetworkCredential SMTPUserInfo
                        = new System.Net.NetworkCredential(username, password);
                    client.UseDefaultCredentials = false;
                    client.Credentials = SMTPUserInfo;
                    client.EnableSsl = true;
                }
                using (email)
                using (client)
                    client.Send(email);

                response = string.Format("Test email sent to \"{0}\" and AlteTec. Please be aware that this could take a few minutes to arrive.",
                    global.EmailAddress);
            }
            catch (System.Net.Mail.SmtpException ex)
            {
                // SMTP failures are described by their status code rather than by the exception
                // text.
                response = string.Format("Test email could not be sent to {0}. SMTP Error: {1}", global.EmailAddress, ConvertSmtpStatusCodeToDescription(ex.StatusCode));
            }
            catch (Exception ex)
            {
                // Any other failure, such as a malformed address rejected by MailAddress, reports
                // the exception message.
                response = string.Format("Test email could not be sent to {0}. General Error: {1}", global.EmailAddress, ex.Message);
            }
            // Both success and failure are logged at Info level with the same text that is
            // returned.
            logger.Info(response);
            return response;
        }
        /// <summary>
        /// Converts an SMTP status code into some human readable text we can show the user
        /// </summary>
        /// <param name="smtpStatusCode">The Smtp Status Code</param>
        /// <returns>A human readable description of this Smtp status code</returns>
        private static string ConvertSmtpStatusCodeToDescription(System.Net.Mail.SmtpStatusCode smtpStatusCode)
        {
            switch (smtpStatusCode)
            {
                case SmtpStatusCode.SystemStatus: 
                    return "A system status or system Help reply was returned by the service.";
                case SmtpStatusCode.HelpMessage:
                    return "A Help message was returned by the service.";
                case SmtpStatusCode.ServiceReady:
                    return "The SMTP service is ready.";
                case SmtpStatusCode.ServiceClosingTransmissionChannel:
                    return "The SMTP service is closing the transmission channel.";
                case SmtpStatusCode.Ok:
                    return "The email was successfully sent to the SMTP service.";
                case SmtpStatusCode.UserNotLocalWillForward:
                    return "The user mailbox is not located on the receiving server; the server forwards the e-mail.";
                case SmtpStatusCode.CannotVerifyUserWillAttemptDelivery:
                    return "The specified user is not local, but the receiving SMTP service accepted the message and attempted to deliver it.";
                case SmtpStatusCode.GeneralFailure:
                    return "The transaction could not occur. You receive this error when the specified SMTP host cannot be found.";
                case SmtpStatusCode.StartMailInput:
                    return "The SMTP service is ready to receive the e-mail content.";
                case SmtpStatusCode.ServiceNotAvailable:
                    return "The SMTP service is not available; the server is closing the transmission channel.";
                case SmtpStatusCode.MailboxBusy:
                    return "The destination mailbox is in use.";
                case SmtpStatusCode.LocalErrorInProcessing:
                    return "The SMTP service cannot complete the request. This error can occur if the client's IP address cannot be resolved (that is, a reverse lookup failed). You can also receive this error if the client domain has been identified as an open relay or source for unsolicited e-mail (spam).";
                case SmtpStatusCode.InsufficientStorage:
                    return "The SMTP service does not have sufficient storage to complete the request.";
                case SmtpStatusCode.ClientNotPermitted:
                    return "The client was not authenticated or is not allowed to send mail using the specified SMTP host.";
                case SmtpStatusCode.CommandUnrecognized:
                    return "The SMTP service does not recognize the specified command.";
                case SmtpStatusCode.SyntaxError:
                    return "The syntax used to specify a command or parameter is incorrect.";
                case SmtpStatusCode.CommandNotImplemented:
                    return "The SMTP service does not implement the specified command.";
                case SmtpStatusCode.BadCommandSequence:
                    return "The commands were sent in the incorrect sequence.";
                case SmtpStatusCode.MustIssueStartTlsFirst:
                    return "The SMTP server is configured to accept only TLS connections, and the SMTP client is attempting to connect by using a non-TLS connection. The solution is for the user to set EnableSsl=true on the SMTP Client.";
                case SmtpStatusCode.CommandParameterNotImplemented:
                    return "The SMTP service does not implement the specified command parameter.";                
                case SmtpStatusCode.MailboxUnavailable:
                    return "The destination mailbox was not found or could not be accessed."; 
                case SmtpStatusCode.UserNotLocalTryAlternatePath:
                    return "The user mailbox is not located on the receiving server. You should resend using the supplied address information.";
                case SmtpStatusCode.ExceededStorageAllocation:
                    return "The message is too large to be stored in the destination mailbox.";
                case SmtpStatusCode.MailboxNameNotAllowed:
                    return "The syntax used to specify the destination mailbox is incorrect.";
                case SmtpStatusCode.TransactionFailed:
                    return "The transaction failed.";
                // Any status code without a case above falls through to this text.
                default:
                    return "Unknown SMTP Code";
            }
        }
    }
}
