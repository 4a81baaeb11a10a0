/*
 * Lays out the Configuration tab: Schedule and Volumes buttons down the left, and the two pages at
 * the same spot beside them. Each button's Tag holds its page before InitializeTabs gets both
 * buttons.
 */
using System.Windows.Forms;
using AlteTec.CirroStore.Common;

namespace AlteTec.CirroStore.App
{
	/// <summary>
	/// The Configuration tab: the backup schedule and the volumes.
	/// </summary>
	public class ConfigurationPage : TabbedPage
	{
		public ConfigurationPage()
		{
			InitializeComponent();

			scheduleButton.Tag = schedulePage;
			volumesButton.Tag = volumesPage;
			InitializeTabs(scheduleButton, volumesButton);
		}

		public override string PageName
		{
			get { return Constants.ConfigurationPageName; }
		}

		private void InitializeComponent()
		{
			this.scheduleButton = new System.Windows.Forms.Button();
			this.volumesButton = new System.Windows.Forms.Button();
			this.schedulePage = new AlteTec.CirroStore.App.SchedulePage();
			this.volumesPage = new AlteTec.CirroStore.App.VolumesPage();
			this.SuspendLayout();
			// 
			// scheduleButton
			// 
			this.scheduleButton.BackColor = System.Drawing.Color.Transparent;
			this.scheduleButton.FlatAppearance.BorderSize = 0;
			this.scheduleButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.scheduleButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.scheduleButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.scheduleButton.Font = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			this.scheduleButton.Location = new System.Drawing.Point(0, 15);
			this.scheduleButton.Margin = new System.Windows.Forms.Padding(0);
			this.scheduleButton.Name = "scheduleButton";
			this.scheduleButton.Size = new System.Drawing.Size(170, 34);
			this.scheduleButton.TabIndex = 0;
			this.scheduleButton.TabStop = false;
			this.scheduleButton.Text = "Schedule";
			this.scheduleButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.scheduleButton.UseVisualStyleBackColor = false;
			this.scheduleButton.Click += new System.EventHandler(this.button_Click);
			this.scheduleButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
			this.scheduleButton.MouseLeave += new System.EventHandler(this.button_MouseLeave);
			// 
			// volumesButton
			// 
			this.volumesButton.BackColor = System.Drawing.Color.Transparent;
			this.volumesButton.FlatAppearance.BorderSize = 0;
			this.volumesButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.volumesButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.volumesButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.volumesButton.Font = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			this.volumesButton.Location = new System.Drawing.Point(0, 55);
			this.volumesButton.Margin = new System.Windows.Forms.Padding(0);
			this.volumesButton.Name = "volumesButton";
			this.volumesButton.Size = new System.Drawing.Size(170, 34);
			this.volumesButton.TabIndex = 1;
			this.volumesButton.TabStop = false;
			this.volumesButton.Text = "Volumes";
			this.volumesButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.volumesButton.UseVisualStyleBackColor = false;
			this.volumesButton.Click += new System.EventHandler(this.button_Click);
			this.volumesButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
			this.volumesButton.MouseLeave += new System.EventHandler(this.button_MouseLeave);
			// 
			// schedulePage
			// 
			this.schedulePage.BackColor = System.Drawing.Color.Transparent;
			this.schedulePage.Location = new System.Drawing.Point(185, 0);
			this.schedulePage.Name = "schedulePage";
			this.schedulePage.Size = new System.Drawing.Size(559, 344);
			this.schedulePage.TabIndex = 2;
			// 
			// volumesPage
			// 
			this.volumesPage.BackColor = System.Drawing.Color.Transparent;
			this.volumesPage.Location = new System.Drawing.Point(185, 0);
			this.volumesPage.Name = "volumesPage";
			this.volumesPage.Size = new System.Drawing.Size(559, 344);
			this.volumesPage.TabIndex = 3;
			// 
			// ConfigurationPage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.scheduleButton);
			this.Controls.Add(this.volumesButton);
			this.Controls.Add(this.schedulePage);
			this.Controls.Add(this.volumesPage);
			this.DoubleBuffered = true;
			this.Name = "ConfigurationPage";
			this.Size = new System.Drawing.Size(753, 355);
			this.ResumeLayout(false);
		}

		private Button scheduleButton;
		private Button volumesButton;
		private SchedulePage schedulePage;
		private VolumesPage volumesPage;
	}
}
