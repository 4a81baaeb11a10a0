/*
 * Runs a windowless tray-icon monitor that polls a backup service once a second and shows its
 * state as the tray icon, tooltip text, balloon tips and menu text. Main exits quietly if another
 * copy is running. Otherwise it builds the tray menu, starts a 1-second status timer, a 100 ms
 * animation timer and the auto-updater, then runs a message loop with no form.
 * statusCheckTimer_Tick writes the shared clientStatus, and animationTimer_Tick reads it to step
 * through the busy frames; both timers advance the shared busyIndex. The menu items start or abort
 * a backup, ask for an update check, open the main app, or exit.
 */
using System;
using System.Windows.Forms;
using AlteTec.CirroStore.Client;
using AlteTec.CirroStore.Common;
using System.Drawing;
using wyDay.Controls;
using System.Diagnostics;
using NLog;
using AlteTec.CirroStore.Client.RemoteService;

namespace AlteTec.CirroStore.BackupMonitor
{
    static class Program
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private static NotifyIcon icon;
        private static MenuItem startStopBackupMenuItem;

        /// <summary>
        /// Rewritten on each status tick and read on each animation tick; it starts as Idle so the
        /// first icon shown is the idle one.
        /// </summary>
        private static SystemStatus clientStatus = SystemStatus.Idle;
        private static Icon IdleTrayIcon = Properties.Resources.Idle;
        private static Icon WarningTrayIcon = Properties.Resources.Warning;
        private static Icon ErrorTrayIcon = Properties.Resources.Error;
        private static Icon OfflineTrayIcon = Properties.Resources.Offline;
        /// <summary>
        /// Twelve frames shown in order; at one frame per 100 ms animation tick, a full cycle takes
        /// 1.2 seconds.
        /// </summary>
        private static Icon[] BusyIcons =
        {
            Properties.Resources.Busy_01,
            Properties.Resources.Busy_02,
            Properties.Resources.Busy_03,
            Properties.Resources.Busy_04,
            Properties.Resources.Busy_05,
            Properties.Resources.Busy_06,
            Properties.Resources.Busy_06_b,
            Properties.Resources.Busy_06_c,
            Properties.Resources.Busy_07,
            Properties.Resources.Busy_08,
            Properties.Resources.Busy_09,
            Properties.Resources.Busy_10,
        };
        /// <summary>
        /// Index of the frame shown last, not the next one; NextBusyIcon increments it before
        /// reading.
        /// </summary>
        private static int busyIndex = 0;

        private static AutomaticUpdaterBackend autoUpdater;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Makes relative names resolve in the install folder: the lock file here and the app
            // executable started on double-click.
            System.IO.Directory.SetCurrentDirectory(Application.StartupPath);

            var processName = Process.GetCurrentProcess().ProcessName;
            // The result includes this process, so more than one match means another copy with the
            // same name is already running.
            var processes = Process.GetProcessesByName(processName);
            if(processes.Length > 1)
            {
                return;
            }
            // Under Mono every other mono process is named "mono-sgen", so the count above sees
            // only this one; a lock on a file in the install folder, held until exit, finds the
            // other copy there.
            try
            {
                singleInstanceLock = new System.IO.FileStream("AlteTec.CirroStore.BackupMonitor.lock", System.IO.FileMode.OpenOrCreate,
                    System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
                // Locks the first byte; if another instance already holds it, Lock throws
                // IOException and this copy returns.
                singleInstanceLock.Lock(0, 1);
            }
            catch(System.IO.IOException)
            {
                return;
            }

            // The service is called from the timer on this thread. Under Mono a WCF call made from a
            // thread that has the Windows Forms synchronization context waits for work posted back
            // to that same thread and times out, so none is installed (nothing here needs one).
            WindowsFormsSynchronizationContext.AutoInstall = false;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Shares its handler with the icon's double-click.
            var openItem = new MenuItem("Open CirroStore", icon_DoubleClick) { DefaultItem = true };
            startStopBackupMenuItem = new MenuItem("Start Backup Now", startStopBackupMenuItem_Click);
            var checkForUpdatesItem = new MenuItem("Check For Updates", checkForUpdatesMenuItem_Click);
            var exitItem = new MenuItem("Exit", exitMenuItem_Click);
            icon = new NotifyIcon()
            {
                Text = "AlteTec CirroStore Backup Monitor",
                ContextMenu = new ContextMenu(new[] { openItem, startStopBackupMenuItem, checkForUpdatesItem, exitItem }),
                Visible = true,
                Icon = IdleTrayIcon,
            };
            icon.DoubleClick += icon_DoubleClick;
            icon.Click += icon_Click;
            
            // Windows Forms timers tick on this UI thread, so the handlers can touch the
            // NotifyIcon and menu items directly.
            var statusCheckTimer = new Timer() { Interval = 1000, Enabled = true };
            statusCheckTimer.Tick += statusCheckTimer_Tick;
            var animationTimer = new Timer() { Interval = 100, Enabled = true };
            animationTimer.Tick += animationTimer_Tick;

            autoUpdater = new AutomaticUpdaterBackend();
            autoUpdater.GUID = "0345b9c6-6cf3-4a6b-ac95-60e4a71625c6";
            // With OnlyCheck the updater only reports through UpdateStepOn, which the status tick
            // reads each second.
            autoUpdater.UpdateType = UpdateType.OnlyCheck;
            autoUpdater.Initialize();
            autoUpdater.AppLoaded();
            autoUpdater.ForceCheckForUpdate();

            // The loop has no form and runs until exitMenuItem_Click calls Application.Exit.
            Application.Run();
        }

        // Kept open for the whole run: the lock ends with the process.
        private static System.IO.FileStream singleInstanceLock;

        private static void icon_Click(object sender, EventArgs e)
        {
            // Clearing the text makes the next status tick see a difference from lastMessage, so
            // it shows the current balloon again. Empty rather than null: Mono's NotifyIcon throws
            // on a null Text (Windows takes null as empty).
            icon.Text = "";
        }

        private static void animationTimer_Tick(object sender, EventArgs e)
        {
            // Animates only while Busy; in any other state the icon set by the last status tick
            // stays.
            if(clientStatus == SystemStatus.Busy)
            {
                icon.Icon = NextBusyIcon();
            }
        }

        private static void statusCheckTimer_Tick(object sender, EventArgs e)
        {
            Icon toolTipIcon = null;
            ToolTipIcon icon_icon = ToolTipIcon.None;
            string toolTipTitle = null;
            // Reset to this on every tick; it is replaced only in the Busy case below.
            string stopStartText = "Start Backup Now";
            string lastMessage = null;
            bool keyIsValidated = false;
            string activeProcessName = "";
            // A non-blank default, so when the service call fails the blank-name check below does
            // not stop the Offline status from being shown.
            string userName = "NotSet";
            try
            {
                // A new client for each tick, disposed after the four calls.
                using (var client = ServiceInterface.NewClient())
                {
                    userName = client.GetUserName();
                    keyIsValidated = client.IsKeyValidated();
                    clientStatus = client.GetStatus(out lastMessage);
                    activeProcessName = client.GetActiveProcessName();
                }
            }
            catch (System.ServiceModel.CommunicationObjectFaultedException)
            {
                clientStatus = SystemStatus.Offline;
                lastMessage = "The CirroStore Service is not running";
            }
            catch(Exception ex)
            {
                clientStatus = SystemStatus.Offline;
                lastMessage = "Unhandled exception: " + ex.Message;
            }

            // While the service is busy with a remote listing, the tick leaves the icon, text and
            // menu unchanged.
            if(activeProcessName == "Remote Listing")
            {
                return;
            }

            //Require that login succeeded
            if(string.IsNullOrWhiteSpace(userName))
            {
                // A blank name means the service has no login yet, so backups cannot be started
                // and nothing else is updated.
                startStopBackupMenuItem.Enabled = false;
                return;
            }
            startStopBackupMenuItem.Enabled = keyIsValidated;

            CheckEvery10Days();
            // Updater state takes priority. A running check shows as Busy and replaces the service
            // message. An available update adds a second line to it.
            switch(autoUpdater.UpdateStepOn)
            {
                case UpdateStepOn.Checking:    //1 = Checking for updates
                    clientStatus = SystemStatus.Busy;
                    lastMessage = "Checking for Updates";
                    break;

                case UpdateStepOn.UpdateAvailable:  //2 = Update available
                    lastMessage += "\nUpdate Available";
                    break;

                case UpdateStepOn.Nothing: //0 = Nothing doing
                default:
                    break;
            }

            // Long messages are cut to 40 characters. For example, a 50-character message keeps
            // characters 0–17, then "....", then characters 32–49.
            if(lastMessage.Length > 40)
            {
                lastMessage = lastMessage.Substring(0, 18) + "...." + lastMessage.Substring(lastMessage.Length - 18, 18);
            }

            // icon.Text holds the last message shown. The balloon, icon and menu text change only
            // when the message changes, so a steady status does not raise a balloon every second.
            // icon_Click clears it to force one.
            if(icon.Text != lastMessage)
            {
                switch(clientStatus)
                {
                    case SystemStatus.Idle:
                        toolTipTitle = "CirroStore Idle";
                        icon_icon = ToolTipIcon.Info;
                        toolTipIcon = IdleTrayIcon;
                        break;

                    case SystemStatus.Busy:
                        toolTipTitle = "CirroStore Busy";
                        icon_icon = ToolTipIcon.Info;
                        // Shows the next busy frame at once; the animation timer keeps advancing
                        // it after that.
                        toolTipIcon = NextBusyIcon();
                        // For example, with an active process "Backup" the item reads "Stop
                        // Backup"; in every other state it goes back to "Start Backup Now".
                        stopStartText = "Stop " + activeProcessName;
                        break;

                    case SystemStatus.Warning:
                        toolTipTitle = "CirroStore Warning";
                        icon_icon = ToolTipIcon.Warning;
                        toolTipIcon = WarningTrayIcon;
                        break;

                    case SystemStatus.Error:
                        toolTipTitle = "CirroStore Alert";
                        icon_icon = ToolTipIcon.Error;
                        toolTipIcon = ErrorTrayIcon;
                        break;

                    case SystemStatus.Offline:
                        toolTipTitle = "CirroStore Service Offline";
                        icon_icon = ToolTipIcon.Error;
                        toolTipIcon = OfflineTrayIcon;
                        break;
                }

                startStopBackupMenuItem.Text = stopStartText;
                icon.Text = lastMessage;
                icon.Icon = toolTipIcon;
                icon.ShowBalloonTip(5000, toolTipTitle, lastMessage, icon_icon);
            }
        }

        private static Icon NextBusyIcon()
        {
            // Wraps after the last frame. From index 11, (11 + 1) % 12 gives 0.
            busyIndex = (busyIndex + 1) % BusyIcons.Length;
            return BusyIcons[busyIndex];
        }

        /// <summary>
        /// Called on every status tick. It starts a check when more than one day has passed since
        /// the last one and the updater is idle.
        /// </summary>
        private static void CheckEvery10Days()
        {
            //Check for updates
            if((System.DateTime.Now - autoUpdater.LastCheckDate).TotalDays > 1 && autoUpdater.UpdateStepOn == UpdateStepOn.Nothing)
            {
                autoUpdater.ForceCheckForUpdate();
            }
        }

        /// <summary>
        /// Toggles on the service's current state. With no active process it starts a backup of the
        /// "default" set; otherwise it aborts the running process with a message saying the user
        /// stopped it.
        /// </summary>
        private static void startStopBackupMenuItem_Click(object sender, EventArgs e)
        {
            // The client is made and disposed inside the try, as disposing a faulted client throws.
            try
            {
                using (var client = ServiceInterface.NewClient())
                {
                    if (!client.HasActiveProcess())
                    {
                        client.StartBackup("default");
                    }
                    else
                    {
                        client.AbortActiveProcess("Process stopped by user");
                    }
                }
            }
            catch (System.ServiceModel.CommunicationObjectFaultedException)
            {
                icon.ShowBalloonTip(5000, "Error", "Unable to contact CirroStore service, please ensure it is running and try again", ToolTipIcon.Error);
            }
            catch (Exception ex)
            {
                icon.ShowBalloonTip(5000, "Error", "Unhandled exception: " + ex.Message, ToolTipIcon.Error);
            }
        }

        private static void checkForUpdatesMenuItem_Click(object sender, EventArgs e)
        {
            // A request made while the updater is checking or holding an available update is
            // ignored.
            if(autoUpdater.UpdateStepOn == UpdateStepOn.Nothing)
            {
                autoUpdater.ForceCheckForUpdate();
            }
        }

        private static void exitMenuItem_Click(object sender, EventArgs e)
        {
            // Hides the icon first so it does not stay in the tray after the process ends.
            icon.Visible = false;
            Application.Exit();
        }

        private static void icon_DoubleClick(object sender, EventArgs e)
        {
            // The relative file name depends on the working directory that Main set to the install
            // folder.
            System.Diagnostics.Process.Start("AlteTec.CirroStore.App.exe");
        }
    }
}
