/*
 * Pairs each of five side buttons with a sub-page through the button's Tag and hands the buttons
 * to InitializeTabs. All five sub-pages are placed at the same position and size.
 */
using System.Windows.Forms;
using AlteTec.CirroStore.Common;

namespace AlteTec.CirroStore.App
{
	/// <summary>
	/// The Overview tab: the status summary, the active log, the history, restores and the advanced actions.
	/// </summary>
	public class OverviewPage : TabbedPage
	{
		public OverviewPage()
		{
			InitializeComponent();

			// The Tags are set before InitializeTabs is called, so each button already carries its
			// page when the buttons are handed over.
			summaryButton.Tag = summaryPage;
			logButton.Tag = logPage;
			historyButton.Tag = historyPage;
			restoreButton.Tag = restorePage;
			advancedActionsButton.Tag = advancedActionsPage;
			InitializeTabs(summaryButton, logButton, historyButton, restoreButton, advancedActionsButton);
		}

		public override string PageName
		{
			get { return Constants.OverviewPageName; }
		}

		/// <summary>
		/// The main window shows the updater only while this page is visible.
		/// </summary>
		public SummaryPage SummaryPage
		{
			get { return summaryPage; }
		}

		private void InitializeComponent()
		{
			this.summaryButton = new System.Windows.Forms.Button();
			this.logButton = new System.Windows.Forms.Button();
			this.historyButton = new System.Windows.Forms.Button();
			this.restoreButton = new System.Windows.Forms.Button();
			this.advancedActionsButton = new System.Windows.Forms.Button();
			this.summaryPage = new AlteTec.CirroStore.App.SummaryPage();
			this.logPage = new AlteTec.CirroStore.App.LogPage();
			this.historyPage = new AlteTec.CirroStore.App.HistoryPage();
			this.restorePage = new AlteTec.CirroStore.App.RestorePage();
			this.advancedActionsPage = new AlteTec.CirroStore.App.AdvancedActionsPage();
			this.SuspendLayout();
			// 
			// summaryButton
			// 
			this.summaryButton.BackColor = System.Drawing.Color.Transparent;
			this.summaryButton.FlatAppearance.BorderSize = 0;
			this.summaryButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.summaryButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.summaryButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.summaryButton.Font = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			this.summaryButton.Location = new System.Drawing.Point(0, 15);
			this.summaryButton.Margin = new System.Windows.Forms.Padding(0);
			this.summaryButton.Name = "summaryButton";
			this.summaryButton.Size = new System.Drawing.Size(170, 34);
			this.summaryButton.TabIndex = 0;
			this.summaryButton.TabStop = false;
			this.summaryButton.Text = "Summary";
			this.summaryButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.summaryButton.UseVisualStyleBackColor = false;
			this.summaryButton.Click += new System.EventHandler(this.button_Click);
			this.summaryButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
			this.summaryButton.MouseLeave += new System.EventHandler(this.button_MouseLeave);
			// 
			// logButton
			// 
			this.logButton.BackColor = System.Drawing.Color.Transparent;
			this.logButton.FlatAppearance.BorderSize = 0;
			this.logButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.logButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.logButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.logButton.Font = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			this.logButton.Location = new System.Drawing.Point(0, 55);
			this.logButton.Margin = new System.Windows.Forms.Padding(0);
			this.logButton.Name = "logButton";
			this.logButton.Size = new System.Drawing.Size(170, 34);
			this.logButton.TabIndex = 1;
			this.logButton.TabStop = false;
			this.logButton.Text = "Log";
			this.logButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.logButton.UseVisualStyleBackColor = false;
			this.logButton.Click += new System.EventHandler(this.button_Click);
			this.logButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
			this.logButton.MouseLeave += new System.EventHandler(this.button_MouseLeave);
			// 
			// historyButton
			// 
			this.historyButton.BackColor = System.Drawing.Color.Transparent;
			this.historyButton.FlatAppearance.BorderSize = 0;
			this.historyButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.historyButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.historyButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.historyButton.Font = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			this.historyButton.Location = new System.Drawing.Point(0, 95);
			this.historyButton.Margin = new System.Windows.Forms.Padding(0);
			this.historyButton.Name = "historyButton";
			this.historyButton.Size = new System.Drawing.Size(170, 34);
			this.historyButton.TabIndex = 2;
			this.historyButton.TabStop = false;
			this.historyButton.Text = "History";
			this.historyButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.historyButton.UseVisualStyleBackColor = false;
			this.historyButton.Click += new System.EventHandler(this.button_Click);
			this.historyButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
			this.historyButton.MouseLeave += new System.EventHandler(this.button_MouseLeave);
			// 
			// restoreButton
			// 
			this.restoreButton.BackColor = System.Drawing.Color.Transparent;
			this.restoreButton.FlatAppearance.BorderSize = 0;
			this.restoreButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.restoreButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.restoreButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.restoreButton.Font = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			this.restoreButton.Location = new System.Drawing.Point(0, 135);
			this.restoreButton.Margin = new System.Windows.Forms.Padding(0);
			this.restoreButton.Name = "restoreButton";
			this.restoreButton.Size = new System.Drawing.Size(170, 34);
			this.restoreButton.TabIndex = 3;
			this.restoreButton.TabStop = false;
			this.restoreButton.Text = "Restore";
			this.restoreButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.restoreButton.UseVisualStyleBackColor = false;
			this.restoreButton.Click += new System.EventHandler(this.button_Click);
			this.restoreButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
			this.restoreButton.MouseLeave += new System.EventHandler(this.button_MouseLeave);
			// 
			// advancedActionsButton
			// 
			this.advancedActionsButton.BackColor = System.Drawing.Color.Transparent;
			this.advancedActionsButton.FlatAppearance.BorderSize = 0;
			this.advancedActionsButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.advancedActionsButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.advancedActionsButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.advancedActionsButton.Font = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			this.advancedActionsButton.Location = new System.Drawing.Point(0, 175);
			this.advancedActionsButton.Margin = new System.Windows.Forms.Padding(0);
			this.advancedActionsButton.Name = "advancedActionsButton";
			this.advancedActionsButton.Size = new System.Drawing.Size(170, 34);
			this.advancedActionsButton.TabIndex = 4;
			this.advancedActionsButton.TabStop = false;
			this.advancedActionsButton.Text = "Advanced Actions";
			this.advancedActionsButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.advancedActionsButton.UseVisualStyleBackColor = false;
			this.advancedActionsButton.Click += new System.EventHandler(this.button_Click);
			this.advancedActionsButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
			this.advancedActionsButton.MouseLeave += new System.EventHandler(this.button_MouseLeave);
			// 
			// summaryPage
			// 
			this.summaryPage.BackColor = System.Drawing.Color.Transparent;
			this.summaryPage.Location = new System.Drawing.Point(185, 0);
			this.summaryPage.Name = "summaryPage";
			this.summaryPage.Size = new System.Drawing.Size(559, 344);
			this.summaryPage.TabIndex = 5;
			// 
			// logPage
			// 
			this.logPage.BackColor = System.Drawing.Color.Transparent;
			this.logPage.Location = new System.Drawing.Point(185, 0);
			this.logPage.Name = "logPage";
			this.logPage.Size = new System.Drawing.Size(559, 344);
			this.logPage.TabIndex = 6;
			// 
			// historyPage
			// 
			this.historyPage.BackColor = System.Drawing.Color.Transparent;
			this.historyPage.Location = new System.Drawing.Point(185, 0);
			this.historyPage.Name = "historyPage";
			this.historyPage.Size = new System.Drawing.Size(559, 344);
			this.historyPage.TabIndex = 7;
			// 
			// restorePage
			// 
			this.restorePage.BackColor = System.Drawing.Color.Transparent;
			this.restorePage.Location = new System.Drawing.Point(185, 0);
			this.restorePage.Name = "restorePage";
			this.restorePage.Size = new System.Drawing.Size(559, 344);
			this.restorePage.TabIndex = 8;
			// 
			// advancedActionsPage
			// 
			this.advancedActionsPage.BackColor = System.Drawing.Color.Transparent;
			this.advancedActionsPage.Location = new System.Drawing.Point(185, 0);
			this.advancedActionsPage.Name = "advancedActionsPage";
			this.advancedActionsPage.Size = new System.Drawing.Size(559, 344);
			this.advancedActionsPage.TabIndex = 9;
			// 
			// OverviewPage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.summaryButton);
			this.Controls.Add(this.logButton);
			this.Controls.Add(this.historyButton);
			this.Controls.Add(this.restoreButton);
			this.Controls.Add(this.advancedActionsButton);
			this.Controls.Add(this.summaryPage);
			this.Controls.Add(this.logPage);
			this.Controls.Add(this.historyPage);
			this.Controls.Add(this.restorePage);
			this.Controls.Add(this.advancedActionsPage);
			this.DoubleBuffered = true;
			this.Name = "OverviewPage";
			this.Size = new System.Drawing.Size(753, 355);
			this.ResumeLayout(false);
		}

		private Button summaryButton;
		private Button logButton;
		private Button historyButton;
		private Button restoreButton;
		private Button advancedActionsButton;
		private SummaryPage summaryPage;
		private LogPage logPage;
		private HistoryPage historyPage;
		private RestorePage restorePage;
		private AdvancedActionsPage advancedActionsPage;
	}
}
