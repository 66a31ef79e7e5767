/*
 * Loads playback settings for music, movies and DVDs, photo slide shows and CD autoplay from the
 * shared settings manager Global.SM into the panel's controls, then writes each later user change
 * back through the control event handlers. Loading runs only once, on the first activation, after
 * Global.Initialize has run. Because the handlers are wired in InitializeComponent before any
 * values are loaded, setting a combo's SelectedIndex or the path text box's Text during loading
 * raises the matching handler, so some values are written straight back to the store. Combo
 * contents are built by appending without clearing, so each list is filled once per panel
 * instance.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Elreno.Spezi.Controls;

using BraviVia.PMC;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.MediaItems.Queries;
using BraviVia.PMC.Settings;

using BraviVia.OOF;


namespace BraviVia.PMC.Settings
{
  /// <summary>
  /// Settings page whose controls map one-to-one onto string keys in Global.SM, such as
  /// "Photo.Shuffle" or "Movie.AudioLanguage".
  /// </summary>
  public class PlaybackPanel : BraviVia.PMC.Settings.SettingsPanel
  {
    private Elreno.Spezi.Controls.GalrozaPanel panelMusicPlayback;
    private Elreno.Spezi.Controls.GalrozaCheckBox checkShowMp3Tag;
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
    private Elreno.Spezi.Controls.GalrozaPanel panelPlayback;
    private Elreno.Spezi.Controls.GalrozaTextControl textPlaybackLabel;
    private Elreno.Spezi.Controls.GalrozaTextControl textPlaybackDescription;
    private Elreno.Spezi.Controls.GalrozaTextControl textMenuLanguage;
    private Elreno.Spezi.Controls.GalrozaTextControl textTransitionType;
    private Elreno.Spezi.Controls.GalrozaTextControl textSlideSeconds;
    private System.Windows.Forms.NumericUpDown numericSlideDuration;
    private System.Windows.Forms.ComboBox comboSlidePlaylist;
    private System.Windows.Forms.ComboBox comboMenusLanguage;
    private System.Windows.Forms.ComboBox comboTransitionType;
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
    /// <summary>
    /// Set on the first OnActivated so that later activations keep the current control state
    /// instead of reloading and appending duplicate combo entries. Dispose clears it.
    /// </summary>
    private bool bInit = false;


    #region Constructor, destructor
    /// <summary>
    /// InitializeComponent must run first so the controls exist before LanguageManager replaces
    /// their texts.
    /// </summary>
    public PlaybackPanel()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
      
      // load all controls texts from LanguageManager
      Global.LM.SetControlText( this );
    }

    /// <summary>
    /// Global.Initialize runs before ReloadControls because every load step reads Global.SM or
    /// Global.LM.
    /// </summary>
    public override void OnActivated()
    {
      // call base implementation
      base.OnActivated();

      if( !bInit )
      {
        bInit = true;

        Global.Initialize();

        ReloadControls();
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // Clearing the flag means an activation after disposal would reload the controls.
      bInit = false;

      if( disposing )
      {
        if( components != null )
        {
          components.Dispose();
        }
      }

      base.Dispose( disposing );
    }
    #endregion

    #region Windows.Forms Designer generated code
    /// <summary>
    /// Loads all control values from the settings
    /// </summary>
    private void ReloadControls()
    {
      // Load all playlist in comboboxes 
      this.EnumerateVideoPlaylists();

      // Load visualization 
      string sVisualization = Global.SM.GetProperty( "Music.Visualization" );
      // A stored name that is not in the list gives -1, so the first entry, the "none" label, is
      // chosen. Setting SelectedIndex raises comboVisualization_SelectedIndexChanged, which may
      // write the value back.
      int intIdx = this.comboVisualization.Items.IndexOf( sVisualization );
      this.comboVisualization.SelectedIndex = ( -1 == intIdx ) ? 0 : intIdx;

      // Load transitions
      this.EnumerateTransitionList();

      // Load all playlist in comboboxes 
      this.EnumerateAudioPlaylists();  

      // Load Music playlist
      string sPlaylist = Global.SM.GetProperty( "Photo.MusicPlaylist" );
      // Same fallback as the visualization combo. For example, a stored "" is never an item, so
      // index 0 is selected, and if any playlist exists the handler stores "" again.
      intIdx = this.comboSlidePlaylist.Items.IndexOf( sPlaylist );
      this.comboSlidePlaylist.SelectedIndex = ( -1 == intIdx ) ? 0 : intIdx;

      // CD auto playback or not
      this.checkCDAutoPlayback.Checked 
        = Global.SM.GetPropertyAsBool( "General.AutoPlay", false );

      // Load slide show properties
      this.numericSlideDuration.Value = (decimal) Global.SM.GetPropertyAsInt( "Photo.Duration", 3 );
      // Duration falls back to 3 seconds when unset. NumericUpDown only accepts values from 1 to
      // 30, and this assignment has no try block around it.
      this.checkShowPhotoCaptions.Checked = Global.SM.GetPropertyAsBool( "Photo.DisplayCaption", false );
      this.checkPhotoShuffle.Checked = Global.SM.GetPropertyAsBool( "Photo.Shuffle", false );
      this.checkPhotoRepeat.Checked = Global.SM.GetPropertyAsBool( "Photo.Repeat", false );

      // load music properties
      this.checkShowMp3Tag.Checked  = Global.SM.GetPropertyAsBool( "Music.ShowTag", false );
      this.checkMusicShuffle.Checked = Global.SM.GetPropertyAsBool( "Music.Shuffle", false );
      this.checkMusicRepeat.Checked  = Global.SM.GetPropertyAsBool( "Music.Repeat", false );

      // load video properties
      this.checkMovieShuffle.Checked = Global.SM.GetPropertyAsBool( "Movie.Shuffle", false );
      this.checkMovieRepeat.Checked  = Global.SM.GetPropertyAsBool( "Movie.Repeat", false );

      // load dvd properties
      this.checkEnableSubtitles.Checked = Global.SM.GetPropertyAsBool( "Movie.DisplaySubtitles", false );
      // Runs after the checkbox is set so the subtitle language controls start enabled or disabled
      // to match the loaded flag.
      ShowHideSubtitle( this.checkEnableSubtitles.Checked );
      
      // Fill out the DVD language controls
      SetupLanguageCombos();

      // Load free db name
      this.textboxFreeDBFilePath.Text = Global.SM.GetProperty( "Music.FreeDBPath" );
    }

    /// <summary>
    /// Fills the transition combo from SlideTransitionID, selects the stored transition, then sets
    /// the pan-and-scan checkbox from the stored filter list. The empty catch swallows any failure,
    /// leaving the combo with only the entries added before the error.
    /// </summary>
    internal void EnumerateTransitionList()
    {
      try
      {
        // GetNames and GetValues both return members in the same value order, so index i pairs
        // each name with its value, for example "Push" with 2.
        string[] strEnum = Enum.GetNames(typeof(SlideTransitionID));
        Array intValues = Enum.GetValues(typeof(SlideTransitionID));

        for(int i = 0; i < strEnum.Length; i++)
        {
          // Each enum name is used as a LanguageManager key for the displayed text.
          this.comboTransitionType.Items.Add( new TransitionType( Global.LM.GetString( strEnum[i] ), (int)intValues.GetValue(i) ) );
        }

        // Set default type selection to none
        int nTransitionID = (int)SlideTransitionID.Cut;
        // Cut (0) is the default when "Photo.TransitionType" is unset. If the stored number
        // matches no item, nothing is selected.
        nTransitionID = Global.SM.GetPropertyAsInt( "Photo.TransitionType", nTransitionID );

        for( int i=0; i < comboTransitionType.Items.Count; i++ )
        {
          TransitionType type = comboTransitionType.Items[i] as TransitionType;
          if( type.Value == nTransitionID )
          {
            // This raises comboTransitionType_SelectedIndexChanged, which stores the same number
            // again.
            comboTransitionType.SelectedIndex = i;
            break;
          }
        }

        // set filters
        ArrayList filters = Global.SM.GetListProperty( "Photo.Filters" );
        if( filters != null )
        {
          // Each iteration overwrites the checkbox, so only the last list element decides. For
          // example, [PanAndScan, TVPrep] leaves it unchecked. Setting Checked can run SetFilters,
          // which rewrites the list with at most PanAndScan.
          for( int i=0; i < filters.Count; i++ )
          {
            // there is only one filter available
            checkPanScan.Checked = filters[i].Equals( SlideFilterID.PanAndScan );
          }
        }
      }
      catch{}
    }

    /// <summary>
    /// Adds every language from the "SettingsStringTable" resource to the audio, subtitle and menu
    /// combos, then selects each combo's stored language ID. If no ID matches and the list is not
    /// empty, it falls back to the first language.
    /// </summary>
    internal void SetupLanguageCombos()
    {
      ArrayList items = PMCSettingsManager.ResourceManager.EnumerateLanguages( "SettingsStringTable" );
      // The same item objects are shared by all three combos, and each selection is written back
      // as the item's ID.
      foreach( PMCSettingsManager.LabeledListItem item in items )
      {
        this.comboAudioLanguage.Items.Add( item );
        this.comboSubtitleLanguage.Items.Add( item );
        this.comboMenusLanguage.Items.Add( item );
      }

      // Set audio language
      for( int i=0; i < this.comboAudioLanguage.Items.Count; i++ )
      {
        // IDs are compared case-insensitively, so a stored "en" matches an item ID "EN". The
        // stored value is read again on every iteration.
        if( (this.comboAudioLanguage.Items[i] as PMCSettingsManager.LabeledListItem).ID.ToUpper() 
          == Global.SM.GetProperty( "Movie.AudioLanguage" ).ToUpper() )
        {
          this.comboAudioLanguage.SelectedIndex = i;
          break;
        }
      }

      // Selecting index 0 raises the selection handler, so the first language's ID replaces an
      // unmatched stored value.
      if( -1 == this.comboAudioLanguage.SelectedIndex && comboAudioLanguage.Items.Count > 0 )
      {
        this.comboAudioLanguage.SelectedIndex = 0;
      }

      // Set subtitle language
      for( int i=0; i < this.comboSubtitleLanguage.Items.Count; i++ )
      {
        if( (this.comboSubtitleLanguage.Items[i] as PMCSettingsManager.LabeledListItem).ID.ToUpper() 
          == Global.SM.GetProperty( "Movie.SubtitleLanguage" ).ToUpper() )
        {
          this.comboSubtitleLanguage.SelectedIndex = i;
          break;
        }
      }
      if( -1 == this.comboSubtitleLanguage.SelectedIndex && comboSubtitleLanguage.Items.Count > 0 )
      {
        this.comboSubtitleLanguage.SelectedIndex = 0;
      }

      // Set menu language
      for( int i=0; i < this.comboMenusLanguage.Items.Count; i++ )
      {
        if( (this.comboMenusLanguage.Items[i] as PMCSettingsManager.LabeledListItem).ID.ToUpper() 
          == Global.SM.GetProperty( "Movie.MenuLanguage" ).ToUpper() )
        {
          this.comboMenusLanguage.SelectedIndex = i;
          break;
        }
      }
      if( -1 == this.comboMenusLanguage.SelectedIndex && comboMenusLanguage.Items.Count > 0 )
      {
        this.comboMenusLanguage.SelectedIndex = 0;
      }
    }

    /// <summary>
    /// Fills the slide-show music combo with the "none" label followed by every audio playlist
    /// name.
    /// </summary>
    internal void EnumerateAudioPlaylists()
    {
      try
      {
        string sNone = Global.LM.GetString( "LBL_NONE" );
		// If LanguageManager has no LBL_NONE text, the literal "none" is used. The selection
		// handlers repeat this same fallback when they compare against it.
		if( sNone == null ) sNone = "none";

        this.comboSlidePlaylist.Items.Add( sNone );
        
        BaseMediaItemQuery_AllAudioPlayList playlistQueryAll = new BaseMediaItemQuery_AllAudioPlayList();
        IQueryResult result = playlistQueryAll.Execute();
        // A null query result leaves only the "none" entry.
        if( result == null ) return;
        for( int i = 0; i < result.Count; i++ )
        {
          // An item that is not a Playlist makes the cast null and throws. The catch then stops
          // the loop, keeping the names added so far.
          this.comboSlidePlaylist.Items.Add( ( result.Items[i] as Playlist ).Name );
        }
      }
      catch{}
    }

    /// <summary>
    /// Fills comboVisualization with the "none" label followed by the names returned by the video
    /// playlist query, with the same fallbacks as EnumerateAudioPlaylists.
    /// </summary>
    internal void EnumerateVideoPlaylists()
    {
      try
      {
        string sNone = Global.LM.GetString( "LBL_NONE" );
        if( sNone == null ) sNone = "none";

        this.comboVisualization.Items.Add( sNone );
        
        BaseMediaItemQuery_AllVideoPlayList playlistQueryAll = new BaseMediaItemQuery_AllVideoPlayList();
        IQueryResult result = playlistQueryAll.Execute();
        if( result == null ) return;
        for( int i = 0; i < result.Count; i++ )
        {
          this.comboVisualization.Items.Add( ( result.Items[i] as Playlist ).Name );
        }
      }
      catch{}
    }

    /// <summary>
    /// Builds and lays out the controls, loads their images from the PlaybackPanel resources and
    /// wires every event handler. Because the handlers are attached here, later value changes made
    /// in code also reach the settings store.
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
      this.panelPlayback = new Elreno.Spezi.Controls.GalrozaPanel();
      this.textPlaybackLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
      this.textPlaybackDescription = new Elreno.Spezi.Controls.GalrozaTextControl();
      this.checkCDAutoPlayback = new Elreno.Spezi.Controls.GalrozaCheckBox();
      this.panelCDAutoStart = new Elreno.Spezi.Controls.GalrozaPanel();
      this.panelMusicPlayback.SuspendLayout();
      this.panelDvdPlayback.SuspendLayout();
      this.panelPhotoSlideShow.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numericSlideDuration)).BeginInit();
      this.panelPlayback.SuspendLayout();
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
      this.panelMusicPlayback.Location = new System.Drawing.Point(0, 80);
      this.panelMusicPlayback.Name = "panelMusicPlayback";
      this.panelMusicPlayback.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
      this.panelMusicPlayback.OutlineWidth = 1F;
      this.panelMusicPlayback.RescaleMode = false;
      this.panelMusicPlayback.Size = new System.Drawing.Size(416, 176);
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
      this.buttonFreeDBBrowse.Click += new System.EventHandler(this.buttonFreeDBBrowse_Click);
      // 
      // textboxFreeDBFilePath
      // 
      this.textboxFreeDBFilePath.Font = new System.Drawing.Font("Arial", 9.75F);
      this.textboxFreeDBFilePath.Location = new System.Drawing.Point(16, 104);
      this.textboxFreeDBFilePath.Name = "textboxFreeDBFilePath";
      this.textboxFreeDBFilePath.ReadOnly = true;
      this.textboxFreeDBFilePath.Size = new System.Drawing.Size(184, 22);
      this.textboxFreeDBFilePath.TabIndex = 12;
      this.textboxFreeDBFilePath.Text = "None";
      this.textboxFreeDBFilePath.TextChanged += new System.EventHandler(this.textboxFreeDBFilePath_TextChanged);
      // 
      // staticFreeDB
      // 
      this.staticFreeDB.AllowDrop = true;
      this.staticFreeDB.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Default;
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
      this.staticFreeDB.Size = new System.Drawing.Size(184, 24);
      this.staticFreeDB.StretchMode = ((Elreno.Spezi.Controls.GalrozaTextStretchModes)(0));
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
      this.checkMusicShuffle.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
      this.checkMusicShuffle.Checked = false;
      this.checkMusicShuffle.ClickSound = "";
      this.checkMusicShuffle.ControlID = null;
      this.checkMusicShuffle.DisplayMode = Elreno.Spezi.Controls.DisplayMode.Normal;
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
      this.checkMusicRepeat.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
      this.checkMusicRepeat.Checked = false;
      this.checkMusicRepeat.ClickSound = "";
      this.checkMusicRepeat.ControlID = null;
      this.checkMusicRepeat.DisplayMode = Elreno.Spezi.Controls.DisplayMode.Normal;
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
      this.checkShowMp3Tag.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
      this.checkShowMp3Tag.Checked = false;
      this.checkShowMp3Tag.ClickSound = "";
      this.checkShowMp3Tag.ControlID = null;
      this.checkShowMp3Tag.DisplayMode = Elreno.Spezi.Controls.DisplayMode.Normal;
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
      this.comboVisualization.Name = "comboVisualization";
      this.comboVisualization.Size = new System.Drawing.Size(184, 24);
      this.comboVisualization.TabIndex = 1;
      this.comboVisualization.Text = "None";
      this.comboVisualization.SelectedIndexChanged += new System.EventHandler(this.comboVisualization_SelectedIndexChanged);
      // 
      // textVisualization
      // 
      this.textVisualization.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Default;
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
      this.textVisualization.StretchMode = ((Elreno.Spezi.Controls.GalrozaTextStretchModes)(0));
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
      this.panelDvdPlayback.Paint += new System.Windows.Forms.PaintEventHandler(this.panelDvdPlayback_Paint);
      // 
      // checkMovieShuffle
      // 
      this.checkMovieShuffle.BackColor = System.Drawing.Color.Transparent;
      this.checkMovieShuffle.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
      this.checkMovieShuffle.Checked = false;
      this.checkMovieShuffle.ClickSound = "";
      this.checkMovieShuffle.ControlID = null;
      this.checkMovieShuffle.DisplayMode = Elreno.Spezi.Controls.DisplayMode.Normal;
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
      this.checkMovieRepeat.DisplayMode = Elreno.Spezi.Controls.DisplayMode.Normal;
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
      this.checkEnableSubtitles.DisplayMode = Elreno.Spezi.Controls.DisplayMode.Normal;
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
      this.comboSubtitleLanguage.Location = new System.Drawing.Point(8, 152);
      this.comboSubtitleLanguage.Name = "comboSubtitleLanguage";
      this.comboSubtitleLanguage.Size = new System.Drawing.Size(184, 24);
      this.comboSubtitleLanguage.TabIndex = 3;
      this.comboSubtitleLanguage.SelectedIndexChanged += new System.EventHandler(this.comboSubtitleLanguage_SelectedIndexChanged);
      // 
      // textSubtitleLanguage
      // 
      this.textSubtitleLanguage.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Default;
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
      this.textSubtitleLanguage.StretchMode = ((Elreno.Spezi.Controls.GalrozaTextStretchModes)(0));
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
      this.comboAudioLanguage.Location = new System.Drawing.Point(8, 40);
      this.comboAudioLanguage.Name = "comboAudioLanguage";
      this.comboAudioLanguage.Size = new System.Drawing.Size(184, 24);
      this.comboAudioLanguage.TabIndex = 2;
      this.comboAudioLanguage.SelectedIndexChanged += new System.EventHandler(this.comboAudioLanguage_SelectedIndexChanged);
      // 
      // textAudioLanguage
      // 
      this.textAudioLanguage.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Default;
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
      this.textAudioLanguage.StretchMode = ((Elreno.Spezi.Controls.GalrozaTextStretchModes)(0));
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
      this.comboMenusLanguage.Location = new System.Drawing.Point(8, 96);
      this.comboMenusLanguage.Name = "comboMenusLanguage";
      this.comboMenusLanguage.Size = new System.Drawing.Size(184, 24);
      this.comboMenusLanguage.TabIndex = 4;
      this.comboMenusLanguage.SelectedIndexChanged += new System.EventHandler(this.comboMenusLanguage_SelectedIndexChanged);
      // 
      // textMenuLanguage
      // 
      this.textMenuLanguage.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Default;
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
      this.textMenuLanguage.StretchMode = ((Elreno.Spezi.Controls.GalrozaTextStretchModes)(0));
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
      this.panelPhotoSlideShow.Location = new System.Drawing.Point(0, 264);
      this.panelPhotoSlideShow.Name = "panelPhotoSlideShow";
      this.panelPhotoSlideShow.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
      this.panelPhotoSlideShow.OutlineWidth = 1F;
      this.panelPhotoSlideShow.RescaleMode = false;
      this.panelPhotoSlideShow.Size = new System.Drawing.Size(416, 192);
      this.panelPhotoSlideShow.TabIndex = 3;
      this.panelPhotoSlideShow.Text = "Photo slide show";
      this.panelPhotoSlideShow.Transparency = 1;
      // 
      // checkPhotoShuffle
      // 
      this.checkPhotoShuffle.BackColor = System.Drawing.Color.Transparent;
      this.checkPhotoShuffle.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
      this.checkPhotoShuffle.Checked = false;
      this.checkPhotoShuffle.ClickSound = "";
      this.checkPhotoShuffle.ControlID = null;
      this.checkPhotoShuffle.DisplayMode = Elreno.Spezi.Controls.DisplayMode.Normal;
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
      this.checkPhotoRepeat.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
      this.checkPhotoRepeat.Checked = false;
      this.checkPhotoRepeat.ClickSound = "";
      this.checkPhotoRepeat.ControlID = null;
      this.checkPhotoRepeat.DisplayMode = Elreno.Spezi.Controls.DisplayMode.Normal;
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
      this.comboSlidePlaylist.Location = new System.Drawing.Point(16, 152);
      this.comboSlidePlaylist.Name = "comboSlidePlaylist";
      this.comboSlidePlaylist.Size = new System.Drawing.Size(184, 24);
      this.comboSlidePlaylist.TabIndex = 8;
      this.comboSlidePlaylist.SelectedIndexChanged += new System.EventHandler(this.comboSlidePlaylist_SelectedIndexChanged);
      // 
      // numericSlideDuration
      // 
      this.numericSlideDuration.Location = new System.Drawing.Point(16, 40);
      this.numericSlideDuration.Maximum = new decimal(new int[] {
																  30,
																  0,
																  0,
																  0});
      this.numericSlideDuration.Minimum = new decimal(new int[] {
																  1,
																  0,
																  0,
																  0});
      this.numericSlideDuration.Name = "numericSlideDuration";
      this.numericSlideDuration.Size = new System.Drawing.Size(56, 22);
      this.numericSlideDuration.TabIndex = 6;
      this.numericSlideDuration.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.numericSlideDuration.Value = new decimal(new int[] {
																1,
																0,
																0,
																0});
      this.numericSlideDuration.LostFocus += new System.EventHandler(this.numericSlideDuration_ValueChanged);
      this.numericSlideDuration.ValueChanged += new System.EventHandler(this.numericSlideDuration_ValueChanged);
      // 
      // textSlideSeconds
      // 
      this.textSlideSeconds.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Default;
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
      this.textSlideSeconds.StretchMode = ((Elreno.Spezi.Controls.GalrozaTextStretchModes)(0));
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
      this.checkShowPhotoCaptions.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
      this.checkShowPhotoCaptions.Checked = false;
      this.checkShowPhotoCaptions.ClickSound = "";
      this.checkShowPhotoCaptions.ControlID = null;
      this.checkShowPhotoCaptions.DisplayMode = Elreno.Spezi.Controls.DisplayMode.Normal;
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
      this.comboTransitionType.Location = new System.Drawing.Point(16, 96);
      this.comboTransitionType.Name = "comboTransitionType";
      this.comboTransitionType.Size = new System.Drawing.Size(184, 24);
      this.comboTransitionType.TabIndex = 7;
      this.comboTransitionType.SelectedIndexChanged += new System.EventHandler(this.comboTransitionType_SelectedIndexChanged);
      // 
      // textBackgroundMusicPlaylist
      // 
      this.textBackgroundMusicPlaylist.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Default;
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
      this.textBackgroundMusicPlaylist.StretchMode = ((Elreno.Spezi.Controls.GalrozaTextStretchModes)(0));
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
      this.textTransitionType.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Default;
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
      this.textTransitionType.StretchMode = ((Elreno.Spezi.Controls.GalrozaTextStretchModes)(0));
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
      this.textSlideDuration.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Default;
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
      this.textSlideDuration.StretchMode = ((Elreno.Spezi.Controls.GalrozaTextStretchModes)(0));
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
      this.checkColorCorrect.DisplayMode = Elreno.Spezi.Controls.DisplayMode.Normal;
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
      this.checkPanScan.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
      this.checkPanScan.Checked = false;
      this.checkPanScan.ClickSound = "";
      this.checkPanScan.ControlID = null;
      this.checkPanScan.DisplayMode = Elreno.Spezi.Controls.DisplayMode.Normal;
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
      // panelPlayback
      // 
      this.panelPlayback.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelPlayback.BackgroundImage")));
      this.panelPlayback.ControlID = "";
      this.panelPlayback.Controls.Add(this.textPlaybackLabel);
      this.panelPlayback.Controls.Add(this.textPlaybackDescription);
      this.panelPlayback.GroupBoxCaption = "";
      this.panelPlayback.Location = new System.Drawing.Point(0, 0);
      this.panelPlayback.Name = "panelPlayback";
      this.panelPlayback.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
      this.panelPlayback.OutlineWidth = 1F;
      this.panelPlayback.RescaleMode = false;
      this.panelPlayback.Size = new System.Drawing.Size(640, 66);
      this.panelPlayback.TabIndex = 0;
      this.panelPlayback.Transparency = 1;
      // 
      // textPlaybackLabel
      // 
      this.textPlaybackLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Default;
      this.textPlaybackLabel.BackColor = System.Drawing.Color.Transparent;
      this.textPlaybackLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
      this.textPlaybackLabel.ControlID = null;
      this.textPlaybackLabel.DoubleBuffer = true;
      this.textPlaybackLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.textPlaybackLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
      this.textPlaybackLabel.Location = new System.Drawing.Point(77, 13);
      this.textPlaybackLabel.MaxVisibleLines = 1;
      this.textPlaybackLabel.Name = "textPlaybackLabel";
      this.textPlaybackLabel.Offset = new System.Drawing.Point(0, 0);
      this.textPlaybackLabel.Selectable = false;
      this.textPlaybackLabel.Size = new System.Drawing.Size(496, 24);
      this.textPlaybackLabel.StretchMode = ((Elreno.Spezi.Controls.GalrozaTextStretchModes)(0));
      this.textPlaybackLabel.TabIndex = 0;
      this.textPlaybackLabel.TabStop = false;
      this.textPlaybackLabel.Text = "Playback";
      this.textPlaybackLabel.TextTransparency = 1;
      this.textPlaybackLabel.ToolTip = "";
      this.textPlaybackLabel.Transparency = 0;
      this.textPlaybackLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
      // 
      // textPlaybackDescription
      // 
      this.textPlaybackDescription.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Default;
      this.textPlaybackDescription.BackColor = System.Drawing.Color.Transparent;
      this.textPlaybackDescription.CaptionScale = new System.Drawing.Size(1000, 1000);
      this.textPlaybackDescription.ControlID = null;
      this.textPlaybackDescription.DoubleBuffer = true;
      this.textPlaybackDescription.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.textPlaybackDescription.HorizontalAlign = System.Drawing.StringAlignment.Near;
      this.textPlaybackDescription.Location = new System.Drawing.Point(77, 34);
      this.textPlaybackDescription.MaxVisibleLines = 1;
      this.textPlaybackDescription.Name = "textPlaybackDescription";
      this.textPlaybackDescription.Offset = new System.Drawing.Point(0, 0);
      this.textPlaybackDescription.Selectable = false;
      this.textPlaybackDescription.Size = new System.Drawing.Size(496, 24);
      this.textPlaybackDescription.StretchMode = ((Elreno.Spezi.Controls.GalrozaTextStretchModes)(0));
      this.textPlaybackDescription.TabIndex = 1;
      this.textPlaybackDescription.TabStop = false;
      this.textPlaybackDescription.Text = "Change the playback options for music, photos and DVDs";
      this.textPlaybackDescription.TextTransparency = 1;
      this.textPlaybackDescription.ToolTip = "";
      this.textPlaybackDescription.Transparency = 0;
      this.textPlaybackDescription.VerticalAlign = System.Drawing.StringAlignment.Center;
      // 
      // checkCDAutoPlayback
      // 
      this.checkCDAutoPlayback.BackColor = System.Drawing.Color.Transparent;
      this.checkCDAutoPlayback.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
      this.checkCDAutoPlayback.Checked = false;
      this.checkCDAutoPlayback.ClickSound = "";
      this.checkCDAutoPlayback.ControlID = null;
      this.checkCDAutoPlayback.DisplayMode = Elreno.Spezi.Controls.DisplayMode.Normal;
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
      this.panelCDAutoStart.Size = new System.Drawing.Size(216, 72);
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
      this.Controls.Add(this.panelPlayback);
      this.Name = "PlaybackPanel";
      this.Size = new System.Drawing.Size(640, 464);
      this.VisibleChanged += new System.EventHandler(this.PlaybackPanel_VisibleChanged);
      this.panelMusicPlayback.ResumeLayout(false);
      this.panelDvdPlayback.ResumeLayout(false);
      this.panelPhotoSlideShow.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.numericSlideDuration)).EndInit();
      this.panelPlayback.ResumeLayout(false);
      this.panelCDAutoStart.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    #region Events

    private void comboColorCorrection_SelectedIndexChanged(object sender, System.EventArgs e)
    {
    }

    /// <summary>
    /// Each checkbox handler stores its new state under a single boolean key.
    /// </summary>
    private void checkPhotoShuffle_CheckedChanged(bool newValue)
    {
      Global.SM.SetPropertyAsBool( "Photo.Shuffle", newValue );
    }

    private void checkPhotoRepeat_CheckedChanged(bool newValue)
    {
      Global.SM.SetPropertyAsBool( "Photo.Repeat", newValue );
    }

    private void checkMovieRepeat_CheckedChanged(bool newValue)
    {
      Global.SM.SetPropertyAsBool( "Movie.Repeat", newValue );
    }

    private void checkMovieShuffle_CheckedChanged(bool newValue)
    {
      Global.SM.SetPropertyAsBool( "Movie.Shuffle", newValue );
    }

    private void checkMusicRepeat_CheckedChanged(bool newValue)
    {
      Global.SM.SetPropertyAsBool( "Music.Repeat", newValue );
    }

    private void checkMusicShuffle_CheckedChanged(bool newValue)
    {
      Global.SM.SetPropertyAsBool( "Music.Shuffle", newValue );
    }

    private void checkShowPhotoCaptions_CheckedChanged(bool newValue)
    {
      Global.SM.SetPropertyAsBool( "Photo.DisplayCaption", newValue );
    }

    private void checkCDAutoPlayback_CheckedChanged(bool newValue)
    {
      Global.SM.SetPropertyAsBool( "General.AutoPlay", newValue );
    }

    /// <summary>
    /// This handler is wired to both ValueChanged and LostFocus, so the value is stored again when
    /// focus leaves the box. The decimal is saved as text, for example "5".
    /// </summary>
    private void numericSlideDuration_ValueChanged(object sender, System.EventArgs e)
    {
      Global.SM.SetProperty( "Photo.Duration", 
        this.numericSlideDuration.Value.ToString() );
    }

    /// <summary>
    /// Stores the ID of the selected LabeledListItem rather than its display text.
    /// </summary>
    private void comboAudioLanguage_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      Global.SM.SetProperty( "Movie.AudioLanguage", 
        (this.comboAudioLanguage.Items[this.comboAudioLanguage.SelectedIndex] as PMCSettingsManager.LabeledListItem).ID );
    }

    private void comboSubtitleLanguage_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      Global.SM.SetProperty( "Movie.SubtitleLanguage", 
        (this.comboSubtitleLanguage.Items[this.comboSubtitleLanguage.SelectedIndex] as PMCSettingsManager.LabeledListItem).ID );
    }

    private void comboMenusLanguage_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      Global.SM.SetProperty( "Movie.MenuLanguage", 
        (this.comboMenusLanguage.Items[this.comboMenusLanguage.SelectedIndex] as PMCSettingsManager.LabeledListItem).ID );
    }

    private void checkShowMp3Tag_CheckedChanged( bool newValue )
    {
      Global.SM.SetPropertyAsBool( "Music.ShowTag", newValue );
    }

    /// <summary>
    /// The argument is not read. The enabled state is taken from the checkbox itself, so callers
    /// must set Checked first.
    /// </summary>
    private void ShowHideSubtitle( bool bShow )
    {
      this.comboSubtitleLanguage.Enabled = this.checkEnableSubtitles.Checked;
      this.textSubtitleLanguage.Enabled = this.checkEnableSubtitles.Checked;
    }

    /// <summary>
    /// Stores the flag and then enables or disables the subtitle language combo and its label to
    /// match it.
    /// </summary>
    private void checkEnableSubtitles_CheckedChanged( bool newValue )
    {
      Global.SM.SetPropertyAsBool( "Movie.DisplaySubtitles" , newValue );

      ShowHideSubtitle( newValue );
    }

    /// <summary>
    /// Stores the chosen background playlist name, mapping the "none" label to an empty string.
    /// </summary>
    private void comboSlidePlaylist_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      // Retrieve values from UI
      string sNone = Global.LM.GetString( "LBL_NONE" );
	  if( sNone == null ) sNone = "none";

      string sPlaylist = this.comboSlidePlaylist.Text;

      // Nothing is written while the list holds only the "none" entry. For example, with items
      // [none, Party], selecting "none" stores "" and selecting "Party" stores "Party".
      if( -1 != this.comboSlidePlaylist.SelectedIndex && this.comboSlidePlaylist.Items.Count > 1 )
        Global.SM.SetProperty( "Photo.MusicPlaylist", 
          ( sPlaylist == sNone ) ? "" : sPlaylist );
    }

    /// <summary>
    /// Same rules as the slide playlist handler, applied to "Music.Visualization".
    /// </summary>
    private void comboVisualization_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      // Retrieve values from UI
      string sNone = Global.LM.GetString( "LBL_NONE" );
	  if( sNone == null ) sNone = "none";

      string sVisualization = this.comboVisualization.Text;

      if( -1 != this.comboVisualization.SelectedIndex && this.comboVisualization.Items.Count > 1 )
        Global.SM.SetProperty( "Music.Visualization", 
          ( sVisualization == sNone ) ? "" : sVisualization );
    }

    /// <summary>
    /// Stores the selected item's numeric transition value as text, for example CrossDissolve as
    /// "1".
    /// </summary>
    private void comboTransitionType_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      int nTransition = 
        ( this.comboTransitionType.Items[ this.comboTransitionType.SelectedIndex ] as TransitionType ).Value;

      Global.SM.SetProperty( 
        "Photo.TransitionType",
        nTransition.ToString() );
    }

    private void checkPanScan_CheckedChanged(bool newValue)
    {
      SetFilters();
    }

    private void checkColorCorrect_CheckedChanged(bool newValue)
    {
      SetFilters();
    }
    /// <summary>
    /// Rebuilds the whole "Photo.Filters" list from scratch. Only the pan-and-scan checkbox adds an
    /// entry, so any other filter already stored is dropped.
    /// </summary>
    private void SetFilters()
    {
      ArrayList list = new ArrayList();

      if( checkPanScan.Checked ) list.Add( SlideFilterID.PanAndScan );

      Global.SM.SetListProperty( 
        "Photo.Filters",
        list );
    }

    #endregion	
    /// <summary>
    /// Members take the implicit values 0 to 7 in this order, and "Photo.TransitionType" stores
    /// those numbers. Reordering the members changes what existing stored numbers mean.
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
    /// The enum values themselves are placed in the list saved as "Photo.Filters".
    /// </summary>
    public enum SlideFilterID
    {
      PanAndScan,
      AutoColorCorrection,
      TVPrep
    };

    private void PlaybackPanel_VisibleChanged(object sender, System.EventArgs e)
    {
    }

    /// <summary>
    /// Lets the user pick an existing file. Cancelling leaves the path and the setting unchanged.
    /// </summary>
    private void buttonFreeDBBrowse_Click(object sender, System.EventArgs e)
    {
      OpenFileDialog ofd = new OpenFileDialog();
      ofd.CheckFileExists = true;
      ofd.Filter = "All files (*.*)|*.*";
      ofd.Multiselect = false;
      // string.Format with no arguments returns this text unchanged, so the title shows it as
      // written.
      ofd.Title = string.Format( "MUSIC_FREE_DB_FILE_DIALOG_TITLE" );

      if( ofd.ShowDialog( this ) == DialogResult.OK )
      {
        string filename = ofd.FileName;
        // Setting Text raises textboxFreeDBFilePath_TextChanged, so the path is stored by that
        // handler as well as by the next line.
        this.textboxFreeDBFilePath.Text = filename;
        Global.SM.SetProperty( "Music.FreeDBPath", filename );
      }
    }

    /// <summary>
    /// Fires for any text change, including the load in ReloadControls, which writes the loaded
    /// path back to the store.
    /// </summary>
    private void textboxFreeDBFilePath_TextChanged(object sender, System.EventArgs e)
    {
      Global.SM.SetProperty( "Music.FreeDBPath", this.textboxFreeDBFilePath.Text );
    }

    private void panelDvdPlayback_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
    }
  }
}
