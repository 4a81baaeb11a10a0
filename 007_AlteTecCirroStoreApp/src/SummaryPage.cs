/*
 * Shows a three-row status summary for the "default" backup set (whether an operation is active,
 * how the last backup ended and how old it is, and when the next scheduled backup runs), with
 * buttons to start, stop, watch or inspect backups. Each handler opens a client from
 * ServiceInterface.NewClient inside a using block, so it is disposed before the handler returns.
 * EnterPage sets the version label and then calls RefreshPage, which queries the service and sets
 * each row's image key (OK, Error or Warning from the designer's image list) and text. Clicks on
 * the version label ask the parent DesignerGUI's updater to check for updates.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Windows.Forms;
using AlteTec.CirroStore.Client;
using AlteTec.CirroStore.Common;

namespace AlteTec.CirroStore.App
{
	public partial class SummaryPage : EditablePage
	{
		public SummaryPage()
		{
			InitializeComponent();
		}

		public override void EnterPage()
		{
			// The version is read only on page entry, not on each refresh.
			using (var client = ServiceInterface.NewClient())	
			{
				versionLabel.Text = "Version: " + client.GetVersion();
			}

			RefreshPage();
		}

		public override string PageName
		{
			get { return "Summary"; }
		}

		public override void RefreshPage()
		{
			// The rows are filled in the order 1, 3, 2. The active-process check comes first, so a
			// running operation shows the busy state even when the key is not validated.
			base.RefreshPage();

			using (var client = ServiceInterface.NewClient())
			{
				//////////////////
				//  Line #1

				if (client.HasActiveProcess())
				{
					isProcessRunningStatus.Visible = false;
					busyGif.Visible = true;
					// For example, name "Backup" with status Running gives "A backup operation is
					// running."
					isProcessRunningLabel.Text = string.Format("A {0} operation is {1}.", client.GetActiveProcessName().ToLower(), client.GetActiveProcessStatus().ToString().ToLower());
					startBackupButton.Enabled = false;
					stopButton.Enabled = true;
					watchLogButton.Enabled = true;
				}
				else if (!client.IsKeyValidated())
				{
					isProcessRunningStatus.Visible = true;
					busyGif.Visible = false;
					isProcessRunningStatus.ImageKey = "Error";
					isProcessRunningLabel.Text = "Waiting for AlteTec to activate your account.";
					startBackupButton.Enabled = false;
					stopButton.Enabled = false;
					watchLogButton.Enabled = false;
				}
				else
				{
					isProcessRunningStatus.Visible = true;
					busyGif.Visible = false;
					isProcessRunningStatus.ImageKey = "OK";
					isProcessRunningLabel.Text = "There are currently no operations in progress.";
					startBackupButton.Enabled = true;
					stopButton.Enabled = false;
					watchLogButton.Enabled = false;
				}

				//////////////////
				//  Line #3

				//update last backup status, message, and log button
				ProcessHistory lastBackupHistory = client.GetLastBackupHistory("default");
				DateTime lastBackupTime = client.GetLastSuccessfulBackupTime("default");

				string lastBackupStatus = "";
				string backupAgeMessage = "";
				// Defaults to Error, so a status not matched by any case below shows the Error
				// image with empty status text.
				string backupStatusImage = "Error";
				switch (lastBackupHistory.Status)
				{
					case ProcessStatus.Succeeded:
						backupStatusImage = "OK";
						lastBackupStatus = "The last backup succeeded. ";
						break;
					case ProcessStatus.Aborted:
						backupStatusImage = "Warning";
						lastBackupStatus = "The last backup was stopped. ";
						break;
					case ProcessStatus.Failed:
						backupStatusImage = "Error";
						lastBackupStatus = "The last backup failed. ";
						break;
					case ProcessStatus.None:
						backupStatusImage = "Warning";
						lastBackupStatus = "No backups have been attempted.";
						break;
				}

				// The age checks are skipped when no backup was ever attempted, leaving only "No
				// backups have been attempted."
				if (lastBackupHistory.Status != ProcessStatus.None)
				{
					// MinValue means no successful backup is on record. This sets Error even when
					// the last status was Succeeded.
					if (lastBackupTime == DateTime.MinValue)
					{
						backupStatusImage =  "Error";
						backupAgeMessage =  "Your data is not backed up.";
					}
					else if (lastBackupTime < client.GetBackupConfigChanged("default"))
					{
						// This can raise OK to Warning but never lowers Error to Warning.
						backupStatusImage = backupStatusImage == "Error" ? "Error" : "Warning";
						backupAgeMessage = "Config changed since last backup.";
					}
					else 
					{
						// Counts calendar days and ignores the time of day. A backup at 23:00 on
						// Monday, viewed at 01:00 on Wednesday, gives 2.
						int lastBackupAge = (int)DateTime.Now.Date.Subtract(lastBackupTime.Date).TotalDays;
						if (lastBackupTime.Date == DateTime.Today.Date)
						{
							backupAgeMessage = "The last successful backup was today";
						}
						else if (lastBackupTime.Date == (DateTime.Today.Date.Subtract(TimeSpan.FromDays(1))))
						{
							backupAgeMessage = "The last successful backup was yesterday";
						}
						else
						{
							backupAgeMessage = string.Format("The last successful backup was {0} days ago", lastBackupAge) ;
						}
						// For example, 8 days gives "The last successful backup was 8 days ago!"
						// and a Warning image unless it is already Error. Exactly 7 days still
						// ends with ".".
						if (lastBackupAge > 7)
						{
							backupAgeMessage += "!";
							backupStatusImage = backupStatusImage == "Error" ? "Error" : "Warning";
						}
						else
						{
							backupAgeMessage += ".";
						}
					}
				}
				viewLogButton.Enabled = lastBackupHistory.Status != ProcessStatus.None;
				lastBackupResultStatus.ImageKey = backupStatusImage;
				lastBackupResultLabel.Text = string.Format("{0}{1}", lastBackupStatus, backupAgeMessage);


				//////////////////
				//  Line #2

				ScheduleType scheduleType = client.GetScheduleType("default");
				switch (scheduleType)
				{
					case ScheduleType.Disabled:
						nextBackupStatus.ImageKey = "Warning";
						nextBackupLabel.Text = "The automated backup schedule is disabled";
						break;
					case ScheduleType.Daily:
					case ScheduleType.Frequently:
						nextBackupStatus.ImageKey = "OK";
						var sched = client.GetNextBackupTime("default");
						// Any date other than today is labelled "tomorrow".
						string when = sched.Date == DateTime.Today.Date ? "today" : "tomorrow";
						// {1:t} formats the time with the current culture's short time pattern.
						nextBackupLabel.Text = string.Format("The next backup will occur {0} at {1:t}", when, sched);
						break;
					case ScheduleType.WhenIdle:
						nextBackupStatus.ImageKey = "OK";
						nextBackupLabel.Text = "The next backup will occur when the system is idle";
						break;
					// Other schedule types leave the row's image and text as they were.
					default: 
						break;
				}
			}
		}


		//////////////////
		//  Line #1: Is the process running?

		private void startBackupButton_Click(object sender, EventArgs e)
		{
			using (var client = ServiceInterface.NewClient())
			{
				// The page does not call RefreshPage here, so the buttons change only on the next
				// refresh.
				client.StartBackup("default");
			}
		}

		private void stopButton_Click(object sender, EventArgs e)
		{
			using (var client = ServiceInterface.NewClient())
			{

				var completionText = "";
				var activeProcessStatus = client.GetActiveProcessStatus();
				var activeProcessName = client.GetActiveProcessName();
				// Only running, preparing or aborting processes get a prompt. Any other status
				// returns without asking or aborting.
				switch (activeProcessStatus)
				{
					case ProcessStatus.Running:
					case ProcessStatus.Preparing:
						completionText = "Are you sure you want to stop the " + activeProcessName;
						break;
					case ProcessStatus.Aborting:
						completionText = "The " + activeProcessName + " is already stopping. " +
						                 "Clicking 'Yes' will stop the post " + activeProcessName +
						                 " cleanup. Are you sure you want to do this?";
						break;
					default:
						return;
				}

				// Only a Yes answer aborts, with a fixed reason string.
				DialogResult result = System.Windows.Forms.MessageBox.Show(completionText, "Alert", MessageBoxButtons.YesNo);
				if (result == DialogResult.Yes)
				{
					client.AbortActiveProcess("Process stopped by user");
				}
			}
		}

		private void watchLogButton_Click(object sender, EventArgs e)
		{
			((this.ParentForm as DesignerGUI)).NavigateTo("Overview", "Log");
		}

		private void editScheduleButton_Click(object sender, EventArgs e)
		{
			((this.ParentForm as DesignerGUI)).NavigateTo("Configuration", "Schedule");
		}

		private void viewLogButton_Click(object sender, EventArgs e)
		{
			using (var client = ServiceInterface.NewClient())
			{
				var lastBackupHistory = client.GetLastBackupHistory("default");
				if (lastBackupHistory.Status != ProcessStatus.None)
				{
					// The path is built from the same history record's process name and date,
					// together with the "default" set.
					var fileName = Util.GetLogFile(lastBackupHistory.ProcessName, "default", lastBackupHistory.Date);
					if (System.IO.File.Exists(fileName))
						System.Diagnostics.Process.Start("notepad.exe", fileName);
					else
						System.Windows.Forms.MessageBox.Show("Log file not found, it may have been deleted. " + fileName);
				}
			}
			
		}



		private void versionLabel_Click(object sender, EventArgs e)
		{
			// Checks only while the updater is at UpdateStepOn.Nothing. In WinForms a double-click
			// first raises Click, so this call runs before the DoubleClick handler.
			if (((DesignerGUI)this.FindForm()).autoUpdater.UpdateStepOn == wyDay.Controls.UpdateStepOn.Nothing)
			{
				//single clicked
				((DesignerGUI)this.FindForm()).autoUpdater.ForceCheckForUpdate(false);
			}
			
		}

		private void versionLabel_DoubleClick(object sender, EventArgs e)
		{
			// Passes true where a single click passes false. It runs only if the Click call left
			// the updater at Nothing.
			if (((DesignerGUI)this.FindForm()).autoUpdater.UpdateStepOn == wyDay.Controls.UpdateStepOn.Nothing)
			{
				//double clicked
				((DesignerGUI)this.FindForm()).autoUpdater.ForceCheckForUpdate(true);
			}
		}
	}
}
