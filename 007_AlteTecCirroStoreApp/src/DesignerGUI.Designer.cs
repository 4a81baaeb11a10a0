namespace AlteTec.CirroStore.App
{
    partial class DesignerGUI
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DesignerGUI));
            this.overviewButton = new System.Windows.Forms.Button();
            this.overviewTabImageList = new System.Windows.Forms.ImageList(this.components);
            this.configurationButton = new System.Windows.Forms.Button();
            this.configurationTabImageList = new System.Windows.Forms.ImageList(this.components);
            this.refreshTimer = new System.Windows.Forms.Timer(this.components);
            this.helpButton = new System.Windows.Forms.Button();
            this.helpLinkLabel = new System.Windows.Forms.LinkLabel();
            this.autoUpdater = new wyDay.Controls.AutomaticUpdater();
            this.overviewPage = new AlteTec.CirroStore.App.OverviewPage();
            this.configurationPage = new AlteTec.CirroStore.App.ConfigurationPage();
            ((System.ComponentModel.ISupportInitialize)(this.autoUpdater)).BeginInit();
            this.SuspendLayout();
            // 
            // overviewButton
            // 
            this.overviewButton.BackColor = System.Drawing.Color.Transparent;
            this.overviewButton.FlatAppearance.BorderSize = 0;
            this.overviewButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.overviewButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.overviewButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.overviewButton.Font = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.overviewButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(33)))), ((int)(((byte)(33)))));
            this.overviewButton.ImageKey = "On";
            this.overviewButton.ImageList = this.overviewTabImageList;
            this.overviewButton.Location = new System.Drawing.Point(17, 102);
            this.overviewButton.Name = "overviewButton";
            this.overviewButton.Size = new System.Drawing.Size(110, 40);
            this.overviewButton.TabIndex = 0;
            this.overviewButton.TabStop = false;
            this.overviewButton.Text = "Overview";
            this.overviewButton.UseVisualStyleBackColor = false;
            this.overviewButton.Click += new System.EventHandler(this.button_Click);
            this.overviewButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.overviewButton.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // overviewTabImageList
            // 
            this.overviewTabImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("overviewTabImageList.ImageStream")));
            this.overviewTabImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.overviewTabImageList.Images.SetKeyName(0, "Off");
            this.overviewTabImageList.Images.SetKeyName(1, "On");
            this.overviewTabImageList.Images.SetKeyName(2, "Over");
            // 
            // configurationButton
            // 
            this.configurationButton.BackColor = System.Drawing.Color.Transparent;
            this.configurationButton.FlatAppearance.BorderSize = 0;
            this.configurationButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.configurationButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.configurationButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.configurationButton.Font = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.configurationButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(66)))), ((int)(((byte)(66)))));
            this.configurationButton.ImageKey = "Off";
            this.configurationButton.ImageList = this.configurationTabImageList;
            this.configurationButton.Location = new System.Drawing.Point(137, 102);
            this.configurationButton.Name = "configurationButton";
            this.configurationButton.Size = new System.Drawing.Size(142, 40);
            this.configurationButton.TabIndex = 1;
            this.configurationButton.TabStop = false;
            this.configurationButton.Text = "Configuration";
            this.configurationButton.UseVisualStyleBackColor = false;
            this.configurationButton.Click += new System.EventHandler(this.button_Click);
            this.configurationButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.configurationButton.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // configurationTabImageList
            // 
            this.configurationTabImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("configurationTabImageList.ImageStream")));
            this.configurationTabImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.configurationTabImageList.Images.SetKeyName(0, "Off");
            this.configurationTabImageList.Images.SetKeyName(1, "On");
            this.configurationTabImageList.Images.SetKeyName(2, "Over");
            // 
            // refreshTimer
            // 
            this.refreshTimer.Interval = 1000;
            this.refreshTimer.Tick += new System.EventHandler(this.refreshTimer_Tick);
            // 
            // helpButton
            // 
            this.helpButton.BackColor = System.Drawing.Color.Transparent;
            this.helpButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("helpButton.BackgroundImage")));
            this.helpButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.helpButton.FlatAppearance.BorderSize = 0;
            this.helpButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.helpButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.helpButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.helpButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.helpButton.Location = new System.Drawing.Point(17, 480);
            this.helpButton.Margin = new System.Windows.Forms.Padding(15);
            this.helpButton.Name = "helpButton";
            this.helpButton.Size = new System.Drawing.Size(23, 23);
            this.helpButton.TabIndex = 23;
            this.helpButton.TabStop = false;
            this.helpButton.UseVisualStyleBackColor = false;
            this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
            // 
            // helpLinkLabel
            // 
            this.helpLinkLabel.AutoSize = true;
            this.helpLinkLabel.BackColor = System.Drawing.Color.Transparent;
            this.helpLinkLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.helpLinkLabel.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(58)))), ((int)(((byte)(138)))), ((int)(((byte)(209)))));
            this.helpLinkLabel.Location = new System.Drawing.Point(39, 485);
            this.helpLinkLabel.Name = "helpLinkLabel";
            this.helpLinkLabel.Size = new System.Drawing.Size(29, 13);
            this.helpLinkLabel.TabIndex = 24;
            this.helpLinkLabel.TabStop = true;
            this.helpLinkLabel.Text = "Help";
            this.helpLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.helpLinkLabel_LinkClicked);
            // 
            // autoUpdater
            // 
            this.autoUpdater.BackColor = System.Drawing.Color.Transparent;
            this.autoUpdater.ContainerForm = this;
            this.autoUpdater.DaysBetweenChecks = 1;
            this.autoUpdater.GUID = "0345b9c6-6cf3-4a6b-ac95-60e4a71625c6";
            this.autoUpdater.Location = new System.Drawing.Point(226, 472);
            this.autoUpdater.Margin = new System.Windows.Forms.Padding(0);
            this.autoUpdater.Name = "autoUpdater";
            this.autoUpdater.Size = new System.Drawing.Size(16, 16);
            this.autoUpdater.TabIndex = 25;
            this.autoUpdater.UpdateType = wyDay.Controls.UpdateType.OnlyCheck;
            this.autoUpdater.WaitBeforeCheckSecs = 5;
            this.autoUpdater.wyUpdateCommandline = null;
            // 
            // overviewPage
            // 
            this.overviewPage.BackColor = System.Drawing.Color.Transparent;
            this.overviewPage.Location = new System.Drawing.Point(17, 157);
            this.overviewPage.Name = "overviewPage";
            this.overviewPage.Size = new System.Drawing.Size(753, 355);
            this.overviewPage.TabIndex = 2;
            this.overviewPage.TabStop = false;
            // 
            // configurationPage
            // 
            this.configurationPage.BackColor = System.Drawing.Color.Transparent;
            this.configurationPage.Location = new System.Drawing.Point(17, 157);
            this.configurationPage.Name = "configurationPage";
            this.configurationPage.Size = new System.Drawing.Size(757, 351);
            this.configurationPage.TabIndex = 3;
            this.configurationPage.TabStop = false;
            this.configurationPage.Visible = false;
            // 
            // DesignerGUI
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::AlteTec.CirroStore.App.Properties.Resources.BackGround;
            this.ClientSize = new System.Drawing.Size(780, 520);
            this.Controls.Add(this.helpLinkLabel);
            this.Controls.Add(this.helpButton);
            this.Controls.Add(this.configurationButton);
            this.Controls.Add(this.overviewButton);
            this.Controls.Add(this.autoUpdater);
            this.Controls.Add(this.overviewPage);
            this.Controls.Add(this.configurationPage);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "DesignerGUI";
            this.Text = "AlteTec CirroStore";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DesignerGUI_FormClosing);
            this.Load += new System.EventHandler(this.DesignerGUI_Load);
            ((System.ComponentModel.ISupportInitialize)(this.autoUpdater)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button overviewButton;
        private System.Windows.Forms.ImageList overviewTabImageList;
        private System.Windows.Forms.Button configurationButton;
        private System.Windows.Forms.ImageList configurationTabImageList;
        private System.Windows.Forms.Timer refreshTimer;
        private OverviewPage overviewPage;
        private ConfigurationPage configurationPage;
        private System.Windows.Forms.Button helpButton;
        private System.Windows.Forms.LinkLabel helpLinkLabel;
        public wyDay.Controls.AutomaticUpdater autoUpdater;
    }
}
