/*
 * Lets the user see whether an operation is active in the local CirroStore service, stop it, jump
 * to its log, start a seed backup into a chosen folder, or generate new keys. Each handler opens
 * its own client from ServiceInterface.NewClient inside a using block, so no connection outlives a
 * call. Seeding and key generation use two steps: the first button reveals a hidden side panel and
 * disables itself, and Yes or No hides the panel again and restores the buttons. RefreshPage sets
 * which controls are enabled from HasActiveProcess and from whether the key confirmation is
 * showing. EnterPage fills in the panel texts and then refreshes.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AlteTec.CirroStore.Client;
using AlteTec.CirroStore.Client.RemoteService;
using AlteTec.CirroStore.Common;
using System.ServiceModel;
using System.Diagnostics;
using NLog;

namespace AlteTec.CirroStore.App
{
    public partial class AdvancedActionsPage : EditablePage
    {
        /// <summary>
        /// Shared by every instance of the page; only the two fatal error paths write to it.
        /// </summary>
        static Logger logger = LogManager.GetCurrentClassLogger();

        public override string PageName { get { return "AdvancedActions"; } }

        public AdvancedActionsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs the base entry logic first, then fills in the designer placeholders before the
        /// first refresh. Replace only finds #PHONE# the first time the page is entered, so later
        /// entries leave the text unchanged.
        /// </summary>
        public override void EnterPage()
        {
            base.EnterPage();

            // Overwrites the #WEBSITE# placeholder set in the designer; the click handler opens
            // its own copy of the address, so the two must be changed together.
            seedingLinkLabel.Text = "http://help.backupvendor.example/help/Seeding.html";
            seedInfoLabel.Text = seedInfoLabel.Text.Replace("#PHONE#", "(03) 5550 0100");
            RefreshPage();
        }

        /// <summary>
        /// Makes one client per call and asks it for the process state, the last seed time and the
        /// key upload date.
        /// </summary>
        public override void RefreshPage()
        {
            base.RefreshPage();

            using (CirroStoreServiceClient client = ServiceInterface.NewClient())
            {
                var process = client.HasActiveProcess();
                // Seeding and new keys are only offered while no process is active and no key
                // confirmation shows, and Stop and Monitor Progress are only offered while one is.
                createSeedFullPanel.Enabled = !process && !createKeysSidePanel.Visible;
                createKeysButton.Enabled = !process && !createKeysSidePanel.Visible;
                watchLogButton.Enabled = process;
                stopButton.Enabled = process;
                
                DateTime lastSeed = client.GetLastSuccessfulSeedTime("default");
                DateTime lastKey = client.GetKeyUploadDate();
                
                // DateTime.MinValue is read as never seeded; any other value is shown with the "g"
                // format, which is the short date and short time of the current culture.
                lastSeedTimeTextBox.Text = lastSeed == DateTime.MinValue ? "Never" : lastSeed.ToString("g");

                if (process)
                {
                    // For example, an active process named "Backup" with status Running gives "A
                    // backup operation is running."
                    isProcessRunningLabel.Text = string.Format("A {0} operation is {1}.", client.GetActiveProcessName().ToLower(), client.GetActiveProcessStatus().ToString().ToLower());
                }
                else
                {
                    isProcessRunningLabel.Text = "There are currently no operations in progress.";
                }
            }
        }

        /// <summary>
        /// First step of the seed confirmation; it gives focus to Yes so that Enter confirms.
        /// </summary>
        private void createSeedButton_Click(object sender, EventArgs e)
        {
            createSeedSidePanel.Visible = true;
            createSeedButton.Enabled = false;
            confirmCreateSeedButton.Select();
        }

        private void confirmCreateSeedButton_Click(object sender, EventArgs e)
        {
            // The dialog opens at the My Computer root and lets the user create a new folder.
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog
            {
                RootFolder = Environment.SpecialFolder.MyComputer,
                ShowNewFolderButton = true,
                Description = "Please select the folder where you would like to store your seed",
            };

            DialogResult selectFolderResult = folderBrowserDialog.ShowDialog();
            // Cancelling returns before the try block, so the side panel stays open and the seed
            // button stays disabled until No is pressed.
            if (selectFolderResult != DialogResult.OK)
                return;

            using (CirroStoreServiceClient client = ServiceInterface.NewClient())
            {
                // Drive list of the folders backed up under the "default" set.
                string[] drives = Util.GetDrivesList(Util.GetActualFolders(client.GetBackupFolders("default")));
                
                // Only the first three characters of the path are compared, so C:\Seeds is checked
                // as "C:\". The early returns here and below also leave the side panel open.
                if (drives.Contains(folderBrowserDialog.SelectedPath.Substring(0, 3)))
                {
                    MessageBox.Show("The folder you have selected is on a drive that is being backed up", "Error");
                    return; 
                }

                if (Util.NetworkDrives.Contains(folderBrowserDialog.SelectedPath.Substring(0, 3)))
                {
                    MessageBox.Show("Seeding to network folders is not supported");
                    return;
                }

                try
                {
                    // The refresh after starting the seed turns the seed and key buttons off and
                    // Stop on, because HasActiveProcess now reports an active process.
                    client.StartSeedBackup("default", folderBrowserDialog.SelectedPath);
                    RefreshPage();
                }
                catch (CommunicationObjectFaultedException)
                {
                    // A faulted channel cannot be reused, so the application exits instead of
                    // going on with a dead client.
                    MessageBox.Show("Could not connect to the local CirroStore service, please ensure it is running and restart the application.");
                    Application.Exit();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Unexpected Error: " + ex.Message);
                    logger.FatalException("Unexpected error occurred starting a seed backup", ex);
                    Application.Exit();
                }
                finally
                {

                    // Runs after success and after either catch, so the confirmation always closes
                    // once a seed start has been tried.
                    createSeedSidePanel.Visible = false;
                    createSeedButton.Enabled = true;
                }
            }
        }

        private void cancelCreateSeedButton_Click(object sender, EventArgs e)
        {
            createSeedSidePanel.Visible = false;
            createSeedButton.Enabled = true;
        }

        private void createKeysButton_Click(object sender, EventArgs e)
        {
            // Seeding stays disabled while the confirmation shows, until Yes or No puts it back.
            createKeysSidePanel.Visible = true;
            createKeysButton.Enabled = false;
            createSeedFullPanel.Enabled = false;
            confirmCreateKeysButton.Select();
        }

        /// <summary>
        /// The client is disposed before the finally block restores the key and seed controls,
        /// whether or not GenerateKeys threw.
        /// </summary>
        private void confirmCreateKeys_Click(object sender, EventArgs e)
        {
            try
            {
                using (CirroStoreServiceClient client = ServiceInterface.NewClient())
                {
                    client.GenerateKeys();
                }
            }
            catch (CommunicationObjectFaultedException)
            {
                MessageBox.Show("Could not connect to the local CirroStore service, please ensure it is running and restart the application.");
                Application.Exit();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unexpected Error: " + ex.Message);
                logger.FatalException("Unexpected error occurred generating keys", ex);
                Application.Exit();
            }
            finally
            {

                createKeysSidePanel.Visible = false;
                createKeysButton.Enabled = true;
                createSeedFullPanel.Enabled = true;
            }
        }

        /// <summary>
        /// Undoes exactly the three changes made by createKeysButton_Click.
        /// </summary>
        private void cancelCreateKeys_Click(object sender, EventArgs e)
        {
            createKeysSidePanel.Visible = false;
            createKeysButton.Enabled = true;
            createSeedFullPanel.Enabled = true;
        }

        private void seedingLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://help.backupvendor.example/help/Seeding.html");
        }

        /// <summary>
        /// Reads the status and the name once, then builds the prompt from them.
        /// </summary>
        private void stopButton_Click(object sender, EventArgs e)
        {
            using (CirroStoreServiceClient client = ServiceInterface.NewClient())
            {
                string message;

                ProcessStatus processStatus = client.GetActiveProcessStatus();
                string processName = client.GetActiveProcessName();
                
                // Running and Preparing get a plain confirmation, and Aborting warns that cleanup
                // will be cut short.
                switch (processStatus)
                {
                    case ProcessStatus.Running:
                    case ProcessStatus.Preparing:
                        message = "Are you sure you want to stop the " + processName;;
                        break;
                    case ProcessStatus.Aborting:
                        // We've already aborted this process but we're hanging around trying to "put things right"
                        // This prevents us overwriting the current process and stepping on other's toes
                        message = "The " + processName + " is already stopping. Clicking 'Yes' will stop the post " + processName + " cleanup. Are you sure you want to do this?";
                        break;
                    // Any other status, such as no active process, returns without asking the user
                    // anything.
                    default:
                        return;
                }

                if (MessageBox.Show(message, "Alert", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                        // Runs only after the user answers Yes, and passes a fixed reason string
                        // to the service.
                        client.AbortActiveProcess("Process stopped by user");
                }
            }
        }

        /// <summary>
        /// Asks the parent DesignerGUI form to show the Log view of the Overview page.
        /// </summary>
        private void watchLogButton_Click(object sender, EventArgs e)
        {
            ((this.ParentForm as DesignerGUI)).NavigateTo("Overview", "Log");
        }
    }
}
