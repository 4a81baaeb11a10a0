/*
 * The main window, which holds an overview page and a configuration page and switches between them
 * with two tab buttons. On load it opens a service client, runs a setup wizard when the service
 * reports no user name and another when it reports no backup folders, and exits if either is
 * cancelled or the service fails. It then enters the overview page and starts the one-second
 * timer, which refreshes every page among the form's controls. The fields currentPage and
 * currentButton are first set at the end of Load and are read by the tab, closing and help
 * handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using wyDay.Controls;
using AlteTec.CirroStore.Client;
using AlteTec.CirroStore.Client.RemoteService;
using System.ServiceModel;
using AlteTec.CirroStore.Common;
using NLog;

namespace AlteTec.CirroStore.App
{
    public partial class DesignerGUI : Form
    {
        // a logger object
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Tab text colours that pair with the "On", "Over" and "Off" image keys. The On and Off
        /// values equal the fore colours the designer gives the selected overview button and the
        /// unselected configuration button.
        /// </summary>
        private static readonly Color OnColour = Color.FromArgb(33, 33, 33);
        private static readonly Color OverColour = Color.FromArgb(33, 33, 33);
        private static readonly Color OffColour = Color.FromArgb(66, 66, 66);

        /// <summary>
        /// The page now shown and the tab button that shows it. Only button_Click changes them
        /// after Load.
        /// </summary>
        private EditablePage currentPage;
        private Button currentButton;

        public DesignerGUI()
        {
            InitializeComponent();

            try { 
            // When the updater reports that the form is closing to install, every process with the
            // backup monitor's name is killed. Any exception here is only logged, so construction
            // still continues.
            if (autoUpdater.ClosingForInstall) {
                // Backup monitor doesn't close :(
                System.Diagnostics.Process[] BackupProcess = System.Diagnostics.Process.GetProcessesByName("AlteTec.CirroStore.BackupMonitor");
                foreach (System.Diagnostics.Process P in BackupProcess)
                {
                    P.Kill();
                }
            }
            }
            catch (Exception exception)
            {
                logger.ErrorException("Error occured during update preparation", exception); 
            }
            // Each tab button's Tag holds its page. The mouse and click handlers compare this
            // against currentPage.
            overviewButton.Tag = overviewPage;
            configurationButton.Tag = configurationPage;
         
            // Both events go to one handler. The updater icon then shows only while the overview
            // page and its summary sub-page are both visible.
            overviewPage.SummaryPage.VisibleChanged += new EventHandler(SummaryPage_VisibleChanged);
            overviewPage.VisibleChanged += new EventHandler(SummaryPage_VisibleChanged);
        }

        void SummaryPage_VisibleChanged(object sender, EventArgs e)
        {
            autoUpdater.Visible = overviewPage.SummaryPage.Visible && overviewPage.Visible;
        }

        private void DesignerGUI_Load(object sender, EventArgs e)
        {
            try
            {
                // Each wizard runs only when its check fails. Cancelling one calls
                // Application.Exit, and nothing after it may run: under Mono another dialog or the
                // refresh timer started after Application.Exit keeps the program running unseen.
                using (CirroStoreServiceClient Client = ServiceInterface.NewClient())
                {
                    // Check to see if we need to do the quick install
                    if (String.IsNullOrWhiteSpace(Client.GetUserName()))
                    {
                        // Do Quick Install...
                        EasyConfigWizardForm wizard = new EasyConfigWizardForm("default");
                        if (wizard.ShowDialog() != DialogResult.OK)
                        {
                            Application.Exit();
                            return;
                        }

                        // A new user has no key yet; the service uploads and validates it once
                        // made.
                        DoKeyGeneration();
                    }

                    // Check to see if we need to do the profile to folder conversion
                    if (Client.GetBackupFolders("default") == null || Client.GetBackupFolders("default").Length == 0)
                    {
                        // Do Folder Config Upgrade...
                        FolderConfigUpgradeWizardForm wizard = new FolderConfigUpgradeWizardForm("default");
                        if (wizard.ShowDialog() != DialogResult.OK)
                        {
                            Application.Exit();
                            return;
                        }
                    }
                }
            }
            catch (Exception fault) when (CouldNotConnect(fault))
            {
                MessageBox.Show("Could not connect to the local CirroStore service, please ensure it is running and restart the application.");
                Application.Exit();
                return;
            }
            catch (Exception fault)
            {
                // Any other exception is shown with its message and logged as fatal, and the
                // application exits.
                MessageBox.Show("Unexpected Error: " + fault.Message);
                logger.FatalException("Unexpected error occurred loading the application", fault);                
                Application.Exit();
                return;
            }

         
            
            // This point is reached only when both checks pass or their wizards return OK. The
            // overview page starts as current, in step with the designer, where the configuration
            // page starts hidden.
            currentPage = overviewPage;
            currentButton = overviewButton;
            overviewPage.EnterPage();

            // One refresh runs at once, so the pages hold data before the first tick a second
            // later.
            refreshTimer_Tick(this, null);
            refreshTimer.Start();

        }


        /// <summary>
        /// The failures that mean the service cannot be reached: a faulted channel, or under Mono
        /// (HTTP) no service listening (EndpointNotFoundException) or a connection it dropped, which
        /// arrives unwrapped (WebException or IOException).
        /// </summary>
        private static bool CouldNotConnect(Exception fault)
        {
            // EndpointNotFoundException and the faulted-channel exceptions both derive from
            // CommunicationException, so one type test covers them.
            return fault is CommunicationException || fault is System.Net.WebException || fault is System.IO.IOException;
        }

        /// <summary>
        /// Opens its own client rather than reusing the caller's. A failure is logged as fatal but
        /// is neither shown nor rethrown, so Load goes on to the folder check.
        /// </summary>
        private void DoKeyGeneration()
        {
            try
            {
                using (CirroStoreServiceClient Client = ServiceInterface.NewClient())
                {
                    Client.GenerateKeys();
                }
            }
            catch (Exception fault)
            {
                logger.FatalException("Unexpected error occurred generating key", fault);
                
            }
          
        }

        /// <summary>
        /// While hovering, a button whose page is current keeps "On"; any other button shows
        /// "Over".
        /// </summary>
        private void button_MouseEnter(object sender, EventArgs e)
        {
            Button button = sender as Button;
            EditablePage page = button.Tag as EditablePage;
            button.ImageKey = (page == currentPage) ? "On" : "Over";
            button.ForeColor = (page == currentPage) ? OnColour : OverColour;
        }

        /// <summary>
        /// On leave, the button goes back to "Off" unless its page is current.
        /// </summary>
        private void button_MouseLeave(object sender, EventArgs e)
        {
            Button button = sender as Button;
            EditablePage page = button.Tag as EditablePage;
            button.ImageKey = (page == currentPage) ? "On" : "Off";
            button.ForeColor = (page == currentPage) ? OnColour : OffColour;
        }

        private void button_Click(object sender, EventArgs e)
        {
            Button button = sender as Button;
            EditablePage page = button.Tag as EditablePage;

            // Clicking the tab that is already selected does nothing.
            if (page == currentPage)
                return;

            // The current page may refuse to be left. In that case the buttons and pages stay
            // exactly as they were.
            if (!currentPage.TryExitPage())
                return;

            // The old tab is styled off and its page hidden before the fields are swapped, because
            // afterwards they point at the new tab.
            currentButton.ImageKey = "Off";
            currentButton.ForeColor = OffColour;
            currentPage.Visible = false;

            currentPage = page;
            currentButton = button;

            currentButton.ImageKey = "On";
            currentButton.ForeColor = OnColour;
            currentPage.Visible = true;
            // EnterPage is called only after the new page has been made visible.
            currentPage.EnterPage();
        }

        /// <summary>
        /// For example, NavigateTo("Configuration", x) clicks the configuration tab and then passes
        /// x to that page. The inner NavigateTo runs whether or not the tab switch happened, and an
        /// unknown outer name does nothing.
        /// </summary>
        public void NavigateTo(string outer, string inner)
        {
            switch (outer)
            {
                case "Overview":
                    overviewButton.PerformClick();
                    overviewPage.NavigateTo(inner);
                    break;
                case "Configuration":
                    configurationButton.PerformClick();
                    configurationPage.NavigateTo(inner);
                    break;
            }
        }

        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            try
            { 
                // Walks the form's top-level controls, so every EditablePage refreshes on each
                // tick, whether or not it is visible.
                foreach (Control control in Controls)
                {
                    EditablePage editablePage = control as EditablePage;
                    if (editablePage != null)
                        editablePage.RefreshPage();
                }
            }
            catch (Exception fault) when (CouldNotConnect(fault))
            {
                // As in DesignerGUI_Load, any failure to reach the service. The timer is stopped
                // before the modal box because a WinForms timer keeps ticking inside its message
                // loop and would stack more dialogs.
                refreshTimer.Stop();

                MessageBox.Show("Could not connect to the local CirroStore service, please ensure it is running and restart the application.");
                Application.Exit();

            }
            catch (Exception fault)
            {
                // The timer is stopped here too, before the modal box, for the same reason as in
                // the catch above.
                refreshTimer.Stop();
                MessageBox.Show("Unexpected Error: " + fault.Message);
                logger.FatalException("Unexpected error occurred refreshing the status", fault);
                Application.Exit();
            }
        }

        private void DesignerGUI_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close started by the user can be vetoed by the current page. Closes from
            // Application.Exit or Windows shutdown are let through.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                if (!currentPage.TryExitPage())
                    e.Cancel = true;
            }

        }

        private void helpButton_Click(object sender, EventArgs e)
        {
            // The help page address is built from the current page's PageName. The link label
            // below builds it the same way.
            System.Diagnostics.Process.Start(String.Format("http://docs.example/help/{0}.html", currentPage.PageName));
        }

        private void helpLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(String.Format("http://docs.example/help/{0}.html", currentPage.PageName));
        }




    }
}
