/*
 * Asks for a user name and an e-mail address, checks them lightly and saves both through a client
 * of the local service. The dialog closes with OK only after both calls return.
 */
using System;
using System.ServiceModel;
using System.Windows.Forms;
using AlteTec.CirroStore.Client;
using NLog;

namespace AlteTec.CirroStore.App
{
	/// <summary>
	/// The quick install: asks the account's user name and e-mail address and saves them through
	/// the service. Closes with OK once both are saved.
	/// </summary>
	public class EasyConfigWizardForm : Form
	{
		private static Logger logger = LogManager.GetCurrentClassLogger();

		/// <param name="profile">The profile being set up. The user name and e-mail address belong
		/// to the account, which every profile shares.</param>
		public EasyConfigWizardForm(string profile)
		{
			InitializeComponent();
		}

		private void finishButton_Click(object sender, EventArgs e)
		{
			string userName = userNameTextBox.Text.Trim();
			string emailAddress = emailAddressTextBox.Text.Trim();

			// Both inputs are trimmed first, so a name of spaces counts as empty; the e-mail check
			// only needs an '@', so "a@" passes.
			if (userName.Length == 0)
			{
				MessageBox.Show("Please enter your user name.");
				return;
			}
			if (!emailAddress.Contains("@"))
			{
				MessageBox.Show("Please enter your e-mail address.");
				return;
			}

			// Setting DialogResult closes the modal dialog: OK after both saves, Cancel when the
			// service can't be reached. Any other error leaves the form open for another try.
			try
			{
				using (var client = ServiceInterface.NewClient())
				{
					// The user name is saved first, so if the e-mail call fails the name stays
					// saved.
					client.SetUserName(userName);
					client.SetEmailAddress(emailAddress);
				}
				DialogResult = DialogResult.OK;
			}
			catch (CommunicationObjectFaultedException)
			{
				MessageBox.Show("Could not connect to the local CirroStore service, please ensure it is running and restart the application.");
				DialogResult = DialogResult.Cancel;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Unexpected Error: " + ex.Message);
				logger.FatalException("Unexpected error occurred saving the account details", ex);
			}
		}

		private Label introLabel;
		private Label userNameLabel;
		private TextBox userNameTextBox;
		private Label emailAddressLabel;
		private TextBox emailAddressTextBox;
		private Button finishButton;
		private Button cancelButton;

		private void InitializeComponent()
		{
			this.introLabel = new System.Windows.Forms.Label();
			this.userNameLabel = new System.Windows.Forms.Label();
			this.userNameTextBox = new System.Windows.Forms.TextBox();
			this.emailAddressLabel = new System.Windows.Forms.Label();
			this.emailAddressTextBox = new System.Windows.Forms.TextBox();
			this.finishButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// introLabel
			// 
			this.introLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.introLabel.Location = new System.Drawing.Point(15, 15);
			this.introLabel.Name = "introLabel";
			this.introLabel.Size = new System.Drawing.Size(420, 40);
			this.introLabel.TabIndex = 0;
			this.introLabel.Text = "Welcome to CirroStore. Please enter your AlteTec user name and the e-mail address for backup reports.";
			// 
			// userNameLabel
			// 
			this.userNameLabel.AutoSize = true;
			this.userNameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.userNameLabel.Location = new System.Drawing.Point(15, 73);
			this.userNameLabel.Name = "userNameLabel";
			this.userNameLabel.Size = new System.Drawing.Size(82, 18);
			this.userNameLabel.TabIndex = 1;
			this.userNameLabel.Text = "User name:";
			// 
			// userNameTextBox
			// 
			this.userNameTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.userNameTextBox.Location = new System.Drawing.Point(135, 70);
			this.userNameTextBox.Name = "userNameTextBox";
			this.userNameTextBox.Size = new System.Drawing.Size(300, 24);
			this.userNameTextBox.TabIndex = 2;
			// 
			// emailAddressLabel
			// 
			this.emailAddressLabel.AutoSize = true;
			this.emailAddressLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.emailAddressLabel.Location = new System.Drawing.Point(15, 108);
			this.emailAddressLabel.Name = "emailAddressLabel";
			this.emailAddressLabel.Size = new System.Drawing.Size(107, 18);
			this.emailAddressLabel.TabIndex = 3;
			this.emailAddressLabel.Text = "E-mail address:";
			// 
			// emailAddressTextBox
			// 
			this.emailAddressTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.emailAddressTextBox.Location = new System.Drawing.Point(135, 105);
			this.emailAddressTextBox.Name = "emailAddressTextBox";
			this.emailAddressTextBox.Size = new System.Drawing.Size(300, 24);
			this.emailAddressTextBox.TabIndex = 4;
			// 
			// finishButton
			// 
			this.finishButton.AutoSize = true;
			this.finishButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.finishButton.Location = new System.Drawing.Point(279, 150);
			this.finishButton.Name = "finishButton";
			this.finishButton.Size = new System.Drawing.Size(75, 28);
			this.finishButton.TabIndex = 5;
			this.finishButton.Text = "Finish";
			this.finishButton.UseVisualStyleBackColor = true;
			this.finishButton.Click += new System.EventHandler(this.finishButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.AutoSize = true;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.cancelButton.Location = new System.Drawing.Point(360, 150);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 28);
			this.cancelButton.TabIndex = 6;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// EasyConfigWizardForm
			// 
			this.AcceptButton = this.finishButton;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(450, 193);
			this.Controls.Add(this.introLabel);
			this.Controls.Add(this.userNameLabel);
			this.Controls.Add(this.userNameTextBox);
			this.Controls.Add(this.emailAddressLabel);
			this.Controls.Add(this.emailAddressTextBox);
			this.Controls.Add(this.finishButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EasyConfigWizardForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "AlteTec CirroStore - Quick Install";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
