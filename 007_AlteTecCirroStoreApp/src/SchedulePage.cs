/*
 * Edits the "default" profile's backup schedule. LoadSchedule reads the schedule type and every
 * type's values from the service into the controls, while SaveSchedule sends only the chosen
 * type's values. Both then record a Describe string of the controls, and HasUnsavedChanges
 * compares the current Describe with that string, so Save is enabled only after an edit that
 * changes what would be sent. Every control's change event ends in schedule_Changed, which also
 * enables only the chosen type's panel. TrySaveChanges checks the daily hours, opens a client for
 * each save and reports failures.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Windows.Forms;
using AlteTec.CirroStore.Client;
using AlteTec.CirroStore.Client.RemoteService;
using AlteTec.CirroStore.Common;
using NLog;

namespace AlteTec.CirroStore.App
{
	/// <summary>
	/// Shows the profile's automated backup schedule and saves it through the service's schedule
	/// operations. Only the values of the chosen schedule type are saved.
	/// </summary>
	public class SchedulePage : EditablePage
	{
		private static Logger logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// The schedule as last read or saved, in the form Describe gives it; the page has unsaved
		/// changes while the controls describe anything else.
		/// </summary>
		private string savedSchedule;

		public SchedulePage()
		{
			InitializeComponent();

			// Each item's index equals its hour, so index 7 shows "07:00". LoadSchedule,
			// SaveSchedule and GetStartHours rely on this when they use indexes as hours.
			for (int hour = 0; hour < 24; hour++)
			{
				startHoursListBox.Items.Add(string.Format("{0:00}:00", hour));
				stopHourComboBox.Items.Add(string.Format("{0:00}:00", hour));
			}
		}

		public override string PageName
		{
			get { return Constants.SchedulePageName; }
		}

		public override void EnterPage()
		{
			base.EnterPage();

			using (var client = ServiceInterface.NewClient())
			{
				LoadSchedule(client);
			}
		}

		/// <summary>
		/// Fills the controls with the "default" profile's schedule. Every type's values are
		/// shown, so switching type starts from the saved (or default) values.
		/// </summary>
		public void LoadSchedule(ICirroStoreService client)
		{
			ScheduleType scheduleType = client.GetScheduleType("default");
			disabledRadioButton.Checked = scheduleType == ScheduleType.Disabled;
			dailyRadioButton.Checked = scheduleType == ScheduleType.Daily;
			idleRadioButton.Checked = scheduleType == ScheduleType.WhenIdle;
			frequentRadioButton.Checked = scheduleType == ScheduleType.Frequently;

			int[] startHours = client.GetDailyScheduleHours("default");
			// A null or empty list is shown as the default start hour, so startHours[0] below
			// always exists.
			if (startHours == null || startHours.Length == 0)
				startHours = new[] { Constants.DefaultScheduleTime };
			for (int hour = 0; hour < 24; hour++)
				startHoursListBox.SetItemChecked(hour, Array.IndexOf(startHours, hour) >= 0);
			// Scrolls the list so the first returned hour is at the top. Clamp turns an
			// out-of-range value such as 30 into 23.
			startHoursListBox.TopIndex = Clamp(startHours[0], 0, 23);

			// A stop hour outside 0..23 becomes 0 or 23, so -1 shows as 00:00.
			stopHourComboBox.SelectedIndex = Clamp(client.GetDailyScheduleStopHour("default"), 0, 23);
			weekendsCheckBox.Checked = client.GetDailyScheduleIncludeWeekends("default");

			SetValue(idleMinutesUpDown, client.GetIdleScheduleMinutesIdleBeforeBackup("default"));
			SetValue(idleHoursUpDown, client.GetIdleScheduleHoursBetweenBackups("default"));
			SetValue(frequentMinutesUpDown, client.GetFrequentScheduleFrequency("default"));

			// The baseline is taken only after every control holds the loaded values, so
			// schedule_Changed then finds nothing unsaved and disables Save.
			savedSchedule = Describe();
			schedule_Changed(this, EventArgs.Empty);
		}

		/// <summary>
		/// Saves the chosen schedule type with its values through the matching service call.
		/// </summary>
		public void SaveSchedule(ICirroStoreService client)
		{
			if (dailyRadioButton.Checked)
				client.SetDailySchedule("default", GetStartHours(), stopHourComboBox.SelectedIndex, weekendsCheckBox.Checked);
			else if (idleRadioButton.Checked)
				client.SetIdleSchedule("default", (int)idleMinutesUpDown.Value, (int)idleHoursUpDown.Value);
			else if (frequentRadioButton.Checked)
				client.SetFrequentSchedule("default", (int)frequentMinutesUpDown.Value);
			else
				client.SetNoSchedule("default");

			// The values just sent become the new baseline, so Save disables again.
			savedSchedule = Describe();
			schedule_Changed(this, EventArgs.Empty);
		}

		protected override bool HasUnsavedChanges()
		{
			// Before the first load savedSchedule is null, so values set by the designer code
			// never count as unsaved.
			return savedSchedule != null && Describe() != savedSchedule;
		}

		protected override bool TrySaveChanges()
		{
			// The user can clear every hour, so an empty daily schedule is refused before any
			// service call.
			if (dailyRadioButton.Checked && GetStartHours().Length == 0)
			{
				MessageBox.Show("Please choose at least one hour to start the daily backup.");
				return false;
			}

			try
			{
				using (var client = ServiceInterface.NewClient())
				{
					SaveSchedule(client);
				}
				return true;
			}
			catch (CommunicationObjectFaultedException)
			{
				// A faulted channel is treated as the service being unreachable: the application
				// exits, and false is still returned.
				MessageBox.Show("Could not connect to the local CirroStore service, please ensure it is running and restart the application.");
				Application.Exit();
			}
			catch (Exception ex)
			{
				// The baseline is unchanged, so the edits stay unsaved and Save stays enabled for
				// a retry.
				MessageBox.Show("Unexpected Error: " + ex.Message);
				logger.FatalException("Unexpected error occurred saving the schedule", ex);
			}
			return false;
		}

		/// <summary>
		/// The chosen type and the values that saving it would send.
		/// </summary>
		private string Describe()
		{
			// For example, with 01:00 and 13:00 checked, stop index 6 and no weekends, this gives
			// "Daily 1,13 6 False". Other types' values are not part of the string.
			if (dailyRadioButton.Checked)
				return string.Format("Daily {0} {1} {2}", string.Join(",", GetStartHours()), stopHourComboBox.SelectedIndex, weekendsCheckBox.Checked);
			if (idleRadioButton.Checked)
				return string.Format("WhenIdle {0} {1}", idleMinutesUpDown.Value, idleHoursUpDown.Value);
			if (frequentRadioButton.Checked)
				return string.Format("Frequently {0}", frequentMinutesUpDown.Value);
			return "Disabled";
		}

		private int[] GetStartHours()
		{
			var hours = new List<int>();
			// Each checked index is its hour, because item i shows i:00.
			foreach (int index in startHoursListBox.CheckedIndices)
				hours.Add(index);
			return hours.ToArray();
		}

		private static int Clamp(int value, int minimum, int maximum)
		{
			// For example, Clamp(30, 0, 23) is 23 and Clamp(-2, 0, 23) is 0.
			return Math.Max(minimum, Math.Min(maximum, value));
		}

		private static void SetValue(NumericUpDown upDown, int value)
		{
			// Setting a NumericUpDown outside Minimum..Maximum throws, so service values are
			// clamped first; a stored 0 idle minutes shows as 1.
			upDown.Value = Clamp(value, (int)upDown.Minimum, (int)upDown.Maximum);
		}

		private void saveButton_Click(object sender, EventArgs e)
		{
			// A refused or failed save leaves the baseline unchanged, so Save stays enabled.
			TrySaveChanges();
		}

		private void schedule_Changed(object sender, EventArgs e)
		{
			// Only the chosen type's values can be edited.
			dailyPanel.Enabled = dailyRadioButton.Checked;
			idlePanel.Enabled = idleRadioButton.Checked;
			frequentPanel.Enabled = frequentRadioButton.Checked;
			saveButton.Enabled = HasUnsavedChanges();
		}

		private void startHoursListBox_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			// ItemCheck comes before the check changes, so the page looks again once it has. Before
			// the page has a window (while loading) there is nothing to update yet.
			if (IsHandleCreated)
				BeginInvoke(new MethodInvoker(() => schedule_Changed(sender, e)));
		}

		private System.ComponentModel.IContainer components;
		private RadioButton disabledRadioButton;
		private RadioButton dailyRadioButton;
		private RadioButton idleRadioButton;
		private RadioButton frequentRadioButton;
		private Panel dailyPanel;
		private Label startHoursLabel;
		private CheckedListBox startHoursListBox;
		private Label stopHourLabel;
		private ComboBox stopHourComboBox;
		private CheckBox weekendsCheckBox;
		private Panel idlePanel;
		private Label idleMinutesLabel;
		private NumericUpDown idleMinutesUpDown;
		private Label idleHoursLabel;
		private NumericUpDown idleHoursUpDown;
		private Label idleHoursUnitLabel;
		private Panel frequentPanel;
		private Label frequentLabel;
		private NumericUpDown frequentMinutesUpDown;
		private Label frequentUnitLabel;
		private Button saveButton;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sets the ranges that SetValue clamps to: idle minutes 1 to 1440, idle hours 1 to 168,
		/// frequent minutes 1 to 1440. It wires each control's change event to schedule_Changed,
		/// except the hour list, which goes through its ItemCheck handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.disabledRadioButton = new System.Windows.Forms.RadioButton();
			this.dailyRadioButton = new System.Windows.Forms.RadioButton();
			this.idleRadioButton = new System.Windows.Forms.RadioButton();
			this.frequentRadioButton = new System.Windows.Forms.RadioButton();
			this.dailyPanel = new System.Windows.Forms.Panel();
			this.startHoursLabel = new System.Windows.Forms.Label();
			this.startHoursListBox = new System.Windows.Forms.CheckedListBox();
			this.stopHourLabel = new System.Windows.Forms.Label();
			this.stopHourComboBox = new System.Windows.Forms.ComboBox();
			this.weekendsCheckBox = new System.Windows.Forms.CheckBox();
			this.idlePanel = new System.Windows.Forms.Panel();
			this.idleMinutesLabel = new System.Windows.Forms.Label();
			this.idleMinutesUpDown = new System.Windows.Forms.NumericUpDown();
			this.idleHoursLabel = new System.Windows.Forms.Label();
			this.idleHoursUpDown = new System.Windows.Forms.NumericUpDown();
			this.idleHoursUnitLabel = new System.Windows.Forms.Label();
			this.frequentPanel = new System.Windows.Forms.Panel();
			this.frequentLabel = new System.Windows.Forms.Label();
			this.frequentMinutesUpDown = new System.Windows.Forms.NumericUpDown();
			this.frequentUnitLabel = new System.Windows.Forms.Label();
			this.saveButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.idleMinutesUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.idleHoursUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.frequentMinutesUpDown)).BeginInit();
			this.dailyPanel.SuspendLayout();
			this.idlePanel.SuspendLayout();
			this.frequentPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// disabledRadioButton
			// 
			this.disabledRadioButton.AutoSize = true;
			this.disabledRadioButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.disabledRadioButton.Location = new System.Drawing.Point(15, 15);
			this.disabledRadioButton.Name = "disabledRadioButton";
			this.disabledRadioButton.Size = new System.Drawing.Size(246, 22);
			this.disabledRadioButton.TabIndex = 0;
			this.disabledRadioButton.Text = "Disabled (no automated backups)";
			this.disabledRadioButton.CheckedChanged += new System.EventHandler(this.schedule_Changed);
			// 
			// dailyRadioButton
			// 
			this.dailyRadioButton.AutoSize = true;
			this.dailyRadioButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.dailyRadioButton.Location = new System.Drawing.Point(15, 45);
			this.dailyRadioButton.Name = "dailyRadioButton";
			this.dailyRadioButton.Size = new System.Drawing.Size(60, 22);
			this.dailyRadioButton.TabIndex = 1;
			this.dailyRadioButton.Text = "Daily";
			this.dailyRadioButton.CheckedChanged += new System.EventHandler(this.schedule_Changed);
			// 
			// dailyPanel
			// 
			this.dailyPanel.Controls.Add(this.startHoursLabel);
			this.dailyPanel.Controls.Add(this.startHoursListBox);
			this.dailyPanel.Controls.Add(this.stopHourLabel);
			this.dailyPanel.Controls.Add(this.stopHourComboBox);
			this.dailyPanel.Controls.Add(this.weekendsCheckBox);
			this.dailyPanel.Location = new System.Drawing.Point(35, 70);
			this.dailyPanel.Name = "dailyPanel";
			this.dailyPanel.Size = new System.Drawing.Size(509, 100);
			this.dailyPanel.TabIndex = 2;
			// 
			// startHoursLabel
			// 
			this.startHoursLabel.AutoSize = true;
			this.startHoursLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.startHoursLabel.Location = new System.Drawing.Point(0, 3);
			this.startHoursLabel.Name = "startHoursLabel";
			this.startHoursLabel.Size = new System.Drawing.Size(60, 18);
			this.startHoursLabel.TabIndex = 0;
			this.startHoursLabel.Text = "Start at:";
			// 
			// startHoursListBox
			// 
			this.startHoursListBox.CheckOnClick = true;
			this.startHoursListBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.startHoursListBox.IntegralHeight = false;
			this.startHoursListBox.Location = new System.Drawing.Point(80, 0);
			this.startHoursListBox.Name = "startHoursListBox";
			this.startHoursListBox.Size = new System.Drawing.Size(100, 100);
			this.startHoursListBox.TabIndex = 1;
			this.startHoursListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.startHoursListBox_ItemCheck);
			// 
			// stopHourLabel
			// 
			this.stopHourLabel.AutoSize = true;
			this.stopHourLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.stopHourLabel.Location = new System.Drawing.Point(200, 3);
			this.stopHourLabel.Name = "stopHourLabel";
			this.stopHourLabel.Size = new System.Drawing.Size(120, 18);
			this.stopHourLabel.TabIndex = 2;
			this.stopHourLabel.Text = "Stop a backup at:";
			// 
			// stopHourComboBox
			// 
			this.stopHourComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.stopHourComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.stopHourComboBox.Location = new System.Drawing.Point(345, 0);
			this.stopHourComboBox.Name = "stopHourComboBox";
			this.stopHourComboBox.Size = new System.Drawing.Size(80, 26);
			this.stopHourComboBox.TabIndex = 3;
			this.stopHourComboBox.SelectedIndexChanged += new System.EventHandler(this.schedule_Changed);
			// 
			// weekendsCheckBox
			// 
			this.weekendsCheckBox.AutoSize = true;
			this.weekendsCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.weekendsCheckBox.Location = new System.Drawing.Point(200, 40);
			this.weekendsCheckBox.Name = "weekendsCheckBox";
			this.weekendsCheckBox.Size = new System.Drawing.Size(145, 22);
			this.weekendsCheckBox.TabIndex = 4;
			this.weekendsCheckBox.Text = "Include weekends";
			this.weekendsCheckBox.CheckedChanged += new System.EventHandler(this.schedule_Changed);
			// 
			// idleRadioButton
			// 
			this.idleRadioButton.AutoSize = true;
			this.idleRadioButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.idleRadioButton.Location = new System.Drawing.Point(15, 180);
			this.idleRadioButton.Name = "idleRadioButton";
			this.idleRadioButton.Size = new System.Drawing.Size(200, 22);
			this.idleRadioButton.TabIndex = 3;
			this.idleRadioButton.Text = "When the computer is idle";
			this.idleRadioButton.CheckedChanged += new System.EventHandler(this.schedule_Changed);
			// 
			// idlePanel
			// 
			this.idlePanel.Controls.Add(this.idleMinutesLabel);
			this.idlePanel.Controls.Add(this.idleMinutesUpDown);
			this.idlePanel.Controls.Add(this.idleHoursLabel);
			this.idlePanel.Controls.Add(this.idleHoursUpDown);
			this.idlePanel.Controls.Add(this.idleHoursUnitLabel);
			this.idlePanel.Location = new System.Drawing.Point(35, 205);
			this.idlePanel.Name = "idlePanel";
			this.idlePanel.Size = new System.Drawing.Size(509, 28);
			this.idlePanel.TabIndex = 4;
			// 
			// idleMinutesLabel
			// 
			this.idleMinutesLabel.AutoSize = true;
			this.idleMinutesLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.idleMinutesLabel.Location = new System.Drawing.Point(0, 3);
			this.idleMinutesLabel.Name = "idleMinutesLabel";
			this.idleMinutesLabel.Size = new System.Drawing.Size(60, 18);
			this.idleMinutesLabel.TabIndex = 0;
			this.idleMinutesLabel.Text = "Idle for";
			// 
			// idleMinutesUpDown
			// 
			this.idleMinutesUpDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.idleMinutesUpDown.Location = new System.Drawing.Point(80, 0);
			this.idleMinutesUpDown.Maximum = new decimal(new int[] { 1440, 0, 0, 0 });
			this.idleMinutesUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.idleMinutesUpDown.Name = "idleMinutesUpDown";
			this.idleMinutesUpDown.Size = new System.Drawing.Size(60, 24);
			this.idleMinutesUpDown.TabIndex = 1;
			this.idleMinutesUpDown.Value = new decimal(new int[] { 15, 0, 0, 0 });
			this.idleMinutesUpDown.ValueChanged += new System.EventHandler(this.schedule_Changed);
			// 
			// idleHoursLabel
			// 
			this.idleHoursLabel.AutoSize = true;
			this.idleHoursLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.idleHoursLabel.Location = new System.Drawing.Point(145, 3);
			this.idleHoursLabel.Name = "idleHoursLabel";
			this.idleHoursLabel.Size = new System.Drawing.Size(170, 18);
			this.idleHoursLabel.TabIndex = 2;
			this.idleHoursLabel.Text = "minutes, at most every";
			// 
			// idleHoursUpDown
			// 
			this.idleHoursUpDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.idleHoursUpDown.Location = new System.Drawing.Point(330, 0);
			this.idleHoursUpDown.Maximum = new decimal(new int[] { 168, 0, 0, 0 });
			this.idleHoursUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.idleHoursUpDown.Name = "idleHoursUpDown";
			this.idleHoursUpDown.Size = new System.Drawing.Size(60, 24);
			this.idleHoursUpDown.TabIndex = 3;
			this.idleHoursUpDown.Value = new decimal(new int[] { 4, 0, 0, 0 });
			this.idleHoursUpDown.ValueChanged += new System.EventHandler(this.schedule_Changed);
			// 
			// idleHoursUnitLabel
			// 
			this.idleHoursUnitLabel.AutoSize = true;
			this.idleHoursUnitLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.idleHoursUnitLabel.Location = new System.Drawing.Point(395, 3);
			this.idleHoursUnitLabel.Name = "idleHoursUnitLabel";
			this.idleHoursUnitLabel.Size = new System.Drawing.Size(45, 18);
			this.idleHoursUnitLabel.TabIndex = 4;
			this.idleHoursUnitLabel.Text = "hours";
			// 
			// frequentRadioButton
			// 
			this.frequentRadioButton.AutoSize = true;
			this.frequentRadioButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.frequentRadioButton.Location = new System.Drawing.Point(15, 243);
			this.frequentRadioButton.Name = "frequentRadioButton";
			this.frequentRadioButton.Size = new System.Drawing.Size(100, 22);
			this.frequentRadioButton.TabIndex = 5;
			this.frequentRadioButton.Text = "Frequently";
			this.frequentRadioButton.CheckedChanged += new System.EventHandler(this.schedule_Changed);
			// 
			// frequentPanel
			// 
			this.frequentPanel.Controls.Add(this.frequentLabel);
			this.frequentPanel.Controls.Add(this.frequentMinutesUpDown);
			this.frequentPanel.Controls.Add(this.frequentUnitLabel);
			this.frequentPanel.Location = new System.Drawing.Point(35, 268);
			this.frequentPanel.Name = "frequentPanel";
			this.frequentPanel.Size = new System.Drawing.Size(300, 28);
			this.frequentPanel.TabIndex = 6;
			// 
			// frequentLabel
			// 
			this.frequentLabel.AutoSize = true;
			this.frequentLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.frequentLabel.Location = new System.Drawing.Point(0, 3);
			this.frequentLabel.Name = "frequentLabel";
			this.frequentLabel.Size = new System.Drawing.Size(45, 18);
			this.frequentLabel.TabIndex = 0;
			this.frequentLabel.Text = "Every";
			// 
			// frequentMinutesUpDown
			// 
			this.frequentMinutesUpDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.frequentMinutesUpDown.Location = new System.Drawing.Point(80, 0);
			this.frequentMinutesUpDown.Maximum = new decimal(new int[] { 1440, 0, 0, 0 });
			this.frequentMinutesUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.frequentMinutesUpDown.Name = "frequentMinutesUpDown";
			this.frequentMinutesUpDown.Size = new System.Drawing.Size(60, 24);
			this.frequentMinutesUpDown.TabIndex = 1;
			this.frequentMinutesUpDown.Value = new decimal(new int[] { 30, 0, 0, 0 });
			this.frequentMinutesUpDown.ValueChanged += new System.EventHandler(this.schedule_Changed);
			// 
			// frequentUnitLabel
			// 
			this.frequentUnitLabel.AutoSize = true;
			this.frequentUnitLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.frequentUnitLabel.Location = new System.Drawing.Point(145, 3);
			this.frequentUnitLabel.Name = "frequentUnitLabel";
			this.frequentUnitLabel.Size = new System.Drawing.Size(60, 18);
			this.frequentUnitLabel.TabIndex = 2;
			this.frequentUnitLabel.Text = "minutes";
			// 
			// saveButton
			// 
			this.saveButton.AutoSize = true;
			this.saveButton.Enabled = false;
			this.saveButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.saveButton.Location = new System.Drawing.Point(468, 301);
			this.saveButton.Margin = new System.Windows.Forms.Padding(0);
			this.saveButton.Name = "saveButton";
			this.saveButton.Size = new System.Drawing.Size(76, 28);
			this.saveButton.TabIndex = 7;
			this.saveButton.Text = "Save";
			this.saveButton.UseVisualStyleBackColor = true;
			this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
			// 
			// SchedulePage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.disabledRadioButton);
			this.Controls.Add(this.dailyRadioButton);
			this.Controls.Add(this.dailyPanel);
			this.Controls.Add(this.idleRadioButton);
			this.Controls.Add(this.idlePanel);
			this.Controls.Add(this.frequentRadioButton);
			this.Controls.Add(this.frequentPanel);
			this.Controls.Add(this.saveButton);
			this.DoubleBuffered = true;
			this.Name = "SchedulePage";
			this.Padding = new System.Windows.Forms.Padding(15);
			this.Size = new System.Drawing.Size(559, 344);
			((System.ComponentModel.ISupportInitialize)(this.idleMinutesUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.idleHoursUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.frequentMinutesUpDown)).EndInit();
			this.dailyPanel.ResumeLayout(false);
			this.dailyPanel.PerformLayout();
			this.idlePanel.ResumeLayout(false);
			this.idlePanel.PerformLayout();
			this.frequentPanel.ResumeLayout(false);
			this.frequentPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
