using System;
using System.IO;
using System.Windows.Forms;
using AlteTec.CirroStore.Client.RemoteService;
using AlteTec.CirroStore.Client;
using AlteTec.CirroStore.Common;
using NLog;
using System.ComponentModel;
using System.Drawing;
using System.ServiceModel;

namespace AlteTec.CirroStore.App
{
    /// <summary>
    /// User interface for following the active CirroStore log and stopping the running process
    /// </summary>
    public class LogPage : EditablePage
    {
        // A dedicated logger for this class
        static private Logger logger = LogManager.GetCurrentClassLogger();

        #region UI Fields and Properties

        private IContainer components;
        private RichTextBox logTextBox;
        private Button stopButton;
        private FileSystemWatcher logFileWatcher;
        private Label activeProcessLabel;

        /// <summary>
        /// Release resources used by the form
        /// </summary>
        /// <param name="disposing">Whether or not this call is being made as part of a cleanup routine</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) { components.Dispose();  }
            base.Dispose(disposing);
        }

        #region Windows Forms Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.logTextBox = new System.Windows.Forms.RichTextBox();
            this.stopButton = new System.Windows.Forms.Button();
            this.logFileWatcher = new System.IO.FileSystemWatcher();
            this.activeProcessLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.logFileWatcher)).BeginInit();
            this.SuspendLayout();
            // 
            // logTextBox
            // 
            this.logTextBox.AcceptsTab = true;
            this.logTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.logTextBox.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.logTextBox.Location = new System.Drawing.Point(15, 15);
            this.logTextBox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.logTextBox.Name = "logTextBox";
            this.logTextBox.ReadOnly = true;
            this.logTextBox.Size = new System.Drawing.Size(529, 271);
            this.logTextBox.TabIndex = 8;
            this.logTextBox.Text = "";
            this.logTextBox.WordWrap = false;
            // 
            // stopButton
            // 
            this.stopButton.AutoSize = true;
            this.stopButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.stopButton.Location = new System.Drawing.Point(478, 301);
            this.stopButton.Margin = new System.Windows.Forms.Padding(0);
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new System.Drawing.Size(66, 28);
            this.stopButton.TabIndex = 5;
            this.stopButton.Text = "Stop";
            this.stopButton.UseVisualStyleBackColor = true;
            this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
            // 
            // logFileWatcher
            // 
            this.logFileWatcher.EnableRaisingEvents = true;
            this.logFileWatcher.SynchronizingObject = this;
            this.logFileWatcher.Changed += new System.IO.FileSystemEventHandler(this.logFileWatcher_Changed);
            this.logFileWatcher.Created += new System.IO.FileSystemEventHandler(this.logFileWatcher_Created);
            this.logFileWatcher.Deleted += new System.IO.FileSystemEventHandler(this.logFileWatcher_Deleted);
            this.logFileWatcher.Renamed += new System.IO.RenamedEventHandler(this.logFileWatcher_Renamed);
            // 
            // activeProcessLabel
            // 
            this.activeProcessLabel.AutoSize = true;
            this.activeProcessLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.activeProcessLabel.Location = new System.Drawing.Point(15, 306);
            this.activeProcessLabel.Margin = new System.Windows.Forms.Padding(0);
            this.activeProcessLabel.Name = "runningProcessLabel";
            this.activeProcessLabel.Size = new System.Drawing.Size(185, 18);
            this.activeProcessLabel.TabIndex = 9;
            this.activeProcessLabel.Text = "No Operations In Progress";
            // 
            // LogPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.activeProcessLabel);
            this.Controls.Add(this.logTextBox);
            this.Controls.Add(this.stopButton);
            this.DoubleBuffered = true;
            this.Name = "LogPage";
            this.Padding = new System.Windows.Forms.Padding(15);
            this.Size = new System.Drawing.Size(559, 344);
            ((System.ComponentModel.ISupportInitialize)(this.logFileWatcher)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Windows Forms Designer generated code

        /// <summary>
        /// overridable property for page name that allows access to it without creating an instance of the object
        /// </summary>
        public override string PageName { get { return "Log"; } }
        #endregion

        #region Fields and Properties

        /// <summary>
        /// Byte position in logs\active.txt up to which text has been appended. It is reset to 0
        /// whenever the file is replaced, so the next read starts from the beginning.
        /// </summary>
        private long lastOffset;

        /// <summary>
        /// Guards lastOffset and the text box between the tail read and the watcher handlers.
        /// </summary>
        private object tailLock = new object();
        /// <summary>
        /// True while a TailLogFile call is queued, so a burst of watcher events queues only one
        /// read. TailLogFile clears it in its finally block.
        /// </summary>
        private bool logTailInvalid;
        private object invalidatorLock = new object();

        #endregion Fields and Propeties

        /// <summary>
        /// Default constructor for the backup log page
        /// </summary>
        public LogPage()
        {
            this.InitializeComponent();
            // The designer turns events on before any Path or Filter exists. Watching starts only
            // in EnterPage, once both are set.
            this.logFileWatcher.EnableRaisingEvents = false;
        }

        /// <summary>
        /// Initializes the UI when the page is entered
        /// </summary>
        public override void EnterPage()
        {
            // Perform the base class functionality
            base.EnterPage();

            // Clear any data from the log text box and initialize its starting offset to zero
            this.logTextBox.Clear();
            // Reset together with the clear so the whole current file is read again.
            this.lastOffset = 0;

            // Initialize the file watcher to pick up changes to the active log file
            try
            {
                this.logFileWatcher.Filter = "active.txt";
                // The relative "logs" folder resolves against the working directory. If it is
                // missing the setter throws, the error is logged below, and the page carries on
                // without watching.
                this.logFileWatcher.Path = "logs";
                this.logFileWatcher.EnableRaisingEvents = true;
            }
            catch (Exception e)
            {
                LogPage.logger.FatalException("Error initialising active log file watcher, the expected logging directory may not exist", e);
            }

            // Force an initial tail read to bring in whatever log data already exists
            this.InvalidateLogTail();
            this.RefreshPage();
        }

        /// <summary>
        /// Controls moving off the page, it is overridden to cleanup the log tailing
        /// </summary>
        /// <returns>Returns true if its ok to move off the page</returns>
        public override bool TryExitPage()
        {
            // Buffered file watchers seem to leave log files open sometimes, so 
            // disable the watcher to force it release all wathced files
            this.logFileWatcher.EnableRaisingEvents = false;

            // Clear the page when exiting, this ensure that effort isn't wasted rendering
            // logs when not in view + ensure there is never pending updates
            this.logTextBox.Clear();

            // Perform the base class functionality
            return base.TryExitPage();
        }

        /// <summary>
        /// Refreshes the stop button and the active process status
        /// </summary>
        public override void RefreshPage()
        {
            // Perform the base class functionality
            base.RefreshPage();

            // Check whether a process is running or not and show the appropriate status message
            using (var client = ServiceInterface.NewClient())
            {
                // Update the stop button which will cause it and its dependencies to only enable
                // when there is an active process running
                this.stopButton.Enabled = client.HasActiveProcess();

                // Show the running process name and status if there is one
                this.activeProcessLabel.Text = this.stopButton.Enabled ?
                    (client.GetActiveProcessName() + " is " + client.GetActiveProcessStatus()) :
                    "No Operations In Progress";
            }
        }

        /// <summary>
        /// Handles a request by the user to stop the running process
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void stopButton_Click(object sender, EventArgs e)
        {
            // Get a connection to the CirroStore service to determine what the user wishes to do
            try
            {
                // Verify the page is currently running an operation, this might have changed
                using (var client = ServiceInterface.NewClient())
                {
                    // Determine the status of the process and build an appropriate prompt
                    string dialogPrompt = null;
                    // Read fresh because the process may have finished or changed state since the
                    // button was enabled.
                    var status = client.GetActiveProcessStatus();
                    var name = client.GetActiveProcessName();
                    switch (status)
                    {
                        case ProcessStatus.Running:
                        case ProcessStatus.Preparing:
                            dialogPrompt = "Are you sure you want to stop the " + name;
                            break;

                        case ProcessStatus.Aborting:
                            // In Aborting, confirming aborts the cleanup that follows the stop,
                            // not the operation itself.
                            dialogPrompt = "The " + name + " is already stopping. Clicking 'Yes' will stop the post " + name +
                                           " cleanup. Are you sure you want to do this?";
                            break;

                        default:
                            // Any other status means nothing is left to stop, so no prompt is
                            // shown. The using block still disposes the client.
                            return;
                    }

                    // Prompt the user for whether they want to proceed
                    if (MessageBox.Show(dialogPrompt, "Alert", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        // Stop the operation gracefully
                        client.AbortActiveProcess("Process Stopped by User");
                    }
                }
            }
            catch (CommunicationObjectFaultedException)
            {
                // A faulted channel cannot be reused, so the application exits instead of
                // retrying.
                MessageBox.Show("Could not connect to the local CirroStore service, please ensure it is running and restart the application.");
                Application.Exit();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unexpected Error: " + ex.Message);
                logger.FatalException("Unexpected error occurred starting an online backup", ex);
                Application.Exit();
            }
        }

        #region Log monitoring framework

        /// <summary>
        /// Invalidates the log tail indicating that its time to update it. This method will force
        /// invocation of the logging to ensure additional updates aren't possible
        /// </summary>
        private void InvalidateLogTail()
        {
            lock (this.invalidatorLock)
            {
                if (!this.logTailInvalid)
                {
                    this.logTailInvalid = true;
                    // Queued on the UI thread, where TailLogFile touches the text box. Later
                    // events queue nothing until that call has finished.
                    this.BeginInvoke(new MethodInvoker(this.TailLogFile));
                }
            }
        }

        /// <summary>
        /// Tails the currently monitored log file and appends new results to the end of the page
        /// </summary>
        private void TailLogFile()
        {
            // The finally block also runs on the early returns (page not visible, length
            // unchanged), so a later event can queue another read.
            try
            {
                // Check whether the current log view is on the screen or not
                if (!this.logTextBox.Visible) return;

                // Ensure the log tail is only read one thread at  time
                lock (this.tailLock)
                {
                    // Process all currently pending events to allow for cases where many are waiting
                    Application.DoEvents();

                    // Open the log file for reading
                    using (var logFile = new FileStream(Path.Combine("logs", "active.txt"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (var logReader = new StreamReader(logFile))
                    {
                        // If the length of the file hasn't changed since we last read it, return
                        if (logFile.Length == this.lastOffset) return;

                        // If there is more data in the file, just read it from the last known point, otherwise 
                        // the file was truncated due to a roll over, so reset to the beginning
                        if (logFile.Length > this.lastOffset)
                        {
                            // Move to the position which was last read from the file
                            logFile.Seek(this.lastOffset, SeekOrigin.Begin);

                            // If the file is really long, then just read the last megabyte of it
                            if (logFile.Length - logFile.Position > 1048576)
                            {
                                // Triggers when more than 1048576 bytes (1 MiB) are unread. For
                                // example, with offset 0 and a 3 MiB file, reading starts 2 MiB
                                // in, so the first line shown may be partial.
                                this.logTextBox.AppendText("Log is too large so only showing the end of it, you can find the full log in the history section\n...\n");
                                // The reader has buffered nothing yet, so this seek on the
                                // underlying stream still takes effect. When the file is shorter
                                // than lastOffset no seek is made, and after the clear it is read
                                // from position 0.
                                logFile.Seek(-1048576, SeekOrigin.End);
                            }
                        }
                        else this.logTextBox.Clear();

                        // Read and append the new log data, scroll to the end and track the new length
                        // The scroll to caret triggers a screen redraw so it cant happen infrequently
                        this.logTextBox.AppendText(logReader.ReadToEnd());
                        // Places the caret on the last character, with a guard for an empty box,
                        // so ScrollToCaret shows the newest lines.
                        this.logTextBox.SelectionStart = (this.logTextBox.Text.Length > 0) ? this.logTextBox.Text.Length - 1 : 0;
                        this.logTextBox.ScrollToCaret();
                        // Position after ReadToEnd is the length read. Anything written afterwards
                        // is picked up on the next change event.
                        this.lastOffset = logFile.Position;
                    }
                } // end lock
            }
            catch (Exception e)
            {
                // Errors such as a missing active.txt are only logged, and the view keeps its
                // current text.
                LogPage.logger.ErrorException("Error Tailing Active Log File.", e);
            }
            finally
            {
                // Regardless of how we exited, indicate that the log is not invalid
                this.logTailInvalid = false;
            }
        }

        /// <summary>
        /// Fired when the monitored log file has had its contents updated
        /// </summary>
        /// <param name="sender">Source of the change event</param>
        /// <param name="e">Arguments of the change event</param>
        private void logFileWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            this.InvalidateLogTail();
        }

        /// <summary>
        /// Fired when the monitored log file has been newly created
        /// </summary>
        /// <param name="sender">Source of the create event</param>
        /// <param name="e">Arguments of the create event</param>
        private void logFileWatcher_Created(object sender, FileSystemEventArgs e)
        {
            // If we were to guarantee a new active.txt that was empty, this wouldn't be necessary
            // but its possible it wasn't completely empty, so in that case we need to clear things
            lock (this.tailLock)
            {
                this.lastOffset = 0;
                // The clear runs while tailLock is still held, so a tail read cannot append old
                // text between the reset and the clear.
                this.Invoke(new MethodInvoker(this.logTextBox.Clear));   
            }

            // Tail the new file if anything is in it
            this.InvalidateLogTail();
        }

        /// <summary>
        /// Fired when the monitored log file has been deleted
        /// </summary>
        /// <param name="sender">Source of the delete event</param>
        /// <param name="e">Arguments of the delete event</param>
        private void logFileWatcher_Deleted(object sender, FileSystemEventArgs e)
        {
            // If we were to guarantee a new active.txt that was empty, this wouldn't be necessary
            // but its possible it wasn't completely empty, so in that case we need to clear things
            lock (this.tailLock)
            {
                // No read is queued here. Content returns on the next Created or Changed event.
                this.lastOffset = 0;
                this.Invoke(new MethodInvoker(this.logTextBox.Clear));
            }
        }

        /// <summary>
        /// Fired when the monitored log file has been renamed
        /// </summary>
        /// <param name="sender">Source of the rename event</param>
        /// <param name="e">Arguments of the rename event</param>
        private void logFileWatcher_Renamed(object sender, RenamedEventArgs e)
        {
            // If we were to guarantee a new active.txt that was empty, this wouldn't be necessary
            // but its possible it wasn't completely empty, so in that case we need to clear things
            lock (this.tailLock)
            {
                // Any rename involving active.txt, away from it or onto it, starts the view
                // afresh.
                this.lastOffset = 0;
                this.Invoke(new MethodInvoker(this.logTextBox.Clear));
            }
        }

        #endregion Log monitoring framework
    }
}
