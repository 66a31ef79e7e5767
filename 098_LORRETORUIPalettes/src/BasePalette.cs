using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BraviViaLog = LORRETOR.Logging;
using System.IO;
using BraviVia.Translation;
using LORRETOR.UI.Controls;
using BraviVia.PMC.PMCSettingsManager;
using LORRETOR.UI;
using LORRETOR.UI.FX;
using Elreno.Spezi.Controls;
using Elreno.Spezi.Controls.Sound;
using Elreno.Spezi.Controls.Forms;
using XmlForms;
using BraviVia.PMC.UI.Forms;

namespace LORRETOR.UI.Palettes
{
  /// <summary>
  /// Base palette is the base of skinable palettes.<br></br>
  /// </summary>
  public class BasePalette : Form
  {
    // ========================================
    // Layout of component
    // ========================================
    protected GalrozaPanel mainPanel;
    protected GalrozaPanel leftPanel;
    protected GalrozaPanel centeredPanel;
    protected GalrozaPanel rightPanel;

    // ========================================
    // Private members
    // ========================================
    protected static PaletteState globalState = new PaletteState();
    private MouseEventHandler onMouseDown;
    private PaletteSize currentSize;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private Container components = null;
    internal EventHandlerTable eventsTable = new EventHandlerTable(); 

    // ========================================
    // Methods
    // ========================================

    /// <summary>
    /// Constructor takes care of initializing the other components of this palette.
    /// </summary>
    public BasePalette()
    {
      // Required for Windows Forms Designer support
      InitializeComponent();

      // Get the current size of the palette
      currentSize = globalState.CurrentSize;
    }

    /// <summary>
    /// Determine the minimum width based on it has not been set.<br></br>
    /// </summary>
    public int MinWidth
    {
      get
      {
        if (leftPanel == null || centeredPanel == null || rightPanel == null)
        {
          return 0;
        }
        // Before Initialize, the designer sizes give 176 + 256 + 192 = 624.
        return (leftPanel.Width + centeredPanel.Width + rightPanel.Width);
      }
    }

    /// <summary>
    /// get/set global state.<br></br>
    /// </summary>
    public static PaletteState GlobalState
    {
      get
      {
        return globalState;
      }
      set
      {
        // Replacing the state affects only palettes constructed afterwards.
        globalState = value;
      }
    }

    /// <summary>
    /// Handle for MouseDown event.<br></br>
    /// </summary>
    public event MouseEventHandler MouseDownPanel
    {
      add
      {
        // Add and remove are serialized on this instance.
        lock (this)
        {
          onMouseDown += value;
        }
      }
      remove
      {
        lock (this)
        {
          onMouseDown -= value;
        }
      }
    }

    /// <summary>
    /// Get main panel.<br></br>
    /// </summary>
    public Control GetPanel()
    {
      return mainPanel;
    }

    /// <summary>
    /// see if palette on screen contains the mouse pointer.<br></br>
    /// </summary>
    public bool IsMouseOver()
    {
      // PointToScreen needs a live handle, so a disposed panel counts as not under the mouse.
      if (mainPanel.IsDisposed)
      {
        return false;
      }

      Rectangle barBounds = new Rectangle();
      barBounds.Location = mainPanel.PointToScreen(Point.Empty);
      barBounds.Size = mainPanel.Size;
      Point point = Cursor.Position;
      // Contains includes the left and top edges but excludes the right and bottom ones. With x at
      // 16 and a width of 1040, x = 1056 is outside.
      if (!barBounds.Contains(point))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// get current size.<br></br>
    /// </summary>
    public PaletteSize GetCurrentSize()
    {
      return currentSize;
    }

    /// <summary>
    /// set global.<br></br>
    /// </summary>
    public void SetGlobalSize(PaletteSize aPaletteSize, bool forceInitialize)
    {
      SetCurrentSize(aPaletteSize, forceInitialize);
      // New palettes copy this size in their constructor. Palettes that already exist keep their
      // own size.
      globalState.CurrentSize = aPaletteSize;
    }

    /// <summary>
    /// set current size.<br></br>
    /// </summary>
    public void SetCurrentSize(PaletteSize aPaletteSize, bool forceInitialize)
    {
      currentSize = aPaletteSize;

      if (forceInitialize)
        Initialize();
    }

    /// <summary>
    /// initialise type.<br></br>
    /// </summary>
    public virtual void Initialize()
    {
      // Widths are zeroed so that MinWidth reflects only the widths the skin sets.
      leftPanel.Width = 0;
      centeredPanel.Width = 0;
      rightPanel.Width = 0;

      Skin();

      // Localize runs after Skin, so translations apply to the controls as the skin leaves them.
      Localize();

      // These are set after Skin, so they override whatever the skin file sets.
      mainPanel.RescaleMode = false;
      mainPanel.SmoothResize = false;
    }

    /// <summary>
    /// Uninitialise virtual.<br></br>
    /// </summary>
    public virtual void Uninitialize()
    {
    }

    /// <summary>
    /// Get Skin Name<br></br>
    /// </summary>
    protected virtual string GetSkinName()
    {
      // This is the runtime type name, so each subclass gets its own skin folder and file unless
      // it overrides this.
      return this.GetType().Name;
    }

    /// <summary>
    /// Set Control States.<br></br>
    /// </summary>
    protected virtual void SetControlStates()
    {
    }

    #region EventHandling
    /// <summary>
    /// Mouse has gone 'click' on one of the panels that make the palette,
    /// pass it out.<br></br>
    /// </summary>
    protected virtual void HandleMouseDownPanel(object sender, MouseEventArgs e)
    {
      // The delegate is null when no listener is attached.
      if (onMouseDown != null)
      {
        onMouseDown(sender, e);
      }
    }

    /// <summary>
    /// Handles the double-click event on one of the panels the make-up the palette.
    /// By default, it does nothing but can be overridden to do something.
    /// </summary>
    protected virtual void HandleMouseDoubleClickPanel(object sender, EventArgs e)
    {
    }

    /// <summary>
    ///Add an event handler for specified event key and enable the control<br></br>
    /// </summary>
    protected virtual void AddEventHandler(object eventKey, Control control, Delegate aDelegate)
    {
      // NOTE!!!!!!!!!!!
      // Handlers can be added more than 1 time to the one delegate. Otherwise they are run twice (or
      // more) when there is more than 1 handler added. Currently even with the next line, the eventsTable
      // can still contain more than one delegate (and thus call the delegate twice) if there
      // is more than one places calling AddEventHandler with a different delegate.
      eventsTable.RemoveHandler(eventKey, aDelegate);

      // The control is enabled on every add. A null control is allowed.
      eventsTable.AddHandler(eventKey, aDelegate);

      if (control != null)
      {
        control.Enabled = true;
      }
    }

    /// <summary>
    /// Remove event handler<br></br>
    /// </summary>
    protected virtual void RemoveEventHandler(object eventKey, Control control, Delegate aDelegate)
    {
      eventsTable.RemoveHandler(eventKey, aDelegate);

      // The control is disabled only once the last handler for this key is gone.
      if (eventsTable.GetDelegatesCount(eventKey) == 0 &&
        control != null)
      {
        control.Enabled = false;
      }
    }

    #endregion EventHandling

    /// <summary>
    /// Localise buttons<br></br>
    /// </summary>
    protected virtual void Localize()
    {
      LanguageManager aLM = LanguageManager.GetInstance();

      aLM.SetControlText(mainPanel);
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.mainPanel = new Elreno.Spezi.Controls.GalrozaPanel();
      this.rightPanel = new Elreno.Spezi.Controls.GalrozaPanel();
      this.centeredPanel = new Elreno.Spezi.Controls.GalrozaPanel();
      this.leftPanel = new Elreno.Spezi.Controls.GalrozaPanel();
      this.mainPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // mainPanel
      // 
      this.mainPanel.ControlID = "100";
      this.mainPanel.Controls.Add(this.rightPanel);
      this.mainPanel.Controls.Add(this.centeredPanel);
      this.mainPanel.Controls.Add(this.leftPanel);
      this.mainPanel.DrawParentBackground = false;
      this.mainPanel.GroupBoxCaption = "";
      this.mainPanel.Location = new System.Drawing.Point(16, 16);
      this.mainPanel.Name = "mainPanel";
      this.mainPanel.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(153)))));
      this.mainPanel.OutlineWidth = 1F;
      this.mainPanel.RescaleMode = false;
      this.mainPanel.Size = new System.Drawing.Size(1040, 136);
      this.mainPanel.TabIndex = 0;
      this.mainPanel.Transparency = 1D;
      this.mainPanel.VisibleChanged += new System.EventHandler(this.OnVisibleChangedMainPanel);
      this.mainPanel.DoubleClick += new System.EventHandler(this.OnDoubleClickPanel);
      this.mainPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDownPanel);
      // 
      // rightPanel
      // 
      this.rightPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.rightPanel.ControlID = "103";
      this.rightPanel.DrawParentBackground = false;
      this.rightPanel.GroupBoxCaption = "";
      this.rightPanel.Location = new System.Drawing.Point(832, 80);
      this.rightPanel.Name = "rightPanel";
      this.rightPanel.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(153)))));
      this.rightPanel.OutlineWidth = 1F;
      this.rightPanel.RescaleMode = false;
      this.rightPanel.Size = new System.Drawing.Size(192, 40);
      this.rightPanel.TabIndex = 0;
      this.rightPanel.Transparency = 1D;
      this.rightPanel.DoubleClick += new System.EventHandler(this.OnDoubleClickPanel);
      this.rightPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDownPanel);
      // 
      // centeredPanel
      // 
      this.centeredPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.centeredPanel.ControlID = "102";
      this.centeredPanel.DrawParentBackground = false;
      this.centeredPanel.GroupBoxCaption = "";
      this.centeredPanel.Location = new System.Drawing.Point(368, 80);
      this.centeredPanel.Name = "centeredPanel";
      this.centeredPanel.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(153)))));
      this.centeredPanel.OutlineWidth = 1F;
      this.centeredPanel.RescaleMode = false;
      this.centeredPanel.Size = new System.Drawing.Size(256, 40);
      this.centeredPanel.TabIndex = 0;
      this.centeredPanel.Transparency = 1D;
      this.centeredPanel.DoubleClick += new System.EventHandler(this.OnDoubleClickPanel);
      this.centeredPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDownPanel);
      // 
      // leftPanel
      // 
      this.leftPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.leftPanel.ControlID = "101";
      this.leftPanel.DrawParentBackground = false;
      this.leftPanel.GroupBoxCaption = "";
      this.leftPanel.Location = new System.Drawing.Point(32, 80);
      this.leftPanel.Name = "leftPanel";
      this.leftPanel.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(153)))));
      this.leftPanel.OutlineWidth = 1F;
      this.leftPanel.RescaleMode = false;
      this.leftPanel.Size = new System.Drawing.Size(176, 40);
      this.leftPanel.TabIndex = 0;
      this.leftPanel.Transparency = 1D;
      this.leftPanel.DoubleClick += new System.EventHandler(this.OnDoubleClickPanel);
      this.leftPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDownPanel);
      // 
      // BasePalette
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(1075, 168);
      this.Controls.Add(this.mainPanel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "BasePalette";
      this.mainPanel.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    private void OnVisibleChangedMainPanel(object sender, EventArgs e)
    {
      // Control states are refreshed only when the panel becomes visible.
      if (!mainPanel.Visible)
        return;

      // Layout is suspended so that state changes are laid out once, at ResumeLayout.
      mainPanel.SuspendLayout();

      SetControlStates();

      mainPanel.ResumeLayout();
    }

    /// <summary>
    /// mouse has gone 'click' on one of the panels that make the palette,
    /// ignore the mouse if it's a `double click`.<br></br>
    /// </summary>
    private void OnMouseDownPanel(object sender, MouseEventArgs e)
    {
      // Events against the mouse is processed by one handler if it is a "single click", and by a different
      // handler if it is a "double click".
      //
      // When the "double click" happens, it actually generates two events. A "down click" and a "double click".
      //
      if (e.Clicks == 2)
        return;

      HandleMouseDownPanel(sender, e);
    }

    /// <summary>
    /// Forwards a double-click event from one of the panels that make-up the senders.
    /// </summary>
    private void OnDoubleClickPanel(object sender, EventArgs e)
    {
      HandleMouseDoubleClickPanel(sender, e);
    }

    /// <summary>
    /// Skin palette.<br></br>
    /// </summary>
    private void Skin()
    {
      // Note - We will apply the skin at the parent form but not on the palette.
      Control aParent = mainPanel.Parent;
      DockStyle aDockStyle = mainPanel.Dock;
      // The skin is applied to the form, not the panel. The panel is moved onto this form with
      // Dock off while the skin loads, then its old parent and dock style are put back below. The
      // catches swallow every exception, so the restore always runs.
      mainPanel.Parent = this;
      mainPanel.Dock = DockStyle.None;

      PmcSettingsManager aPSM = PmcSettingsManager.GetInstance();
      String aWhichPalette = GetSkinName();

      String aSkinPath = aPSM.GetProperty("General.SkinPath");
      aSkinPath = Path.Combine(aSkinPath, aPSM.GetProperty("General.CurrentSkin"));
      aSkinPath = Path.Combine(aSkinPath, typeof(BasePalette).Namespace);
      // Gives SkinPath\CurrentSkin\LORRETOR.UI.Palettes\<name>. For a palette named BasePalette
      // the file is ...\LORRETOR.UI.Palettes\BasePalette\BasePalette.xml, and its images are in
      // the Generated folder inside that directory.
      aSkinPath = Path.Combine(aSkinPath, aWhichPalette);

      String aSkinFileName = String.Format("{0}.xml", aWhichPalette);
      String aSkinFilePath = Path.Combine(aSkinPath, aSkinFileName);

      try
      {
        XmlFormSkinner aSkinner = new XmlFormSkinner(this, aSkinFilePath);
        aSkinner.ImageDirectory = Path.Combine(aSkinPath, "Generated");

        // Do not panic on missing object
        aSkinner.IgnoreMissingObject = true;

        aSkinner.CreateForm(aWhichPalette, aWhichPalette);
      }
      catch (FileNotFoundException aFNE)
      {
        // A missing file is reported by its file name and any other failure by the skin path. Both
        // cases log, show a message box and carry on, leaving the form partly skinned.
        BraviViaLog.Logger.GetLogger().Error("Form skinning failed. SkinFilePath=" + aSkinFilePath, aFNE);

        String anErrorMessage = String.Format("Form skinning failed. The '{0}' is not found.", aFNE.FileName);
        MessageBox.Show(anErrorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      catch (Exception anE)
      {
        BraviViaLog.Logger.GetLogger().Error("Form skinning failed. SkinFilePath=" + aSkinFilePath, anE);

        String anErrorMessage = String.Format("Form skinning failed. SkinFilePath='{0}'", aSkinFilePath);
        MessageBox.Show(anErrorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      // Restore parent of the palette
      mainPanel.Parent = aParent;
      mainPanel.Dock = aDockStyle;

      // Set up sounds
      if (PmcSettingsManager.GetInstance().GetPropertyAsBool("General.AudioEffect", true))
      {
        // Sounds are skinned only when General.AudioEffect is on, which is the default when the
        // setting is absent.
        SkinSounds(aSkinPath, aWhichPalette);
      }
    }

    /// <summary>
    /// Skin sounds for the palette with the given name using specs from a given skin path.<br></br>
    /// </summary>
    private void SkinSounds(string aSkinPath, String aSkinName)
    {
      String aSkinSoundsFilePath = System.IO.Path.Combine(aSkinPath, aSkinName + ".sounds.xml");
      String aSoundBankFolder = System.IO.Path.Combine(aSkinPath, "Sounds");

      // Having no sound file is normal, so it is logged at debug level only.
      if (File.Exists(aSkinSoundsFilePath) == false)
      {
        BraviViaLog.Logger.GetLogger().Debug("Form sound skinning file not found. SkinSoundsFilePath=" + aSkinSoundsFilePath);
        return;
      }

      XmlFormSkinner aSkinner = new XmlFormSkinner(this, aSkinSoundsFilePath);
      aSkinner.ImageDirectory = String.Empty;
      aSkinner.AltImageDirectory = String.Empty;
      aSkinner.IgnoreMissingObject = true;
      aSkinner.IgnoreUnknownAttribute = true;

      try
      {
        // Reserve the modified values
        CursorConfig.Instance.LookupFolder = aSoundBankFolder;
        aSkinner.CreateForm(aSkinName, aSkinName);

        // Make sound skinning effects being applied to the app
        WavPlayer.Instance.LookupFolder = aSoundBankFolder;
        // The default 0xFFFF is the ushort maximum of 65535. The cast keeps only the low 16 bits,
        // so a stored 65536 becomes 0.
        WavPlayer.Instance.Volume = (ushort) PmcSettingsManager.GetInstance().GetPropertyAsInt("General.SoundEffectsVolume", 0xFFFF);
      }
      catch (Exception anE)
      {
        BraviViaLog.Logger.GetLogger().Error("Form sound skinning failed. SkinSoundsFilePath=" + aSkinSoundsFilePath, anE);
      }
    }
  }
}
