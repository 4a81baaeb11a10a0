/*
 * Lists local drives next to the top-level folders on the backup destination and pairs them by the
 * name Util.GetEffectiveVolumeNameForFolder gives each drive. It lets the user relabel a drive,
 * reassign a remote folder to another drive, or delete a remote folder. EnterPage rebuilds the
 * list view and cachedRows together through AddRow and disables the action buttons; each completed
 * action calls EnterPage again. RefreshPage disables the whole page while the service reports an
 * active process. TryExitPage refuses to leave while two ready drives map to the same name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceModel;
using System.Windows.Forms;
using AlteTec.CirroStore.Common;
using NLog;
using AlteTec.CirroStore.Client;

using AlteTec.CirroStore.Client.RemoteService;

namespace AlteTec.CirroStore.App
{
	public class VolumesPage : EditablePage
	{
		/// <summary>
		/// Rows from the last EnterPage, in list order; the reassign handler reads it to find
		/// drives with no remote folder.
		/// </summary>
		private List<VolumeRow> cachedRows;
		/// <summary>
		/// "-" marks a field with no value, and the handlers test Destination against "-" to decide
		/// what is allowed.
		/// </summary>
		private struct VolumeRow
		{
			public string Type;
			public string Drive;
			public string VolumeName;
			public string Destination;
			public string Status;
		}
		public VolumesPage()
		{
			InitializeComponent();

			cachedRows = new List<VolumeRow>();
		}

		public override string PageName
		{
			get { return "Volumes"; }
		}

		public override void EnterPage()
		{
			base.EnterPage();

			// Runs first so Enabled reflects any active process before the list is rebuilt.
			RefreshPage();

			using (var client = ServiceInterface.NewClient())
			{
				volumesListView.Items.Clear();
				cachedRows.Clear();

				// The list of backup folders on the destination service
				var destinationFolders = (
					client.GetTopLevelFolders()
					?? new string[] {});

				// Remote folders matched by some drive, so the second loop lists only the
				// unmatched ones.
				var foundFolders = new List<string>();

				// Check each local drive to find the matching destination folder
				foreach (var driveInfo in DriveInfo.GetDrives())
				{
					// Drives that are not ready are skipped.
					if (!driveInfo.IsReady) continue;
					// CD-ROM, RAM and other drive types are not listed.
					if (
						driveInfo.DriveType != DriveType.Fixed
						&& driveInfo.DriveType != DriveType.Removable
						&& driveInfo.DriveType != DriveType.Network)
						continue;

					var row = new VolumeRow
					{
						Type = driveInfo.DriveType.ToString(),
						Drive = driveInfo.Name,
						VolumeName = Util.GetActualVolumeNameForFolder(driveInfo.Name),
						Destination = Util.GetEffectiveVolumeNameForFolder(driveInfo.Name)
					};

					// Exact string match: a drive whose effective name is absent from the remote
					// list gets "-" as Destination, which keeps rename and delete disabled for it.
					if (destinationFolders.Contains(row.Destination))
					{
						foundFolders.Add(row.Destination);
						row.Status = "OK";
					}
					else
					{
						row.Destination = "-";
						row.Status = "Destination Not Found";
					}

					AddRow(row);
				}

				// Each unmatched remote folder gets a row with only Destination filled.
				foreach (var folder in destinationFolders)
				{
					if (foundFolders.Contains(folder)) continue;

					var row = new VolumeRow
					{
						Type = "-",
						Drive = "-",
						VolumeName = "-",
						Destination = folder,
						Status = "Local Volume Not Found"
					};

					AddRow(row);
				}
			}

			// Nothing is selected after a rebuild, so every action starts disabled.
			changeVolumeLabelButton.Enabled = false;
			renameDestinationButton.Enabled = false;
			deleteButton.Enabled = false;
		}

		/// <summary>
		/// Adds to both the list view and cachedRows so they stay in the same order.
		/// </summary>
		private void AddRow(VolumeRow row)
		{
			var listViewItem = new ListViewItem(new[]
			{
				row.Type,
				row.Drive,
				row.VolumeName,
				row.Destination,
				row.Status
			});
			// VolumeRow is a struct, so the Tag holds a boxed copy that the handlers unbox with a
			// cast.
			listViewItem.Tag = row ;

			volumesListView.Items.Add(listViewItem);
			cachedRows.Add(row);
		}

		public override void RefreshPage()
		{
			base.RefreshPage();

			using (var client = ServiceInterface.NewClient())
			{
				// A disabled page disables all of its child controls.
				Enabled = !client.HasActiveProcess();
			}
		}

		/// <summary>
		/// Relabeling needs a ready fixed or removable drive named row.Drive; network rows and "-"
		/// rows fail the test.
		/// </summary>
		private void foldersListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (volumesListView.SelectedItems.Count > 0)
			{
				var row = (VolumeRow) volumesListView.SelectedItems[0].Tag;

				var driveInfos = DriveInfo.GetDrives();
				var driveInfo = (
					from i in driveInfos
					where i.IsReady && i.Name == row.Drive
					select i).FirstOrDefault();

				this.changeVolumeLabelButton.Enabled =
					driveInfo != null
					&& (driveInfo.DriveType == DriveType.Fixed || driveInfo.DriveType == DriveType.Removable);

				// Both actions work on the remote folder, so they need one.
				renameDestinationButton.Enabled = row.Destination != "-";
				deleteButton.Enabled = row.Destination != "-";
			}
			else
			{
				changeVolumeLabelButton.Enabled = false;
				renameDestinationButton.Enabled = false;
				deleteButton.Enabled = false;
			}
		}

		/// <summary>
		/// Groups all ready drives, of any type, by effective name; for example, C:\ and D:\ both
		/// mapping to "Data" form a group of two and block the exit.
		/// </summary>
		public override bool TryExitPage()
		{
			var driveVolumes =
				from driveInfo in DriveInfo.GetDrives()
				where driveInfo.IsReady
				select new
				{
					Info = driveInfo,
					Volume = Util.GetEffectiveVolumeNameForFolder(driveInfo.Name)
				};

			var duplicateVolumes =
				from drive in driveVolumes
				group drive.Info by drive.Volume into g
				where g.Count() > 1
				select new { Volume = g.Key, Drives = g };
			
			if (duplicateVolumes.Count() > 0)
			{
				MessageBox.Show("Duplicate volume names detected, please rename them to be unique before exiting this page");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Sets the new label on the drive, optionally renames the matched remote folder, then
		/// rewrites the backup folder entries that used the old volume name.
		/// </summary>
		private void changeVolumeLabelButton_Click(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				if (volumesListView.SelectedItems.Count < 1) return;

				var row = (VolumeRow)volumesListView.SelectedItems[0].Tag;

				var driveInfos = DriveInfo.GetDrives();
				var driveInfo = (
					from i in driveInfos
					where i.IsReady && i.Name == row.Drive
					select i).FirstOrDefault();

				if (driveInfo != null)
				{
					var form = new EditVolumeForm(driveInfo.VolumeLabel);
					form.ShowDialog();

					if (form.DialogResult == DialogResult.OK)
					{
						// The label changes before GetEffectiveVolumeNameForFolder is called
						// below, so the name offered is computed after the relabel.
						driveInfo.VolumeLabel = form.Volume;

						try
						{
							using (var client = ServiceInterface.NewClient())
							{
								// Rows without a remote folder have nothing to rename.
								if (row.Destination != "-")
								{
									var rename =
										System.Windows.Forms.MessageBox.Show(
											string.Format(
												"Would you also like to update the destination folder {0} to {1}?",
												row.Destination,
												Util.GetEffectiveVolumeNameForFolder(driveInfo.Name)),
											"Update Destination",
											System.Windows.Forms.MessageBoxButtons.YesNo);
									if (rename == System.Windows.Forms.DialogResult.Yes)
									{
										client.RenameTopLevelFolder(
											row.Destination,
											Util.GetEffectiveVolumeNameForFolder(driveInfo.Name));
									}
								}

								// Entries in the "default" set whose VolumeName equals the old
								// name (row.VolumeName) are switched to the new label, and the
								// whole array is written back.
								var folders = client.GetBackupFolders("default");
								for (int i = 0; i < folders.Length; i++)
								{
									if (folders[i].VolumeName == row.VolumeName)
										folders[i].VolumeName = form.Volume;
								}
								client.SetBackupFolders("default", folders);

							}
						}
						catch (CommunicationObjectFaultedException)
						{
							// A faulted channel ends the application rather than leaving the page
							// in a half-updated state.
							MessageBox.Show("Could not connect to the local CirroStore service, please ensure it is running and restart the application.");
							Application.Exit();
						}
						catch (Exception ex)
						{
							// Other failures are shown and logged, and the page is still rebuilt
							// below.
							MessageBox.Show("Unexpected Error: " + ex.Message);
							logger.FatalException("Unexpected error occurred in service", ex);
						}
					}
					// Runs on OK and on cancel alike, so the list is rebuilt in both cases.
					form.Dispose();

					EnterPage();
				}
			}
			finally
			{
				// Also restores the cursor after the early return above.
				Cursor.Current = Cursors.Default;
			}
		}

		private void renameDestinationButton_Click(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				if (volumesListView.SelectedItems.Count < 1) return;

				var row = (VolumeRow)volumesListView.SelectedItems[0].Tag;
				var current = row.Destination;

				// Effective names of listed drives that have no remote folder, offered as targets;
				// the query runs only at ToArray, after confirmation.
				var others =
					from VolumeRow r in cachedRows
					where r.Destination == "-"
					select Util.GetEffectiveVolumeNameForFolder(r.Drive);

				var confirm = System.Windows.Forms.MessageBox.Show(
					"Are you sure you want to reassign the backed up data in this folder to a different local volume?",
					"Reassign Destination Data",
					System.Windows.Forms.MessageBoxButtons.OKCancel);

				if (confirm == System.Windows.Forms.DialogResult.OK)
				{
					var form = new RenameDestinationForm(current, others.ToArray());
					if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						try
						{
							using (var client = ServiceInterface.NewClient())
							{
								client.RenameTopLevelFolder(current, form.Destination);
							}
							// The list is rebuilt only after a successful rename.
							EnterPage();
						}
						catch (CommunicationObjectFaultedException)
						{
							MessageBox.Show("Could not connect to the local CirroStore service, please ensure it is running and restart the application.");
							Application.Exit();
						}
						catch (Exception ex)
						{
							MessageBox.Show("Unexpected Error: " + ex.Message);
							logger.FatalException("Unexpected error occurred saving configuration data", ex);
						}
					}
					form.Dispose();
				}
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		private void deleteButton_Click(object sender, EventArgs e)
		{
			// Returning before the cursor change means no wait cursor appears when nothing is
			// selected.
			if (volumesListView.SelectedItems.Count < 1) return;

			Cursor.Current = Cursors.WaitCursor;

			try
			{
				var row = (VolumeRow)volumesListView.SelectedItems[0].Tag;

				var result = System.Windows.Forms.MessageBox.Show(
					"Are you sure you want to delete all backed up data in this folder from the server?",
					"Delete Destination Data",
					MessageBoxButtons.OKCancel);

				if (result == System.Windows.Forms.DialogResult.OK)
				{
					try
					{
						using (var client = ServiceInterface.NewClient())
						{
							// The button is enabled only when Destination is not "-", so a real
							// folder name is sent.
							client.DeleteTopLevelFolder(row.Destination);
						}
						EnterPage();
					}
					catch (CommunicationObjectFaultedException)
					{
						MessageBox.Show("Could not connect to the local CirroStore service, please ensure it is running and restart the application.");
						Application.Exit();
					}
					catch (Exception ex)
					{
						MessageBox.Show("Unexpected Error: " + ex.Message);
						logger.FatalException("Unexpected error occurred saving configuration data", ex);
					}
				}
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Wires selection changes to foldersListBox_SelectedIndexChanged and creates all three
		/// action buttons disabled.
		/// </summary>
		private void InitializeComponent()
		{
			this.volumesListView = new System.Windows.Forms.ListView();
			this.typeColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.driveColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.localColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.destinationColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.statusColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.renameDestinationButton = new System.Windows.Forms.Button();
			this.deleteButton = new System.Windows.Forms.Button();
			this.changeVolumeLabelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// volumesListView
			// 
			this.volumesListView.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
										| System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.volumesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
									this.typeColumnHeader,
										this.driveColumnHeader,
										this.localColumnHeader,
										this.destinationColumnHeader,
										this.statusColumnHeader});
			this.volumesListView.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte) (0)));
			this.volumesListView.FullRowSelect = true;
			this.volumesListView.GridLines = true;
			this.volumesListView.Location = new System.Drawing.Point(15, 15);
			this.volumesListView.Margin = new System.Windows.Forms.Padding(0);
			this.volumesListView.MultiSelect = false;
			this.volumesListView.Name = "volumesListView";
			this.volumesListView.Size = new System.Drawing.Size(529, 271);
			this.volumesListView.TabIndex = 20;
			this.volumesListView.UseCompatibleStateImageBehavior = false;
			this.volumesListView.View = System.Windows.Forms.View.Details;
			this.volumesListView.SelectedIndexChanged += new System.EventHandler(this.foldersListBox_SelectedIndexChanged);
			// 
			// typeColumnHeader
			// 
			this.typeColumnHeader.Text = "Type";
			this.typeColumnHeader.Width = 56;
			// 
			// driveColumnHeader
			// 
			this.driveColumnHeader.Text = "Drive";
			this.driveColumnHeader.Width = 45;
			// 
			// localColumnHeader
			// 
			this.localColumnHeader.Text = "Volume Name";
			this.localColumnHeader.Width = 163;
			// 
			// destinationColumnHeader
			// 
			this.destinationColumnHeader.Text = "Remote Folder";
			this.destinationColumnHeader.Width = 160;
			// 
			// statusColumnHeader
			// 
			this.statusColumnHeader.Text = "Status";
			this.statusColumnHeader.Width = 69;
			// 
			// renameDestinationButton
			// 
			this.renameDestinationButton.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.renameDestinationButton.AutoSize = true;
			this.renameDestinationButton.Enabled = false;
			this.renameDestinationButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte) (0)));
			this.renameDestinationButton.Location = new System.Drawing.Point(153, 301);
			this.renameDestinationButton.Margin = new System.Windows.Forms.Padding(6, 15, 0, 15);
			this.renameDestinationButton.Name = "renameDestinationButton";
			this.renameDestinationButton.Size = new System.Drawing.Size(152, 28);
			this.renameDestinationButton.TabIndex = 19;
			this.renameDestinationButton.Text = "Reassign Destination";
			this.renameDestinationButton.UseVisualStyleBackColor = true;
			this.renameDestinationButton.Click += new System.EventHandler(this.renameDestinationButton_Click);
			// 
			// deleteButton
			// 
			this.deleteButton.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.deleteButton.AutoSize = true;
			this.deleteButton.Enabled = false;
			this.deleteButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte) (0)));
			this.deleteButton.Location = new System.Drawing.Point(311, 301);
			this.deleteButton.Margin = new System.Windows.Forms.Padding(6, 15, 0, 15);
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Size = new System.Drawing.Size(134, 28);
			this.deleteButton.TabIndex = 17;
			this.deleteButton.Text = "Delete Destination";
			this.deleteButton.UseVisualStyleBackColor = true;
			this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
			// 
			// changeVolumeLabelButton
			// 
			this.changeVolumeLabelButton.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.changeVolumeLabelButton.AutoSize = true;
			this.changeVolumeLabelButton.Enabled = false;
			this.changeVolumeLabelButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte) (0)));
			this.changeVolumeLabelButton.Location = new System.Drawing.Point(15, 301);
			this.changeVolumeLabelButton.Margin = new System.Windows.Forms.Padding(0, 15, 0, 15);
			this.changeVolumeLabelButton.Name = "changeVolumeLabelButton";
			this.changeVolumeLabelButton.Size = new System.Drawing.Size(132, 28);
			this.changeVolumeLabelButton.TabIndex = 16;
			this.changeVolumeLabelButton.Text = "Edit Volume Label";
			this.changeVolumeLabelButton.UseVisualStyleBackColor = true;
			this.changeVolumeLabelButton.Click += new System.EventHandler(this.changeVolumeLabelButton_Click);
			// 
			// VolumesPage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.volumesListView);
			this.Controls.Add(this.renameDestinationButton);
			this.Controls.Add(this.deleteButton);
			this.Controls.Add(this.changeVolumeLabelButton);
			this.DoubleBuffered = true;
			this.Name = "VolumesPage";
			this.Padding = new System.Windows.Forms.Padding(15);
			this.Size = new System.Drawing.Size(559, 344);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private ListView volumesListView;
		private ColumnHeader driveColumnHeader;
		private ColumnHeader localColumnHeader;
		private ColumnHeader destinationColumnHeader;
		private ColumnHeader typeColumnHeader;
		private ColumnHeader statusColumnHeader;
		private Button changeVolumeLabelButton;
		private Button deleteButton;
		private Button renameDestinationButton;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Records failures caught in the button handlers.
		/// </summary>
		private static Logger logger = LogManager.GetCurrentClassLogger();
	}
}
