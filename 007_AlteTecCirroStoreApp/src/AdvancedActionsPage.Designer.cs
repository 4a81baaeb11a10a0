namespace AlteTec.CirroStore.App
{
    partial class AdvancedActionsPage
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.createSeedFullPanel = new System.Windows.Forms.Panel();
            this.createSeedButton = new System.Windows.Forms.Button();
            this.createSeedSidePanel = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.seedingLinkLabel = new System.Windows.Forms.LinkLabel();
            this.seedInfoLabel = new System.Windows.Forms.Label();
            this.cancelCreateSeedButton = new System.Windows.Forms.Button();
            this.confirmCreateSeedButton = new System.Windows.Forms.Button();
            this.lastSeedTimeTextBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.watchLogButton = new System.Windows.Forms.Button();
            this.stopButton = new System.Windows.Forms.Button();
            this.isProcessRunningLabel = new System.Windows.Forms.Label();
            this.createKeysButton = new System.Windows.Forms.Button();
            this.createKeysSidePanel = new System.Windows.Forms.Panel();
            this.createKeysLabel = new System.Windows.Forms.Label();
            this.confirmCreateKeysButton = new System.Windows.Forms.Button();
            this.cancelCreateKeysButton = new System.Windows.Forms.Button();
            this.createSeedFullPanel.SuspendLayout();
            this.createKeysSidePanel.SuspendLayout();
            this.createSeedSidePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // createSeedFullPanel
            // 
            this.createSeedFullPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.createSeedFullPanel.Controls.Add(this.createSeedButton);
            this.createSeedFullPanel.Controls.Add(this.createSeedSidePanel);
            this.createSeedFullPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.createSeedFullPanel.Location = new System.Drawing.Point(21, 163);
            this.createSeedFullPanel.Margin = new System.Windows.Forms.Padding(0);
            this.createSeedFullPanel.Name = "createSeedFullPanel";
            this.createSeedFullPanel.Size = new System.Drawing.Size(529, 166);
            this.createSeedFullPanel.TabIndex = 16;
            // 
            // createSeedButton
            // 
            this.createSeedButton.AutoSize = true;
            this.createSeedButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.createSeedButton.Location = new System.Drawing.Point(0, 0);
            this.createSeedButton.Margin = new System.Windows.Forms.Padding(0);
            this.createSeedButton.Name = "createSeedButton";
            this.createSeedButton.Size = new System.Drawing.Size(145, 28);
            this.createSeedButton.TabIndex = 1;
            this.createSeedButton.Text = "Create New Seed";
            this.createSeedButton.UseVisualStyleBackColor = true;
            this.createSeedButton.Click += new System.EventHandler(this.createSeedButton_Click);
            // 
            // createSeedSidePanel
            // 
            this.createSeedSidePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.createSeedSidePanel.Controls.Add(this.label1);
            this.createSeedSidePanel.Controls.Add(this.seedingLinkLabel);
            this.createSeedSidePanel.Controls.Add(this.seedInfoLabel);
            this.createSeedSidePanel.Controls.Add(this.cancelCreateSeedButton);
            this.createSeedSidePanel.Controls.Add(this.confirmCreateSeedButton);
            this.createSeedSidePanel.Controls.Add(this.lastSeedTimeTextBox);
            this.createSeedSidePanel.Controls.Add(this.label5);
            this.createSeedSidePanel.Location = new System.Drawing.Point(193, 0);
            this.createSeedSidePanel.Name = "createSeedSidePanel";
            this.createSeedSidePanel.Size = new System.Drawing.Size(335, 163);
            this.createSeedSidePanel.TabIndex = 12;
            this.createSeedSidePanel.Visible = false;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label1.Location = new System.Drawing.Point(46, 110);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(245, 19);
            this.label1.TabIndex = 25;
            this.label1.Text = "Are you sure you want to continue?";
            // 
            // seedingLinkLabel
            // 
            this.seedingLinkLabel.AutoSize = true;
            this.seedingLinkLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.seedingLinkLabel.Location = new System.Drawing.Point(3, 84);
            this.seedingLinkLabel.Name = "seedingLinkLabel";
            this.seedingLinkLabel.Size = new System.Drawing.Size(83, 16);
            this.seedingLinkLabel.TabIndex = 24;
            this.seedingLinkLabel.TabStop = true;
            this.seedingLinkLabel.Text = "#WEBSITE#";
            this.seedingLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.seedingLinkLabel_LinkClicked);
            // 
            // seedInfoLabel
            // 
            this.seedInfoLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.seedInfoLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.seedInfoLabel.Location = new System.Drawing.Point(3, 30);
            this.seedInfoLabel.Name = "seedInfoLabel";
            this.seedInfoLabel.Size = new System.Drawing.Size(330, 54);
            this.seedInfoLabel.TabIndex = 9;
            this.seedInfoLabel.Text = "Notice: This feature incurs additional charges. For more details please call us on #PHONE# or visit:";
            // 
            // cancelCreateSeedButton
            // 
            this.cancelCreateSeedButton.AutoSize = true;
            this.cancelCreateSeedButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cancelCreateSeedButton.Location = new System.Drawing.Point(169, 132);
            this.cancelCreateSeedButton.Name = "cancelCreateSeedButton";
            this.cancelCreateSeedButton.Size = new System.Drawing.Size(75, 28);
            this.cancelCreateSeedButton.TabIndex = 3;
            this.cancelCreateSeedButton.Text = "No";
            this.cancelCreateSeedButton.UseVisualStyleBackColor = true;
            this.cancelCreateSeedButton.Click += new System.EventHandler(this.cancelCreateSeedButton_Click);
            // 
            // confirmCreateSeedButton
            // 
            this.confirmCreateSeedButton.AutoSize = true;
            this.confirmCreateSeedButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.confirmCreateSeedButton.Location = new System.Drawing.Point(88, 132);
            this.confirmCreateSeedButton.Name = "confirmCreateSeedButton";
            this.confirmCreateSeedButton.Size = new System.Drawing.Size(75, 28);
            this.confirmCreateSeedButton.TabIndex = 2;
            this.confirmCreateSeedButton.Text = "Yes";
            this.confirmCreateSeedButton.UseVisualStyleBackColor = true;
            this.confirmCreateSeedButton.Click += new System.EventHandler(this.confirmCreateSeedButton_Click);
            // 
            // lastSeedTimeTextBox
            // 
            this.lastSeedTimeTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lastSeedTimeTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lastSeedTimeTextBox.Location = new System.Drawing.Point(161, 3);
            this.lastSeedTimeTextBox.Name = "lastSeedTimeTextBox";
            this.lastSeedTimeTextBox.ReadOnly = true;
            this.lastSeedTimeTextBox.Size = new System.Drawing.Size(171, 24);
            this.lastSeedTimeTextBox.TabIndex = 5;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label5.Location = new System.Drawing.Point(3, 6);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(134, 18);
            this.label5.TabIndex = 3;
            this.label5.Text = "Last Seed Created:";
            // 
            // watchLogButton
            // 
            this.watchLogButton.AutoSize = true;
            this.watchLogButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.watchLogButton.Location = new System.Drawing.Point(171, 48);
            this.watchLogButton.Margin = new System.Windows.Forms.Padding(0);
            this.watchLogButton.Name = "watchLogButton";
            this.watchLogButton.Size = new System.Drawing.Size(138, 28);
            this.watchLogButton.TabIndex = 36;
            this.watchLogButton.Text = "Monitor Progress";
            this.watchLogButton.UseVisualStyleBackColor = true;
            this.watchLogButton.Click += new System.EventHandler(this.watchLogButton_Click);
            // 
            // stopButton
            // 
            this.stopButton.AutoSize = true;
            this.stopButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.stopButton.Location = new System.Drawing.Point(21, 48);
            this.stopButton.Margin = new System.Windows.Forms.Padding(0);
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new System.Drawing.Size(138, 28);
            this.stopButton.TabIndex = 35;
            this.stopButton.Text = "Stop";
            this.stopButton.UseVisualStyleBackColor = true;
            this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
            // 
            // isProcessRunningLabel
            // 
            this.isProcessRunningLabel.AutoSize = true;
            this.isProcessRunningLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.isProcessRunningLabel.Location = new System.Drawing.Point(18, 15);
            this.isProcessRunningLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 15);
            this.isProcessRunningLabel.Name = "isProcessRunningLabel";
            this.isProcessRunningLabel.Size = new System.Drawing.Size(234, 18);
            this.isProcessRunningLabel.TabIndex = 33;
            this.isProcessRunningLabel.Text = "Is there anything currently running?";
            // 
            // createKeysButton
            // 
            this.createKeysButton.AutoSize = true;
            this.createKeysButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.createKeysButton.Location = new System.Drawing.Point(21, 95);
            this.createKeysButton.Margin = new System.Windows.Forms.Padding(0);
            this.createKeysButton.Name = "createKeysButton";
            this.createKeysButton.Size = new System.Drawing.Size(145, 28);
            this.createKeysButton.TabIndex = 37;
            this.createKeysButton.Text = "Regenerate Keys";
            this.createKeysButton.UseVisualStyleBackColor = true;
            this.createKeysButton.Click += new System.EventHandler(this.createKeysButton_Click);
            // 
            // createKeysSidePanel
            // 
            this.createKeysSidePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.createKeysSidePanel.Controls.Add(this.createKeysLabel);
            this.createKeysSidePanel.Controls.Add(this.cancelCreateKeysButton);
            this.createKeysSidePanel.Controls.Add(this.confirmCreateKeysButton);
            this.createKeysSidePanel.Location = new System.Drawing.Point(214, 88);
            this.createKeysSidePanel.Name = "createKeysSidePanel";
            this.createKeysSidePanel.Size = new System.Drawing.Size(335, 72);
            this.createKeysSidePanel.TabIndex = 38;
            this.createKeysSidePanel.Visible = false;
            // 
            // createKeysLabel
            // 
            this.createKeysLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.createKeysLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.createKeysLabel.Location = new System.Drawing.Point(3, 3);
            this.createKeysLabel.Name = "createKeysLabel";
            this.createKeysLabel.Size = new System.Drawing.Size(330, 36);
            this.createKeysLabel.TabIndex = 0;
            this.createKeysLabel.Text = "A new key replaces the current one and is sent to AlteTec again. Continue?";
            // 
            // confirmCreateKeysButton
            // 
            this.confirmCreateKeysButton.AutoSize = true;
            this.confirmCreateKeysButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.confirmCreateKeysButton.Location = new System.Drawing.Point(88, 42);
            this.confirmCreateKeysButton.Name = "confirmCreateKeysButton";
            this.confirmCreateKeysButton.Size = new System.Drawing.Size(75, 28);
            this.confirmCreateKeysButton.TabIndex = 1;
            this.confirmCreateKeysButton.Text = "Yes";
            this.confirmCreateKeysButton.UseVisualStyleBackColor = true;
            this.confirmCreateKeysButton.Click += new System.EventHandler(this.confirmCreateKeys_Click);
            // 
            // cancelCreateKeysButton
            // 
            this.cancelCreateKeysButton.AutoSize = true;
            this.cancelCreateKeysButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cancelCreateKeysButton.Location = new System.Drawing.Point(169, 42);
            this.cancelCreateKeysButton.Name = "cancelCreateKeysButton";
            this.cancelCreateKeysButton.Size = new System.Drawing.Size(75, 28);
            this.cancelCreateKeysButton.TabIndex = 2;
            this.cancelCreateKeysButton.Text = "No";
            this.cancelCreateKeysButton.UseVisualStyleBackColor = true;
            this.cancelCreateKeysButton.Click += new System.EventHandler(this.cancelCreateKeys_Click);
            // 
            // AdvancedActionsPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.createKeysButton);
            this.Controls.Add(this.createKeysSidePanel);
            this.Controls.Add(this.watchLogButton);
            this.Controls.Add(this.stopButton);
            this.Controls.Add(this.isProcessRunningLabel);
            this.Controls.Add(this.createSeedFullPanel);
            this.DoubleBuffered = true;
            this.Name = "AdvancedActionsPage";
            this.Padding = new System.Windows.Forms.Padding(15);
            this.Size = new System.Drawing.Size(559, 344);
            this.createSeedFullPanel.ResumeLayout(false);
            this.createSeedFullPanel.PerformLayout();
            this.createSeedSidePanel.ResumeLayout(false);
            this.createSeedSidePanel.PerformLayout();
            this.createKeysSidePanel.ResumeLayout(false);
            this.createKeysSidePanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel createSeedFullPanel;
        private System.Windows.Forms.Panel createSeedSidePanel;
        private System.Windows.Forms.Label seedInfoLabel;
        private System.Windows.Forms.Button cancelCreateSeedButton;
        private System.Windows.Forms.Button confirmCreateSeedButton;
        private System.Windows.Forms.TextBox lastSeedTimeTextBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button createSeedButton;
        private System.Windows.Forms.LinkLabel seedingLinkLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button watchLogButton;
        private System.Windows.Forms.Button stopButton;
        private System.Windows.Forms.Label isProcessRunningLabel;
        private System.Windows.Forms.Button createKeysButton;
        private System.Windows.Forms.Panel createKeysSidePanel;
        private System.Windows.Forms.Label createKeysLabel;
        private System.Windows.Forms.Button confirmCreateKeysButton;
        private System.Windows.Forms.Button cancelCreateKeysButton;
    }
}
