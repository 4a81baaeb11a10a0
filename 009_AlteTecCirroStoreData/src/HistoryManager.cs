using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using NLog;

using AlteTec.CirroStore.Common;

namespace AlteTec.CirroStore.Data
{
    public static class HistoryManager
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Records the result of a backup or restore operation by appending it to the relevant profile's *.history file.
        /// </summary>
        /// <param name="processName">The name of the process: Backup / Restore</param>
        /// <param name="profileName">The name of the profile</param>
        /// <param name="timeStamp">The time and date of the completion of this backup or restore</param>
        /// <param name="status">The event status - OK or some error of failure</param>
        public static void RecordProcessResult(string processName, string profileName, DateTime timeStamp, ProcessStatus status)
        {
            // Each line has the form "date|process|status". DateTime and enum are turned into text
            // with the current culture and enum names, and the readers below parse them back the
            // same way.
            AppendHistoryFile(profileName, timeStamp + "|" + processName + "|" + status);
        }
        /// <summary>
        /// Gets the time of the last succesfully completed process. Useful for determining if the last restore operation was successful so as to allow the next backup operation to occur.
        /// </summary>
        /// <param name="processName">The name of the process: Backup / Restore</param>
        /// <param name="profileName">The name of the profile</param>
        /// <returns>A DateTime containing the DateTime of the last succesfully completed process or DateTime.MinValue if no successful processes found</returns>
        public static DateTime GetLastSuccessfulProcessTime(string processName, string profileName)
        {
            DateTime lastSuccessfulProcessTime = DateTime.MinValue;

            List<string> fileLines = ReadHistoryFile(profileName);
            // This is a substring match, so it relies on the process name and status being next to
            // each other in the "date|process|status" layout.
            string lastLine = fileLines.LastOrDefault(line => line.Contains(processName + "|" + ProcessStatus.Succeeded));
            
            if (lastLine != null)
            {
                string lastDateString = lastLine.Split('|')[0];
                // Convert.ToDateTime uses the current culture. Entries written under a different
                // date format can fail to parse or give a wrong date, and the exception reaches
                // the caller.
                lastSuccessfulProcessTime = Convert.ToDateTime(lastDateString);
            }

            return lastSuccessfulProcessTime;
        }

        public static ProcessHistory GetLastBackupHistory(string profileName)
        {
            ProcessHistory lastBackupHistory = new ProcessHistory
            {
                Date = DateTime.MinValue,
                ProcessName = "Backup",
                Status = ProcessStatus.None
            };

            List<string> fileLines = ReadHistoryFile(profileName);
            // Any line containing "Backup" anywhere matches, not just the process field.
            string lastBackupString = fileLines.LastOrDefault(line => line.Contains("Backup"));
            
            if (lastBackupString != null)
            {
                string[] backupHistoryLog = lastBackupString.Split('|');
                string backupDate = backupHistoryLog[0];

                lastBackupHistory.Date = Convert.ToDateTime(backupDate);
                // An unknown status name throws ArgumentException, and it is not caught here.
                lastBackupHistory.Status = (ProcessStatus)Enum.Parse(typeof(ProcessStatus), backupHistoryLog[2]);
            }

            return lastBackupHistory;       
        }

        public static ProcessHistory GetLastProcessHistory(string profileName)
        {
            ProcessHistory lastProcessHistory = new ProcessHistory
            {
                Date = DateTime.MinValue,
                ProcessName = "None",
                Status = ProcessStatus.None
            };

            List<string> fileLines = ReadHistoryFile(profileName);
            // An empty or missing history file leaves the default "None" entry with the date
            // DateTime.MinValue.
            string lastProcessString = fileLines.LastOrDefault();

            if (lastProcessString != null)
            {
                string[] processHistoryLog = lastProcessString.Split('|');
                string processDate = processHistoryLog[0];

                lastProcessHistory.Date = Convert.ToDateTime(processDate);
                lastProcessHistory.ProcessName = processHistoryLog[1];
                lastProcessHistory.Status = (ProcessStatus)Enum.Parse(typeof(ProcessStatus), processHistoryLog[2]);
            }
            
            return lastProcessHistory;            
        }

        public static ProcessHistory[] GetFullProcessHistory(string profileName)
        {
            try
            {
                List<string> fileLines = ReadHistoryFile(profileName);

                ProcessHistory[] history = new ProcessHistory[fileLines.Count()];

                for (int i = 0; i < history.Length; i++)
                {
                    string[] processHistoryLog = fileLines[i].Split('|');
                    string processDate = processHistoryLog[0];

                    history[i] = new ProcessHistory();
                    history[i].Date = Convert.ToDateTime(processDate);
                    history[i].ProcessName = processHistoryLog[1];
                    history[i].Status = (ProcessStatus)Enum.Parse(typeof(ProcessStatus), processHistoryLog[2]);
                }

                return history;
            }
            catch (Exception ex)
            {
                logger.ErrorException("Error reading history", ex);
                ProcessHistory history = new ProcessHistory
                {
                    Date = DateTime.Now,
                    ProcessName = "Error reading history. See log: " + ex.Message,
                    Status = ProcessStatus.Failed
                };
                return new ProcessHistory[] { history };
            }
        }

        /// <summary>
        /// Reads the specified profile's history file
        /// </summary>
        /// <param name="profileName">The profile's name</param>
        /// <returns>A collection of strings representing each line from the profile's history file</returns>
        private static List<string> ReadHistoryFile(string profileName)
        {
            List<string> lines = new List<string>();

            string historyFile = System.IO.Path.Combine("config", profileName + ".v2.history");

            if (File.Exists(historyFile))
            {
                try
                {
                    // FileShare.ReadWrite allows reading while an append is in progress.
                    using (FileStream fs = new FileStream(historyFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (StreamReader reader = new StreamReader(fs))
                    {
                        string line = reader.ReadLine();

                        while (line != null)
                        {
                            lines.Add(line);
                            line = reader.ReadLine();
                        }
                    }
                }
                catch (Exception ex)
                {
                    logger.ErrorException("Error reading history for profile: " + profileName, ex);
                }
            }

            return lines;
        }
        /// <summary>
        /// Appends a line to the profile's history file.
        /// </summary>
        /// <param name="profileName">The profile's name</param>
        /// <param name="line">The line to append</param>
        private static void AppendHistoryFile(string profileName, string line)
        {
            AppendHistoryFile(profileName, new List<string> { line });
        }
        /// <summary>
        /// Appends lines to the profile's history file
        /// </summary>
        /// <param name="profileName">The profile's name</param>
        /// <param name="lines">The lines to append</param>
        private static void AppendHistoryFile(string profileName, IList<string> lines)
        {
            string historyFile = System.IO.Path.Combine("config", profileName + ".v2.history");

            // Paths are relative to the current directory, so "config" resolves against wherever
            // the process was started.
            if (!Directory.Exists("config"))
                Directory.CreateDirectory("config");

            try
            {
                using (FileStream fs = new FileStream(historyFile, FileMode.Append))
                using (StreamWriter writer = new StreamWriter(fs))
                {
                    foreach (string line in lines)
                        writer.WriteLine(line);
                }
            }
            catch (Exception ex) //If any type of problem occurs when writing to the history file, we should just log it and not bother.
            {
                logger.ErrorException("Error writing history for profile: " + profileName, ex);
            }
        }

        /// <summary>
        /// Overwrites the history file with a new set of history logs. Useful for removing unwanted log entries or if the order gets mixed up.
        /// </summary>
        /// <param name="profileName">The name of the profile</param>
        /// <param name="processHistory">An array containing the history to write</param>
        public static void RewriteHistory(string profileName, ProcessHistory[] processHistory)
        {
            string historyFile = System.IO.Path.Combine("config", profileName + ".v2.history");

            if (!Directory.Exists("config"))
                Directory.CreateDirectory("config");

            try
            {
                // FileMode.Create truncates the file. If an error happens partway through, the
                // history can be left partial.
                using (FileStream fs = new FileStream(historyFile, FileMode.Create))
                using (StreamWriter writer = new StreamWriter(fs))
                {
                    foreach (ProcessHistory event_ in processHistory)
                        writer.WriteLine(event_.Date + "|" + event_.ProcessName + "|" + event_.Status);
                }
            }
            catch (Exception ex) //If any type of problem occurs when writing to the history file, log it and continue
            {
                logger.ErrorException("Error rewriting history for profile: " + profileName, ex);
            }
        }
    }
}
