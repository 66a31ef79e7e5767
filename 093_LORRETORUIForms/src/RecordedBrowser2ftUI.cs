/*
 * Lists the recorded shows of one channel media type, shows details of the selected show, and
 * deletes the selected shows after the user confirms. Initialize gets a recording controller,
 * fills the list from it, and then wires the button and selection handlers. Uninitialize releases
 * the controller. Each list row keeps its RecordedShowItem in Tag, and the info pane, the
 * confirmation prompt and the delete loop all read it back from there. Localize loads the message
 * and info templates that these handlers format.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Elreno.Spezi.Controls;

// using LORRETOR.UI.DataFactories; (no such namespace)

using LORRETOR.Typedefs;
using LORRETOR.Controller;
using LORRETOR.Controller.ChannelPlayer;
using BraviVia.Translation;

namespace LORRETOR.UI.Forms
{
	public class RecordedBrowser2ftUI : BaseForm
	{

		#region  Private fields
		RecordingController controller;

		private string singleDeleteMessage;
		private string multipleDeleteMessage;

		private string filenameInfo;
		private string durationInfo;
		private string channelInfo;

		/// <summary>
		/// Passed to GetRecordedShows, so the list holds only shows of the media type given to the
		/// constructor.
		/// </summary>
		private ChannelMediaType channelMediaType;

		#endregion
		
		#region  Private controls
        private GalrozaTextControl RecordedLabel;
        private GalrozaTextBox InfoTextBox;
        private GalrozaTextControl InfoLabel;
        private LORRETOR.UI.Forms.WinListView ProgramsListView;
        private System.Windows.Forms.ColumnHeader WeekDayColumnHeader;
        private System.Windows.Forms.ColumnHeader DateColumnHeader;
        private System.Windows.Forms.ColumnHeader TimeColumnHeader;
        private System.Windows.Forms.ColumnHeader TitleColumnHeader;
        private GalrozaButton DeleteButton;

		private System.ComponentModel.IContainer components = null;
		#endregion

		public RecordedBrowser2ftUI(ChannelMediaType aChannelMediaType)
		{
			InitializeComponent();

			channelMediaType = aChannelMediaType;
		}

		#region BaseForm stuff

		public override void Initialize()
		{
			base.Initialize();
			
			// The controller has to exist before the list is filled, because
			// UpdateRecordedShowsListView queries it.
			InitializeControllers();
			UpdateRecordedShowsListView();
			
			// Handlers are wired only after the controller is set and the list has its first
			// contents, since the delete handler calls the controller.
			SetUpHandlers();
		}

		public override void Uninitialize()
		{
			// The controller is released by its type, through the same manager that created it.
			UninitializeControllers();
			base.Uninitialize();
		}

		protected override void Localize()
		{
			base.Localize();

			BraviVia.Translation.LanguageManager lm = BraviVia.Translation.LanguageManager.GetInstance();

			singleDeleteMessage = lm.GetString("Recorded.ConfirmSingleDelete");
			multipleDeleteMessage = lm.GetString("Recorded.ConfirmMultipleDelete");

			channelInfo = lm.GetString("Task.INFO_CHANNEL");
			durationInfo = lm.GetString("Task.INFO_DURATION");
			filenameInfo = lm.GetString("Task.INFO_FILENAME");
		}

		protected override BaseFormTopology CreateTopology()
		{
            return new LORRETOR.UI.Forms.FloatingFormTopology(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing == true && components != null)
			{
				components.Dispose();
			}

			base.Dispose (disposing);
		}

		protected override FormMode GetMode()
		{
			return FormMode.TwoFt;
		}

		#endregion

		#region Event handlers

		private void OnDeleteButtonClick(object sender, System.EventArgs e)
		{
			if (!UserConfirms())
				return;

			DeleteSelectedShows();
			// Reloads from the controller so that deleted shows drop out of the list; this happens
			// even if some deletions failed.
			UpdateRecordedShowsListView();
		}

		private void OnProgramsListViewSelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Clearing first leaves the pane empty when the selection becomes empty.
			InfoTextBox.Text = "";

			RecordedShowItem show = GetSelectedShow();
			if (show == null)
				return;

			ArrayList infoText = new ArrayList();
			// When a description is present, it is followed by a blank line that separates it from
			// the fixed info lines.
			if (show.Description != String.Empty)
			{
				infoText.Add(show.Description);
				infoText.Add("");
			}

			infoText.Add( channelInfo + " " + show.Channel);
			// durationInfo is used as a format string that gets hours, minutes and seconds in that
			// order, for example 1, 5 and 30 for a 1:05:30 show.
			infoText.Add( String.Format( durationInfo, show.Duration.Hours, show.Duration.Minutes, show.Duration.Seconds ));
			infoText.Add( filenameInfo + " " + show.FileName);

			InfoTextBox.Lines = (string[])infoText.ToArray(typeof(string));
		}

		#endregion

		#region Private methods

		private void InitializeControllers()
		{
			controller = ControllerManager.GetInstance().CreateRecordingController();
		}

		private void UninitializeControllers()
		{
			ControllerManager.GetInstance().ReleaseController( typeof(RecordingController) );
		}

        private void SetUpHandlers()
        {
            DeleteButton.Click += new System.EventHandler(this.OnDeleteButtonClick);
            ProgramsListView.SelectedIndexChanged += new System.EventHandler(this.OnProgramsListViewSelectedIndexChanged);
        }

		private RecordedShowItem GetSelectedShow()
		{
			if( ProgramsListView.SelectedItems.Count == 0 )
				return null;

			// Only the first selected row counts, and the result is null when its Tag is not a
			// RecordedShowItem.
			return ProgramsListView.SelectedItems[ 0 ].Tag as RecordedShowItem;
		}

		private void UpdateRecordedShowsListView()
		{
			// BeginUpdate and EndUpdate hold off redrawing while the whole list is rebuilt from
			// scratch.
			ProgramsListView.BeginUpdate();
			ProgramsListView.Items.Clear();

			IItemList list = controller.GetRecordedShows( channelMediaType );

			foreach ( RecordedShowItem show in list )
			{
				ListViewItem item = new ListViewItem();
				RecordedShowFormatter formatter = new RecordedShowFormatter(show);
				
				item.Text = formatter.StartDay;
				item.SubItems.Add (formatter.StartDate);
				item.SubItems.Add (formatter.StartTime);
				item.SubItems.Add (formatter.Name);
				// Tag links the row back to its show for the info pane, the confirmation and the
				// deletion.
				item.Tag = show;

				ProgramsListView.Items.Add(item);
			}

			ProgramsListView.EndUpdate();
		}

		private bool UserConfirms()
		{
			// With nothing selected there is no prompt, so the click handler deletes nothing.
			if( ProgramsListView.SelectedItems.Count == 0 )
				return false;

			string deleteStr = string.Empty;
			if( ProgramsListView.SelectedItems.Count == 1 )
			{
				RecordedShowItem show = GetSelectedShow();
				RecordedShowFormatter formatter = new RecordedShowFormatter( show );
				// singleDeleteMessage gets the show name, the long start date and the short start
				// time as its three format arguments.
				deleteStr = 	String.Format( 
									singleDeleteMessage, 
									formatter.Name,
									show.StartTime.ToLongDateString(), 
									show.StartTime.ToShortTimeString() );
			}
			else
				deleteStr = multipleDeleteMessage;

			// Only a No answer cancels; any other result counts as confirmation.
			if( System.Windows.Forms.MessageBox.Show( deleteStr, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.No )
				return false;

			return true;
		}

		private void DeleteSelectedShows()
		{
			foreach( ListViewItem item in ProgramsListView.SelectedItems )
			{
				RecordedShowItem show = item.Tag as RecordedShowItem;
				try
				{
					// A failed deletion shows an error dialog, and the loop then goes on with the
					// remaining selected shows.
					controller.DeleteRecordedShow( show );
				}

				catch( Exception exc )
				{
                   SkinedMessageBox.ShowOkDialog(GetPanel(), BraviVia.Translation.LanguageManager.GetInstance().GetString("FAILED_TO_DELETE_RECORDED_SHOW") + "\n" + exc.Message + "\n", MessageBoxIconType.Error);
				}
			}
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RecordedBrowser2ftUI));
            this.RecordedLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.InfoTextBox = new Elreno.Spezi.Controls.GalrozaTextBox();
            this.InfoLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.ProgramsListView = new LORRETOR.UI.Forms.WinListView();
            this.WeekDayColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.DateColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.TimeColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.TitleColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.DeleteButton = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.Add(this.RecordedLabel);
            this.panel.Controls.Add(this.InfoTextBox);
            this.panel.Controls.Add(this.InfoLabel);
            this.panel.Controls.Add(this.ProgramsListView);
            this.panel.Controls.Add(this.DeleteButton);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(496, 312);
            // 
            // RecordedLabel
            // 
            this.RecordedLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.RecordedLabel.BackColor = System.Drawing.Color.Transparent;
            this.RecordedLabel.ControlID = "110";
            this.RecordedLabel.DoubleBuffer = true;
            this.RecordedLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.RecordedLabel.Location = new System.Drawing.Point(16, 8);
            this.RecordedLabel.Name = "RecordedLabel";
            this.RecordedLabel.Size = new System.Drawing.Size(304, 23);
            this.RecordedLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.RecordedLabel.TabIndex = 10;
            this.RecordedLabel.Text = "Recshows";
            this.RecordedLabel.TextTransparency = 1;
            this.RecordedLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // InfoTextBox
            // 
            this.InfoTextBox.AcceptsReturn = true;
            this.InfoTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.InfoTextBox.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(212)), ((System.Byte)(208)), ((System.Byte)(200)));
            this.InfoTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.InfoTextBox.ControlID = "180";
            this.InfoTextBox.ForegroundTransparency = 1;
            this.InfoTextBox.Location = new System.Drawing.Point(16, 248);
            this.InfoTextBox.Multiline = true;
            this.InfoTextBox.Name = "InfoTextBox";
            this.InfoTextBox.ReadOnly = true;
            this.InfoTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.InfoTextBox.Size = new System.Drawing.Size(464, 56);
            this.InfoTextBox.TabIndex = 14;
            this.InfoTextBox.Text = "";
            this.InfoTextBox.Transparency = 1F;
            // 
            // InfoLabel
            // 
            this.InfoLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.InfoLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.InfoLabel.BackColor = System.Drawing.Color.Transparent;
            this.InfoLabel.ControlID = "170";
            this.InfoLabel.DoubleBuffer = true;
            this.InfoLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.InfoLabel.Location = new System.Drawing.Point(16, 224);
            this.InfoLabel.Name = "InfoLabel";
            this.InfoLabel.Size = new System.Drawing.Size(96, 16);
            this.InfoLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.InfoLabel.TabIndex = 13;
            this.InfoLabel.Text = "Inf";
            this.InfoLabel.TextTransparency = 1;
            this.InfoLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // ProgramsListView
            // 
            this.ProgramsListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ProgramsListView.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ProgramsListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ProgramsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.WeekDayColumnHeader,
            this.DateColumnHeader,
            this.TimeColumnHeader,
            this.TitleColumnHeader});
            this.ProgramsListView.ControlID = "200";
            this.ProgramsListView.FullRowSelect = true;
            this.ProgramsListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.ProgramsListView.HideSelection = false;
            this.ProgramsListView.LastColumnFitsWidth = true;
            this.ProgramsListView.Location = new System.Drawing.Point(16, 32);
            this.ProgramsListView.Name = "ProgramsListView";
            this.ProgramsListView.Size = new System.Drawing.Size(328, 184);
            this.ProgramsListView.TabIndex = 11;
            this.ProgramsListView.View = System.Windows.Forms.View.Details;
            // 
            // WeekDayColumnHeader
            // 
            this.WeekDayColumnHeader.Text = "WDay";
            this.WeekDayColumnHeader.Width = 35;
            // 
            // DateColumnHeader
            // 
            this.DateColumnHeader.Text = "Date";
            this.DateColumnHeader.Width = 46;
            // 
            // TimeColumnHeader
            // 
            this.TimeColumnHeader.Text = "Time";
            this.TimeColumnHeader.Width = 48;
            // 
            // TitleColumnHeader
            // 
            this.TitleColumnHeader.Text = "Title";
            this.TitleColumnHeader.Width = 195;
            // 
            // DeleteButton
            // 
            this.DeleteButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.DeleteButton.BackColor = System.Drawing.Color.Transparent;
            this.DeleteButton.ClickSound = "";
            this.DeleteButton.ControlID = "140";
            this.DeleteButton.DoubleBuffer = false;
            this.DeleteButton.GotFocusSound = "";
            this.DeleteButton.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("DeleteButton.ImageDisabled")));
            this.DeleteButton.ImageDown = ((System.Drawing.Image)(resources.GetObject("DeleteButton.ImageDown")));
            this.DeleteButton.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("DeleteButton.ImageMouseOver")));
            this.DeleteButton.ImageNormal = ((System.Drawing.Image)(resources.GetObject("DeleteButton.ImageNormal")));
            this.DeleteButton.ImageStretch = true;
            this.DeleteButton.Location = new System.Drawing.Point(368, 32);
            this.DeleteButton.LostFocusSound = "";
            this.DeleteButton.Name = "DeleteButton";
            this.DeleteButton.Size = new System.Drawing.Size(112, 24);
            this.DeleteButton.TabIndex = 12;
            this.DeleteButton.Text = "Dlt";
            // 
            // RecordedBrowser2ftUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 383);
            this.Name = "RecordedBrowser2ftUI";
            this.Text = "RecordedBrowser2ftUI";
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
    }
}
