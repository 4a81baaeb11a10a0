/*
 * Lets the user pick the folders to back up for one profile and saves them through the local
 * service. Loading lists the profile's legacy folders, and Add and Remove edit that list. Finish
 * checks every folder and turns each into a volume name plus a path without its root. It then
 * writes the folders and the network mappings together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using AlteTec.CirroStore.Client;
using AlteTec.CirroStore.Common;
using NLog;

namespace AlteTec.CirroStore.App
{
	/// <summary>
	/// The profile to folder conversion: offers the profile's legacy folder paths, lets the user
	/// choose the folders to back up and saves them as BackupFolder entries. Closes with OK once
	/// they are saved.
	/// </summary>
	public class FolderConfigUpgradeWizardForm : Form
	{
		private static Logger logger = LogManager.GetCurrentClassLogger();

		private readonly string profile;

		public FolderConfigUpgradeWizardForm(string profile)
		{
			InitializeComponent();
			this.profile = profile;
		}

		private void FolderConfigUpgradeWizardForm_Load(object sender, EventArgs e)
		{
			using (var client = ServiceInterface.NewClient())
			{
				// A null reply from the service is treated as no legacy folders.
				foreach (string folder in client.GetLegacyBackupFolders(profile) ?? new string[0])
					foldersListBox.Items.Add(folder);
			}
		}

		private void addButton_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog
			{
				RootFolder = Environment.SpecialFolder.MyComputer,
				ShowNewFolderButton = false,
				Description = "Please select a folder to back up",
			};

			// A cancelled dialog adds nothing, and neither does a path already listed, since the
			// list is matched by exact string.
			if (folderBrowserDialog.ShowDialog() == DialogResult.OK && !foldersListBox.Items.Contains(folderBrowserDialog.SelectedPath))
				foldersListBox.Items.Add(folderBrowserDialog.SelectedPath);
		}

		private void removeButton_Click(object sender, EventArgs e)
		{
			if (foldersListBox.SelectedItem != null)
				foldersListBox.Items.Remove(foldersListBox.SelectedItem);
		}

		private void finishButton_Click(object sender, EventArgs e)
		{
			// An empty list is refused before any service call, so the form stays open.
			if (foldersListBox.Items.Count == 0)
			{
				MessageBox.Show("Please choose at least one folder to back up.");
				return;
			}

			Cursor.Current = Cursors.WaitCursor;
			try
			{
				using (var client = ServiceInterface.NewClient())
				{
					// One list is passed to every folder's network check and saved back as a whole
					// at the end.
					var mappings = (client.GetNetworkMappings(profile) ?? new NetworkMapping[0]).ToList();
					var backupFolders = new List<BackupFolder>();

					foreach (string folder in foldersListBox.Items)
					{
						// Cancelling a network drive's log-in keeps the wizard open.
						if (!GuiUtils.PerformNetworkMappingChecks(folder, mappings))
							return;

						// For D:\Photos, the volume name is looked up for that folder and the
						// stored path is Photos, the folder with its root D:\ cut off.
						string volumeName = Util.GetActualVolumeNameForFolder(folder);
						// Null means the folder's drive is not present, so the save stops and the
						// form stays open.
						if (volumeName == null)
						{
							MessageBox.Show("The folder " + folder + " is not on a drive that is present.");
							return;
						}

						// The folder is kept as its volume's name and its path on that volume, so
						// Util.GetActualFolder finds it on whichever drive carries the volume.
						backupFolders.Add(new BackupFolder
						{
							VolumeName = volumeName,
							FolderPath = folder.Substring(Path.GetPathRoot(folder).Length)
						});
					}

					// Both writes happen only after every folder has passed, so a failed check
					// leaves the saved settings as they were.
					client.SetBackupFolders(profile, backupFolders.ToArray());
					client.SetNetworkMappings(profile, mappings.ToArray());
				}
				DialogResult = DialogResult.OK;
			}
			catch (CommunicationObjectFaultedException)
			{
				// A faulted channel closes the form with Cancel, while any other error is logged
				// and leaves the form open.
				MessageBox.Show("Could not connect to the local CirroStore service, please ensure it is running and restart the application.");
				DialogResult = DialogResult.Cancel;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Unexpected Error: " + ex.Message);
				logger.FatalException("Unexpected error occurred saving the backup folders", ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		private Label introLabel;
		private ListBox foldersListBox;
		private Button addButton;
		private Button removeButton;
		private Button finishButton;
		private Button cancelButton;

		private void InitializeComponent()
		{
			this.introLabel = new System.Windows.Forms.Label();
			this.foldersListBox = new System.Windows.Forms.ListBox();
			this.addButton = new System.Windows.Forms.Button();
			this.removeButton = new System.Windows.Forms.Button();
			this.finishButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// introLabel
			// 
			this.introLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.introLabel.Location = new System.Drawing.Point(15, 15);
			this.introLabel.Name = "introLabel";
			this.introLabel.Size = new System.Drawing.Size(450, 40);
			this.introLabel.TabIndex = 0;
			this.introLabel.Text = "Please choose the folders you would like to back up.";
			// 
			// foldersListBox
			// 
			this.foldersListBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.foldersListBox.IntegralHeight = false;
			this.foldersListBox.Location = new System.Drawing.Point(15, 58);
			this.foldersListBox.Name = "foldersListBox";
			this.foldersListBox.Size = new System.Drawing.Size(450, 170);
			this.foldersListBox.TabIndex = 1;
			// 
			// addButton
			// 
			this.addButton.AutoSize = true;
			this.addButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.addButton.Location = new System.Drawing.Point(15, 240);
			this.addButton.Name = "addButton";
			this.addButton.Size = new System.Drawing.Size(75, 28);
			this.addButton.TabIndex = 2;
			this.addButton.Text = "Add...";
			this.addButton.UseVisualStyleBackColor = true;
			this.addButton.Click += new System.EventHandler(this.addButton_Click);
			// 
			// removeButton
			// 
			this.removeButton.AutoSize = true;
			this.removeButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.removeButton.Location = new System.Drawing.Point(96, 240);
			this.removeButton.Name = "removeButton";
			this.removeButton.Size = new System.Drawing.Size(75, 28);
			this.removeButton.TabIndex = 3;
			this.removeButton.Text = "Remove";
			this.removeButton.UseVisualStyleBackColor = true;
			this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
			// 
			// finishButton
			// 
			this.finishButton.AutoSize = true;
			this.finishButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.finishButton.Location = new System.Drawing.Point(309, 240);
			this.finishButton.Name = "finishButton";
			this.finishButton.Size = new System.Drawing.Size(75, 28);
			this.finishButton.TabIndex = 4;
			this.finishButton.Text = "Finish";
			this.finishButton.UseVisualStyleBackColor = true;
			this.finishButton.Click += new System.EventHandler(this.finishButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.AutoSize = true;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.cancelButton.Location = new System.Drawing.Point(390, 240);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 28);
			this.cancelButton.TabIndex = 5;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// FolderConfigUpgradeWizardForm
			// 
			this.AcceptButton = this.finishButton;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(480, 283);
			this.Controls.Add(this.introLabel);
			this.Controls.Add(this.foldersListBox);
			this.Controls.Add(this.addButton);
			this.Controls.Add(this.removeButton);
			this.Controls.Add(this.finishButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FolderConfigUpgradeWizardForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "AlteTec CirroStore - Backup Folders";
			this.Load += new System.EventHandler(this.FolderConfigUpgradeWizardForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
