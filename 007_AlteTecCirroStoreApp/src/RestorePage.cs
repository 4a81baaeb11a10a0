using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AlteTec.CirroStore.Client.RemoteService;
using AlteTec.CirroStore.Client;
using AlteTec.CirroStore.Common;
using System.IO;

using NLog;

namespace AlteTec.CirroStore.App
{
    /// <summary>
    /// User interface for controlling a restore from CirroStore
    /// </summary>
    public class RestorePage : EditablePage
    {
        // A logger for all instances of this class
        static private Logger logger = LogManager.GetCurrentClassLogger();

        #region UI Fields and Properties

        private IContainer components;
        private ListView filesListView;
        private Button restoreButton;
        private ColumnHeader nameColumnHeader;
        private ColumnHeader sizeColumnHeader;
        private ColumnHeader dateColumnHeader;
        /// <summary>
        /// The image keys also mark each row's kind. The double-click handler switches on "Up" and
        /// "Folder", so renaming a key changes navigation.
        /// </summary>
        private ImageList fileFoldericons;
        
        private Label label7;
        
        private Label label1;
        private TextBox restoreDestinationTextBox;
        private Button browseButton;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RestorePage));
            this.filesListView = new System.Windows.Forms.ListView();
            this.nameColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.sizeColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.dateColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.fileFoldericons = new System.Windows.Forms.ImageList(this.components);
            this.restoreButton = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.restoreDestinationTextBox = new System.Windows.Forms.TextBox();
            this.browseButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // filesListView
            // 
            this.filesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.nameColumnHeader,
            this.sizeColumnHeader,
            this.dateColumnHeader});
            this.filesListView.FullRowSelect = true;
            this.filesListView.GridLines = true;
            this.filesListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.filesListView.Location = new System.Drawing.Point(15, 59);
            this.filesListView.Margin = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.filesListView.Name = "filesListView";
            this.filesListView.ShowGroups = false;
            this.filesListView.Size = new System.Drawing.Size(529, 227);
            this.filesListView.SmallImageList = this.fileFoldericons;
            this.filesListView.TabIndex = 0;
            this.filesListView.UseCompatibleStateImageBehavior = false;
            this.filesListView.View = System.Windows.Forms.View.Details;
            this.filesListView.SelectedIndexChanged += new System.EventHandler(this.filesListView_SelectedIndexChanged);
            this.filesListView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.filesListView_MouseDoubleClick);
            // 
            // nameColumnHeader
            // 
            this.nameColumnHeader.Text = "Name";
            this.nameColumnHeader.Width = 285;
            // 
            // sizeColumnHeader
            // 
            this.sizeColumnHeader.Text = "Size (bytes)";
            this.sizeColumnHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.sizeColumnHeader.Width = 85;
            // 
            // dateColumnHeader
            // 
            this.dateColumnHeader.Text = "Last Modified";
            this.dateColumnHeader.Width = 135;
            // 
            // fileFoldericons
            // 
            this.fileFoldericons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("fileFoldericons.ImageStream")));
            this.fileFoldericons.TransparentColor = System.Drawing.Color.Transparent;
            this.fileFoldericons.Images.SetKeyName(0, "Up");
            this.fileFoldericons.Images.SetKeyName(1, "Current");
            this.fileFoldericons.Images.SetKeyName(2, "Folder");
            this.fileFoldericons.Images.SetKeyName(3, "File");
            // 
            // restoreButton
            // 
            this.restoreButton.AutoSize = true;
            this.restoreButton.Enabled = false;
            this.restoreButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.restoreButton.Location = new System.Drawing.Point(468, 301);
            this.restoreButton.Margin = new System.Windows.Forms.Padding(0);
            this.restoreButton.Name = "restoreButton";
            this.restoreButton.Size = new System.Drawing.Size(76, 28);
            this.restoreButton.TabIndex = 6;
            this.restoreButton.Text = "Restore";
            this.restoreButton.UseVisualStyleBackColor = true;
            this.restoreButton.Click += new System.EventHandler(this.restoreButton_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label7.Location = new System.Drawing.Point(12, 306);
            this.label7.Margin = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(447, 18);
            this.label7.TabIndex = 12;
            this.label7.Text = "Select the files and folders you wish to restore, then click \'Restore\'.";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label1.Location = new System.Drawing.Point(12, 21);
            this.label1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(87, 18);
            this.label1.TabIndex = 13;
            this.label1.Text = "Restore To:";
            // 
            // restoreDestinationTextBox
            // 
            this.restoreDestinationTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.restoreDestinationTextBox.Location = new System.Drawing.Point(102, 18);
            this.restoreDestinationTextBox.Name = "restoreDestinationTextBox";
            this.restoreDestinationTextBox.ReadOnly = true;
            this.restoreDestinationTextBox.Size = new System.Drawing.Size(357, 24);
            this.restoreDestinationTextBox.TabIndex = 14;
            // 
            // browseButton
            // 
            this.browseButton.AutoSize = true;
            this.browseButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.browseButton.Location = new System.Drawing.Point(468, 16);
            this.browseButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(76, 28);
            this.browseButton.TabIndex = 15;
            this.browseButton.Text = "Browse";
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // RestorePage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.restoreDestinationTextBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.restoreButton);
            this.Controls.Add(this.filesListView);
            this.DoubleBuffered = true;
            this.Name = "RestorePage";
            this.Padding = new System.Windows.Forms.Padding(15);
            this.Size = new System.Drawing.Size(559, 344);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Windows Forms Designer generated code

        /// <summary>
        /// overridable property for page name that allows access to it without creating an instance of the object
        /// </summary>
        public override string PageName { get { return "Restore"; } }
        #endregion

        #region Fields and Properties

        /// <summary>
        /// Remote path of the folder being shown, with "/" separators; "" is the root. It is ""
        /// exactly when folderStack is empty, because every push is followed by appending "/" plus
        /// a name.
        /// </summary>
        private string currentFolder;
        /// <summary>
        /// Parent paths of currentFolder, innermost on top. Count is the depth, and 0 means the
        /// root.
        /// </summary>
        private Stack<string> folderStack;

        #endregion Fields and Properties

        /// <summary>
        /// Default constructor for the restore page
        /// </summary>
        public RestorePage()
        {
            this.InitializeComponent();

            // Set some private fields
            this.currentFolder = "";
            this.folderStack = new Stack<string>();
        }

        /// <summary>
        /// Initializes the UI when the page is entered
        /// </summary>
        public override void EnterPage()
        {
            base.EnterPage();
            this.RefreshPage();

            // Enabled was just set by RefreshPage, so the service is only queried when no process
            // is running and the key is validated.
            if (this.Enabled)
            {
                using (var client = ServiceInterface.NewClient())
                {
                    this.restoreDestinationTextBox.Text = client.GetRestoreFolder("default");
                }

                // Deferred so EnterPage returns before the listing round trip runs on the UI
                // thread.
                this.BeginInvoke(new MethodInvoker(this.PopulateFilesList));
            }
        }

        /// <summary>
        /// Populates the file listings for the current folder
        /// </summary>
        private void PopulateFilesList()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // Clear the control listing
                this.filesListView.Items.Clear();

                // Iterate over all remote files building a list item for each
                List<ListViewItem> files = new List<ListViewItem>();
                List<ListViewItem> folders = new List<ListViewItem>();
                using (var client = ServiceInterface.NewClient())
                {
                    foreach (var file in client.GetRemoteFileListing(this.currentFolder))
                    {
                        // Directories show a blank size. "#,##0" turns 1234567 into "1,234,567";
                        // "G" formats the date in the current culture.
                        var fileItem = new ListViewItem(new string[] { file.Name, (file.IsDirectory ? "" : file.Size.ToString("#,##0")), file.Date.ToString("G") });
                        fileItem.ImageKey = file.IsDirectory ? "Folder" : "File";
                        fileItem.Tag = file;

                        // Folders and files are kept apart so folders are listed first, whatever
                        // order the service returns.
                        if (file.IsDirectory) folders.Add(fileItem);
                        else files.Add(fileItem);
                    }
                }

                // Add a listing for current folder at the top
                var currentItem = new ListViewItem(new string[] { this.ConvertToWindowsStylePath(this.currentFolder), "", "" });
                // "Current" is not handled on double-click. This row is always index 0, which
                // GetSelectedFileNames relies on to skip it.
                currentItem.ImageKey = "Current";
                currentItem.Font = new Font(currentItem.Font, FontStyle.Bold);
                this.filesListView.Items.Add(currentItem);

                // Add a link to the folder above if needed
                if (this.currentFolder != "")
                {
                    // Shown only below the root, so the "Up" case always has a parent on the stack
                    // to pop.
                    var upItem = new ListViewItem(new string[] { "..", "", "" });
                    upItem.ImageKey = "Up";
                    this.filesListView.Items.Add(upItem);
                }

                // Add the captured items sorted by directory and file
                this.filesListView.Items.AddRange(folders.ToArray());
                this.filesListView.Items.AddRange(files.ToArray());
            }
            finally
            {
                // Runs even if the service call throws, so the wait cursor is never left on.
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Converts a unix style path into a windows style path for prettier display
        /// </summary>
        /// <param name="folder"></param>
        /// <returns></returns>
        private string ConvertToWindowsStylePath(string folder)
        {
            // Special case, the root folder is called 'Backup Home'
            if (folder == "")
            {
                return "Backup Home";
            }

            // Trim the beginning '/' and split the remaining folder path and take the first piece as the mapped drive name
            folder = folder.TrimStart('/');
            // For example "/C/Docs/Work" gives drive "C", then remainder "/Docs/Work", and the
            // result is "C: Docs\Work\".
            string drive = folder.Split('/')[0];

            // Remove the mapped drive part from the start of the folder and convert what's left to a backslash separated path
            folder = folder.Remove(0, drive.Length);
            // At drive level the remainder is empty, so "/C" gives "C: " with no trailing
            // backslash.
            if (folder != string.Empty)
            {
                folder = folder.TrimStart('/');
                folder = folder.Replace('/', '\\');
                folder += '\\';
            }

            return drive + ": " + folder;
        }

        /// <summary>
        /// Controls moving off the page
        /// </summary>
        /// <returns>Returns true if its ok to move off the page</returns>
        public override bool TryExitPage()
        {
            // Perform the base class functionality
            return base.TryExitPage();
        }

        /// <summary>
        /// Refreshes the page, enabling it only when no process is running and the key is validated
        /// </summary>
        public override void RefreshPage()
        {
            // Perform the base class functionality
            base.RefreshPage();

            using (var client = ServiceInterface.NewClient())
            {
                // Disabling the whole page blocks browsing and restoring while another operation
                // runs or before the key is validated.
                this.Enabled = (!client.HasActiveProcess() && client.IsKeyValidated());
            }
        }

        /// <summary>
        /// Retrieves or populates the files list for the given double click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void filesListView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Get information about where the action happened
            var testInfo = this.filesListView.HitTest(e.Location);

            // Ignore the if missed the list or the click is in the window above it
            if (testInfo.Item != null)
            {
                switch (testInfo.Item.ImageKey)
                {
                    // Going up a folder
                    case "Up": 
                        // The parent path is restored from the stack, not derived by trimming
                        // currentFolder.
                        this.currentFolder = this.folderStack.Pop();
                        this.PopulateFilesList();
                        break;

                    // Going down a folder, push the current folder and update
                    case "Folder":
                        this.folderStack.Push(this.currentFolder);
                        // From the root this gives "/C", whose first segment
                        // ConvertToWindowsStylePath shows as the drive.
                        this.currentFolder = currentFolder + "/" + testInfo.Item.SubItems[0].Text;
                        this.PopulateFilesList();
                        break;
                }
            }
        }

        /// <summary>
        /// Starts a restore on the select files
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void restoreButton_Click(object sender, EventArgs e)
        {
            // Create the destination folder if it doesn't already exist
            if (!Directory.Exists(this.restoreDestinationTextBox.Text)) Directory.CreateDirectory(this.restoreDestinationTextBox.Text);
            
            // Start the restore
            using (var client = ServiceInterface.NewClient())
            {
                // StartRestore takes no destination, so the folder is stored first under the same
                // "default" key.
                client.SetRestoreFolder("default", restoreDestinationTextBox.Text);
                // Names are relative to currentFolder, because only rows of the current listing
                // can be selected.
                client.StartRestore("default", currentFolder, this.GetSelectedFileNames().ToArray());
            }
        }

        /// <summary>
        /// Retrieves a full list of the file names that are selected in the filesListView
        /// </summary>
        /// <returns>List of filenames selected in the file list view</returns>
        private List<string> GetSelectedFileNames()
        {
            // Create a container for the results
            var selectedFiles = new List<string>();

            // If the current folder is the root, then no results are selectable
            if (this.folderStack.Count > 0)
            {
                // Iterate over all selections, skipping the up folder and current folder (always the first index
                foreach (ListViewItem item in this.filesListView.SelectedItems)
                {
                    var name = item.SubItems[0].Text;
                    // Skips the current-folder row at index 0 and the ".." row. At the root
                    // nothing is returned, so drive-level entries cannot be restored and the
                    // button stays disabled.
                    if ((name != "..") && (item.Index != 0)) selectedFiles.Add(name);
                }
            }

            // Return the results
            return selectedFiles;
        }

        /// <summary>
        /// Manages the enabled state of the restore button when the selection changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void filesListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Enable/Disable the restore button if anything is selected
            this.restoreButton.Enabled = (this.GetSelectedFileNames().Count > 0);
        }

        /// <summary>
        /// Launches the network restore folder selection dialog and handles any mapping/shareing issues
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void browseButton_Click(object sender, EventArgs e)
        {
            // Create a folder dialog so as to get a network restore drop folder
            FolderBrowserDialog folderDialog = new FolderBrowserDialog();
            folderDialog.Description = "Please select where you would like to restore the selected files.";
            folderDialog.ShowNewFolderButton = true;
            folderDialog.RootFolder = Environment.SpecialFolder.MyComputer;
            // Opens the dialog at the present destination.
            folderDialog.SelectedPath = this.restoreDestinationTextBox.Text;

            // Check whether the user completed the dialog
            if (folderDialog.ShowDialog() == DialogResult.OK)
            {
                Cursor.Current = Cursors.WaitCursor;
                using (var client = ServiceInterface.NewClient())
                {
                    // Fix the mappings to match the selected file system location
                    var mappings = client.GetNetworkMappings("default").ToList();
                    // The textbox and mappings change only when the checks pass. The same list is
                    // then written back to the service.
                    if (GuiUtils.PerformNetworkMappingChecks(folderDialog.SelectedPath, mappings))
                    {
                        // Save the updated restore folder as the selected path
                        this.restoreDestinationTextBox.Text = folderDialog.SelectedPath;

                        // Save the mappings back to the server
                        client.SetNetworkMappings("default", mappings.ToArray());
                    }
                }

                Cursor.Current = Cursors.Default;
            }
            folderDialog.Dispose();
        }
    }
}
