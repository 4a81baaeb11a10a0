/*
 * Prefills a dialog with the current label; Enter closes it with OK and Escape with Cancel.
 */
using System.Windows.Forms;

namespace AlteTec.CirroStore.App
{
	/// <summary>
	/// Asks a new label for a local volume, starting from its current one.
	/// </summary>
	public class EditVolumeForm : Form
	{
		public EditVolumeForm(string label)
		{
			InitializeComponent();
			volumeTextBox.Text = label;
		}

		/// <summary>
		/// The label entered.
		/// </summary>
		public string Volume
		{
			// Trimmed on each read, so a label of only spaces comes back empty.
			get { return volumeTextBox.Text.Trim(); }
		}

		private Label volumeLabel;
		private TextBox volumeTextBox;
		private Button okButton;
		private Button cancelButton;

		private void InitializeComponent()
		{
			this.volumeLabel = new System.Windows.Forms.Label();
			this.volumeTextBox = new System.Windows.Forms.TextBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// volumeLabel
			// 
			this.volumeLabel.AutoSize = true;
			this.volumeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.volumeLabel.Location = new System.Drawing.Point(15, 18);
			this.volumeLabel.Name = "volumeLabel";
			this.volumeLabel.Size = new System.Drawing.Size(98, 18);
			this.volumeLabel.TabIndex = 0;
			this.volumeLabel.Text = "Volume label:";
			// 
			// volumeTextBox
			// 
			this.volumeTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.volumeTextBox.Location = new System.Drawing.Point(125, 15);
			this.volumeTextBox.MaxLength = 32;
			this.volumeTextBox.Name = "volumeTextBox";
			this.volumeTextBox.Size = new System.Drawing.Size(230, 24);
			this.volumeTextBox.TabIndex = 1;
			// 
			// okButton
			// 
			this.okButton.AutoSize = true;
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.okButton.Location = new System.Drawing.Point(199, 55);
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
			this.cancelButton.Location = new System.Drawing.Point(280, 55);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 28);
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// EditVolumeForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(370, 98);
			this.Controls.Add(this.volumeLabel);
			this.Controls.Add(this.volumeTextBox);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditVolumeForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Edit Volume Label";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
