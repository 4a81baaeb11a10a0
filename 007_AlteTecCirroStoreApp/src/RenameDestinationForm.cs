/*
 * Lets the user pick one of the names passed in and returns it through Destination. OK stays
 * disabled until the list has a selection, so with an empty list it never enables and the label
 * explains why.
 */
using System;
using System.Windows.Forms;

namespace AlteTec.CirroStore.App
{
	/// <summary>
	/// Asks which local volume's remote folder name a remote folder is given, from the volumes
	/// that have no remote folder.
	/// </summary>
	public class RenameDestinationForm : Form
	{
		public RenameDestinationForm(string current, string[] others)
		{
			InitializeComponent();

			introLabel.Text = string.Format("Reassign the backed up data in {0} to the local volume:", current);
			destinationComboBox.Items.AddRange(others);
			// Setting the index raises SelectedIndexChanged, which enables OK. The handler is
			// wired in InitializeComponent, so this must come after that call.
			if (others.Length > 0)
				destinationComboBox.SelectedIndex = 0;
			else
				introLabel.Text += "\n(every local volume already has a remote folder)";
		}

		/// <summary>
		/// The remote folder name chosen.
		/// </summary>
		public string Destination
		{
			get { return destinationComboBox.SelectedItem as string; }
		}

		private void destinationComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			okButton.Enabled = destinationComboBox.SelectedItem != null;
		}

		private Label introLabel;
		private ComboBox destinationComboBox;
		private Button okButton;
		private Button cancelButton;

		private void InitializeComponent()
		{
			this.introLabel = new System.Windows.Forms.Label();
			this.destinationComboBox = new System.Windows.Forms.ComboBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// introLabel
			// 
			this.introLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.introLabel.Location = new System.Drawing.Point(15, 15);
			this.introLabel.Name = "introLabel";
			this.introLabel.Size = new System.Drawing.Size(390, 60);
			this.introLabel.TabIndex = 0;
			// 
			// destinationComboBox
			// 
			this.destinationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.destinationComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.destinationComboBox.Location = new System.Drawing.Point(15, 80);
			this.destinationComboBox.Name = "destinationComboBox";
			this.destinationComboBox.Size = new System.Drawing.Size(390, 26);
			this.destinationComboBox.TabIndex = 1;
			this.destinationComboBox.SelectedIndexChanged += new System.EventHandler(this.destinationComboBox_SelectedIndexChanged);
			// 
			// okButton
			// 
			this.okButton.AutoSize = true;
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Enabled = false;
			this.okButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.okButton.Location = new System.Drawing.Point(249, 120);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 28);
			this.okButton.TabIndex = 2;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			// 
			// cancelButton
			// 
			this.cancelButton.AutoSize = true;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.cancelButton.Location = new System.Drawing.Point(330, 120);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 28);
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// RenameDestinationForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(420, 163);
			this.Controls.Add(this.introLabel);
			this.Controls.Add(this.destinationComboBox);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RenameDestinationForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Reassign Destination";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
