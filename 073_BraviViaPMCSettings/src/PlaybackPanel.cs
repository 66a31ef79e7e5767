/*
 * Builds a settings page for music, movie/DVD, photo slide show and CD/DVD autostart preferences,
 * backed by string keys such as "Photo.Shuffle" that are read through Global.SM getters and
 * written through Global.SM setters. On first activation, OnActivated calls ReloadControls, which
 * fills the combo boxes and sets every control from the stored keys. After that, each control's
 * change handler writes its own key back at once; there is no separate save step. The Layout
 * handler rescales a left and a right column of group panels against the width captured in the
 * constructor. When the license lacks disk playback, the CD/DVD controls are disabled on every
 * activation.
 */
namespace BraviVia.PMC.Settings
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	using Elreno.Spezi.Controls;

	using BraviVia.OOF;
	using BraviVia.PMC;
	using BraviVia.PMC.Base.MediaItems;
	using BraviVia.PMC.Base.MediaItems.Queries;
	using BraviVia.PMC.Base.Teletext;
	using BraviVia.PMC.Base.EPG;
	using BraviVia.PMC.Base.Schedule;
	using BraviVia.PMC.Settings.Base.Controls;
	using BraviVia.PMC.Licensing;
	

	public class PlaybackPanel : SettingsPanel
	{
		private BraviVia.PMC.Settings.Base.Controls.PageHeaderControl panelGeneral;
		private Elreno.Spezi.Controls.GalrozaPanel panelMusicPlayback;
		private Elreno.Spezi.Controls.GalrozaCheckBox checkShowMp3Tag;
		/// <summary>
		/// Filled by EnumerateVideoPlaylists with the none label followed by video playlist names;
		/// the chosen name is stored under "Music.Visualization".
		/// </summary>
		private System.Windows.Forms.ComboBox comboVisualization;
		private Elreno.Spezi.Controls.GalrozaTextControl textVisualization;
		private Elreno.Spezi.Controls.GalrozaPanel panelDvdPlayback;
		private System.Windows.Forms.ComboBox comboSubtitleLanguage;
		private Elreno.Spezi.Controls.GalrozaTextControl textSubtitleLanguage;
		private System.Windows.Forms.ComboBox comboAudioLanguage;
		private Elreno.Spezi.Controls.GalrozaTextControl textAudioLanguage;
		private Elreno.Spezi.Controls.GalrozaPanel panelPhotoSlideShow;
		private Elreno.Spezi.Controls.GalrozaCheckBox checkShowPhotoCaptions;
		private Elreno.Spezi.Controls.GalrozaTextControl textBackgroundMusicPlaylist;
		private Elreno.Spezi.Controls.GalrozaTextControl textSlideDuration;
		private Elreno.Spezi.Controls.GalrozaTextControl textMenuLanguage;
		private Elreno.Spezi.Controls.GalrozaTextControl textTransitionType;
		private Elreno.Spezi.Controls.GalrozaTextControl textSlideSeconds;
		private System.Windows.Forms.NumericUpDown numericSlideDuration;
		private System.Windows.Forms.ComboBox comboSlidePlaylist;
		private System.Windows.Forms.ComboBox comboMenusLanguage;
		private System.Windows.Forms.ComboBox comboTransitionType;
		/// <summary>
		/// Hidden by InitializeComponent (Visible = false); its changes still call SetFilters.
		/// </summary>
		private Elreno.Spezi.Controls.GalrozaCheckBox checkColorCorrect;
		private Elreno.Spezi.Controls.GalrozaCheckBox checkPanScan;
		private System.ComponentModel.IContainer components;
		private Elreno.Spezi.Controls.GalrozaCheckBox checkCDAutoPlayback;
		private Elreno.Spezi.Controls.GalrozaCheckBox checkMusicRepeat;
		private Elreno.Spezi.Controls.GalrozaCheckBox checkMusicShuffle;
		private Elreno.Spezi.Controls.GalrozaCheckBox checkMovieShuffle;
		private Elreno.Spezi.Controls.GalrozaCheckBox checkMovieRepeat;
		private Elreno.Spezi.Controls.GalrozaCheckBox checkPhotoShuffle;
		private Elreno.Spezi.Controls.GalrozaCheckBox checkPhotoRepeat;
		private Elreno.Spezi.Controls.GalrozaTextControl staticFreeDB;
		private System.Windows.Forms.TextBox textboxFreeDBFilePath;
		private Elreno.Spezi.Controls.GalrozaButton buttonFreeDBBrowse;
		private Elreno.Spezi.Controls.GalrozaPanel panelCDAutoStart;
		private Elreno.Spezi.Controls.GalrozaCheckBox checkEnableSubtitles;

		public PlaybackPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The right-column position and width come from panelCDAutoStart (424 and 208 at
			// design size), and PlaybackPanel_Layout applies them to panelDvdPlayback as well.
			rPos = this.panelCDAutoStart.Location.X;
			rSize = this.panelCDAutoStart.Width;
			lPos = this.panelMusicPlayback.Location.X;
			lSize = this.panelMusicPlayback.Width;

			// orgWidth is 640 from the designer Size; it and the four fields above must be set
			// before any Layout event runs, since the handler divides by orgWidth, which starts at
			// 0.
			orgWidth = this.Width;

			Global.LM.SetControlText(this);
		}

		/// <summary>
		/// Values are implicit, Cut = 0 through Random = 7, and are stored as that integer under
		/// "Photo.TransitionType".
		/// </summary>
		public enum SlideTransitionID
		{ 
			Cut,
			CrossDissolve,
			Push,
			WipeUp,
			WipeDown,
			CloseVertical,
			OpenVertical,
			Random 
		};

		/// <summary>
		/// SetFilters only ever writes PanAndScan.
		/// </summary>
		public enum SlideFilterID
		{ 
			PanAndScan,
			AutoColorCorrection,
			TVPrep
		};

		public override void OnActivated()
		{
			base.OnActivated ();
			panelGeneral.Translate("PlaybackPanel.");
			
			// ReloadControls appends combo items without clearing them, so this flag limits the
			// fill to the first activation; a second call would duplicate every entry.
			if(!bInit)
			{
				bInit = true;
				Global.Initialize();

				ReloadControls();
			}

			// Runs after ReloadControls on each activation, so it overrides the enabled state that
			// ShowHideSubtitle set for the subtitle combo.
			if(!BraviVia.PMC.Licensing.License.GetLicense().IsDiskPlaybackAvailable())
				DisableCdDvdOptions();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Clears the flag so a later activation would load the controls again.
			bInit = false;

			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void ReloadControls()
		{
			EnumerateVideoPlaylists();
			String vis = Global.SM.GetProperty ("Music.Visualization");
			int idx =  this.comboVisualization.Items.IndexOf(vis);
			// A stored name not in the list gives -1 and falls back to index 0, the none entry;
			// for example, the "" written when none was picked is not found and so reselects none.
			this.comboVisualization.SelectedIndex = idx == -1 ? 0 : idx;
			EnumerateTransitionList();

			EnumerateAudioPlaylists();
			String playlist = Global.SM.GetProperty ("Photo.MusicPlaylist");
			idx =  this.comboSlidePlaylist.Items.IndexOf(playlist);
			this.comboSlidePlaylist.SelectedIndex = idx == -1 ? 0 : idx;
			checkCDAutoPlayback.Checked = Global.SM.GetPropertyAsBool ("General.AutoPlay", false);
			// NumericUpDown throws for a value outside the designer range of 1 to 30, and this
			// method has no catch; 3 is used when the key is absent.
			numericSlideDuration.Value =  Global.SM.GetPropertyAsInt ("Photo.Duration", 3);
			checkShowPhotoCaptions.Checked = Global.SM.GetPropertyAsBool ("Photo.DisplayCaption", false);
			checkPhotoShuffle.Checked =  Global.SM.GetPropertyAsBool ("Photo.Shuffle", false); 
			checkPhotoRepeat.Checked =  Global.SM.GetPropertyAsBool ("Photo.Repeat", false);
			checkShowMp3Tag.Checked =  Global.SM.GetPropertyAsBool ("Music.ShowTag", false);
			checkMusicShuffle.Checked =  Global.SM.GetPropertyAsBool ("Music.Shuffle", false); 
			checkMusicRepeat.Checked =  Global.SM.GetPropertyAsBool ("Music.Repeat", false);
			checkMovieShuffle.Checked =  Global.SM.GetPropertyAsBool ("Movie.Shuffle", false); 
			checkMovieRepeat.Checked =  Global.SM.GetPropertyAsBool ("Movie.Repeat", false);
			checkEnableSubtitles.Checked =  Global.SM.GetPropertyAsBool ("Movie.DisplaySubtitles", false);

			// Applies the loaded subtitle flag to the subtitle language combo and its label.
			ShowHideSubtitle(checkEnableSubtitles.Checked);
			
			SetupLanguageCombos ();
		
			textboxFreeDBFilePath.Text =  Global.SM.GetProperty("Music.FreeDBPath"); 
		}

		internal void EnumerateTransitionList()
		{
			// This is hardwired to standard transitions.
			try 
			{
				// GetNames and GetValues return members in the same order, so names[i] and
				// values.GetValue(i) describe the same member, e.g. index 2 gives "Push" and 2.
				string[] names = Enum.GetNames(typeof(SlideTransitionID));
				Array values = Enum.GetValues(typeof(SlideTransitionID));
				for(int i=0; i<names.Length; i++)
				{
					comboTransitionType.Items.Add (new TransitionType (Global.LM.GetString (names[i]), (int)values.GetValue(i)));
				}

				int id = 0;
				// Defaults to 0 (Cut); an id matching no item leaves the combo with no selection.
				id = Global.SM.GetPropertyAsInt ("Photo.TransitionType", id);
				for (int idx = 0; idx < comboTransitionType.Items.Count; idx++)
				{
					if((comboTransitionType.Items[idx] as TransitionType).Value == id)
					{
						this.comboTransitionType.SelectedIndex = idx;
						break;
					}
				}
				ArrayList filters = Global.SM.GetListProperty ("Photo.Filters");
				if (filters != null)
				{
					for (int idx = 0; idx < filters.Count; idx++)
					{
						// Each pass overwrites Checked, so only the last list entry decides:
						// [PanAndScan] checks the box, while an empty list leaves it unchanged.
						this.checkPanScan.Checked = (filters[idx].Equals(SlideFilterID.PanAndScan)? true: false);
					}
				}
			}
			catch{}
		}
		internal void SetupLanguageCombos ()
		{
			// The same item objects are added to all three language combos, so each combo lists
			// the same languages in the same order.
			ArrayList langs = PMCSettingsManager.ResourceManager.EnumerateLanguages ("SettingsStringTable");

			foreach (PMCSettingsManager.LabeledListItem item in langs)
			{
				this.comboAudioLanguage.Items.Add (item);
				this.comboSubtitleLanguage.Items.Add (item);
				this.comboMenusLanguage.Items.Add (item);
			}
			
			// Set up audio language combo
			int count = 0;
			for (count = 0; count < this.comboAudioLanguage.Items.Count; count++)
			{
				// The comparison ignores case: a stored "en" matches an item whose ID is "EN".
				if ((this.comboAudioLanguage.Items[count] as PMCSettingsManager.LabeledListItem).ID.ToUpper () == (Global.SM.GetProperty ("Movie.AudioLanguage")).ToUpper())
				{
					this.comboAudioLanguage.SelectedIndex = count;
					break;
				}
			}
			// With no match, the first language is chosen, and its SelectedIndexChanged handler
			// writes that ID back.
			if (this.comboAudioLanguage.SelectedIndex == -1 && this.comboAudioLanguage.Items.Count > 0)
			{
				this.comboAudioLanguage.SelectedIndex = 0;
			}

			// Set up subtitle language combo
			for (count = 0; count < this.comboSubtitleLanguage.Items.Count; count++)
			{
				if ((this.comboSubtitleLanguage.Items[count] as PMCSettingsManager.LabeledListItem).ID.ToUpper () == (Global.SM.GetProperty ("Movie.SubtitleLanguage")).ToUpper())
				{
					this.comboSubtitleLanguage.SelectedIndex = count;
					break;
				}
			}
			if (this.comboSubtitleLanguage.SelectedIndex == -1 && this.comboSubtitleLanguage.Items.Count > 0)
			{
				this.comboSubtitleLanguage.SelectedIndex = 0;
			}

			// Set up Menu languages combo
			for (count = 0; count < this.comboMenusLanguage.Items.Count; count++)
			{
				if ((this.comboMenusLanguage.Items[count] as PMCSettingsManager.LabeledListItem).ID.ToUpper () == (Global.SM.GetProperty ("Movie.MenuLanguage")).ToUpper())
				{
					this.comboMenusLanguage.SelectedIndex = count;
					break;
				}
			}
			if (this.comboMenusLanguage.SelectedIndex == -1 && this.comboMenusLanguage.Items.Count > 0)
			{
				this.comboMenusLanguage.SelectedIndex = 0;
			}
		}

		internal void EnumerateAudioPlaylists ()
		{
			try 
			{
				// Falls back to the literal "none" when no label is found;
				// comboSlidePlaylist_SelectedIndexChanged uses the same rule to recognise this
				// entry.
				string none = Global.LM.GetString("LBL_NONE");
				if (none == null)
					none = "none";

				this.comboSlidePlaylist.Items.Add (none);
				BaseMediaItemQuery_AllAudioPlayList q = new BaseMediaItemQuery_AllAudioPlayList ();
				IQueryResult mediaResult = q.Execute();

				// A null result leaves only the none entry in the combo.
				if (mediaResult == null)
					return;

				for(int i=0; i<mediaResult.Count; i++)
				{
					// Any exception here, such as an item that is not a Playlist, is swallowed by
					// the catch below and ends the fill early.
					this.comboSlidePlaylist.Items.Add ((mediaResult.Items[i] as Playlist).Name);
				}
			}
			catch{}
		}

		internal void EnumerateVideoPlaylists ()
		{
			try 
			{
				string none = Global.LM.GetString("LBL_NONE");
				if (none == null)
					none = "none";

				this.comboVisualization.Items.Add (none);
				BaseMediaItemQuery_AllVideoPlayList q = new BaseMediaItemQuery_AllVideoPlayList ();
				IQueryResult mediaResult = q.Execute();

				if (mediaResult == null)
					return;

				for(int i=0; i<mediaResult.Count; i++)
				{
					this.comboVisualization.Items.Add ((mediaResult.Items[i] as Playlist).Name);
				}
			}
			catch{}
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PlaybackPanel));
			this.panelMusicPlayback = new Elreno.Spezi.Controls.GalrozaPanel();
			this.buttonFreeDBBrowse = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.textboxFreeDBFilePath = new System.Windows.Forms.TextBox();
			this.staticFreeDB = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.checkMusicShuffle = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.checkMusicRepeat = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.checkShowMp3Tag = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.comboVisualization = new System.Windows.Forms.ComboBox();
			this.textVisualization = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.panelDvdPlayback = new Elreno.Spezi.Controls.GalrozaPanel();
			this.checkMovieShuffle = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.checkMovieRepeat = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.checkEnableSubtitles = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.comboSubtitleLanguage = new System.Windows.Forms.ComboBox();
			this.textSubtitleLanguage = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.comboAudioLanguage = new System.Windows.Forms.ComboBox();
			this.textAudioLanguage = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.comboMenusLanguage = new System.Windows.Forms.ComboBox();
			this.textMenuLanguage = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.panelPhotoSlideShow = new Elreno.Spezi.Controls.GalrozaPanel();
			this.checkPhotoShuffle = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.checkPhotoRepeat = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.comboSlidePlaylist = new System.Windows.Forms.ComboBox();
			this.numericSlideDuration = new System.Windows.Forms.NumericUpDown();
			this.textSlideSeconds = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.checkShowPhotoCaptions = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.comboTransitionType = new System.Windows.Forms.ComboBox();
			this.textBackgroundMusicPlaylist = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textTransitionType = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textSlideDuration = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.checkColorCorrect = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.checkPanScan = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.panelGeneral = new BraviVia.PMC.Settings.Base.Controls.PageHeaderControl();
			this.checkCDAutoPlayback = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.panelCDAutoStart = new Elreno.Spezi.Controls.GalrozaPanel();
			this.panelMusicPlayback.SuspendLayout();
			this.panelDvdPlayback.SuspendLayout();
			this.panelPhotoSlideShow.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericSlideDuration)).BeginInit();
			this.panelGeneral.SuspendLayout();
			this.panelCDAutoStart.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelMusicPlayback
			// 
			this.panelMusicPlayback.ControlID = "";
			this.panelMusicPlayback.Controls.Add(this.buttonFreeDBBrowse);
			this.panelMusicPlayback.Controls.Add(this.textboxFreeDBFilePath);
			this.panelMusicPlayback.Controls.Add(this.staticFreeDB);
			this.panelMusicPlayback.Controls.Add(this.checkMusicShuffle);
			this.panelMusicPlayback.Controls.Add(this.checkMusicRepeat);
			this.panelMusicPlayback.Controls.Add(this.checkShowMp3Tag);
			this.panelMusicPlayback.Controls.Add(this.comboVisualization);
			this.panelMusicPlayback.Controls.Add(this.textVisualization);
			this.panelMusicPlayback.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panelMusicPlayback.GroupBoxCaption = "Music playback";
			this.panelMusicPlayback.HasOutline = true;
			this.panelMusicPlayback.Location = new System.Drawing.Point(8, 80);
			this.panelMusicPlayback.Name = "panelMusicPlayback";
			this.panelMusicPlayback.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.panelMusicPlayback.OutlineWidth = 1F;
			this.panelMusicPlayback.RescaleMode = false;
			this.panelMusicPlayback.Size = new System.Drawing.Size(408, 176);
			this.panelMusicPlayback.TabIndex = 1;
			this.panelMusicPlayback.Text = "Music playback";
			this.panelMusicPlayback.Transparency = 1;
			// 
			// buttonFreeDBBrowse
			// 
			this.buttonFreeDBBrowse.BackColor = System.Drawing.Color.Transparent;
			this.buttonFreeDBBrowse.ClickSound = "";
			this.buttonFreeDBBrowse.ControlID = null;
			this.buttonFreeDBBrowse.DoubleBuffer = false;
			this.buttonFreeDBBrowse.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonFreeDBBrowse.GotFocusSound = "";
			this.buttonFreeDBBrowse.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("buttonFreeDBBrowse.ImageDisabled")));
			this.buttonFreeDBBrowse.ImageDown = ((System.Drawing.Image)(resources.GetObject("buttonFreeDBBrowse.ImageDown")));
			this.buttonFreeDBBrowse.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("buttonFreeDBBrowse.ImageMouseOver")));
			this.buttonFreeDBBrowse.ImageNormal = ((System.Drawing.Image)(resources.GetObject("buttonFreeDBBrowse.ImageNormal")));
			this.buttonFreeDBBrowse.ImageStretch = true;
			this.buttonFreeDBBrowse.Location = new System.Drawing.Point(72, 136);
			this.buttonFreeDBBrowse.LostFocusSound = "";
			this.buttonFreeDBBrowse.Name = "buttonFreeDBBrowse";
			this.buttonFreeDBBrowse.Selectable = true;
			this.buttonFreeDBBrowse.Size = new System.Drawing.Size(126, 29);
			this.buttonFreeDBBrowse.TabIndex = 13;
			this.buttonFreeDBBrowse.Text = "Bro&wse...";
			this.buttonFreeDBBrowse.ToolTip = "";
			this.buttonFreeDBBrowse.Click += new EventHandler(buttonFreeDBBrowse_Click);
			// 
			// textboxFreeDBFilePath
			// 
			this.textboxFreeDBFilePath.Font = new System.Drawing.Font("Arial", 9.75F);
			this.textboxFreeDBFilePath.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.textboxFreeDBFilePath.Location = new System.Drawing.Point(16, 104);
			this.textboxFreeDBFilePath.Name = "textboxFreeDBFilePath";
			this.textboxFreeDBFilePath.ReadOnly = true;
			this.textboxFreeDBFilePath.Size = new System.Drawing.Size(184, 22);
			this.textboxFreeDBFilePath.TabIndex = 12;
			this.textboxFreeDBFilePath.Text = "None";
			this.textboxFreeDBFilePath.TextChanged += new EventHandler(textboxFreeDBFilePath_TextChanged);
			// 
			// staticFreeDB
			// 
			this.staticFreeDB.AllowDrop = true;
			this.staticFreeDB.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.staticFreeDB.BackColor = System.Drawing.Color.Transparent;
			this.staticFreeDB.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.staticFreeDB.ControlID = null;
			this.staticFreeDB.DoubleBuffer = true;
			this.staticFreeDB.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.staticFreeDB.Location = new System.Drawing.Point(16, 80);
			this.staticFreeDB.MaxVisibleLines = 1;
			this.staticFreeDB.Name = "staticFreeDB";
			this.staticFreeDB.Offset = new System.Drawing.Point(0, 0);
			this.staticFreeDB.Selectable = false;
			this.staticFreeDB.Size = new System.Drawing.Size(300, 24);
			this.staticFreeDB.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.staticFreeDB.TabIndex = 7;
			this.staticFreeDB.Text = "Local free DB database:";
			this.staticFreeDB.TextTransparency = 1;
			this.staticFreeDB.ToolTip = "";
			this.staticFreeDB.Transparency = 0;
			this.staticFreeDB.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// checkMusicShuffle
			// 
			this.checkMusicShuffle.BackColor = System.Drawing.Color.Transparent;
			this.checkMusicShuffle.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.checkMusicShuffle.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.checkMusicShuffle.Checked = false;
			this.checkMusicShuffle.ClickSound = "";
			this.checkMusicShuffle.ControlID = null;
			this.checkMusicShuffle.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.checkMusicShuffle.DoubleBuffer = false;
			this.checkMusicShuffle.GotFocusSound = "";
			this.checkMusicShuffle.ImageChecked = ((System.Drawing.Image)(resources.GetObject("checkMusicShuffle.ImageChecked")));
			this.checkMusicShuffle.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("checkMusicShuffle.ImageCheckedDisabled")));
			this.checkMusicShuffle.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("checkMusicShuffle.ImageCheckedDown")));
			this.checkMusicShuffle.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("checkMusicShuffle.ImageCheckedMouseOver")));
			this.checkMusicShuffle.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("checkMusicShuffle.ImageDisabled")));
			this.checkMusicShuffle.ImageDown = ((System.Drawing.Image)(resources.GetObject("checkMusicShuffle.ImageDown")));
			this.checkMusicShuffle.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("checkMusicShuffle.ImageMouseOver")));
			this.checkMusicShuffle.ImageNormal = ((System.Drawing.Image)(resources.GetObject("checkMusicShuffle.ImageNormal")));
			this.checkMusicShuffle.Location = new System.Drawing.Point(208, 136);
			this.checkMusicShuffle.LostFocusSound = "";
			this.checkMusicShuffle.Name = "checkMusicShuffle";
			this.checkMusicShuffle.Offset = new System.Drawing.Point(24, 0);
			this.checkMusicShuffle.Selectable = true;
			this.checkMusicShuffle.Size = new System.Drawing.Size(208, 24);
			this.checkMusicShuffle.TabIndex = 6;
			this.checkMusicShuffle.Text = "shuffle playlist";
			this.checkMusicShuffle.ToolTip = "";
			this.checkMusicShuffle.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.checkMusicShuffle_CheckedChanged);
			// 
			// checkMusicRepeat
			// 
			this.checkMusicRepeat.BackColor = System.Drawing.Color.Transparent;
			this.checkMusicRepeat.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.checkMusicRepeat.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.checkMusicRepeat.Checked = false;
			this.checkMusicRepeat.ClickSound = "";
			this.checkMusicRepeat.ControlID = null;
			this.checkMusicRepeat.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.checkMusicRepeat.DoubleBuffer = false;
			this.checkMusicRepeat.GotFocusSound = "";
			this.checkMusicRepeat.ImageChecked = ((System.Drawing.Image)(resources.GetObject("checkMusicRepeat.ImageChecked")));
			this.checkMusicRepeat.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("checkMusicRepeat.ImageCheckedDisabled")));
			this.checkMusicRepeat.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("checkMusicRepeat.ImageCheckedDown")));
			this.checkMusicRepeat.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("checkMusicRepeat.ImageCheckedMouseOver")));
			this.checkMusicRepeat.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("checkMusicRepeat.ImageDisabled")));
			this.checkMusicRepeat.ImageDown = ((System.Drawing.Image)(resources.GetObject("checkMusicRepeat.ImageDown")));
			this.checkMusicRepeat.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("checkMusicRepeat.ImageMouseOver")));
			this.checkMusicRepeat.ImageNormal = ((System.Drawing.Image)(resources.GetObject("checkMusicRepeat.ImageNormal")));
			this.checkMusicRepeat.Location = new System.Drawing.Point(208, 112);
			this.checkMusicRepeat.LostFocusSound = "";
			this.checkMusicRepeat.Name = "checkMusicRepeat";
			this.checkMusicRepeat.Offset = new System.Drawing.Point(24, 0);
			this.checkMusicRepeat.Selectable = true;
			this.checkMusicRepeat.Size = new System.Drawing.Size(208, 24);
			this.checkMusicRepeat.TabIndex = 5;
			this.checkMusicRepeat.Text = "repeat playlist";
			this.checkMusicRepeat.ToolTip = "";
			this.checkMusicRepeat.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.checkMusicRepeat_CheckedChanged);
			// 
			// checkShowMp3Tag
			// 
			this.checkShowMp3Tag.BackColor = System.Drawing.Color.Transparent;
			this.checkShowMp3Tag.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.checkShowMp3Tag.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.checkShowMp3Tag.Checked = false;
			this.checkShowMp3Tag.ClickSound = "";
			this.checkShowMp3Tag.ControlID = null;
			this.checkShowMp3Tag.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.checkShowMp3Tag.DoubleBuffer = false;
			this.checkShowMp3Tag.GotFocusSound = "";
			this.checkShowMp3Tag.ImageChecked = ((System.Drawing.Image)(resources.GetObject("checkShowMp3Tag.ImageChecked")));
			this.checkShowMp3Tag.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("checkShowMp3Tag.ImageCheckedDisabled")));
			this.checkShowMp3Tag.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("checkShowMp3Tag.ImageCheckedDown")));
			this.checkShowMp3Tag.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("checkShowMp3Tag.ImageCheckedMouseOver")));
			this.checkShowMp3Tag.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("checkShowMp3Tag.ImageDisabled")));
			this.checkShowMp3Tag.ImageDown = ((System.Drawing.Image)(resources.GetObject("checkShowMp3Tag.ImageDown")));
			this.checkShowMp3Tag.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("checkShowMp3Tag.ImageMouseOver")));
			this.checkShowMp3Tag.ImageNormal = ((System.Drawing.Image)(resources.GetObject("checkShowMp3Tag.ImageNormal")));
			this.checkShowMp3Tag.Location = new System.Drawing.Point(208, 32);
			this.checkShowMp3Tag.LostFocusSound = "";
			this.checkShowMp3Tag.Name = "checkShowMp3Tag";
			this.checkShowMp3Tag.Offset = new System.Drawing.Point(24, 0);
			this.checkShowMp3Tag.Selectable = true;
			this.checkShowMp3Tag.Size = new System.Drawing.Size(208, 24);
			this.checkShowMp3Tag.TabIndex = 0;
			this.checkShowMp3Tag.Text = "Show MP&3 tag info";
			this.checkShowMp3Tag.ToolTip = "";
			this.checkShowMp3Tag.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.checkShowMp3Tag_CheckedChanged);
			// 
			// comboVisualization
			// 
			this.comboVisualization.Location = new System.Drawing.Point(16, 48);
			this.comboVisualization.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.comboVisualization.Name = "comboVisualization";
			this.comboVisualization.Size = new System.Drawing.Size(184, 24);
			this.comboVisualization.TabIndex = 1;
			this.comboVisualization.Text = "None";
			this.comboVisualization.SelectedIndexChanged += new System.EventHandler(this.comboVisualization_SelectedIndexChanged);
			// 
			// textVisualization
			// 
			this.textVisualization.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textVisualization.BackColor = System.Drawing.Color.Transparent;
			this.textVisualization.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textVisualization.ControlID = null;
			this.textVisualization.DoubleBuffer = true;
			this.textVisualization.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textVisualization.Location = new System.Drawing.Point(16, 24);
			this.textVisualization.MaxVisibleLines = 1;
			this.textVisualization.Name = "textVisualization";
			this.textVisualization.Offset = new System.Drawing.Point(0, 0);
			this.textVisualization.Selectable = false;
			this.textVisualization.Size = new System.Drawing.Size(200, 24);
			this.textVisualization.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textVisualization.TabIndex = 0;
			this.textVisualization.Text = "Static &visualization:";
			this.textVisualization.TextTransparency = 1;
			this.textVisualization.ToolTip = "";
			this.textVisualization.Transparency = 0;
			this.textVisualization.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// panelDvdPlayback
			// 
			this.panelDvdPlayback.ControlID = "";
			this.panelDvdPlayback.Controls.Add(this.checkMovieShuffle);
			this.panelDvdPlayback.Controls.Add(this.checkMovieRepeat);
			this.panelDvdPlayback.Controls.Add(this.checkEnableSubtitles);
			this.panelDvdPlayback.Controls.Add(this.comboSubtitleLanguage);
			this.panelDvdPlayback.Controls.Add(this.textSubtitleLanguage);
			this.panelDvdPlayback.Controls.Add(this.comboAudioLanguage);
			this.panelDvdPlayback.Controls.Add(this.textAudioLanguage);
			this.panelDvdPlayback.Controls.Add(this.comboMenusLanguage);
			this.panelDvdPlayback.Controls.Add(this.textMenuLanguage);
			this.panelDvdPlayback.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panelDvdPlayback.GroupBoxCaption = "Movies and DVD playback";
			this.panelDvdPlayback.HasOutline = true;
			this.panelDvdPlayback.Location = new System.Drawing.Point(424, 168);
			this.panelDvdPlayback.Name = "panelDvdPlayback";
			this.panelDvdPlayback.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.panelDvdPlayback.OutlineWidth = 1F;
			this.panelDvdPlayback.RescaleMode = false;
			this.panelDvdPlayback.Size = new System.Drawing.Size(216, 288);
			this.panelDvdPlayback.TabIndex = 2;
			this.panelDvdPlayback.Text = "Movies and DVD playback";
			this.panelDvdPlayback.Transparency = 1;
			this.panelDvdPlayback.Paint += new PaintEventHandler(this.panelDvdPlayback_Paint);
			// 
			// checkMovieShuffle
			// 
			this.checkMovieShuffle.BackColor = System.Drawing.Color.Transparent;
			this.checkMovieShuffle.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.checkMovieShuffle.Checked = false;
			this.checkMovieShuffle.ClickSound = "";
			this.checkMovieShuffle.ControlID = null;
			this.checkMovieShuffle.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.checkMovieShuffle.DoubleBuffer = false;
			this.checkMovieShuffle.GotFocusSound = "";
			this.checkMovieShuffle.ImageChecked = ((System.Drawing.Image)(resources.GetObject("checkMovieShuffle.ImageChecked")));
			this.checkMovieShuffle.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("checkMovieShuffle.ImageCheckedDisabled")));
			this.checkMovieShuffle.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("checkMovieShuffle.ImageCheckedDown")));
			this.checkMovieShuffle.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("checkMovieShuffle.ImageCheckedMouseOver")));
			this.checkMovieShuffle.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("checkMovieShuffle.ImageDisabled")));
			this.checkMovieShuffle.ImageDown = ((System.Drawing.Image)(resources.GetObject("checkMovieShuffle.ImageDown")));
			this.checkMovieShuffle.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("checkMovieShuffle.ImageMouseOver")));
			this.checkMovieShuffle.ImageNormal = ((System.Drawing.Image)(resources.GetObject("checkMovieShuffle.ImageNormal")));
			this.checkMovieShuffle.Location = new System.Drawing.Point(8, 248);
			this.checkMovieShuffle.LostFocusSound = "";
			this.checkMovieShuffle.Name = "checkMovieShuffle";
			this.checkMovieShuffle.Offset = new System.Drawing.Point(24, 0);
			this.checkMovieShuffle.Selectable = true;
			this.checkMovieShuffle.Size = new System.Drawing.Size(208, 24);
			this.checkMovieShuffle.TabIndex = 8;
			this.checkMovieShuffle.Text = "shuffle playlist";
			this.checkMovieShuffle.ToolTip = "";
			this.checkMovieShuffle.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.checkMovieShuffle_CheckedChanged);
			// 
			// checkMovieRepeat
			// 
			this.checkMovieRepeat.BackColor = System.Drawing.Color.Transparent;
			this.checkMovieRepeat.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.checkMovieRepeat.Checked = false;
			this.checkMovieRepeat.ClickSound = "";
			this.checkMovieRepeat.ControlID = null;
			this.checkMovieRepeat.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.checkMovieRepeat.DoubleBuffer = false;
			this.checkMovieRepeat.GotFocusSound = "";
			this.checkMovieRepeat.ImageChecked = ((System.Drawing.Image)(resources.GetObject("checkMovieRepeat.ImageChecked")));
			this.checkMovieRepeat.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("checkMovieRepeat.ImageCheckedDisabled")));
			this.checkMovieRepeat.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("checkMovieRepeat.ImageCheckedDown")));
			this.checkMovieRepeat.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("checkMovieRepeat.ImageCheckedMouseOver")));
			this.checkMovieRepeat.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("checkMovieRepeat.ImageDisabled")));
			this.checkMovieRepeat.ImageDown = ((System.Drawing.Image)(resources.GetObject("checkMovieRepeat.ImageDown")));
			this.checkMovieRepeat.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("checkMovieRepeat.ImageMouseOver")));
			this.checkMovieRepeat.ImageNormal = ((System.Drawing.Image)(resources.GetObject("checkMovieRepeat.ImageNormal")));
			this.checkMovieRepeat.Location = new System.Drawing.Point(8, 224);
			this.checkMovieRepeat.LostFocusSound = "";
			this.checkMovieRepeat.Name = "checkMovieRepeat";
			this.checkMovieRepeat.Offset = new System.Drawing.Point(24, 0);
			this.checkMovieRepeat.Selectable = true;
			this.checkMovieRepeat.Size = new System.Drawing.Size(208, 24);
			this.checkMovieRepeat.TabIndex = 7;
			this.checkMovieRepeat.Text = "repeat playlist";
			this.checkMovieRepeat.ToolTip = "";
			this.checkMovieRepeat.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.checkMovieRepeat_CheckedChanged);
			// 
			// checkEnableSubtitles
			// 
			this.checkEnableSubtitles.BackColor = System.Drawing.Color.Transparent;
			this.checkEnableSubtitles.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.checkEnableSubtitles.Checked = false;
			this.checkEnableSubtitles.ClickSound = "";
			this.checkEnableSubtitles.ControlID = null;
			this.checkEnableSubtitles.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.checkEnableSubtitles.DoubleBuffer = false;
			this.checkEnableSubtitles.GotFocusSound = "";
			this.checkEnableSubtitles.ImageChecked = ((System.Drawing.Image)(resources.GetObject("checkEnableSubtitles.ImageChecked")));
			this.checkEnableSubtitles.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("checkEnableSubtitles.ImageCheckedDisabled")));
			this.checkEnableSubtitles.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("checkEnableSubtitles.ImageCheckedDown")));
			this.checkEnableSubtitles.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("checkEnableSubtitles.ImageCheckedMouseOver")));
			this.checkEnableSubtitles.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("checkEnableSubtitles.ImageDisabled")));
			this.checkEnableSubtitles.ImageDown = ((System.Drawing.Image)(resources.GetObject("checkEnableSubtitles.ImageDown")));
			this.checkEnableSubtitles.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("checkEnableSubtitles.ImageMouseOver")));
			this.checkEnableSubtitles.ImageNormal = ((System.Drawing.Image)(resources.GetObject("checkEnableSubtitles.ImageNormal")));
			this.checkEnableSubtitles.Location = new System.Drawing.Point(8, 184);
			this.checkEnableSubtitles.LostFocusSound = "";
			this.checkEnableSubtitles.Name = "checkEnableSubtitles";
			this.checkEnableSubtitles.Offset = new System.Drawing.Point(24, 0);
			this.checkEnableSubtitles.Selectable = true;
			this.checkEnableSubtitles.Size = new System.Drawing.Size(200, 24);
			this.checkEnableSubtitles.TabIndex = 6;
			this.checkEnableSubtitles.Text = "&Enable subtitles";
			this.checkEnableSubtitles.ToolTip = "";
			this.checkEnableSubtitles.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.checkEnableSubtitles_CheckedChanged);
			// 
			// comboSubtitleLanguage
			// 
			this.comboSubtitleLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboSubtitleLanguage.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.comboSubtitleLanguage.Location = new System.Drawing.Point(8, 152);
			this.comboSubtitleLanguage.Name = "comboSubtitleLanguage";
			this.comboSubtitleLanguage.Size = new System.Drawing.Size(184, 24);
			this.comboSubtitleLanguage.TabIndex = 3;
			this.comboSubtitleLanguage.SelectedIndexChanged += new System.EventHandler(this.comboSubtitleLanguage_SelectedIndexChanged);
			// 
			// textSubtitleLanguage
			// 
			this.textSubtitleLanguage.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textSubtitleLanguage.BackColor = System.Drawing.Color.Transparent;
			this.textSubtitleLanguage.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textSubtitleLanguage.ControlID = null;
			this.textSubtitleLanguage.DoubleBuffer = true;
			this.textSubtitleLanguage.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textSubtitleLanguage.Location = new System.Drawing.Point(8, 128);
			this.textSubtitleLanguage.MaxVisibleLines = 1;
			this.textSubtitleLanguage.Name = "textSubtitleLanguage";
			this.textSubtitleLanguage.Offset = new System.Drawing.Point(0, 0);
			this.textSubtitleLanguage.Selectable = false;
			this.textSubtitleLanguage.Size = new System.Drawing.Size(176, 24);
			this.textSubtitleLanguage.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textSubtitleLanguage.TabIndex = 2;
			this.textSubtitleLanguage.TabStop = false;
			this.textSubtitleLanguage.Text = "&Subtitle language:";
			this.textSubtitleLanguage.TextTransparency = 1;
			this.textSubtitleLanguage.ToolTip = "";
			this.textSubtitleLanguage.Transparency = 0;
			this.textSubtitleLanguage.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// comboAudioLanguage
			// 
			this.comboAudioLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboAudioLanguage.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.comboAudioLanguage.Location = new System.Drawing.Point(8, 40);
			this.comboAudioLanguage.Name = "comboAudioLanguage";
			this.comboAudioLanguage.Size = new System.Drawing.Size(184, 24);
			this.comboAudioLanguage.TabIndex = 2;
			this.comboAudioLanguage.SelectedIndexChanged += new System.EventHandler(this.comboAudioLanguage_SelectedIndexChanged);
			// 
			// textAudioLanguage
			// 
			this.textAudioLanguage.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textAudioLanguage.BackColor = System.Drawing.Color.Transparent;
			this.textAudioLanguage.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textAudioLanguage.ControlID = null;
			this.textAudioLanguage.DoubleBuffer = true;
			this.textAudioLanguage.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textAudioLanguage.Location = new System.Drawing.Point(8, 16);
			this.textAudioLanguage.MaxVisibleLines = 1;
			this.textAudioLanguage.Name = "textAudioLanguage";
			this.textAudioLanguage.Offset = new System.Drawing.Point(0, 0);
			this.textAudioLanguage.Selectable = false;
			this.textAudioLanguage.Size = new System.Drawing.Size(176, 24);
			this.textAudioLanguage.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textAudioLanguage.TabIndex = 0;
			this.textAudioLanguage.TabStop = false;
			this.textAudioLanguage.Text = "&Audio language:";
			this.textAudioLanguage.TextTransparency = 1;
			this.textAudioLanguage.ToolTip = "";
			this.textAudioLanguage.Transparency = 0;
			this.textAudioLanguage.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// comboMenusLanguage
			// 
			this.comboMenusLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboMenusLanguage.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.comboMenusLanguage.Location = new System.Drawing.Point(8, 96);
			this.comboMenusLanguage.Name = "comboMenusLanguage";
			this.comboMenusLanguage.Size = new System.Drawing.Size(184, 24);
			this.comboMenusLanguage.TabIndex = 4;
			this.comboMenusLanguage.SelectedIndexChanged += new System.EventHandler(this.comboMenusLanguage_SelectedIndexChanged);
			// 
			// textMenuLanguage
			// 
			this.textMenuLanguage.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textMenuLanguage.BackColor = System.Drawing.Color.Transparent;
			this.textMenuLanguage.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textMenuLanguage.ControlID = null;
			this.textMenuLanguage.DoubleBuffer = true;
			this.textMenuLanguage.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textMenuLanguage.Location = new System.Drawing.Point(8, 72);
			this.textMenuLanguage.MaxVisibleLines = 1;
			this.textMenuLanguage.Name = "textMenuLanguage";
			this.textMenuLanguage.Offset = new System.Drawing.Point(0, 0);
			this.textMenuLanguage.Selectable = false;
			this.textMenuLanguage.Size = new System.Drawing.Size(176, 24);
			this.textMenuLanguage.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textMenuLanguage.TabIndex = 4;
			this.textMenuLanguage.TabStop = false;
			this.textMenuLanguage.Text = "&Menu language:";
			this.textMenuLanguage.TextTransparency = 1;
			this.textMenuLanguage.ToolTip = "";
			this.textMenuLanguage.Transparency = 0;
			this.textMenuLanguage.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// panelPhotoSlideShow
			// 
			this.panelPhotoSlideShow.ControlID = "";
			this.panelPhotoSlideShow.Controls.Add(this.checkPhotoShuffle);
			this.panelPhotoSlideShow.Controls.Add(this.checkPhotoRepeat);
			this.panelPhotoSlideShow.Controls.Add(this.comboSlidePlaylist);
			this.panelPhotoSlideShow.Controls.Add(this.numericSlideDuration);
			this.panelPhotoSlideShow.Controls.Add(this.textSlideSeconds);
			this.panelPhotoSlideShow.Controls.Add(this.checkShowPhotoCaptions);
			this.panelPhotoSlideShow.Controls.Add(this.comboTransitionType);
			this.panelPhotoSlideShow.Controls.Add(this.textBackgroundMusicPlaylist);
			this.panelPhotoSlideShow.Controls.Add(this.textTransitionType);
			this.panelPhotoSlideShow.Controls.Add(this.textSlideDuration);
			this.panelPhotoSlideShow.Controls.Add(this.checkColorCorrect);
			this.panelPhotoSlideShow.Controls.Add(this.checkPanScan);
			this.panelPhotoSlideShow.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panelPhotoSlideShow.GroupBoxCaption = "Photo slide show";
			this.panelPhotoSlideShow.HasOutline = true;
			this.panelPhotoSlideShow.Location = new System.Drawing.Point(8, 264);
			this.panelPhotoSlideShow.Name = "panelPhotoSlideShow";
			this.panelPhotoSlideShow.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.panelPhotoSlideShow.OutlineWidth = 1F;
			this.panelPhotoSlideShow.RescaleMode = false;
			this.panelPhotoSlideShow.Size = new System.Drawing.Size(408, 192);
			this.panelPhotoSlideShow.TabIndex = 3;
			this.panelPhotoSlideShow.Text = "Photo slide show";
			this.panelPhotoSlideShow.Transparency = 1;
			// 
			// checkPhotoShuffle
			// 
			this.checkPhotoShuffle.BackColor = System.Drawing.Color.Transparent;
			this.checkPhotoShuffle.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.checkPhotoShuffle.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.checkPhotoShuffle.Checked = false;
			this.checkPhotoShuffle.ClickSound = "";
			this.checkPhotoShuffle.ControlID = null;
			this.checkPhotoShuffle.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.checkPhotoShuffle.DoubleBuffer = false;
			this.checkPhotoShuffle.GotFocusSound = "";
			this.checkPhotoShuffle.ImageChecked = ((System.Drawing.Image)(resources.GetObject("checkPhotoShuffle.ImageChecked")));
			this.checkPhotoShuffle.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("checkPhotoShuffle.ImageCheckedDisabled")));
			this.checkPhotoShuffle.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("checkPhotoShuffle.ImageCheckedDown")));
			this.checkPhotoShuffle.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("checkPhotoShuffle.ImageCheckedMouseOver")));
			this.checkPhotoShuffle.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("checkPhotoShuffle.ImageDisabled")));
			this.checkPhotoShuffle.ImageDown = ((System.Drawing.Image)(resources.GetObject("checkPhotoShuffle.ImageDown")));
			this.checkPhotoShuffle.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("checkPhotoShuffle.ImageMouseOver")));
			this.checkPhotoShuffle.ImageNormal = ((System.Drawing.Image)(resources.GetObject("checkPhotoShuffle.ImageNormal")));
			this.checkPhotoShuffle.Location = new System.Drawing.Point(208, 152);
			this.checkPhotoShuffle.LostFocusSound = "";
			this.checkPhotoShuffle.Name = "checkPhotoShuffle";
			this.checkPhotoShuffle.Offset = new System.Drawing.Point(24, 0);
			this.checkPhotoShuffle.Selectable = true;
			this.checkPhotoShuffle.Size = new System.Drawing.Size(208, 24);
			this.checkPhotoShuffle.TabIndex = 15;
			this.checkPhotoShuffle.Text = "shuffle playlist";
			this.checkPhotoShuffle.ToolTip = "";
			this.checkPhotoShuffle.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.checkPhotoShuffle_CheckedChanged);
			// 
			// checkPhotoRepeat
			// 
			this.checkPhotoRepeat.BackColor = System.Drawing.Color.Transparent;
			this.checkPhotoRepeat.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.checkPhotoRepeat.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.checkPhotoRepeat.Checked = false;
			this.checkPhotoRepeat.ClickSound = "";
			this.checkPhotoRepeat.ControlID = null;
			this.checkPhotoRepeat.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.checkPhotoRepeat.DoubleBuffer = false;
			this.checkPhotoRepeat.GotFocusSound = "";
			this.checkPhotoRepeat.ImageChecked = ((System.Drawing.Image)(resources.GetObject("checkPhotoRepeat.ImageChecked")));
			this.checkPhotoRepeat.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("checkPhotoRepeat.ImageCheckedDisabled")));
			this.checkPhotoRepeat.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("checkPhotoRepeat.ImageCheckedDown")));
			this.checkPhotoRepeat.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("checkPhotoRepeat.ImageCheckedMouseOver")));
			this.checkPhotoRepeat.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("checkPhotoRepeat.ImageDisabled")));
			this.checkPhotoRepeat.ImageDown = ((System.Drawing.Image)(resources.GetObject("checkPhotoRepeat.ImageDown")));
			this.checkPhotoRepeat.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("checkPhotoRepeat.ImageMouseOver")));
			this.checkPhotoRepeat.ImageNormal = ((System.Drawing.Image)(resources.GetObject("checkPhotoRepeat.ImageNormal")));
			this.checkPhotoRepeat.Location = new System.Drawing.Point(208, 128);
			this.checkPhotoRepeat.LostFocusSound = "";
			this.checkPhotoRepeat.Name = "checkPhotoRepeat";
			this.checkPhotoRepeat.Offset = new System.Drawing.Point(24, 0);
			this.checkPhotoRepeat.Selectable = true;
			this.checkPhotoRepeat.Size = new System.Drawing.Size(208, 24);
			this.checkPhotoRepeat.TabIndex = 14;
			this.checkPhotoRepeat.Text = "repeat playlist";
			this.checkPhotoRepeat.ToolTip = "";
			this.checkPhotoRepeat.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.checkPhotoRepeat_CheckedChanged);
			// 
			// comboSlidePlaylist
			// 
			this.comboSlidePlaylist.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboSlidePlaylist.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.comboSlidePlaylist.Location = new System.Drawing.Point(16, 152);
			this.comboSlidePlaylist.Name = "comboSlidePlaylist";
			this.comboSlidePlaylist.Size = new System.Drawing.Size(184, 24);
			this.comboSlidePlaylist.TabIndex = 8;
			this.comboSlidePlaylist.SelectedIndexChanged += new System.EventHandler(this.comboSlidePlaylist_SelectedIndexChanged);
			// 
			// numericSlideDuration
			// 
			this.numericSlideDuration.Location = new System.Drawing.Point(16, 40);
			this.numericSlideDuration.Maximum = new System.Decimal(new int[] {
																						  30,
																						  0,
																						  0,
																						  0});
			this.numericSlideDuration.Minimum = new System.Decimal(new int[] {
																						  1,
																						  0,
																						  0,
																						  0});
			this.numericSlideDuration.Name = "numericSlideDuration";
			this.numericSlideDuration.Size = new System.Drawing.Size(56, 22);
			this.numericSlideDuration.TabIndex = 6;
			this.numericSlideDuration.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.numericSlideDuration.Value = new System.Decimal(new int[] {
																					   1,
																					   0,
																					   0,
																					   0});
			this.numericSlideDuration.LostFocus += new System.EventHandler(this.numericSlideDuration_ValueChanged);
			this.numericSlideDuration.ValueChanged += new System.EventHandler(this.numericSlideDuration_ValueChanged);
			// 
			// textSlideSeconds
			// 
			this.textSlideSeconds.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textSlideSeconds.BackColor = System.Drawing.Color.Transparent;
			this.textSlideSeconds.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textSlideSeconds.ControlID = null;
			this.textSlideSeconds.DoubleBuffer = true;
			this.textSlideSeconds.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textSlideSeconds.Location = new System.Drawing.Point(80, 40);
			this.textSlideSeconds.MaxVisibleLines = 1;
			this.textSlideSeconds.Name = "textSlideSeconds";
			this.textSlideSeconds.Offset = new System.Drawing.Point(0, 0);
			this.textSlideSeconds.Selectable = false;
			this.textSlideSeconds.Size = new System.Drawing.Size(48, 23);
			this.textSlideSeconds.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textSlideSeconds.TabIndex = 11;
			this.textSlideSeconds.Text = "sec";
			this.textSlideSeconds.TextTransparency = 1;
			this.textSlideSeconds.ToolTip = "";
			this.textSlideSeconds.Transparency = 0;
			this.textSlideSeconds.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// checkShowPhotoCaptions
			// 
			this.checkShowPhotoCaptions.BackColor = System.Drawing.Color.Transparent;
			this.checkShowPhotoCaptions.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.checkShowPhotoCaptions.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.checkShowPhotoCaptions.Checked = false;
			this.checkShowPhotoCaptions.ClickSound = "";
			this.checkShowPhotoCaptions.ControlID = null;
			this.checkShowPhotoCaptions.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.checkShowPhotoCaptions.DoubleBuffer = false;
			this.checkShowPhotoCaptions.GotFocusSound = "";
			this.checkShowPhotoCaptions.ImageChecked = ((System.Drawing.Image)(resources.GetObject("checkShowPhotoCaptions.ImageChecked")));
			this.checkShowPhotoCaptions.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("checkShowPhotoCaptions.ImageCheckedDisabled")));
			this.checkShowPhotoCaptions.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("checkShowPhotoCaptions.ImageCheckedDown")));
			this.checkShowPhotoCaptions.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("checkShowPhotoCaptions.ImageCheckedMouseOver")));
			this.checkShowPhotoCaptions.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("checkShowPhotoCaptions.ImageDisabled")));
			this.checkShowPhotoCaptions.ImageDown = ((System.Drawing.Image)(resources.GetObject("checkShowPhotoCaptions.ImageDown")));
			this.checkShowPhotoCaptions.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("checkShowPhotoCaptions.ImageMouseOver")));
			this.checkShowPhotoCaptions.ImageNormal = ((System.Drawing.Image)(resources.GetObject("checkShowPhotoCaptions.ImageNormal")));
			this.checkShowPhotoCaptions.Location = new System.Drawing.Point(208, 24);
			this.checkShowPhotoCaptions.LostFocusSound = "";
			this.checkShowPhotoCaptions.Name = "checkShowPhotoCaptions";
			this.checkShowPhotoCaptions.Offset = new System.Drawing.Point(24, 0);
			this.checkShowPhotoCaptions.Selectable = true;
			this.checkShowPhotoCaptions.Size = new System.Drawing.Size(208, 24);
			this.checkShowPhotoCaptions.TabIndex = 13;
			this.checkShowPhotoCaptions.Text = "S&how photo captions";
			this.checkShowPhotoCaptions.ToolTip = "";
			this.checkShowPhotoCaptions.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.checkShowPhotoCaptions_CheckedChanged);
			// 
			// comboTransitionType
			// 
			this.comboTransitionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboTransitionType.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.comboTransitionType.Location = new System.Drawing.Point(16, 96);
			this.comboTransitionType.Name = "comboTransitionType";
			this.comboTransitionType.Size = new System.Drawing.Size(184, 24);
			this.comboTransitionType.TabIndex = 7;
			this.comboTransitionType.SelectedIndexChanged += new System.EventHandler(this.comboTransitionType_SelectedIndexChanged);
			// 
			// textBackgroundMusicPlaylist
			// 
			this.textBackgroundMusicPlaylist.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textBackgroundMusicPlaylist.BackColor = System.Drawing.Color.Transparent;
			this.textBackgroundMusicPlaylist.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textBackgroundMusicPlaylist.ControlID = null;
			this.textBackgroundMusicPlaylist.DoubleBuffer = true;
			this.textBackgroundMusicPlaylist.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textBackgroundMusicPlaylist.Location = new System.Drawing.Point(16, 128);
			this.textBackgroundMusicPlaylist.MaxVisibleLines = 1;
			this.textBackgroundMusicPlaylist.Name = "textBackgroundMusicPlaylist";
			this.textBackgroundMusicPlaylist.Offset = new System.Drawing.Point(0, 0);
			this.textBackgroundMusicPlaylist.Selectable = false;
			this.textBackgroundMusicPlaylist.Size = new System.Drawing.Size(176, 24);
			this.textBackgroundMusicPlaylist.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textBackgroundMusicPlaylist.TabIndex = 4;
			this.textBackgroundMusicPlaylist.TabStop = false;
			this.textBackgroundMusicPlaylist.Text = "&Background music playlist:";
			this.textBackgroundMusicPlaylist.TextTransparency = 1;
			this.textBackgroundMusicPlaylist.ToolTip = "";
			this.textBackgroundMusicPlaylist.Transparency = 0;
			this.textBackgroundMusicPlaylist.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textTransitionType
			// 
			this.textTransitionType.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textTransitionType.BackColor = System.Drawing.Color.Transparent;
			this.textTransitionType.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textTransitionType.ControlID = null;
			this.textTransitionType.DoubleBuffer = true;
			this.textTransitionType.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textTransitionType.Location = new System.Drawing.Point(16, 72);
			this.textTransitionType.MaxVisibleLines = 1;
			this.textTransitionType.Name = "textTransitionType";
			this.textTransitionType.Offset = new System.Drawing.Point(0, 0);
			this.textTransitionType.Selectable = false;
			this.textTransitionType.Size = new System.Drawing.Size(176, 24);
			this.textTransitionType.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textTransitionType.TabIndex = 2;
			this.textTransitionType.TabStop = false;
			this.textTransitionType.Text = "&Transition type:";
			this.textTransitionType.TextTransparency = 1;
			this.textTransitionType.ToolTip = "";
			this.textTransitionType.Transparency = 0;
			this.textTransitionType.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textSlideDuration
			// 
			this.textSlideDuration.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textSlideDuration.BackColor = System.Drawing.Color.Transparent;
			this.textSlideDuration.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textSlideDuration.ControlID = null;
			this.textSlideDuration.DoubleBuffer = true;
			this.textSlideDuration.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textSlideDuration.Location = new System.Drawing.Point(16, 16);
			this.textSlideDuration.MaxVisibleLines = 1;
			this.textSlideDuration.Name = "textSlideDuration";
			this.textSlideDuration.Offset = new System.Drawing.Point(0, 0);
			this.textSlideDuration.Selectable = false;
			this.textSlideDuration.Size = new System.Drawing.Size(176, 24);
			this.textSlideDuration.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textSlideDuration.TabIndex = 0;
			this.textSlideDuration.TabStop = false;
			this.textSlideDuration.Text = "&Slide duration:";
			this.textSlideDuration.TextTransparency = 1;
			this.textSlideDuration.ToolTip = "";
			this.textSlideDuration.Transparency = 0;
			this.textSlideDuration.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// checkColorCorrect
			// 
			this.checkColorCorrect.BackColor = System.Drawing.Color.Transparent;
			this.checkColorCorrect.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.checkColorCorrect.Checked = false;
			this.checkColorCorrect.ClickSound = "";
			this.checkColorCorrect.ControlID = null;
			this.checkColorCorrect.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.checkColorCorrect.DoubleBuffer = false;
			this.checkColorCorrect.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkColorCorrect.GotFocusSound = "";
			this.checkColorCorrect.ImageChecked = ((System.Drawing.Image)(resources.GetObject("checkColorCorrect.ImageChecked")));
			this.checkColorCorrect.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("checkColorCorrect.ImageCheckedDisabled")));
			this.checkColorCorrect.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("checkColorCorrect.ImageCheckedDown")));
			this.checkColorCorrect.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("checkColorCorrect.ImageCheckedMouseOver")));
			this.checkColorCorrect.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("checkColorCorrect.ImageDisabled")));
			this.checkColorCorrect.ImageDown = ((System.Drawing.Image)(resources.GetObject("checkColorCorrect.ImageDown")));
			this.checkColorCorrect.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("checkColorCorrect.ImageMouseOver")));
			this.checkColorCorrect.ImageNormal = ((System.Drawing.Image)(resources.GetObject("checkColorCorrect.ImageNormal")));
			this.checkColorCorrect.Location = new System.Drawing.Point(208, 72);
			this.checkColorCorrect.LostFocusSound = "";
			this.checkColorCorrect.Name = "checkColorCorrect";
			this.checkColorCorrect.Offset = new System.Drawing.Point(24, 0);
			this.checkColorCorrect.Selectable = true;
			this.checkColorCorrect.Size = new System.Drawing.Size(208, 24);
			this.checkColorCorrect.TabIndex = 10;
			this.checkColorCorrect.Text = "Color correct";
			this.checkColorCorrect.ToolTip = "";
			this.checkColorCorrect.Visible = false;
			this.checkColorCorrect.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.checkColorCorrect_CheckedChanged);
			// 
			// checkPanScan
			// 
			this.checkPanScan.BackColor = System.Drawing.Color.Transparent;
			this.checkPanScan.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.checkPanScan.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.checkPanScan.Checked = false;
			this.checkPanScan.ClickSound = "";
			this.checkPanScan.ControlID = null;
			this.checkPanScan.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.checkPanScan.DoubleBuffer = false;
			this.checkPanScan.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkPanScan.GotFocusSound = "";
			this.checkPanScan.ImageChecked = ((System.Drawing.Image)(resources.GetObject("checkPanScan.ImageChecked")));
			this.checkPanScan.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("checkPanScan.ImageCheckedDisabled")));
			this.checkPanScan.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("checkPanScan.ImageCheckedDown")));
			this.checkPanScan.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("checkPanScan.ImageCheckedMouseOver")));
			this.checkPanScan.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("checkPanScan.ImageDisabled")));
			this.checkPanScan.ImageDown = ((System.Drawing.Image)(resources.GetObject("checkPanScan.ImageDown")));
			this.checkPanScan.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("checkPanScan.ImageMouseOver")));
			this.checkPanScan.ImageNormal = ((System.Drawing.Image)(resources.GetObject("checkPanScan.ImageNormal")));
			this.checkPanScan.Location = new System.Drawing.Point(208, 48);
			this.checkPanScan.LostFocusSound = "";
			this.checkPanScan.Name = "checkPanScan";
			this.checkPanScan.Offset = new System.Drawing.Point(24, 0);
			this.checkPanScan.Selectable = true;
			this.checkPanScan.Size = new System.Drawing.Size(208, 24);
			this.checkPanScan.TabIndex = 11;
			this.checkPanScan.Text = "Pan and scan";
			this.checkPanScan.ToolTip = "";
			this.checkPanScan.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.checkPanScan_CheckedChanged);
			// 
			// panelGeneral
			// 
			this.panelGeneral.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelPlayback.BackgroundImage")));
			this.panelGeneral.Location = new System.Drawing.Point(0, 0);
			this.panelGeneral.Name = "panelGeneral";
			this.panelGeneral.Size = new System.Drawing.Size(616, 68);
			this.panelGeneral.TabIndex = 7;
			// 
			// checkCDAutoPlayback
			// 
			this.checkCDAutoPlayback.BackColor = System.Drawing.Color.Transparent;
			this.checkCDAutoPlayback.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.checkCDAutoPlayback.Checked = false;
			this.checkCDAutoPlayback.ClickSound = "";
			this.checkCDAutoPlayback.ControlID = null;
			this.checkCDAutoPlayback.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.checkCDAutoPlayback.DoubleBuffer = false;
			this.checkCDAutoPlayback.Font = new System.Drawing.Font("Arial", 9.75F);
			this.checkCDAutoPlayback.GotFocusSound = "";
			this.checkCDAutoPlayback.ImageChecked = ((System.Drawing.Image)(resources.GetObject("checkCDAutoPlayback.ImageChecked")));
			this.checkCDAutoPlayback.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("checkCDAutoPlayback.ImageCheckedDisabled")));
			this.checkCDAutoPlayback.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("checkCDAutoPlayback.ImageCheckedDown")));
			this.checkCDAutoPlayback.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("checkCDAutoPlayback.ImageCheckedMouseOver")));
			this.checkCDAutoPlayback.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("checkCDAutoPlayback.ImageDisabled")));
			this.checkCDAutoPlayback.ImageDown = ((System.Drawing.Image)(resources.GetObject("checkCDAutoPlayback.ImageDown")));
			this.checkCDAutoPlayback.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("checkCDAutoPlayback.ImageMouseOver")));
			this.checkCDAutoPlayback.ImageNormal = ((System.Drawing.Image)(resources.GetObject("checkCDAutoPlayback.ImageNormal")));
			this.checkCDAutoPlayback.Location = new System.Drawing.Point(16, 24);
			this.checkCDAutoPlayback.LostFocusSound = "";
			this.checkCDAutoPlayback.Name = "checkCDAutoPlayback";
			this.checkCDAutoPlayback.Offset = new System.Drawing.Point(24, 0);
			this.checkCDAutoPlayback.Selectable = true;
			this.checkCDAutoPlayback.Size = new System.Drawing.Size(184, 24);
			this.checkCDAutoPlayback.TabIndex = 4;
			this.checkCDAutoPlayback.Text = "CD/DVD autoplayback ";
			this.checkCDAutoPlayback.ToolTip = "";
			this.checkCDAutoPlayback.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.checkCDAutoPlayback_CheckedChanged);
			// 
			// panelCDAutoStart
			// 
			this.panelCDAutoStart.ControlID = "";
			this.panelCDAutoStart.Controls.Add(this.checkCDAutoPlayback);
			this.panelCDAutoStart.Font = new System.Drawing.Font("Arial", 9.75F);
			this.panelCDAutoStart.GroupBoxCaption = "CD/DVD autostart";
			this.panelCDAutoStart.HasOutline = true;
			this.panelCDAutoStart.Location = new System.Drawing.Point(424, 80);
			this.panelCDAutoStart.Name = "panelCDAutoStart";
			this.panelCDAutoStart.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.panelCDAutoStart.OutlineWidth = 1F;
			this.panelCDAutoStart.RescaleMode = false;
			this.panelCDAutoStart.Size = new System.Drawing.Size(208, 72);
			this.panelCDAutoStart.TabIndex = 21;
			this.panelCDAutoStart.Text = "CD/DVD autostart";
			this.panelCDAutoStart.Transparency = 1;
			// 
			// PlaybackPanel
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.Controls.Add(this.panelCDAutoStart);
			this.Controls.Add(this.panelPhotoSlideShow);
			this.Controls.Add(this.panelMusicPlayback);
			this.Controls.Add(this.panelDvdPlayback);
			this.Controls.Add(this.panelGeneral);
			this.Name = "PlaybackPanel";
			this.Size = new System.Drawing.Size(640, 464);
			this.VisibleChanged += new System.EventHandler(this.PlaybackPanel_VisibleChanged);
			this.panelMusicPlayback.ResumeLayout(false);
			this.Layout += new LayoutEventHandler(this.PlaybackPanel_Layout);
			this.panelDvdPlayback.ResumeLayout(false);
			this.panelPhotoSlideShow.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericSlideDuration)).EndInit();
			this.panelGeneral.ResumeLayout(false);
			this.panelCDAutoStart.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Layout
		/// <summary>
		/// Designed left and right column positions and widths, plus the designed panel width, used
		/// as the base for proportional resizing.
		/// </summary>
		private int rSize = 0;
		private int rPos = 0;
		private int lSize = 0;
		private int lPos = 0;
		private int orgWidth = 0;
		private bool bInit = false;

		/// <summary>
		/// Scales each x and width by ClientSize.Width / orgWidth in integer math; at a width of
		/// 800 the right column moves from 424 to 424*800/640 = 530 and grows from 208 to 260, and
		/// the left column goes from 8 and 408 to 10 and 510.
		/// </summary>
		private void PlaybackPanel_Layout(object sender, LayoutEventArgs e)
		{
			// resize and relocate all controls here
			this.panelMusicPlayback.Location = new Point (lPos * this.ClientSize.Width / orgWidth, this.panelMusicPlayback.Location.Y);
			this.panelMusicPlayback.Width = lSize * this.ClientSize.Width / orgWidth;

			this.panelPhotoSlideShow.Location = new Point (lPos * this.ClientSize.Width / orgWidth, this.panelPhotoSlideShow.Location.Y);
			this.panelPhotoSlideShow.Width = lSize * this.ClientSize.Width / orgWidth;	

			this.panelDvdPlayback.Location = new Point (rPos * this.ClientSize.Width / orgWidth, this.panelDvdPlayback.Location.Y);
			this.panelDvdPlayback.Width = rSize * this.ClientSize.Width / orgWidth;

			this.panelCDAutoStart.Location = new Point (rPos * this.ClientSize.Width / orgWidth, this.panelCDAutoStart.Location.Y);
			this.panelCDAutoStart.Width = rSize * this.ClientSize.Width / orgWidth;	

			// The header always spans the full client width at the top-left, keeping its own
			// height.
			this.panelGeneral.Location = new Point (0, 0);
			this.panelGeneral.Size = new Size (this.ClientSize.Width, this.panelGeneral.Height);
		}
		#endregion

		#region Event Handlers

		private void comboColorCorrection_SelectedIndexChanged(object sender, System.EventArgs e)
		{		
		}

		private void checkPhotoShuffle_CheckedChanged(bool newValue) 
		{
			Global.SM.SetPropertyAsBool ("Photo.Shuffle", newValue);
		}

		private void checkPhotoRepeat_CheckedChanged(bool newValue) 
		{
			Global.SM.SetPropertyAsBool ("Photo.Repeat", newValue);
		}
		
		private void checkMovieRepeat_CheckedChanged(bool newValue) 
		{
			Global.SM.SetPropertyAsBool ("Movie.Repeat", newValue);
		}

		private void checkMovieShuffle_CheckedChanged(bool newValue) 
		{
			Global.SM.SetPropertyAsBool ("Movie.Shuffle", newValue);
		}

		private void checkMusicRepeat_CheckedChanged(bool newValue) 
		{
			Global.SM.SetPropertyAsBool ("Music.Repeat", newValue);
		}

		private void checkMusicShuffle_CheckedChanged(bool newValue) 
		{
			Global.SM.SetPropertyAsBool ("Music.Shuffle", newValue);
		}

		private void checkShowPhotoCaptions_CheckedChanged(bool newValue) 
		{
			Global.SM.SetPropertyAsBool ("Photo.DisplayCaption", newValue);
		}

		private void checkCDAutoPlayback_CheckedChanged(bool newValue) 
		{
			Global.SM.SetPropertyAsBool ("General.AutoPlay", newValue);
		}

		/// <summary>
		/// Also wired to LostFocus; stores the decimal as text, e.g. "5", which ReloadControls
		/// reads back as an int.
		/// </summary>
		private void numericSlideDuration_ValueChanged(object sender, System.EventArgs e)
		{
			Global.SM.SetProperty ("Photo.Duration", numericSlideDuration.Value.ToString());
		}
		
		private void comboAudioLanguage_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Stores the item's ID, not its label; ReloadControls matches that ID
			// case-insensitively.
			Global.SM.SetProperty("Movie.AudioLanguage", (comboAudioLanguage.Items[comboAudioLanguage.SelectedIndex] as PMCSettingsManager.LabeledListItem).ID);
		}

		private void comboSubtitleLanguage_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Global.SM.SetProperty("Movie.SubtitleLanguage", (comboSubtitleLanguage.Items[comboSubtitleLanguage.SelectedIndex] as PMCSettingsManager.LabeledListItem).ID);
		}

		private void comboMenusLanguage_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Global.SM.SetProperty("Movie.MenuLanguage", (comboMenusLanguage.Items[comboMenusLanguage.SelectedIndex] as PMCSettingsManager.LabeledListItem).ID);
		}

		private void checkShowMp3Tag_CheckedChanged(bool newValue) 
		{
			Global.SM.SetPropertyAsBool ("Music.ShowTag", newValue);
		}

		// Enable/disable subtitle preference combo
		private void ShowHideSubtitle (bool bShow)
		{
			// The enabled state follows the checkbox itself rather than the bShow argument.
			comboSubtitleLanguage.Enabled = checkEnableSubtitles.Checked;
			textSubtitleLanguage.Enabled = checkEnableSubtitles.Checked;
		}
		private void checkEnableSubtitles_CheckedChanged(bool newValue)
		{
			Global.SM.SetPropertyAsBool ("Movie.DisplaySubtitles", newValue);
			ShowHideSubtitle(newValue);
		}

		private void comboSlidePlaylist_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string none = Global.LM.GetString("LBL_NONE");
			if (none == null)
				none = "none";
			
			string text = this.comboSlidePlaylist.Text;
			// When the combo holds only the none entry, nothing is written; otherwise choosing
			// none stores "" instead of the label.
			if (this.comboSlidePlaylist.SelectedIndex != -1 && comboSlidePlaylist.Items.Count > 1)
				Global.SM.SetProperty ("Photo.MusicPlaylist", (text == none ? "" : text));
		}

		private void comboVisualization_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string none = Global.LM.GetString("LBL_NONE");
			if (none == null)
				none = "none";
			
			string text = this.comboVisualization.Text;
			// Same rule as the slide playlist: no write when only the none entry exists, and "" is
			// stored for none.
			if (this.comboVisualization.SelectedIndex != -1 && comboVisualization.Items.Count > 1)
				Global.SM.SetProperty ("Music.Visualization", (text == none ? "" : text));
		}

		private void comboTransitionType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Stores the TransitionType's integer, e.g. "2" for Push, which
			// EnumerateTransitionList matches against each item's Value.
			int id = (comboTransitionType.Items[comboTransitionType.SelectedIndex] as TransitionType).Value;
			Global.SM.SetProperty ("Photo.TransitionType", id.ToString());
		}

		private void checkPanScan_CheckedChanged(bool newValue) 
		{
			SetFilters();
		}

		private void checkColorCorrect_CheckedChanged(bool newValue) 
		{
			SetFilters();
		}

		private void SetFilters ()
		{
			// The list is rebuilt from scratch on each change, so "Photo.Filters" holds PanAndScan
			// when checkPanScan is checked and is stored empty otherwise.
			ArrayList filters = new ArrayList();
			if (checkPanScan.Checked)
				filters.Add (SlideFilterID.PanAndScan);

			Global.SM.SetListProperty ("Photo.Filters", filters);
		}

		private void PlaybackPanel_VisibleChanged(object sender, System.EventArgs e)
		{				
		}
		private void buttonFreeDBBrowse_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.CheckFileExists			= true;
			dlg.Filter					= "All files (*.*)|*.*";
			dlg.Multiselect				= false;
			dlg.Title					= string.Format("MUSIC_FREE_DB_FILE_DIALOG_TITLE");
			
			// Show the dialog	
			if (DialogResult.OK == dlg.ShowDialog (this))
			{
				string fileName = dlg.FileName;

				// Setting Text raises textboxFreeDBFilePath_TextChanged, which already writes the
				// path; the next line then writes the same value again.
				textboxFreeDBFilePath.Text = fileName;				 
				Global.SM.SetProperty("Music.FreeDBPath", fileName);
			}		
		}

		private void textboxFreeDBFilePath_TextChanged(object sender, System.EventArgs e)
		{
			// Also fires when ReloadControls assigns the stored path, writing it back unchanged.
			Global.SM.SetProperty("Music.FreeDBPath", textboxFreeDBFilePath.Text);
		}

		private void panelDvdPlayback_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		
		}

		// Disable the CD/DVD related options
		private void DisableCdDvdOptions()
		{
			// Nothing in this class re-enables these controls once disabled.
			this.buttonFreeDBBrowse.Enabled					= false;
			this.textboxFreeDBFilePath.Enabled				= false;
			this.checkCDAutoPlayback.Enabled				= false;
			this.comboAudioLanguage.Enabled					= false;
			this.comboMenusLanguage.Enabled					= false;
			this.comboSubtitleLanguage.Enabled				= false;
			this.checkEnableSubtitles.Enabled				= false;			
		}

		#endregion
	}
}
