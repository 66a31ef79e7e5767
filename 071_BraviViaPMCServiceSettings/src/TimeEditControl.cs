/*
 * A user control that edits a weekly, hourly or minute offset as a DateTime counted from tick 0.
 * EditMode picks which inputs are visible: the day combo box, the hour spinner and the minute
 * spinner. The Layout handler packs the visible inputs from left to right, and the Value getter
 * adds up only the parts that are shown. Setting Value fills every input with _skipEvent raised,
 * so only user edits reach ValueChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BraviVia.PMC.Service.Settings
{
	public enum TimeEditMode { Weekday, Hour, Minute} ;

	public class TimeEditControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ComboBox comboBoxWeekDay;
		private System.Windows.Forms.NumericUpDown numericUpDownHour;
		private System.Windows.Forms.NumericUpDown numericUpDownMinute;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Decides which inputs show and which parts the Value getter adds; the constructor sets it
		/// to Weekday.
		/// </summary>
		private TimeEditMode _mode;
		/// <summary>
		/// True only while the Value setter writes the inputs, so their change handlers raise no
		/// ValueChanged.
		/// </summary>
		private bool _skipEvent = false;
		private System.Windows.Forms.Label labelHour;
		private System.Windows.Forms.Label labelMinute;

		public TimeEditControl()
		{
			// This call is required by the Windows.Forms Form Designer.
			InitializeComponent();

			// Items run Monday to Sunday, in the same order as the Monday-based day offset in the
			// Value getter.
			comboBoxWeekDay.Items.Add(new DayItem(DayOfWeek.Monday));
			comboBoxWeekDay.Items.Add(new DayItem(DayOfWeek.Tuesday));
			comboBoxWeekDay.Items.Add(new DayItem(DayOfWeek.Wednesday));
			comboBoxWeekDay.Items.Add(new DayItem(DayOfWeek.Thursday));
			comboBoxWeekDay.Items.Add(new DayItem(DayOfWeek.Friday));
			comboBoxWeekDay.Items.Add(new DayItem(DayOfWeek.Saturday));
			comboBoxWeekDay.Items.Add(new DayItem(DayOfWeek.Sunday));

			EditMode = TimeEditMode.Weekday;

			// Runs after the items exist, so the setter can select today's weekday; the hour and
			// minute come from the current time.
			Value = new DateTime(DateTime.Now.Ticks);
			labelHour.Text = "h";
			labelMinute.Text = "m";
		}

		/// <summary>
		/// Combo box entry that holds a DayOfWeek; the list shows whatever Translator.Translated
		/// returns for the enum name.
		/// </summary>
		private class DayItem
		{
			private DayOfWeek _day;
			public DayItem(DayOfWeek day)
			{
				_day = day;
			}

			public override string ToString()
			{
				return BraviVia.PMC.Settings.Translator.Translated(_day.ToString());
			}

			public DayOfWeek Day
			{
				get { return _day; }
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		[CategoryAttribute("TimeEditControl")]
		public event System.EventHandler ValueChanged = null;
		[CategoryAttribute("TimeEditControl")]
		public TimeEditMode EditMode
		{
			get { return _mode ;}
			set 
			{
				_mode = value;
				switch(_mode)
				{
					case TimeEditMode.Weekday:
						this.comboBoxWeekDay.Visible = true;
						this.numericUpDownHour.Visible = true;
						this.labelHour.Visible = true;
						this.numericUpDownMinute.Visible = true;
						this.labelMinute.Visible = true;
						break;
					case TimeEditMode.Hour:
						this.comboBoxWeekDay.Visible = false;
						this.numericUpDownHour.Visible = true;
						this.labelHour.Visible = true;
						this.numericUpDownMinute.Visible = true;
						this.labelMinute.Visible = true;
						break;
					case TimeEditMode.Minute:
						this.comboBoxWeekDay.Visible = false;
						this.numericUpDownHour.Visible = false;
						this.labelHour.Visible = false;
						this.numericUpDownMinute.Visible = true;
						this.labelMinute.Visible = true;
						break;
				}
			}
		}

		[CategoryAttribute("TimeEditControl")]
		public DateTime Value
		{
			get 
			{
				long ticks = 0; 

				// If no day is selected, the cast yields null and the exception is swallowed, so
				// the day part stays zero, which is Monday. Example: Wednesday gives (3+6)%7 = 2
				// days.
				if(_mode == TimeEditMode.Weekday)
				{
					try
					{
						DayOfWeek dow = (comboBoxWeekDay.SelectedItem as DayItem).Day;
						// A tick is 100 ns, so one day is 864,000,000,000 ticks; tick 0 is a Monday,
						// so the day part adds the days from Monday to dow.
						ticks += (((int)dow + 6) % 7) * TimeSpan.TicksPerDay;
					}
					catch
					{
					}
				}

				// Example in Hour mode showing 14 and 35: the result is 14 hours plus 35 minutes
				// after tick 0, whatever day is selected.
				if(_mode != TimeEditMode.Minute)
					ticks += ((long)numericUpDownHour.Value) * TimeSpan.TicksPerHour;

				ticks += ((long)numericUpDownMinute.Value) * TimeSpan.TicksPerMinute;

				return new DateTime(ticks);
			}
			set
			{
				// The finally block clears the flag even if a spinner rejects a value.
				_skipEvent = true;
				try
				{
					DayOfWeek dow = value.DayOfWeek;

					// The day is selected in every mode, so switching back to Weekday shows it.
					foreach(DayItem item in comboBoxWeekDay.Items)
					{
						if (item.Day == dow)
						{
							comboBoxWeekDay.SelectedItem = item;
							break;
						}
					}

					// DateTime hours (0 to 23) and minutes (0 to 59) fit the spinners' maxima. The
					// minute increment of 5 only affects the arrows, so any minute is accepted
					// here.
					numericUpDownHour.Value = value.Hour;
					numericUpDownMinute.Value = value.Minute;
				}
				finally
				{
					_skipEvent = false;
				}
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.comboBoxWeekDay = new System.Windows.Forms.ComboBox();
			this.numericUpDownHour = new System.Windows.Forms.NumericUpDown();
			this.numericUpDownMinute = new System.Windows.Forms.NumericUpDown();
			this.labelHour = new System.Windows.Forms.Label();
			this.labelMinute = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownHour)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinute)).BeginInit();
			this.SuspendLayout();
			// 
			// comboBoxWeekDay
			// 
			this.comboBoxWeekDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxWeekDay.Location = new System.Drawing.Point(0, 0);
			this.comboBoxWeekDay.Name = "comboBoxWeekDay";
			this.comboBoxWeekDay.Size = new System.Drawing.Size(121, 21);
			this.comboBoxWeekDay.TabIndex = 0;
			this.comboBoxWeekDay.SelectedIndexChanged += new System.EventHandler(this.comboBoxWeekDay_SelectedIndexChanged);
			// 
			// numericUpDownHour
			// 
			this.numericUpDownHour.Location = new System.Drawing.Point(128, 0);
			this.numericUpDownHour.Maximum = new System.Decimal(new int[] {
																															23,
																															0,
																															0,
																															0});
			this.numericUpDownHour.Name = "numericUpDownHour";
			this.numericUpDownHour.Size = new System.Drawing.Size(48, 20);
			this.numericUpDownHour.TabIndex = 1;
			this.numericUpDownHour.ValueChanged += new System.EventHandler(this.numericUpDownHour_ValueChanged);
			// 
			// numericUpDownMinute
			// 
			this.numericUpDownMinute.Increment = new System.Decimal(new int[] {
																																					5,
																																					0,
																																					0,
																																					0});
			this.numericUpDownMinute.Location = new System.Drawing.Point(192, 0);
			this.numericUpDownMinute.Maximum = new System.Decimal(new int[] {
																																			59,
																																			0,
																																			0,
																																			0});
			this.numericUpDownMinute.Name = "numericUpDownMinute";
			this.numericUpDownMinute.Size = new System.Drawing.Size(48, 20);
			this.numericUpDownMinute.TabIndex = 2;
			this.numericUpDownMinute.ValueChanged += new System.EventHandler(this.numericUpDownMinute_ValueChanged);
			// 
			// labelHour
			// 
			this.labelHour.Location = new System.Drawing.Point(176, 0);
			this.labelHour.Name = "labelHour";
			this.labelHour.Size = new System.Drawing.Size(16, 23);
			this.labelHour.TabIndex = 3;
			this.labelHour.Text = "label1";
			this.labelHour.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelMinute
			// 
			this.labelMinute.Location = new System.Drawing.Point(240, 0);
			this.labelMinute.Name = "labelMinute";
			this.labelMinute.Size = new System.Drawing.Size(16, 23);
			this.labelMinute.TabIndex = 4;
			this.labelMinute.Text = "label1";
			this.labelMinute.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// TimeEditControl
			// 
			this.Controls.Add(this.comboBoxWeekDay);
			this.Controls.Add(this.numericUpDownHour);
			this.Controls.Add(this.labelHour);
			this.Controls.Add(this.numericUpDownMinute);
			this.Controls.Add(this.labelMinute);
			this.Name = "TimeEditControl";
			this.Size = new System.Drawing.Size(256, 24);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.TimeEditControl_Layout);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownHour)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinute)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void TimeEditControl_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			int x = 0;
			// Controls are walked in the order they were added: combo, hour, h label, minute, m
			// label. Hidden ones take no space, so in Minute mode the minute spinner starts at x
			// 0.
			foreach(Control c in this.Controls)
			{
				if(c.Visible)
				{
					c.Location = new Point(x,0);
					x += c.Width + 5;
				}
			}
		}

		private void RaiseValueChangedEvent()
		{
			if(_skipEvent)
				return;

			if(ValueChanged != null)
			{
				// Exceptions from subscribers are swallowed so they do not escape the child
				// control's change event.
				try
				{
					ValueChanged(this, EventArgs.Empty);
				}
				catch
				{
				}
			}
		}

		private void comboBoxWeekDay_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			RaiseValueChangedEvent();
		}

		private void numericUpDownHour_ValueChanged(object sender, System.EventArgs e)
		{
			RaiseValueChangedEvent();
		}

		private void numericUpDownMinute_ValueChanged(object sender, System.EventArgs e)
		{
			RaiseValueChangedEvent();
		}
	}
}
