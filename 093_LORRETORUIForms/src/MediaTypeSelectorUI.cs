/*
 * Dialog base that lets the user tag opened media as music, movies or photos through three radio
 * buttons and reports the choice via SelectedMedia. Each button's CheckedChanged handler writes
 * its own enum value into selectedMedia only when that button becomes checked, so the field holds
 * the type checked most recently. The source type given to the constructor decides, in Localize,
 * which translated heading the label shows. Protected accessors expose the child controls so
 * subclasses can attach their own handlers and adjust layout.
 */
using System.Text;
using System.Windows.Forms;
using Elreno.Spezi.Controls;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// This form is used to allow the user to select the type of media 
	/// he or she have opened, Music, Movies or Pictures
	/// </summary>
	public class MediaTypeSelectorUI : BaseForm
	{
		#region Private member variables...
		private GalrozaTextControl playFileAsTextControl;
		private GalrozaRadioButton musicFileRadioButton;
		private GalrozaRadioButton movieFileRadioButton;
		private GalrozaRadioButton photoFileRadioButton;

		//Returnable results
		private SupportedMediaForBrowse selectedMedia;

		/// <summary>
		/// Chooses the heading text in Localize; it is FileOpen when the parameterless constructor
		/// is used.
		/// </summary>
		private MediaSourceType mediaSourceType;

		#endregion

		#region Component Designer generated code

		#endregion

		#region Member variables used by Visual Designer
		#endregion

		#region Construction/destruction
		/// <summary>
		/// Standard constructor.
		/// </summary>
		public MediaTypeSelectorUI()
			:
			this(MediaSourceType.FileOpen)
		{
		}

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Standard constructor.
		/// </summary>
		public MediaTypeSelectorUI(MediaSourceType aMediaSourceType)
		{
			InitializeComponent();
			// Stored after InitializeComponent; the designer code does not read it, and only
			// Localize does.
			this.mediaSourceType = aMediaSourceType;
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Returns the enum's default value if no button has been checked yet, because only the
		/// three checked-changed handlers assign selectedMedia.
		/// </summary>
		public SupportedMediaForBrowse SelectedMedia
		{
			get
			{
				return selectedMedia;
			}
		}

		/// <summary>
		/// Write-only, and passed straight to the music button's Enabled; the movie and photo
		/// setters below work the same way for their own buttons.
		/// </summary>
		public bool EnabledMusic
		{
			set
			{
				musicFileRadioButton.Enabled = value;
			}
		}

		public bool EnabledMovie
		{
			set
			{
				movieFileRadioButton.Enabled = value;
			}
		}

		public bool EnabledPhoto
		{
			set
			{
				photoFileRadioButton.Enabled = value;
			}
		}
		
		#endregion //Public methods

		#region Child control accessors

		protected GalrozaTextControl PlayFileAsTextControl
		{
			get
			{
				return this.playFileAsTextControl;
			}
		}
		protected GalrozaRadioButton MusicFileRadioButton
		{
			get
			{
				return this.musicFileRadioButton;
			}
		}

		protected GalrozaRadioButton MovieFileRadioButton
		{
			get
			{
				return this.movieFileRadioButton;
			}
		}
		protected GalrozaRadioButton PhotoFileRadioButton
		{
			get
			{
				return this.photoFileRadioButton;
			}
		}
		#endregion // Child control accessors

		#region Localization code...

		protected override void Localize()
		{
			base.Localize();

			BraviVia.Translation.LanguageManager languageMgr = BraviVia.Translation.LanguageManager.GetInstance();

			// Any other source type leaves the designer text "Play files as:" in place.
			switch (this.mediaSourceType)
			{
				case MediaSourceType.FileOpen:
					playFileAsTextControl.Text = languageMgr.GetString("PLAY_SELECTED_FILE_LABEL");

					break;

				case MediaSourceType.AutoPlay:
					playFileAsTextControl.Text = languageMgr.GetString("PLAY_INSERTED_CD_LABEL");

					break;		
			}

		}

		#endregion

		#region Overrides

		protected override BaseFormTopology CreateTopology()
		{
			return new FloatingFormTopology(this);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion 

		

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MediaTypeSelectorUI));
			this.playFileAsTextControl = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.musicFileRadioButton = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.movieFileRadioButton = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.photoFileRadioButton = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel
			// 
			this.panel.Controls.Add(this.photoFileRadioButton);
			this.panel.Controls.Add(this.movieFileRadioButton);
			this.panel.Controls.Add(this.musicFileRadioButton);
			this.panel.Controls.Add(this.playFileAsTextControl);
			this.panel.Name = "panel";
			// 
			// playFileAsTextControl
			// 
			this.playFileAsTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.playFileAsTextControl.BackColor = System.Drawing.Color.Transparent;
			this.playFileAsTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.playFileAsTextControl.ControlID = "1";
			this.playFileAsTextControl.DoubleBuffer = true;
			this.playFileAsTextControl.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.playFileAsTextControl.Location = new System.Drawing.Point(24, 136);
			this.playFileAsTextControl.MaxVisibleLines = 1;
			this.playFileAsTextControl.Name = "playFileAsTextControl";
			this.playFileAsTextControl.Offset = new System.Drawing.Point(0, 0);
			this.playFileAsTextControl.Selectable = false;
			this.playFileAsTextControl.Size = new System.Drawing.Size(440, 23);
			this.playFileAsTextControl.StretchMode = ((Elreno.Spezi.Controls.GalrozaTextStretchModes)(((Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit | Elreno.Spezi.Controls.GalrozaTextStretchModes.ShrinkToFit)
                        | Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit)));
			this.playFileAsTextControl.TabIndex = 0;
			this.playFileAsTextControl.Text = "Play files as:";
			this.playFileAsTextControl.TextTransparency = 1;
			this.playFileAsTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
			this.playFileAsTextControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDownForm);
			// 
			// musicFileRadioButton
			// 
			this.musicFileRadioButton.BackColor = System.Drawing.Color.Transparent;
			this.musicFileRadioButton.CaptionStretchMode = ((Elreno.Spezi.Controls.GalrozaTextStretchModes)(((Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit | Elreno.Spezi.Controls.GalrozaTextStretchModes.ShrinkToFit)
                        | Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit)));
			this.musicFileRadioButton.Checked = false;
			this.musicFileRadioButton.ClickSound = "";
			this.musicFileRadioButton.ControlID = "2";
			this.musicFileRadioButton.DoubleBuffer = false;
			this.musicFileRadioButton.GotFocusSound = "";
			this.musicFileRadioButton.ImageChecked = ((System.Drawing.Image)(resources.GetObject("musicFileRadioButton.ImageChecked")));
			this.musicFileRadioButton.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("musicFileRadioButton.ImageCheckedDisabled")));
			this.musicFileRadioButton.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("musicFileRadioButton.ImageCheckedDown")));
			this.musicFileRadioButton.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("musicFileRadioButton.ImageCheckedMouseOver")));
			this.musicFileRadioButton.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("musicFileRadioButton.ImageDisabled")));
			this.musicFileRadioButton.ImageDown = ((System.Drawing.Image)(resources.GetObject("musicFileRadioButton.ImageDown")));
			this.musicFileRadioButton.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("musicFileRadioButton.ImageMouseOver")));
			this.musicFileRadioButton.ImageNormal = ((System.Drawing.Image)(resources.GetObject("musicFileRadioButton.ImageNormal")));
			this.musicFileRadioButton.ImageStretch = true;
			this.musicFileRadioButton.Location = new System.Drawing.Point(32, 176);
			this.musicFileRadioButton.LostFocusSound = "";
			this.musicFileRadioButton.Name = "musicFileRadioButton";
			this.musicFileRadioButton.Selectable = true;
			this.musicFileRadioButton.Size = new System.Drawing.Size(32, 32);
			this.musicFileRadioButton.TabIndex = 1;
			this.musicFileRadioButton.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.OnMusicFileCheckedChanged);
			// 
			// movieFileRadioButton
			// 
			this.movieFileRadioButton.BackColor = System.Drawing.Color.Transparent;
			this.movieFileRadioButton.CaptionStretchMode = ((Elreno.Spezi.Controls.GalrozaTextStretchModes)(((Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit | Elreno.Spezi.Controls.GalrozaTextStretchModes.ShrinkToFit)
                        | Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit)));
			this.movieFileRadioButton.Checked = false;
			this.movieFileRadioButton.ClickSound = "";
			this.movieFileRadioButton.ControlID = "3";
			this.movieFileRadioButton.DoubleBuffer = false;
			this.movieFileRadioButton.GotFocusSound = "";
			this.movieFileRadioButton.ImageChecked = ((System.Drawing.Image)(resources.GetObject("movieFileRadioButton.ImageChecked")));
			this.movieFileRadioButton.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("movieFileRadioButton.ImageCheckedDisabled")));
			this.movieFileRadioButton.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("movieFileRadioButton.ImageCheckedDown")));
			this.movieFileRadioButton.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("movieFileRadioButton.ImageCheckedMouseOver")));
			this.movieFileRadioButton.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("movieFileRadioButton.ImageDisabled")));
			this.movieFileRadioButton.ImageDown = ((System.Drawing.Image)(resources.GetObject("movieFileRadioButton.ImageDown")));
			this.movieFileRadioButton.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("movieFileRadioButton.ImageMouseOver")));
			this.movieFileRadioButton.ImageNormal = ((System.Drawing.Image)(resources.GetObject("movieFileRadioButton.ImageNormal")));
			this.movieFileRadioButton.ImageStretch = true;
			this.movieFileRadioButton.Location = new System.Drawing.Point(32, 216);
			this.movieFileRadioButton.LostFocusSound = "";
			this.movieFileRadioButton.Name = "movieFileRadioButton";
			this.movieFileRadioButton.Selectable = true;
			this.movieFileRadioButton.Size = new System.Drawing.Size(32, 32);
			this.movieFileRadioButton.TabIndex = 3;
			this.movieFileRadioButton.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.OnMovieFileCheckedChanged);
			// 
			// photoFileRadioButton
			// 
			this.photoFileRadioButton.BackColor = System.Drawing.Color.Transparent;
			this.photoFileRadioButton.CaptionStretchMode = ((Elreno.Spezi.Controls.GalrozaTextStretchModes)(((Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit | Elreno.Spezi.Controls.GalrozaTextStretchModes.ShrinkToFit)
                        | Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit)));
			this.photoFileRadioButton.Checked = false;
			this.photoFileRadioButton.ClickSound = "";
			this.photoFileRadioButton.ControlID = "4";
			this.photoFileRadioButton.DoubleBuffer = false;
			this.photoFileRadioButton.GotFocusSound = "";
			this.photoFileRadioButton.ImageChecked = ((System.Drawing.Image)(resources.GetObject("photoFileRadioButton.ImageChecked")));
			this.photoFileRadioButton.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("photoFileRadioButton.ImageCheckedDisabled")));
			this.photoFileRadioButton.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("photoFileRadioButton.ImageCheckedDown")));
			this.photoFileRadioButton.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("photoFileRadioButton.ImageCheckedMouseOver")));
			this.photoFileRadioButton.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("photoFileRadioButton.ImageDisabled")));
			this.photoFileRadioButton.ImageDown = ((System.Drawing.Image)(resources.GetObject("photoFileRadioButton.ImageDown")));
			this.photoFileRadioButton.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("photoFileRadioButton.ImageMouseOver")));
			this.photoFileRadioButton.ImageNormal = ((System.Drawing.Image)(resources.GetObject("photoFileRadioButton.ImageNormal")));
			this.photoFileRadioButton.ImageStretch = true;
			this.photoFileRadioButton.Location = new System.Drawing.Point(32, 264);
			this.photoFileRadioButton.LostFocusSound = "";
			this.photoFileRadioButton.Name = "photoFileRadioButton";
			this.photoFileRadioButton.Selectable = true;
			this.photoFileRadioButton.Size = new System.Drawing.Size(32, 32);
			this.photoFileRadioButton.TabIndex = 5;
			this.photoFileRadioButton.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.OnPhotoFileCheckedChanged);
			// 
			// MediaTypeSelectorUI
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(576, 383);
			this.Name = "MediaTypeSelectorUI";
			this.Text = "MediaTypeSelectorftUI";
			this.panel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Event callbacks

		private void OnMusicFileCheckedChanged(bool newValue)
		{
			// Unchecking is ignored, so a button turning off never clears the choice; the button
			// that turns on sets the new value instead.
			if (false == newValue)
			{
				//we don't want to handle this case
				return;
			}
			//set the selectedMedia..
			this.selectedMedia = SupportedMediaForBrowse.MUSIC;
		}

		private void OnMovieFileCheckedChanged(bool newValue)
		{
			if (false == newValue)
			{
				//we don't want to handle this case
				return;
			}
			//set the selectedMedia..
			this.selectedMedia = SupportedMediaForBrowse.MOVIES;
		}

		private void OnPhotoFileCheckedChanged(bool newValue)
		{
			if (false == newValue)
			{
				//we don't want to handle this case
				return;
			}
			//set the selectedMedia..
			this.selectedMedia = SupportedMediaForBrowse.PHOTOS;
		}
		#endregion //Event callbacks
	}//End of class
}
