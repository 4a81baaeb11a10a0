/*
 * A fixed dialog that shows a drive, its network path and the last error, and collects a user name
 * and password. Callers set the display properties before showing it and read Username and
 * Password once Connect returns OK.
 */
using System.Windows.Forms;

namespace AlteTec.CirroStore.App
{
	/// <summary>
	/// Asks the user name and password for a network drive whose saved log-in failed, showing why
	/// the last attempt failed.
	/// </summary>
	public class NetworkDriveConnectForm : Form
	{
		public NetworkDriveConnectForm()
		{
			InitializeComponent();
		}

		public string Username
		{
			get { return usernameTextBox.Text; }
			set { usernameTextBox.Text = value; }
		}

		public string Password
		{
			// The text box masks the input with asterisks, but the getter returns the password as
			// typed.
			get { return passwordTextBox.Text; }
			set { passwordTextBox.Text = value; }
		}

		public string LocalDrive
		{
			get { return localDriveValueLabel.Text; }
			set { localDriveValueLabel.Text = value; }
		}

		public string NetworkPath
		{
			get { return networkPathValueLabel.Text; }
			set { networkPathValueLabel.Text = value; }
		}

		/// <summary>
		/// Shown in red below the fields; an empty string leaves that space blank.
		/// </summary>
		public string Error
		{
			get { return errorLabel.Text; }
			set { errorLabel.Text = value; }
		}

		private Label introLabel;
		private Label localDriveLabel;
		private Label localDriveValueLabel;
		private Label networkPathLabel;
		private Label networkPathValueLabel;
		private Label usernameLabel;
		private TextBox usernameTextBox;
		private Label passwordLabel;
		private TextBox passwordTextBox;
		private Label errorLabel;
		private Button okButton;
		private Button cancelButton;

		private void InitializeComponent()
		{
			this.introLabel = new System.Windows.Forms.Label();
			this.localDriveLabel = new System.Windows.Forms.Label();
			this.localDriveValueLabel = new System.Windows.Forms.Label();
			this.networkPathLabel = new System.Windows.Forms.Label();
			this.networkPathValueLabel = new System.Windows.Forms.Label();
			this.usernameLabel = new System.Windows.Forms.Label();
			this.usernameTextBox = new System.Windows.Forms.TextBox();
			this.passwordLabel = new System.Windows.Forms.Label();
			this.passwordTextBox = new System.Windows.Forms.TextBox();
			this.errorLabel = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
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
			this.introLabel.Text = "CirroStore could not connect to this network drive. Please enter the user name and password for it.";
			// 
			// localDriveLabel
			// 
			this.localDriveLabel.AutoSize = true;
			this.localDriveLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.localDriveLabel.Location = new System.Drawing.Point(15, 65);
			this.localDriveLabel.Name = "localDriveLabel";
			this.localDriveLabel.Size = new System.Drawing.Size(44, 18);
			this.localDriveLabel.TabIndex = 1;
			this.localDriveLabel.Text = "Drive:";
			// 
			// localDriveValueLabel
			// 
			this.localDriveValueLabel.AutoSize = true;
			this.localDriveValueLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.localDriveValueLabel.Location = new System.Drawing.Point(135, 65);
			this.localDriveValueLabel.Name = "localDriveValueLabel";
			this.localDriveValueLabel.Size = new System.Drawing.Size(0, 18);
			this.localDriveValueLabel.TabIndex = 2;
			// 
			// networkPathLabel
			// 
			this.networkPathLabel.AutoSize = true;
			this.networkPathLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.networkPathLabel.Location = new System.Drawing.Point(15, 90);
			this.networkPathLabel.Name = "networkPathLabel";
			this.networkPathLabel.Size = new System.Drawing.Size(96, 18);
			this.networkPathLabel.TabIndex = 3;
			this.networkPathLabel.Text = "Network path:";
			// 
			// networkPathValueLabel
			// 
			this.networkPathValueLabel.AutoSize = true;
			this.networkPathValueLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.networkPathValueLabel.Location = new System.Drawing.Point(135, 90);
			this.networkPathValueLabel.Name = "networkPathValueLabel";
			this.networkPathValueLabel.Size = new System.Drawing.Size(0, 18);
			this.networkPathValueLabel.TabIndex = 4;
			// 
			// usernameLabel
			// 
			this.usernameLabel.AutoSize = true;
			this.usernameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.usernameLabel.Location = new System.Drawing.Point(15, 123);
			this.usernameLabel.Name = "usernameLabel";
			this.usernameLabel.Size = new System.Drawing.Size(82, 18);
			this.usernameLabel.TabIndex = 5;
			this.usernameLabel.Text = "User name:";
			// 
			// usernameTextBox
			// 
			this.usernameTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.usernameTextBox.Location = new System.Drawing.Point(135, 120);
			this.usernameTextBox.Name = "usernameTextBox";
			this.usernameTextBox.Size = new System.Drawing.Size(300, 24);
			this.usernameTextBox.TabIndex = 6;
			// 
			// passwordLabel
			// 
			this.passwordLabel.AutoSize = true;
			this.passwordLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.passwordLabel.Location = new System.Drawing.Point(15, 158);
			this.passwordLabel.Name = "passwordLabel";
			this.passwordLabel.Size = new System.Drawing.Size(73, 18);
			this.passwordLabel.TabIndex = 7;
			this.passwordLabel.Text = "Password:";
			// 
			// passwordTextBox
			// 
			this.passwordTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.passwordTextBox.Location = new System.Drawing.Point(135, 155);
			this.passwordTextBox.Name = "passwordTextBox";
			this.passwordTextBox.PasswordChar = '*';
			this.passwordTextBox.Size = new System.Drawing.Size(300, 24);
			this.passwordTextBox.TabIndex = 8;
			// 
			// errorLabel
			// 
			this.errorLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.errorLabel.ForeColor = System.Drawing.Color.Red;
			this.errorLabel.Location = new System.Drawing.Point(15, 188);
			this.errorLabel.Name = "errorLabel";
			this.errorLabel.Size = new System.Drawing.Size(420, 36);
			this.errorLabel.TabIndex = 9;
			// 
			// okButton
			// 
			this.okButton.AutoSize = true;
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.okButton.Location = new System.Drawing.Point(279, 230);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 28);
			this.okButton.TabIndex = 10;
			this.okButton.Text = "Connect";
			this.okButton.UseVisualStyleBackColor = true;
			// 
			// cancelButton
			// 
			this.cancelButton.AutoSize = true;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.cancelButton.Location = new System.Drawing.Point(360, 230);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 28);
			this.cancelButton.TabIndex = 11;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// NetworkDriveConnectForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(450, 273);
			this.Controls.Add(this.introLabel);
			this.Controls.Add(this.localDriveLabel);
			this.Controls.Add(this.localDriveValueLabel);
			this.Controls.Add(this.networkPathLabel);
			this.Controls.Add(this.networkPathValueLabel);
			this.Controls.Add(this.usernameLabel);
			this.Controls.Add(this.usernameTextBox);
			this.Controls.Add(this.passwordLabel);
			this.Controls.Add(this.passwordTextBox);
			this.Controls.Add(this.errorLabel);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NetworkDriveConnectForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Connect Network Drive";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
