// Stand-in for wyDay.Controls.AutomaticUpdater (AutomaticUpdater library): the small control on the
// App's main window. It shares AutomaticUpdaterBackend's check (no update server on this host, so no
// update is ever found): once the container form has loaded it waits WaitBeforeCheckSecs and checks
// when DaysBetweenChecks have passed since the last recorded check. It draws nothing.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace wyDay.Controls
{
    public class AutomaticUpdater : Control, ISupportInitialize
    {
        private readonly AutomaticUpdaterBackend backend = new AutomaticUpdaterBackend();
        private Form containerForm;
        private Timer waitTimer;

        public AutomaticUpdater()
        {
            // The designer sets BackColor to Transparent.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            DaysBetweenChecks = 12;
            WaitBeforeCheckSecs = 10;
        }

        /// <summary>True only when the updater is closing the program to install an update: never here.</summary>
        public bool ClosingForInstall
        {
            get { return false; }
        }

        public Form ContainerForm
        {
            get { return containerForm; }
            set
            {
                if (containerForm != null)
                {
                    containerForm.Load -= ContainerForm_Load;
                }
                containerForm = value;
                if (containerForm != null)
                {
                    containerForm.Load += ContainerForm_Load;
                }
            }
        }

        public int DaysBetweenChecks { get; set; }

        public string GUID
        {
            get { return backend.GUID; }
            set { backend.GUID = value; }
        }

        public UpdateType UpdateType
        {
            get { return backend.UpdateType; }
            set { backend.UpdateType = value; }
        }

        public int WaitBeforeCheckSecs { get; set; }

        /// <summary>Arguments for the vendor's wyUpdate program, which is never started here.</summary>
        public string wyUpdateCommandline { get; set; }

        public UpdateStepOn UpdateStepOn
        {
            get { return backend.UpdateStepOn; }
        }

        public DateTime LastCheckDate
        {
            get { return backend.LastCheckDate; }
        }

        /// <summary>Starts a check unless one is running; recheck makes no difference here.</summary>
        public bool ForceCheckForUpdate(bool recheck)
        {
            return backend.ForceCheckForUpdate();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            if (!DesignMode)
            {
                backend.Initialize();
            }
        }

        private void ContainerForm_Load(object sender, EventArgs e)
        {
            waitTimer = new Timer { Interval = Math.Max(1, WaitBeforeCheckSecs) * 1000 };
            waitTimer.Tick += WaitTimer_Tick;
            waitTimer.Start();
        }

        private void WaitTimer_Tick(object sender, EventArgs e)
        {
            waitTimer.Stop();
            if ((DateTime.Now - backend.LastCheckDate).TotalDays >= DaysBetweenChecks)
            {
                backend.ForceCheckForUpdate();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && waitTimer != null)
            {
                waitTimer.Dispose();
                waitTimer = null;
            }
            base.Dispose(disposing);
        }
    }
}
