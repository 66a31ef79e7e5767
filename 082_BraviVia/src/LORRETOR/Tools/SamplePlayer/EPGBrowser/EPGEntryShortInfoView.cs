/*
 * Shows one EPG entry as a single row: its local start time, its title and a record button.
 * Assigning a different entry refreshes both labels, and a null entry clears them. The layout
 * handler gives the time label a fixed 100-pixel width and pins the button to the right edge. The
 * title then stretches between them. Clicking the button builds a record task from the current
 * entry, then creates and commits it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Tools.SamplePlayer.Controls;

namespace BraviVia.LORRETOR.Tools.SamplePlayer.EPGBrowser
{
	public class EPGEntryShortInfoView : Control
	{
		private Label labelTime;
		private Label labelTitle;
		private Button buttonRecord;

		private EPGEntry _epgEntry = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Construction / Destruction

		public EPGEntryShortInfoView()
		{
			InitializeComponent();
		}
		#endregion

		#region Properties
		public EPGEntry EPGEntry
		{
			get { return _epgEntry; }
			set
			{
				// Assigning the same instance again skips the refresh, so edits made inside an
				// entry already shown don't reach the labels.
				if ( ! object.ReferenceEquals ( _epgEntry, value ) )
				{
					_epgEntry = value;
					UpdateEPGEntryView();
				}
			}
		}
		#endregion
		#region Standard Dispose

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EPGEntryShortInfoView));
			this.labelTime = new System.Windows.Forms.Label();
			this.labelTitle = new System.Windows.Forms.Label();
			this.buttonRecord = new ActionButton();
			this.SuspendLayout();
			// 
			// labelTime
			// 
			this.labelTime.Location = new System.Drawing.Point(0, 0);
			this.labelTime.Name = "labelTime";
			this.labelTime.TabIndex = 0;
			this.labelTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelTitle
			// 
			this.labelTitle.Location = new System.Drawing.Point(112, 0);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(320, 23);
			this.labelTitle.TabIndex = 1;
			this.labelTitle.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// buttonRecord
			// 
			this.buttonRecord.Image = ((System.Drawing.Image)(resources.GetObject("buttonRecord.Image")));
			this.buttonRecord.Location = new System.Drawing.Point(448, 0);
			this.buttonRecord.Name = "buttonRecord";
			this.buttonRecord.Size = new System.Drawing.Size(24, 23);
			this.buttonRecord.TabIndex = 2;
			this.buttonRecord.Click += new System.EventHandler(this.buttonRecord_Click);
			// 
			// EPGEntryShortInfoView
			// 
			this.ClientSize = new System.Drawing.Size(472, 22);
			this.Controls.Add(this.buttonRecord);
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.labelTime);
			this.Name = "EPGEntryShortInfoView";
			this.Text = "EPGEntryShortInfoView";
			this.Layout +=new LayoutEventHandler(EPGEntryShortInfoView_Layout);
			this.ResumeLayout(false);

		}
		#endregion

		#region Implementation
		private void UpdateEPGEntryView()
		{
			if ( EPGEntry == null )
			{
				labelTime.Text = string.Empty;
				labelTitle.Text = string.Empty;
				return;
			}

			// A start time converted to local 20:15 shows as "20:15:00".
			labelTime.Text = EPGEntry.StartTime.ToLocalTime().TimeOfDay.ToString();
			labelTitle.Text = EPGEntry.Title;
		}

		private void buttonRecord_Click(object sender, EventArgs e)
		{
			if ( EPGEntry == null )
				return;

			SchedulerRecordTask task = BraviVia.PMC.Base.Record.RecorderHelper.CreateRecordTask ( this.EPGEntry );
			// A null task means nothing is scheduled and nothing is reported.
			if ( task != null )
			{
				task.Create();
				task.Commit();
			}
		}
		#endregion

		private void EPGEntryShortInfoView_Layout(object sender, LayoutEventArgs e)
		{
			int cx = ClientSize.Width;
			int cy = ClientSize.Height;

			this.labelTime.Location = new Point ( 0, 0 );
			this.labelTime.Size = new Size ( 100, cy );

			// With height 22 and a 23-pixel button, y = (22 - 23) / 2 = 0, because integer
			// division truncates.
			this.buttonRecord.Location = new Point ( cx - buttonRecord.Width, ( cy - buttonRecord.Height ) / 2 );
			
			this.labelTitle.Location = new Point ( this.labelTime.Right + 10, 0 );
			// With width 472, the button's left is 448 and the title's left is 110, so the title
			// width is 448 - 110 - 10 = 328.
			this.labelTitle.Size = new Size ( this.buttonRecord.Left - this.labelTitle.Left - 10, cy );
		}
		
	}
}
