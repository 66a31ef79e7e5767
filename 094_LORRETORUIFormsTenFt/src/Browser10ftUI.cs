/*
 * Shows a browser controller's current folder as a header label over a list box, and passes list
 * selection, double-clicks and mapped key presses back to the controller. A list selection change
 * reaches the controller either at once or after a WinForms timer whose interval is
 * SelectionDelay. Every restart of that timer pushes the update back, and enter, play and refresh
 * first flush any pending change so the controller acts on what the list shows. Initialize creates
 * both timers and Uninitialize disposes them, so timed selection works only between those calls. A
 * second timer clears the remembered play index so the same item can be played again. Derived
 * windows change item filtering, list entries, icons and the renderer through the virtual hooks.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elreno.Spezi.Controls.ListBox;
using Elreno.Spezi.Controls.ListBox.TextImage;
using LORRETOR.Controller.Browser;
using LORRETOR.UI.FX;
using LORRETOR.Logging;
using LORRETOR.Typedefs;

namespace LORRETOR.UI.Forms.TenFt
{
	/// <summary>
	/// Base class for a "Browser"-type windows. E.g. "windows explorer"-style browsing of
	/// movies, tv, music, the file system, etc.
	/// </summary>
	public class Browser10ftUI : BrowserUI
	{
		#region [Fields]
		/// <summary>
		/// This timer is used to generate a SelectedIndexChanged event.
		/// </summary>
		private System.Windows.Forms.Timer selectionTimer;
		/// <summary>
		/// This timer is used to initiate a reset of the [previously] selected item.
		/// </summary>
		private System.Windows.Forms.Timer resetSelectionTimer;
		/// <summary>
		/// Flag indicating our SelectionTimer should fire a SelectedIndexChanged event.
		/// </summary>
		private bool fireSelectionOnTimer;
		/// <summary>
		/// Graphics displayed for non-folder entries.
		/// </summary>
		private PiconTable piconTable;
		/// <summary>
		/// Label displaying the current folder.
		/// </summary>
		protected Elreno.Spezi.Controls.GalrozaTextControl currentFolderLabel;
		/// <summary>
		/// List displaying the items of the current folder.
		/// </summary>
		protected Elreno.Spezi.Controls.GalrozaMiniScrollListBox itemsListView;
		/// <summary>
		/// Index of the item for which play was last requested.
		/// </summary>
		private int oldSelectedIndex = -1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region [Constructor]
		/// <summary>
		/// Constructs a new BrowserUI.
		/// </summary>
		public Browser10ftUI()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Add the browsable ListView to our focus navigator.
			Navigator.AddWorkAreaControl(this.itemsListView);
		}
		#endregion

		#region [Properties]
		/// <summary>
		/// Gets or sets the delay, in milliseconds, between when the list view's selection
		/// changes and when the new selection updates the controller.
		/// </summary>
		/// <value>
		/// 0 means the controller's selection-indicator will always match the list's.
		/// 1 or greater indicates there should be a delay of at least the specified time
		/// before the new selection is communicated.
		/// </value>
		public int SelectionDelay
		{
			get
			{
				// Reports 0 when timed firing is off or the timer does not exist, before
				// Initialize or after Uninitialize. FireSelectedIndexChanged takes that 0 as
				// "update immediately".
				return (fireSelectionOnTimer && selectionTimer != null) ? selectionTimer.Interval : 0;
			}
			set
			{
				// A value of 1 or more turns on timed firing, and 0 or a negative value turns it
				// off. Initialize resets this flag to false, so a delay set before Initialize is
				// lost and must be set again afterwards.
				fireSelectionOnTimer = (value >= 1);

				// Without a timer only the flag changes. The interval keeps the 1000 ms default
				// from Initialize until this setter runs again.
				if (selectionTimer == null)
					return;

				if (fireSelectionOnTimer)
				{
					// For example, a value of 250 makes the controller update 250 ms after the
					// last selection change, because each change restarts the countdown.
					selectionTimer.Interval = value;
				}
				else if (selectionTimer.Enabled)
				{
					// Since firing on timer is disabled, we should immediately execute
					// any timer event that's pending.
					selectionTimer.Stop();
					// Handle selection changed on FolderListView
					OnSelectionTimerTick(null, null);
				}
			}
		}
		#endregion

		#region [Methods - Overridable]
		/// <summary>
		/// Called by BrowserController before displaying the window. Allows
		/// initialization of controls, event handlers, etc., that should not need
		/// to be torn down when the window is hidden--but also should not happen prior
		/// to making the window visible.
		/// Always call the base and do any initialization before it.
		/// </summary>
		public override void Initialize()
		{
			// The timers are created here rather than in the constructor, so each Initialize after
			// an Uninitialize gets fresh timers.
			base.Initialize();

			// Every initialization starts in immediate mode.
			fireSelectionOnTimer = false;

			// Timer used to delay the selection indicator movement in the controller.
			selectionTimer = new System.Windows.Forms.Timer();
			// This interval applies only when the SelectionDelay setter enables timed firing and
			// overwrites it, or when FireSelectedIndexChanged falls back to the timer because
			// CanChangeSelectedIndex returned false.
			selectionTimer.Interval = 1000;
			selectionTimer.Tick += new System.EventHandler(this.OnSelectionTimerTick);

			// Timer used to delay the selection indicator going back to default.
			resetSelectionTimer = new System.Windows.Forms.Timer();
			// On each tick this timer sets oldSelectedIndex to -1, which ends the play-repeat
			// guard in PlayPressed.
			resetSelectionTimer.Interval = 1000;
			resetSelectionTimer.Tick += new System.EventHandler(this.OnResetSelectionTimerTick);
			
		}

		/// <summary>
		/// Called by BrowserController before hiding the window. Allows
		/// uninitialization of controls, event handlers, etc., that are no
		/// longer wanted. Always call the base and do any settings uninit after it.
		/// </summary>
		public override void Uninitialize()
		{
			// The timer is stopped and unhooked before disposal, so no pending tick reaches the
			// handler once the window is hidden. Setting the field to null makes SelectionDelay
			// report 0 and lets OnSelectionTimerTick skip its Stop call.
			if (selectionTimer != null)
			{
				selectionTimer.Stop();
				selectionTimer.Tick -= new System.EventHandler(this.OnSelectionTimerTick);
				selectionTimer.Dispose();
				selectionTimer = null;
			}

			if (resetSelectionTimer != null)
			{
				resetSelectionTimer.Stop();
				resetSelectionTimer.Tick -= new System.EventHandler(this.OnResetSelectionTimerTick);
				resetSelectionTimer.Dispose();
				resetSelectionTimer = null;
			}

			// The base class uninitializes after this class's own teardown, as the summary
			// requires.
			base.Uninitialize();
		}

		/// <summary>
		/// Select the default control. Should be redefined in derived UIs to select their
		/// default navigator control (if any).
		/// </summary>
		/// <param name="aDefaultAction">Default action to perform on the control.</param>
		public override void SelectDefaultControl(string aDefaultAction)
		{
			// aDefaultAction is ignored. Focus goes to the first registered work-area control,
			// which includes itemsListView from the constructor.
			Navigator.SelectFirstWorkAreaControl();
		}

		/// <summary>
		/// Skins are components of the window design which are defined by a skin or
		/// theme file.
		/// </summary>
		protected override void Skin()
		{
			base.Skin();

			// The renderer is assigned on every skin pass, so a derived override of
			// CreateItemRenderer applies whenever skinning runs.
			itemsListView.ListItemRenderer = CreateItemRenderer();
		}

		/// <summary> Create an IListItemRenderer for the ListView. </summary>
		/// <returns>an instance of IListItemRenderer</returns>
		protected virtual ItemRenderer CreateItemRenderer()
		{
			// create and return a default instance of the renderer.
			ItemRenderer result = new ItemRenderer(itemsListView);

			// Item images are drawn 10 px right and 7 px down from the item's origin. An override
			// that builds its own renderer must set its own offset.
			result.ImageOffset = new Point(10, 7);

			return result;
		}

		/// <summary>
		/// Called when our BrowserController's current folder has changed.
		/// </summary>
		protected override void CurrentFolderChanged()
		{
			// The label and list are cleared before the null check, so a null folder leaves the
			// window empty instead of showing the previous folder.
			currentFolderLabel.Text = string.Empty;
			itemsListView.Model.Clear();

			if (BrowserController.CurrentFolder != null)
			{
				// A FileFolder shows its full path, and any other folder shows its display name.
				currentFolderLabel.Text = GetPathForDisplay(BrowserController.CurrentFolder);
				
                //let's hide the text if we don't have a current folder
                if ("" == BrowserController.CurrentFolder.DisplayName)
                    currentFolderLabel.Hide();
                else
                    currentFolderLabel.Show();

                // This local shadows the field. GetPiconTable builds the shared table once and
                // reuses it across folder changes until Dispose.
                PiconTable piconTable = GetPiconTable();

				// Subitems the filter accepts are appended in the order the folder enumerates
				// them.
				foreach (IItem item in BrowserController.CurrentFolder.Subitems)
				{
					if (CanDisplayItem(item))
					{
						itemsListView.Model.Add(CreateListBoxItem(piconTable, item));
					}
				}

				// After repopulating, the list selection is brought back in line with the
				// controller's selected index.
				CurrentItemChanged();
			}
		}

		/// <summary>
		/// Called when our BrowserController's current item has changed.
		/// </summary>
		protected override void CurrentItemChanged()
		{
			// Without a model there is nothing to select.
			if (itemsListView.Model == null)
				return;

			try
			{
				int controllerSelectedIndex = BrowserController.SelectedIndex;

				// The index is applied only when the list has more entries than it: with 5
				// entries, index 4 is applied and index 5 is skipped. Any exception from the
				// controller or the list is swallowed here.
				if (itemsListView.Model.Count > controllerSelectedIndex)
					itemsListView.SelectedIndex = controllerSelectedIndex;
			}
			catch
			{}
		}

		/// <summary>
		/// Called when someone is attempting to dispose of our control or any
		/// of its constituent parts.
		/// </summary>
		/// <param name="disposing">If true, visual component will begin disposing.</param>  
		protected override void Dispose( bool disposing )
		{
			// piconTable is created lazily and not registered with components, so it is released
			// separately.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}

				// Release the graphics.
				if (piconTable != null)
				{
					piconTable.Dispose();
					piconTable = null;
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Called in response to KeyUp events fired by our list view.
		/// </summary>
		protected virtual void OnListViewKeyUp(KeyEventArgs e)
		{
			// A key counts as handled unless it matches none of the mapped keys; an unmatched key
			// leaves Handled false.
			bool handled = true;

			if (MappedKey.PLAY.IsEqual(e))
			{
				// A "play" keypress was detected.
				PlayPressed();
			}
			else if (MappedKey.SELECT.IsEqual(e))
			{
				// A "select" keypress was detected.
				EnterPressed();
			}
			else if (MappedKey.REFRESH.IsEqual(e))
			{
				// A "refresh" keypress was detected.
				RefreshPressed();
			}
			else
			{
				handled = false;
			}

			e.Handled = handled;
		}

		/// <summary>
		/// Called when the "enter" key is pressed in the list view -or- the user
		/// double-clicks.
		/// </summary>
		protected virtual void EnterPressed()
		{
			// Flush any pending "Selection" update events.
			OnSelectionTimerTick(this, null);
			
			// The flush above passes this as sender, so the controller is updated even when
			// CanChangeSelectedIndex returns false. Play and refresh pass null and get no such
			// forcing.
			BrowserController.EnterPressed();
		}

		/// <summary>
		/// Called in response to "play" key events from the list view.
		/// </summary>
		protected virtual void PlayPressed()
		{
			// Flush any pending "Selection" update events.
			OnSelectionTimerTick(null, null);

			// This blocks repeated plays. Playing index 3 stores 3, and another play on index 3
			// returns here until the reset timer sets the stored index to -1. The -1 check keeps a
			// controller index of -1 from matching the cleared value.
			if (oldSelectedIndex != -1 && oldSelectedIndex == BrowserController.SelectedIndex)
			{
				return;
			}
			Logger.GetLogger().Info("Play requested");
			oldSelectedIndex = BrowserController.SelectedIndex;

			// The reset timer's next tick clears oldSelectedIndex, after which the same item can
			// be played again.
			resetSelectionTimer.Start();

			BrowserController.PlayPressed();
		}

		/// <summary>
		/// Called in response to "refresh" key events from the list view.
		/// </summary>
		protected virtual void RefreshPressed()
		{
			// Flush any pending "Selection" update events.
			OnSelectionTimerTick(null, null);

			// The controller refreshes with the selection that was just flushed.
			BrowserController.RefreshPressed();
		}

		/// <summary>
		/// Creates an object to display on the list view for a given IItem. Derived
		/// classes may override this to return their own Object types.
		/// </summary>
		/// <param name="item">Object to get a list box item for.</param>
		/// <param name="piconTable">PiconTable object containing information about
		/// pictures to display for folder icons, music icons, etc.</param>
		/// <returns>An Object to use as an item in the list box.</returns>
		protected virtual object CreateListBoxItem(PiconTable piconTable, IItem item)
		{
			// This type has no visual cues or alteration. This is primarily for use
			// as a base class.
			Image image = piconTable.GetPicon(item.FullPath, item.DisplayName);

			// Each entry pairs the icon looked up from the item's full path and display name with
			// the display name as its caption.
			return new DefaultEntry(image, item.DisplayName);
		}

		/// <summary>
		/// Return the value of the PiconType enumeration that this object will use to get
		/// icons from an associated PiconTable object.
		/// </summary>
		/// <returns>
		/// The value of the PiconType enumeration that this object will use to get
		/// icons from an associated PiconTable object.
		/// </returns>
		protected virtual PiconType GetPiconType()
		{
			// This type is used to display various types of items, so it the default icons.
			return PiconType.Movie;
		}

		/// <summary>
		/// Gets a flag indicating whether or not changing the selection is enabled.
		/// Used to inhibit the SelectionChanged/SelectedIndexChanged events during
		/// designated selection-altering times. (E.g. refreshing the list.)
		/// </summary>
		/// <returns></returns>
		protected virtual bool CanChangeSelectedIndex()
		{
			// This returns true here. A type that returns false holds back timer-driven updates,
			// though EnterPressed can still force one.
			return true;
		}

		/// <summary>
		/// Called when the selected index changes. Can be overridden to take other
		/// types of actions.
		/// </summary>
		protected virtual void OnSelectedIndexChanged()
		{
			// This default simply pushes the list's selection to the controller.
			ChangeSelectedIndex();
		}

		/// <summary>
		/// Gets the selected index from this type's list-box control.
		/// Derived types may override this if they use different controls (like
		/// the TV controls use IController).
		/// </summary>
		/// <returns>The currently-selected index.</returns>
		protected virtual int GetSelectedIndex()
		{
			// ChangeSelectedIndex reads the index through this hook, so overriding it changes
			// which control's selection reaches the controller.
			return itemsListView.SelectedIndex;
		}

		/// <summary>
		/// Gets a flag indicating whether or not an IItem-derived object may be displayed.
		/// Used to determine if only folders are displayed, or if, e.g., only music folders
		/// are displayed, etc. Defaults to always returning TRUE.
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		protected virtual bool CanDisplayItem(IItem item)
		{
			// This type is used to display various types of items, so return true
			// indicating all items are valid for display.
			return true;
		}

		/// <summary>
		/// Gets an initialized PiconTable for this type to use.
		/// </summary>
		/// <returns>An initialized PiconTable for this type to use.</returns>
		protected PiconTable GetPiconTable()
		{
			// The table is built on first use and its type is set once. A later change in what
			// GetPiconType returns does not affect an existing table.
			if (piconTable == null)
			{
				// Create the icon table.
				piconTable = new PiconTable();

				// Set the type of icons we want for this type.
				piconTable.SetType(GetPiconType());
			}

			return piconTable;
		}

		/// <summary>
		/// Communicates our selection indicator to the controller.
		/// </summary>
		protected void ChangeSelectedIndex()
		{
			int newIndex = GetSelectedIndex();

			// Skipping an equal index avoids writing back a value the controller already holds,
			// for example after CurrentItemChanged set the list from the controller.
			if (BrowserController.SelectedIndex == newIndex)
				return;
			
			BrowserController.SelectedIndex = newIndex;
		}

		/// <summary>
		/// Fires a SelectedIndexChanged event based upon our current selection delay.
		/// </summary>
		protected void FireSelectedIndexChanged()
		{
			// An immediate update needs both a zero delay and permission to change. Otherwise the
			// timer is restarted, and its tick checks permission again.
			if (SelectionDelay == 0 && CanChangeSelectedIndex())
			{
				OnSelectedIndexChanged();
			}
			else
			{
				// Stopping before starting restarts the countdown. Scrolling through five items
				// within one interval therefore sends the controller a single update, for the last
				// item.
				selectionTimer.Stop();
				selectionTimer.Start();
			}
		}
		#endregion

		#region [Properties - Overridable]
		/// <summary>
		/// Gets/Sets a flag indicating whether the "selectionTimer" changes should be
		/// inhibited. This allows us to suspend updating the controller for changes that
		/// we don't want communicated, like scrolling through the list using continuous
		/// KeyDown events, etc.
		/// </summary>
		protected bool InhibitItemChangedTimer { get; set; } = false;
		#endregion
		
		#region [Designer code - Component Initialization]
		/// <summary>
		/// Builds the header label and the list, adds both to the panel from the base class, and
		/// connects the list's double-click, KeyUp and selection events to the handlers below.
		/// Layout stays suspended until every property has been set.
		/// </summary>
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
            this.currentFolderLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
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
            this.currentFolderLabel.TextTransparency = 0.3D;
            this.currentFolderLabel.Trimming = System.Drawing.StringTrimming.EllipsisPath;
            this.currentFolderLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // itemsListView
            // 
            this.itemsListView.BackColor = System.Drawing.Color.Transparent;
            this.itemsListView.ButtonDownAtTop = false;
            this.itemsListView.ButtonDownImage = ((System.Drawing.Image)(resources.GetObject("itemsListView.ButtonDownImage")));
            this.itemsListView.ButtonDownImageDisabled = ((System.Drawing.Image)(resources.GetObject("itemsListView.ButtonDownImageDisabled")));
            this.itemsListView.ButtonDownImageDown = ((System.Drawing.Image)(resources.GetObject("itemsListView.ButtonDownImageDown")));
            this.itemsListView.ButtonDownImageOver = ((System.Drawing.Image)(resources.GetObject("itemsListView.ButtonDownImageOver")));
            this.itemsListView.ButtonUpAtTop = false;
            this.itemsListView.ButtonUpImage = ((System.Drawing.Image)(resources.GetObject("itemsListView.ButtonUpImage")));
            this.itemsListView.ButtonUpImageDisabled = ((System.Drawing.Image)(resources.GetObject("itemsListView.ButtonUpImageDisabled")));
            this.itemsListView.ButtonUpImageDown = ((System.Drawing.Image)(resources.GetObject("itemsListView.ButtonUpImageDown")));
            this.itemsListView.ButtonUpImageOver = ((System.Drawing.Image)(resources.GetObject("itemsListView.ButtonUpImageOver")));
            this.itemsListView.CaptionAntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
            this.itemsListView.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
            this.itemsListView.CaptionScale = new System.Drawing.Size(870, 860);
            this.itemsListView.CaptionStretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.ShrinkToFit;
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
            this.itemsListView.ImageChecked = ((System.Drawing.Image)(resources.GetObject("itemsListView.ImageChecked")));
            this.itemsListView.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("itemsListView.ImageCheckedDisabled")));
            this.itemsListView.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("itemsListView.ImageCheckedDown")));
            this.itemsListView.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("itemsListView.ImageCheckedMouseOver")));
            this.itemsListView.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("itemsListView.ImageDisabled")));
            this.itemsListView.ImageDown = ((System.Drawing.Image)(resources.GetObject("itemsListView.ImageDown")));
            this.itemsListView.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("itemsListView.ImageMouseOver")));
            this.itemsListView.ImageNormal = ((System.Drawing.Image)(resources.GetObject("itemsListView.ImageNormal")));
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

		#region [Event handlers]
		/// <summary>
		/// Handles the itemsListView's KeyUp event by dispatching the event to
		/// OnListViewKeyUp.
		/// </summary>
		private void OnItemsListViewKeyUp(object sender, KeyEventArgs e)
		{
			// The virtual method lets derived windows add or replace key mappings.
			OnListViewKeyUp(e);
		}

		/// <summary>
		/// Handles the item's list view DoubleClickItem event.
		/// </summary>
		private void OnitemsListViewDoubleClick(object sender, EventArgs e)
		{
			// A double-click behaves exactly like the select key.
			EnterPressed();
		}

		/// <summary>
		/// Handles the List view's SelectedIndexChanged event.
		/// </summary>
		private void OnitemsListViewSelectedIndexChanged(
			object sender, System.EventArgs e)
		{
			// While the inhibit flag is set, list selection changes are dropped rather than
			// queued.
			if (!InhibitItemChangedTimer)
			{
				FireSelectedIndexChanged();
			}
		}

		/// <summary>
		/// Handles the Tick event for our reset selection timer.
		/// </summary>
		private void OnResetSelectionTimerTick(object sender, EventArgs e)
		{
			// Set this to a value that will guarantee the
			// new selection doesn't match it (so PlayPressed() will
			// be re-entered after the selection is actually processed).
			oldSelectedIndex = -1;
		}

		/// <summary>
		/// Handles the Tick event for our selection timer.
		/// </summary>
		private void OnSelectionTimerTick(object sender, EventArgs e)
		{
			// Stop the timer to avoid a second firing if the Controller's change event
			// triggers another timer event.
			if (selectionTimer != null)
				selectionTimer.Stop();

			// The timer is already stopped, so a change that is inhibited at this point is
			// discarded. This applies even to a flush forced with this as sender.
			if (InhibitItemChangedTimer)
				return;
			
			// Don't select a new index if changing it is currently inhibited. Otherwise,
			// things like the MediaInfo lookup might try to communicate a new setting
			// to the controller (if they're allowed to).
			// Also, allow the caller to force the selected index to update even if
			// CanChangeSelectedIndex() returns FALSE.
			if (CanChangeSelectedIndex() || sender == this)
				ChangeSelectedIndex();
		}
        #endregion

        #region [Helper Methods]
        /// <summary>
        /// Gets the text for the Folder header (top) based upon its type.
        /// </summary>
        private string GetPathForDisplay(IFolder aFolder)
        {
            // Only file-system folders show a full path, which the label trims with a path
            // ellipsis when it is too long.
            if (aFolder is FileFolder)
                return aFolder.FullPath;
            else
                return aFolder.DisplayName;
        }
        #endregion
    }
}
