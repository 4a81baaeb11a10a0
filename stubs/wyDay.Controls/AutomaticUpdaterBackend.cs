// Stand-in for wyDay.Controls.AutomaticUpdaterBackend (AutomaticUpdater library): the windowless
// updater the BackupMonitor uses. The vendor's update server does not exist on this host, so a check
// takes a moment in the Checking step, finds no update and records when it ran (LastCheckDate, kept
// in a small file per GUID so the programs sharing a GUID see the same date).
using System;
using System.Globalization;
using System.IO;
using System.Threading;

namespace wyDay.Controls
{
    public class AutomaticUpdaterBackend
    {
        // How long a check stays in the Checking step, standing for the server round trip.
        private const int CheckMilliseconds = 2000;

        private readonly object sync = new object();
        private volatile UpdateStepOn updateStepOn = UpdateStepOn.Nothing;
        private DateTime lastCheckDate = DateTime.MinValue;

        public string GUID { get; set; }

        public UpdateType UpdateType { get; set; }

        public UpdateStepOn UpdateStepOn
        {
            get { return updateStepOn; }
        }

        /// <summary>When the last check ended; DateTime.MinValue when none was recorded.</summary>
        public DateTime LastCheckDate
        {
            get { lock (sync) { return lastCheckDate; } }
        }

        /// <summary>Reads the recorded date of the last check for this GUID.</summary>
        public void Initialize()
        {
            try
            {
                var file = LastCheckFile();
                if (file != null && File.Exists(file))
                {
                    DateTime date;
                    if (DateTime.TryParse(File.ReadAllText(file).Trim(), CultureInfo.InvariantCulture,
                        DateTimeStyles.RoundtripKind, out date))
                    {
                        lock (sync) { lastCheckDate = date; }
                    }
                }
            }
            catch (Exception)
            {
                // An unreadable record only means no check is known.
            }
        }

        /// <summary>Tells the updater the program has started; there is no pending update to finish.</summary>
        public void AppLoaded()
        {
        }

        /// <summary>Starts a check unless one is running. Returns false when one was running.</summary>
        public bool ForceCheckForUpdate()
        {
            lock (sync)
            {
                if (updateStepOn != UpdateStepOn.Nothing)
                {
                    return false;
                }
                updateStepOn = UpdateStepOn.Checking;
            }
            Console.WriteLine("AutomaticUpdater stand-in: checking for updates of {0}", GUID);
            var thread = new Thread(Check) { IsBackground = true, Name = "AutomaticUpdater check" };
            thread.Start();
            return true;
        }

        private void Check()
        {
            Thread.Sleep(CheckMilliseconds);
            var now = DateTime.Now;
            lock (sync)
            {
                lastCheckDate = now;
                // No update server here, so never UpdateAvailable.
                updateStepOn = UpdateStepOn.Nothing;
            }
            Console.WriteLine("AutomaticUpdater stand-in: no update server on this host, no update found");
            try
            {
                var file = LastCheckFile();
                if (file != null)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.WriteAllText(file, now.ToString("o", CultureInfo.InvariantCulture));
                }
            }
            catch (Exception)
            {
                // The date is still known to this process.
            }
        }

        private string LastCheckFile()
        {
            if (string.IsNullOrEmpty(GUID))
            {
                return null;
            }
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.GetTempPath();
            }
            return Path.Combine(Path.Combine(folder, "AutomaticUpdater"), GUID + ".lastcheck");
        }
    }
}
