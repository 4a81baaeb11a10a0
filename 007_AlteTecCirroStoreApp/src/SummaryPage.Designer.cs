using System.Windows.Forms;

namespace AlteTec.CirroStore.App
{
	partial class SummaryPage
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SummaryPage));
			this.trafficLights = new System.Windows.Forms.ImageList(this.components);
			this.viewLogButton = new System.Windows.Forms.Button();
			this.lastBackupResultStatus = new System.Windows.Forms.Button();
			this.lastBackupResultLabel = new System.Windows.Forms.Label();
			this.editScheduleButton = new System.Windows.Forms.Button();
			this.watchLogButton = new System.Windows.Forms.Button();
			this.stopButton = new System.Windows.Forms.Button();
			this.startBackupButton = new System.Windows.Forms.Button();
			this.nextBackupStatus = new System.Windows.Forms.Button();
			this.isProcessRunningStatus = new System.Windows.Forms.Button();
			this.versionLabel = new System.Windows.Forms.Label();
			this.nextBackupLabel = new System.Windows.Forms.Label();
			this.isProcessRunningLabel = new System.Windows.Forms.Label();
			this.busyGif = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// trafficLights
			// 
			this.trafficLights.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("trafficLights.ImageStream")));
			this.trafficLights.TransparentColor = System.Drawing.Color.Transparent;
			this.trafficLights.Images.SetKeyName(0, "OK");
			this.trafficLights.Images.SetKeyName(1, "Error");
			this.trafficLights.Images.SetKeyName(2, "Warning");
			// 
			// viewLogButton
			// 
			this.viewLogButton.AutoSize = true;
			this.viewLogButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.viewLogButton.Location = new System.Drawing.Point(53, 131);
			this.viewLogButton.Margin = new System.Windows.Forms.Padding(15, 0, 0, 0);
			this.viewLogButton.Name = "viewLogButton";
			this.viewLogButton.Size = new System.Drawing.Size(138, 28);
			this.viewLogButton.TabIndex = 36;
			this.viewLogButton.Text = "View Log";
			this.viewLogButton.UseVisualStyleBackColor = true;
			this.viewLogButton.Click += new System.EventHandler(this.viewLogButton_Click);
			// 
			// lastBackupResultStatus
			// 
			this.lastBackupResultStatus.BackColor = System.Drawing.Color.Transparent;
			this.lastBackupResultStatus.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.lastBackupResultStatus.FlatAppearance.BorderSize = 0;
			this.lastBackupResultStatus.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.lastBackupResultStatus.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.lastBackupResultStatus.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lastBackupResultStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.749999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lastBackupResultStatus.ImageKey = "OK";
			this.lastBackupResultStatus.ImageList = this.trafficLights;
			this.lastBackupResultStatus.Location = new System.Drawing.Point(15, 93);
			this.lastBackupResultStatus.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
			this.lastBackupResultStatus.Name = "lastBackupResultStatus";
			this.lastBackupResultStatus.Size = new System.Drawing.Size(23, 23);
			this.lastBackupResultStatus.TabIndex = 35;
			this.lastBackupResultStatus.TabStop = false;
			this.lastBackupResultStatus.UseVisualStyleBackColor = false;
			// 
			// lastBackupResultLabel
			// 
			this.lastBackupResultLabel.AutoSize = true;
			this.lastBackupResultLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.lastBackupResultLabel.Location = new System.Drawing.Point(50, 98);
			this.lastBackupResultLabel.Margin = new System.Windows.Forms.Padding(15, 15, 3, 15);
			this.lastBackupResultLabel.Name = "lastBackupResultLabel";
			this.lastBackupResultLabel.Size = new System.Drawing.Size(244, 18);
			this.lastBackupResultLabel.TabIndex = 34;
			this.lastBackupResultLabel.Text = "Last backup status and backup age.";
			// 
			// editScheduleButton
			// 
			this.editScheduleButton.AutoSize = true;
			this.editScheduleButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.editScheduleButton.Location = new System.Drawing.Point(53, 216);
			this.editScheduleButton.Margin = new System.Windows.Forms.Padding(0);
			this.editScheduleButton.Name = "editScheduleButton";
			this.editScheduleButton.Size = new System.Drawing.Size(138, 28);
			this.editScheduleButton.TabIndex = 33;
			this.editScheduleButton.Text = "Edit Schedule";
			this.editScheduleButton.UseVisualStyleBackColor = true;
			this.editScheduleButton.Click += new System.EventHandler(this.editScheduleButton_Click);
			// 
			// watchLogButton
			// 
			this.watchLogButton.AutoSize = true;
			this.watchLogButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.watchLogButton.Location = new System.Drawing.Point(353, 50);
			this.watchLogButton.Margin = new System.Windows.Forms.Padding(0);
			this.watchLogButton.Name = "watchLogButton";
			this.watchLogButton.Size = new System.Drawing.Size(138, 28);
			this.watchLogButton.TabIndex = 32;
			this.watchLogButton.Text = "Monitor Progress";
			this.watchLogButton.UseVisualStyleBackColor = true;
			this.watchLogButton.Click += new System.EventHandler(this.watchLogButton_Click);
			// 
			// stopButton
			// 
			this.stopButton.AutoSize = true;
			this.stopButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.stopButton.Location = new System.Drawing.Point(203, 50);
			this.stopButton.Margin = new System.Windows.Forms.Padding(0);
			this.stopButton.Name = "stopButton";
			this.stopButton.Size = new System.Drawing.Size(138, 28);
			this.stopButton.TabIndex = 31;
			this.stopButton.Text = "Stop";
			this.stopButton.UseVisualStyleBackColor = true;
			this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
			// 
			// startBackupButton
			// 
			this.startBackupButton.AutoSize = true;
			this.startBackupButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.startBackupButton.Location = new System.Drawing.Point(53, 50);
			this.startBackupButton.Margin = new System.Windows.Forms.Padding(0);
			this.startBackupButton.Name = "startBackupButton";
			this.startBackupButton.Size = new System.Drawing.Size(138, 28);
			this.startBackupButton.TabIndex = 29;
			this.startBackupButton.Text = "Start Backup Now";
			this.startBackupButton.UseVisualStyleBackColor = true;
			this.startBackupButton.Click += new System.EventHandler(this.startBackupButton_Click);
			// 
			// nextBackupStatus
			// 
			this.nextBackupStatus.BackColor = System.Drawing.Color.Transparent;
			this.nextBackupStatus.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.nextBackupStatus.FlatAppearance.BorderSize = 0;
			this.nextBackupStatus.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.nextBackupStatus.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.nextBackupStatus.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.nextBackupStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.749999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.nextBackupStatus.ImageKey = "OK";
			this.nextBackupStatus.ImageList = this.trafficLights;
			this.nextBackupStatus.Location = new System.Drawing.Point(15, 178);
			this.nextBackupStatus.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.nextBackupStatus.Name = "nextBackupStatus";
			this.nextBackupStatus.Size = new System.Drawing.Size(23, 23);
			this.nextBackupStatus.TabIndex = 26;
			this.nextBackupStatus.TabStop = false;
			this.nextBackupStatus.UseVisualStyleBackColor = false;
			// 
			// isProcessRunningStatus
			// 
			this.isProcessRunningStatus.BackColor = System.Drawing.Color.Transparent;
			this.isProcessRunningStatus.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.isProcessRunningStatus.FlatAppearance.BorderSize = 0;
			this.isProcessRunningStatus.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.isProcessRunningStatus.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.isProcessRunningStatus.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.isProcessRunningStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.749999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.isProcessRunningStatus.ImageKey = "OK";
			this.isProcessRunningStatus.ImageList = this.trafficLights;
			this.isProcessRunningStatus.Location = new System.Drawing.Point(15, 12);
			this.isProcessRunningStatus.Name = "isProcessRunningStatus";
			this.isProcessRunningStatus.Size = new System.Drawing.Size(23, 23);
			this.isProcessRunningStatus.TabIndex = 25;
			this.isProcessRunningStatus.TabStop = false;
			this.isProcessRunningStatus.UseVisualStyleBackColor = false;
			// 
			// versionLabel
			// 
			this.versionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.versionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.versionLabel.Location = new System.Drawing.Point(259, 313);
			this.versionLabel.Name = "versionLabel";
			this.versionLabel.Size = new System.Drawing.Size(285, 16);
			this.versionLabel.TabIndex = 21;
			this.versionLabel.Text = "Version";
			this.versionLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.versionLabel.Click += new System.EventHandler(this.versionLabel_Click);
			this.versionLabel.DoubleClick += new System.EventHandler(this.versionLabel_DoubleClick);
			// 
			// nextBackupLabel
			// 
			this.nextBackupLabel.AutoSize = true;
			this.nextBackupLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.nextBackupLabel.Location = new System.Drawing.Point(50, 183);
			this.nextBackupLabel.Margin = new System.Windows.Forms.Padding(3, 15, 3, 15);
			this.nextBackupLabel.Name = "nextBackupLabel";
			this.nextBackupLabel.Size = new System.Drawing.Size(248, 18);
			this.nextBackupLabel.TabIndex = 15;
			this.nextBackupLabel.Text = "When is the next scheduled backup?";
			// 
			// isProcessRunningLabel
			// 
			this.isProcessRunningLabel.AutoSize = true;
			this.isProcessRunningLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.isProcessRunningLabel.Location = new System.Drawing.Point(50, 17);
			this.isProcessRunningLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 15);
			this.isProcessRunningLabel.Name = "isProcessRunningLabel";
			this.isProcessRunningLabel.Size = new System.Drawing.Size(234, 18);
			this.isProcessRunningLabel.TabIndex = 12;
			this.isProcessRunningLabel.Text = "Is there anything currently running?";
			// 
			// busyGif
			// 
			this.busyGif.Image = global::AlteTec.CirroStore.App.Properties.Resources.Busy;
			this.busyGif.Location = new System.Drawing.Point(2, 15);
			this.busyGif.Name = "busyGif";
			this.busyGif.Size = new System.Drawing.Size(49, 23);
			this.busyGif.TabIndex = 28;
			this.busyGif.Visible = false;
			// 
			// SummaryPage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.viewLogButton);
			this.Controls.Add(this.lastBackupResultStatus);
			this.Controls.Add(this.lastBackupResultLabel);
			this.Controls.Add(this.editScheduleButton);
			this.Controls.Add(this.watchLogButton);
			this.Controls.Add(this.stopButton);
			this.Controls.Add(this.startBackupButton);
			this.Controls.Add(this.nextBackupStatus);
			this.Controls.Add(this.isProcessRunningStatus);
			this.Controls.Add(this.versionLabel);
			this.Controls.Add(this.nextBackupLabel);
			this.Controls.Add(this.isProcessRunningLabel);
			this.Controls.Add(this.busyGif);
			this.DoubleBuffered = true;
			this.Name = "SummaryPage";
			this.Padding = new System.Windows.Forms.Padding(15);
			this.Size = new System.Drawing.Size(559, 344);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private Label nextBackupLabel;
		private Label isProcessRunningLabel;
		private Label versionLabel;
		private ImageList trafficLights;
		private Button isProcessRunningStatus;
		private Button nextBackupStatus;
		private Label busyGif;
		private Button startBackupButton;
		private Button watchLogButton;
		private Button stopButton;
		private Button editScheduleButton;
		private Button viewLogButton;
		private Button lastBackupResultStatus;
		private Label lastBackupResultLabel;

	}
}
