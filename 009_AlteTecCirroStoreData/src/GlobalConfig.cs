/*
 * Holds the account, mail and system settings as public read-write properties, the shape
 * XmlSerializer needs to write and read them. The constructor sets the defaults of a fresh
 * install, and XmlSerializer runs it before applying stored elements, so a property absent from
 * the file keeps its default.
 */
using System;

using AlteTec.CirroStore.Common;

namespace AlteTec.CirroStore.Data
{
    /// <summary>
    /// The account and system settings, kept in config/global.config.
    /// </summary>
    public class GlobalConfig
    {
        public string UserName { get; set; }
        public string EmailAddress { get; set; }
        public string SmtpServer { get; set; }
        public int SmtpPort { get; set; }
        public string SmtpUsername { get; set; }
        public string SmtpEncryptedPassword { get; set; }
        public bool AutoSendDiagnostics { get; set; }
        public bool PreventSleepDuringProcesses { get; set; }
        public int MaxLogAgeDays { get; set; }
        /// <summary>DateTime.MinValue until the public key has been uploaded.</summary>
        public DateTime KeyUploadDate { get; set; }
        public bool KeyValidated { get; set; }

        public GlobalConfig()
        {
            SmtpPort = Constants.DefaultSmtpPort;
            PreventSleepDuringProcesses = Constants.DefaultPreventSleepDuringBackup;
            MaxLogAgeDays = Constants.DefaultMaxLogAgeDays;
            KeyUploadDate = DateTime.MinValue;
        }
    }
}
