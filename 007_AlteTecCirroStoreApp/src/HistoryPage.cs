/*
 * Shows the "default" process history as a list with the newest entry on top, and opens an entry's
 * log in Notepad when its row is double-clicked. EnterPage clears the list and then calls
 * RefreshPage. RefreshPage adds only entries past the count already shown, so repeated refreshes
 * append new runs without duplicating old ones. Each row's Tag keeps the entry's DateTime, which
 * the double-click handler pairs with the second column's text to locate the log file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AlteTec.CirroStore.Common;
using AlteTec.CirroStore.Client;

using AlteTec.CirroStore.Client.RemoteService;

namespace AlteTec.CirroStore.App
{
	public class HistoryPage : EditablePage
	{
		public HistoryPage()
		{
			InitializeComponent();
		}

		public override void EnterPage()
		{
			base.EnterPage();

			// Clearing first makes RefreshPage's count-based loop start at zero, so every history
			// entry is reloaded.
			historyListView.Items.Clear();
			RefreshPage();
		}

		public override string PageName
		{
			get { return "History"; }
		}

		public override void RefreshPage()
		{
			base.RefreshPage();

			using (var client = ServiceInterface.NewClient())
			{
				var history = client.GetFullProcessHistory("default");

				// Entries below the current item count count as already shown: with 5 rows and a
				// history of 7, only indices 5 and 6 are added, and 6 ends up on top.
				for (int i = historyListView.Items.Count; i < history.Length; i++)
				{
					var item = new ListViewItem(new[]
					{
						history[i].Date.ToString("g"),
						history[i].ProcessName,
						history[i].Status.ToString()
					});
					// The DateTime kept here is cast back in the double-click handler to find the
					// log.
					item.Tag = history[i].Date;
					// The tint depends on the count before this insert, so it lands on the 1st,
					// 3rd, 5th... row added.
					if (historyListView.Items.Count % 2 == 0)
						item.BackColor = Color.FromArgb(249, 252, 245);
					historyListView.Items.Insert(0, item);
				}
			}
		}

		private void historyListView_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			var hitTest = historyListView.HitTest(e.Location);
			if (hitTest.Item != null)
			{
				// SubItems[1] is the column filled from ProcessName.
				var logFileName = Util.GetLogFile(hitTest.Item.SubItems[1].Text, "default", (DateTime) hitTest.Item.Tag);

				if (File.Exists(logFileName))
				{
					Process.Start("notepad.exe", logFileName);
				}
				else
				{
					// The path is shown so the user can see which file was looked for.
					MessageBox.Show("Log file not found, it may have been deleted. " + logFileName);
				}
			}
		}

		private System.ComponentModel.IContainer components;
		private ListView historyListView;
		private ColumnHeader dateColumnHeader;
		private ColumnHeader processColumnHeader;
		private ColumnHeader statusColumnHeader;
		private System.Windows.Forms.Label label7;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.label7 = new System.Windows.Forms.Label();
			this.historyListView = new System.Windows.Forms.ListView();
			this.dateColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.processColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.statusColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte) (0)));
			this.label7.Location = new System.Drawing.Point(12, 15);
			this.label7.Margin = new System.Windows.Forms.Padding(0, 0, 0, 15);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(264, 18);
			this.label7.TabIndex = 11;
			this.label7.Text = "Double click any row to see the full log.";
			// 
			// historyListView
			// 
			this.historyListView.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
										| System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.historyListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
									this.dateColumnHeader,
										this.processColumnHeader,
										this.statusColumnHeader});
			this.historyListView.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte) (0)));
			this.historyListView.FullRowSelect = true;
			this.historyListView.GridLines = true;
			this.historyListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.historyListView.Location = new System.Drawing.Point(15, 47);
			this.historyListView.Margin = new System.Windows.Forms.Padding(0);
			this.historyListView.MultiSelect = false;
			this.historyListView.Name = "historyListView";
			this.historyListView.Size = new System.Drawing.Size(529, 282);
			this.historyListView.TabIndex = 0;
			this.historyListView.UseCompatibleStateImageBehavior = false;
			this.historyListView.View = System.Windows.Forms.View.Details;
			this.historyListView.MouseDoubleClick += new MouseEventHandler(this.historyListView_MouseDoubleClick);
			// 
			// dateColumnHeader
			// 
			this.dateColumnHeader.Text = "Date";
			this.dateColumnHeader.Width = 150;
			// 
			// processColumnHeader
			// 
			this.processColumnHeader.Text = "Result";
			this.processColumnHeader.Width = 200;
			// 
			// statusColumnHeader
			// 
			this.statusColumnHeader.Text = "Description";
			this.statusColumnHeader.Width = 150;
			// 
			// HistoryPage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.label7);
			this.Controls.Add(this.historyListView);
			this.DoubleBuffered = true;
			this.Name = "HistoryPage";
			this.Padding = new System.Windows.Forms.Padding(15);
			this.Size = new System.Drawing.Size(559, 344);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
