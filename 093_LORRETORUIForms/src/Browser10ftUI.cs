/*
 * Shows the controller's current folder as a list of picon-and-name entries and keeps the list
 * selection in step with the controller's SelectedIndex. Changes flow from the controller into the
 * list through CurrentFolderChanged and CurrentItemChanged. Selections flow back through
 * OnSelectedIndexChanged, either at once or after SelectionDelay through selectionTimer. Enter,
 * play, refresh and double-click first flush any pending selection. A second timer clears the
 * guard that drops repeated play requests on the same index.
 */
using LORRETOR.Typedefs;
using System;
using System.Drawing;
using System.Windows.Forms;
using Elreno.Spezi.Controls;
using Elreno.Spezi.Controls.ListBox;
using Elreno.Spezi.Controls.ListBox.TextImage;
using LORRETOR.Controller.Browser;
using BraviVia.PMC.PMCSettingsManager;

namespace LORRETOR.UI.Forms
{
  /// <summary>
  /// Base class for a 10 ft browser.
  /// </summary>
  public class Browser10ftUI : BrowserUI
  {
    #region Private Data
    /// <summary>
    /// Debounce timer: while a delay is set it is restarted on each list selection change, so only
    /// the selection standing when it ticks reaches the controller.
    /// </summary>
    private System.Windows.Forms.Timer selectionTimer = null;
    /// <summary>
    /// Each tick sets oldSelectedIndex back to -1, which lets play be requested again for the same
    /// item.
    /// </summary>
    private System.Windows.Forms.Timer resetSelectionTimer = null;
    private bool fireSelectionOnTimer = false;
    private PiconTable piconTable = null;
    protected GalrozaTextControl currentFolderLabel;
    protected GalrozaMiniScrollListBox itemsListView;
    private System.ComponentModel.IContainer components = null;
    private int oldSelectedIndex = -1;
    #endregion
 
    #region Constructors

    /// <summary>
    /// Default Constructor.
    /// </summary>
    public Browser10ftUI()
    {
      InitializeComponent();
      Navigator.AddWorkAreaControl(itemsListView);

      // The delay stays off despite the 1000 ms interval until SelectionDelay is given a positive
      // value.
      fireSelectionOnTimer = false;
      selectionTimer = new System.Windows.Forms.Timer();
      selectionTimer.Interval = 1000;
      selectionTimer.Tick += new EventHandler(OnSelectionTimerTick);

      resetSelectionTimer = new System.Windows.Forms.Timer();
      resetSelectionTimer.Interval = 1000;
      resetSelectionTimer.Tick += new EventHandler(OnResetSelectionTimerTick);
    }
    #endregion

    #region Properties
    /// <summary>
    /// Delay in milliseconds before a list selection reaches the controller, where 0 means at once.
    /// Setting 500 makes the getter return 500. Setting 0 or less makes it return 0, and the timer
    /// keeps its old interval.
    /// </summary>
    public int SelectionDelay
    {
      get
      {
        if (fireSelectionOnTimer && selectionTimer != null)
        {
          return selectionTimer.Interval;
        }
        return 0;
      }
      set
      {
        fireSelectionOnTimer = (value >= 1);
        if (selectionTimer == null)
        {
          return;
        }
        if (fireSelectionOnTimer)
        {
          selectionTimer.Interval = value;
        }
        else
        {
          if (selectionTimer.Enabled)
          {
            // There is an outstanding selection, so we should fire it.
            selectionTimer.Stop();
            OnSelectionTimerTick(null, null);
          }
        }
      }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Once the timers are nulled, SelectionDelay reads 0 and OnSelectionTimerTick skips its Stop
    /// call, so later flushes still reach OnSelectedIndexChanged.
    /// </summary>
    public override void Uninitialize()
    {
      if (selectionTimer != null)
      {
        selectionTimer.Stop();
        selectionTimer.Tick -= new EventHandler(OnSelectionTimerTick);
        selectionTimer.Dispose();
        selectionTimer = null;
      }
      if (resetSelectionTimer != null)
      {
        resetSelectionTimer.Stop();
        resetSelectionTimer.Tick -= new EventHandler(OnResetSelectionTimerTick);
        resetSelectionTimer.Dispose();
        resetSelectionTimer = null;
      }
      base.Uninitialize();
    }

    public override void SelectDefaultControl(string aDefaultAction)
    {
      Navigator.SelectFirstWorkAreaControl();
    }

    protected override FormMode GetMode()
    {
      return FormMode.TenFt;
    }

    protected override void Skin()
    {
      base.Skin();
      ItemRenderer ir_renderer = new ItemRenderer(this.itemsListView);
      ir_renderer.ImageOffset = new Point(10, 7);
      itemsListView.ListItemRenderer = ir_renderer;
    }

    protected override void CurrentFolderChanged()
    {
      // Clearing first means a null current folder leaves an empty label and list.
      currentFolderLabel.Text = string.Empty;
      itemsListView.Model.Clear();
      if (BrowserController.CurrentFolder != null)
      {
        // Display the full path.
        currentFolderLabel.Text = GetPathForDisplay(BrowserController.CurrentFolder);

        PiconTable picon_table = GetPiconTable();

        foreach (IItem item in BrowserController.CurrentFolder.Subitems)
        {
          if (CanDisplayItem(item))
          {
            itemsListView.Model.Add(CreateListBoxItem(picon_table, item));
          }
        }
        CurrentItemChanged();
      }
    }

    protected override void CurrentItemChanged()
    {
      if (itemsListView.Model == null)
      {
        return;
      }
      // Out-of-range indices are ignored: with 3 entries and SelectedIndex 5, the list keeps its
      // current selection.
      if (itemsListView.Model.Count > BrowserController.SelectedIndex)
      {
        itemsListView.SelectedIndex = BrowserController.SelectedIndex;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
        if (piconTable != null)
        {
          piconTable.Dispose();
          piconTable = null;
        }
      }
      base.Dispose(disposing);
    }
    /// <summary>
    /// Marks the key handled only for the mapped play, select and refresh keys; any other key is
    /// left unhandled.
    /// </summary>
    protected virtual void OnListViewKeyUp(KeyEventArgs e)
    {
      bool handled = true;
      if (MappedKey.PLAY.IsEqual(e))
      {
        PlayPressed();
      }
      else if (MappedKey.SELECT.IsEqual(e))
      {
        EnterPressed();
      }
      else if (MappedKey.REFRESH.IsEqual(e))
      {
        RefreshPressed();
      }
      else
      {
        handled = false;
      }
      e.Handled = handled;
    }

    protected virtual void EnterPressed()
    {
      // Flushing a pending delayed selection first makes the controller act on the highlighted
      // item, not on a stale one.
      OnSelectionTimerTick(null, null);
      BrowserController.EnterPressed();
    }

    protected virtual void PlayPressed()
    {
      OnSelectionTimerTick(null, null);

      // A second play on the same index is dropped until resetSelectionTimer clears
      // oldSelectedIndex. Play on 2 and then 2 again is ignored, but 2 and then 3 goes through.
      if ( -1 != oldSelectedIndex && oldSelectedIndex == BrowserController.SelectedIndex )
        return;

      Console.WriteLine("Play requested");
      oldSelectedIndex = BrowserController.SelectedIndex;
      resetSelectionTimer.Start();

      BrowserController.PlayPressed() ;
    }

    protected virtual void RefreshPressed()
    {
      OnSelectionTimerTick(null, null);
      BrowserController.RefreshPressed();
    }

    protected virtual object CreateListBoxItem(PiconTable piconTable, IItem item)
    {
      // Picons are looked up by full path and display name in the shared table from GetPiconTable.
      System.Drawing.Bitmap picon = piconTable.GetPicon(item.FullPath, item.DisplayName);
      return new DefaultEntry(picon, item.DisplayName);
    }

    protected virtual PiconType GetPiconType()
    {
      return PiconType.Movie;
    }

    protected virtual void OnSelectedIndexChanged()
    {
      if (BrowserController.SelectedIndex == itemsListView.SelectedIndex)
      {
        return;
      }
      BrowserController.SelectedIndex = itemsListView.SelectedIndex;
    }

    protected virtual bool CanDisplayItem(IItem item)
    {
      return true;
    }

    protected PiconTable GetPiconTable()
    {
      // The table is created once with the picon type in force at first use; later GetPiconType
      // results are not applied.
      if (piconTable == null)
      {
        piconTable = new PiconTable();
        piconTable.SetType(GetPiconType());
      }
      return piconTable;
    }
    #endregion

    #region Event Handlers
    protected void FireSelectedIndexChanged()
    {
      if (SelectionDelay == 0)
      {
        OnSelectedIndexChanged();
      }
      else
      {
        // Stop then Start restarts the countdown, so a run of quick changes sends only the last
        // one.
        selectionTimer.Stop();
        selectionTimer.Start();
      }
    }
    #endregion
    #region Private Methods

		private void InitializeComponent()
		{
      this.components = new System.ComponentModel.Container();
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Browser10ftUI));
      this.currentFolderLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
      this.itemsListView = new Elreno.Spezi.Controls.GalrozaMiniScrollListBox(this.components);
      this.panel.SuspendLayout();
      this.SuspendLayout();
      // 
      // panel
      // 
      this.panel.Controls.Add(this.currentFolderLabel);
      this.panel.Controls.Add(this.itemsListView);
      this.panel.Name = "panel";
      // 
      // currentFolderLabel
      // 
      this.currentFolderLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
      this.currentFolderLabel.BackColor = System.Drawing.Color.Transparent;
      this.currentFolderLabel.ControlID = "34";
      this.currentFolderLabel.DoubleBuffer = true;
      this.currentFolderLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.currentFolderLabel.ForeColor = System.Drawing.Color.White;
      this.currentFolderLabel.HorizontalAlign = System.Drawing.StringAlignment.Center;
      this.currentFolderLabel.Location = new System.Drawing.Point(24, 32);
      this.currentFolderLabel.MinWidthShrink = 0.7;
      this.currentFolderLabel.Name = "currentFolderLabel";
      this.currentFolderLabel.Size = new System.Drawing.Size(472, 40);
      this.currentFolderLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
      this.currentFolderLabel.TabIndex = 30;
      this.currentFolderLabel.Text = "<current folder>";
      this.currentFolderLabel.TextTransparency = 0.3;
      this.currentFolderLabel.Trimming = System.Drawing.StringTrimming.EllipsisPath;
      this.currentFolderLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
      // 
      // itemsListView
      // 
      this.itemsListView.BackColor = System.Drawing.Color.Transparent;
      this.itemsListView.ButtonDownAtTop = false;
      this.itemsListView.ButtonDownImage = (System.Drawing.Image)(resources.GetObject("itemsListView.ButtonDownImage"));
      this.itemsListView.ButtonDownImageDisabled = (System.Drawing.Image)(resources.GetObject("itemsListView.ButtonDownImageDisabled"));
      this.itemsListView.ButtonDownImageDown = (System.Drawing.Image)(resources.GetObject("itemsListView.ButtonDownImageDown"));
      this.itemsListView.ButtonDownImageOver = (System.Drawing.Image)(resources.GetObject("itemsListView.ButtonDownImageOver"));
      this.itemsListView.ButtonUpAtTop = false;
      this.itemsListView.ButtonUpImage = (System.Drawing.Image)(resources.GetObject("itemsListView.ButtonUpImage"));
      this.itemsListView.ButtonUpImageDisabled = (System.Drawing.Image)(resources.GetObject("itemsListView.ButtonUpImageDisabled"));
      this.itemsListView.ButtonUpImageDown = (System.Drawing.Image)(resources.GetObject("itemsListView.ButtonUpImageDown"));
      this.itemsListView.ButtonUpImageOver = (System.Drawing.Image)(resources.GetObject("itemsListView.ButtonUpImageOver"));
      this.itemsListView.CaptionAntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
      this.itemsListView.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
      this.itemsListView.CaptionScale = new System.Drawing.Size(870, 860);
      this.itemsListView.CaptionStretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.FitHeightToRect;
      this.itemsListView.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
      this.itemsListView.ControlID = "21";
      this.itemsListView.DoubleBuffer = true;
      this.itemsListView.EffectiveHeight = 232;
      this.itemsListView.EffectiveWidth = 177;
      this.itemsListView.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.itemsListView.ForeColor = System.Drawing.Color.White;
      this.itemsListView.ForeColorChecked = System.Drawing.Color.White;
      this.itemsListView.ForeColorDisabled = System.Drawing.Color.White;
      this.itemsListView.ForeColorDisabledChecked = System.Drawing.Color.White;
      this.itemsListView.ForeColorDown = System.Drawing.Color.White;
      this.itemsListView.ForeColorDownChecked = System.Drawing.Color.White;
      this.itemsListView.ForeColorMouseOver = System.Drawing.Color.White;
      this.itemsListView.ForeColorMouseOverChecked = System.Drawing.Color.White;
      this.itemsListView.ImageChecked = (System.Drawing.Image)(resources.GetObject("itemsListView.ImageChecked"));
      this.itemsListView.ImageCheckedDisabled = (System.Drawing.Image)(resources.GetObject("itemsListView.ImageCheckedDisabled"));
      this.itemsListView.ImageCheckedDown = (System.Drawing.Image)(resources.GetObject("itemsListView.ImageCheckedDown"));
      this.itemsListView.ImageCheckedMouseOver = (System.Drawing.Image)(resources.GetObject("itemsListView.ImageCheckedMouseOver"));
      this.itemsListView.ImageDisabled = (System.Drawing.Image)(resources.GetObject("itemsListView.ImageDisabled"));
      this.itemsListView.ImageDown = (System.Drawing.Image)(resources.GetObject("itemsListView.ImageDown"));
      this.itemsListView.ImageMouseOver = (System.Drawing.Image)(resources.GetObject("itemsListView.ImageMouseOver"));
      this.itemsListView.ImageNormal = (System.Drawing.Image)(resources.GetObject("itemsListView.ImageNormal"));
      this.itemsListView.Location = new System.Drawing.Point(280, 80);
      this.itemsListView.MaxItems = 13;
      this.itemsListView.Name = "itemsListView";
      this.itemsListView.Offset = new System.Drawing.Point(130, 70);
      this.itemsListView.OffsetChecked = new System.Drawing.Point(0, 0);
      this.itemsListView.OffsetDisabled = new System.Drawing.Point(0, 0);
      this.itemsListView.OffsetDisabledChecked = new System.Drawing.Point(0, 0);
      this.itemsListView.OffsetDown = new System.Drawing.Point(0, 0);
      this.itemsListView.OffsetDownChecked = new System.Drawing.Point(0, 0);
      this.itemsListView.OffsetOver = new System.Drawing.Point(0, 0);
      this.itemsListView.OffsetOverChecked = new System.Drawing.Point(0, 0);
      this.itemsListView.ScrollDownSound = "";
      this.itemsListView.ScrollUpSound = "";
      this.itemsListView.SelectedIndexChangedSound = "";
      this.itemsListView.Size = new System.Drawing.Size(224, 232);
      this.itemsListView.TabIndex = 29;
      this.itemsListView.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
      this.itemsListView.DoubleClickItem += new System.EventHandler(this.OnitemsListViewDoubleClick);
      this.itemsListView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnItemsListViewKeyUp);
      this.itemsListView.SelectedIndexChanged += new Elreno.Spezi.Controls.ListBox.SelectedIndexChangedHandler(this.OnitemsListViewSelectedIndexChanged);
      // 
      // Browser10ftUI
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(568, 397);
      this.Name = "Browser10ftUI";
      this.panel.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion
    #region Event Handlers
    private void OnItemsListViewKeyUp(object sender, KeyEventArgs e)
    {
      OnListViewKeyUp(e);
    }

    private void OnitemsListViewDoubleClick(object sender, EventArgs e)
    {
      OnSelectionTimerTick(null, null);
      EnterPressed();
    }

    private void OnitemsListViewSelectedIndexChanged(object sender, EventArgs e)
    {
      FireSelectedIndexChanged();
    }

    private void OnResetSelectionTimerTick(object sender, EventArgs e)
    {
      oldSelectedIndex = -1;
    }

    private void OnSelectionTimerTick(object sender, EventArgs e)
    {
      // Stopping here makes each pending selection fire once. The handler is also called directly
      // with null arguments to flush synchronously.
      if (null != selectionTimer)
        selectionTimer.Stop();

      OnSelectedIndexChanged();
    }

    private string GetPathForDisplay(IFolder aFolder)
    {
      if (aFolder is FileFolder)
      {
        // On file browser, display the full path.
        return aFolder.FullPath;
      }
      else
      {
        // Otherwise, display the folder name.
        return aFolder.DisplayName;
      }
    }
   #endregion
 }
}
