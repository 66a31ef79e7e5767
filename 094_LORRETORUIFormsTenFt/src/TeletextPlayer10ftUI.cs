using System;
using System.Windows.Forms;
using LORRETOR.Typedefs;
using LORRETOR.Controller.Movie;
using Elreno.Spezi;
using Elreno.Spezi.Controls;
using Elreno.Spezi.Controls.ListBox;
using Elreno.Spezi.Controls.ListBox.Indentation;
using Elreno.Spezi.Controls.ScrollBar;
using LORRETOR.Controller.Tv;
using LORRETOR.Controller.ChannelPlayer;
using BraviVia.Translation;

namespace LORRETOR.UI.Forms.TenFt
{
	/// <summary>
	/// TeletextPlayerUi for 10ft
	/// </summary>
	public class TeletextPlayer10ftUI : TeletextPlayerUI
    {
		#region variables (private)

		/// <summary>
		/// PcleListBox used to hold the table of contents of the current teletext
		/// page.
		/// </summary>
        private	GalrozaMiniScrollListBox teletextMenuList;

		/// <summary>
		/// Frame control containing the teletext picture.
		/// </summary>
        private	Elreno.Spezi.Controls.Frame.FrameControl teletextFrame;

		/// <summary>
		/// Button used to select the next teletext page.
		/// </summary>
        private	UnselectableButton buttonNextPage;

		/// <summary>
		/// Button used to select the previous teletext page.
		/// </summary>
        private	UnselectableButton buttonPreviousPage;

		/// <summary>
		/// Button used to select the next teletext subpage.
		/// </summary>
        private	UnselectableButton buttonNextSubpage;

		/// <summary>
		/// Button used to select the previous teletext subpage.
		/// </summary>
        private	UnselectableButton buttonPreviousSubpage;

		/// <summary>
		/// Text control containing the current subpage number.
		/// </summary>
        private	GalrozaTextControl labelSubpage;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Renderer used for the contents list box.
		/// Provides indented items.
		/// </summary>
		private IndentedItemRenderer itemRenderer;

		/// <summary>
		/// Last selected teletext page, used for restoring the contents list box
		/// after table of contents update.
		/// Set to -1 if there was no last selected teletext page.
		/// </summary>
		private int lastSelectedPage = -1;

		/// <summary>
		/// First visible teletext page on the contents list box, used for restoring
		/// teletext page after table of contents update.
		/// Set to -1 if the first visible teletext page cannot be determined or
		/// page 100 is the first visible page.
		/// </summary>
		private int firstVisiblePage = -1;

		/// <summary>
		/// When teletext page is selected on the list box ui, a timer is started. If timer ends
		/// teletext page is retrieved by calling teletext controller's GoToPage function.
		/// </summary>
		private Timer selectionDelayTimer;

		/// <summary>
		/// Flag indicating whether or not the initial table of contents is being populated
		/// to the list box.
		/// </summary>
		private bool populating = false;
		#endregion

		#region constructors
        /// <summary>
        /// Constructor. Initializes components and creates the form using the
        /// formtopology.
        /// </summary>
        public TeletextPlayer10ftUI()
        {
			// InitializeComponent must run first: it creates teletextMenuList and teletextFrame,
			// which the navigator registration and z-order calls below dereference.
			InitializeComponent();

            // Add teletext menu list box to action navigation group
            Navigator.AddActionControl(this.teletextMenuList);

			// Create the buttons that make page selection possible.

			ControlFactory cFact = new ControlFactory("PreviousPage", "1");
			// Each button gets its layout and skin through the factory under its name and control
			// id; the cast assumes the factory returns an UnselectableButton for these names.
			buttonPreviousPage = (UnselectableButton) cFact.CreateUnselectableButton();
			buttonPreviousPage.Parent = this.GetPanel();
        	buttonPreviousPage.Click += new System.EventHandler(OnClickPreviousPage);
        	
        	cFact = new ControlFactory("NextPage", "2");
			buttonNextPage = (UnselectableButton) cFact.CreateUnselectableButton();
			buttonNextPage.Parent = this.GetPanel();
        	buttonNextPage.Click += new System.EventHandler(OnClickNextPage);

			cFact = new ControlFactory("PreviousSubpage", "3");
			buttonPreviousSubpage = (UnselectableButton) cFact.CreateUnselectableButton();
			buttonPreviousSubpage.Parent = this.GetPanel();
        	buttonPreviousSubpage.Click += new System.EventHandler(OnClickPreviousSubpage);

			cFact = new ControlFactory("NextSubpage", "5");
			buttonNextSubpage = (UnselectableButton) cFact.CreateUnselectableButton();
			buttonNextSubpage.Parent = this.GetPanel();
        	buttonNextSubpage.Click += new System.EventHandler(OnClickNextSubpage);

			Navigator.AddWorkAreaControl(this.teletextFrame);

			// The frame goes to the back and the teletext container to the front, so the picture
			// is drawn above the frame rather than hidden behind it.
			this.teletextFrame.SendToBack();
			this.teletextContainer.BringToFront();

        	// The topology is handed the container so that it can lay out the teletext picture
        	// area.
        	Topology.SetTeletextContainer(this.teletextContainer);

			// Create teletext selection timer
			this.selectionDelayTimer = new Timer();
			// One second of quiet after the last list selection change before the page is
			// requested, so scrolling through several entries requests only the final one.
			this.selectionDelayTimer.Interval = 1000;
			this.selectionDelayTimer.Tick += new EventHandler(OnSelectionDelayTimerTick);
        }
		#endregion

		#region methods (public)

        /// <summary>
		/// Perform any startup no longer specific to the initialization of the
		/// superform.
		/// </summary>
		public override void InitPlayback()
		{
			// Base playback setup runs before the channel switch and before the teletext
			// controller is bound to the channel player's active player.
			base.InitPlayback();

			TvControllerInstance.SwitchToChannel(null);

			// Teletext is decoded from whichever player is active after the switch above, so this
			// call has to follow it.
			TvControllerInstance.Teletext.SetActivePlayer(
				TvControllerInstance.ActivePlayer);
		}
        
		#endregion

		#region properties (protected)
	    
	    protected Teletext10ftFormTopology Topology
		{
			get
			{
				// Null when the base topology is not a Teletext10ftFormTopology; CreateTopology
				// below always supplies one.
				return base.Topology as Teletext10ftFormTopology;
			}
		}

		#endregion

		#region methods (protected)
	    
	    protected override BaseFormTopology CreateTopology()
        {
			// Create the form topology for this form.
			// Call the setup and layout methods only after the data structures
			// are created.
        	return new Teletext10ftFormTopology(this);
        }

		/// <summary>
		/// If the contentslistbox contains any items, the first of those is selected by
		/// calling base.SelectFirstActionControl(). Otherwise the first workareacontrol
		/// is selected by calling base.SelectFirstWorkAreaControl().
		/// </summary>
		/// <param name="aDefaultAction">Default action to take</param>
		public override void SelectDefaultControl(string aDefaultAction)
		{
			// With an empty contents list there is nothing to select in the action group, so focus
			// goes to the teletext frame instead.
			if (teletextMenuList.Model.Count > 0)
			{
				Navigator.SelectFirstActionControl();
			}
			else
			{
				Navigator.SelectFirstWorkAreaControl();
			}
		}

		/// <summary>
		/// Handle all the control key presses necessary, which are defined by Mapped
		/// Keys for this function.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override void HandleKeyDown(object sender, KeyEventArgs e)
		{
			// Requirement: If focus is on the page table list handle up and down keys
			// as default.

			// Requirement: If focus is elsewhere handle up and down keys by changing
			// the pages even if there are subpages.

			// Page table is not in focus of these functions take actions.
			bool pageTableNotInFocus = !teletextMenuList.Focused;

			// While the contents list has focus these keys are still swallowed, so they neither
			// page teletext nor reach the base handler; the list receives up and down through its
			// own focus handling.
			if (MappedKey.FAST_BACKWARD.IsEqual(e))
			{
				if (pageTableNotInFocus)
				{
					TeletextControllerInstance.GoPreviousSubpage();
				}

				e.Handled = true;
			}
			else if (MappedKey.FAST_FORWARD.IsEqual(e))
			{
				if (pageTableNotInFocus)
				{
					TeletextControllerInstance.GoNextSubpage();
				}

				e.Handled = true;				
			}
			else if (MappedKey.MOVE_UP.IsEqual(e) ||
				MappedKey.CHANNEL_UP.IsEqual(e))
			{
				// Up steps to the next page and down to the previous one, which is the reverse of
				// the list's own direction.
				if (pageTableNotInFocus)
				{
					TeletextControllerInstance.GoNextPage();
				}

				e.Handled = true;				
			}
			else if (MappedKey.MOVE_DOWN.IsEqual(e) ||
				MappedKey.CHANNEL_DOWN.IsEqual(e))
			{
				if (pageTableNotInFocus)
				{
					TeletextControllerInstance.GoPreviousPage();
				}

				e.Handled = true;				
			}
			else
			{
				// Pass the control to the base class to take care of other
				// action requests.
				base.HandleKeyDown(sender, e);
			}
		}

		/// <summary>
		/// Table of contents has arrived, update the contents list box.
		/// </summary>
		protected override void OnTeletextTableOfContentsChanged(ITeletextTop aTop)
		{
			// A null table of contents empties the list but keeps lastSelectedPage and
			// firstVisiblePage, so a later table can restore them.
			if (aTop == null)
			{
				teletextMenuList.Model.Clear();
				return;
			}
			
			// The selection change handler checks populating, therefore the handler
			// is disabled during population of the contents list box.
			populating = true;

			// Population of the contents list box.
			ParseNode(aTop, -1);
			
			// Restoration of the contents list box.
			RestoreListPositions();
			
			// Cleared only after RestoreListPositions, so the selection and scroll it sets do not
			// restart the delay timer or overwrite firstVisiblePage. An exception in between would
			// leave populating set and both handlers disabled.
			populating = false;
		}

		/// <summary>
		/// New data for the general teletext figures is received from the
		/// teletext controller.
		/// </summary>
		protected override void OnTeletextPageFiguresChanged(int aPageNumber, int aSubpageNumber, int aSubpagesCount)
		{		
			// Subpage buttons and label are shown only for pages with two or more subpages; a
			// count of 0 or 1 hides them.
			bool subpageFiguresVisible = (aSubpagesCount > 1);

			// Record the last selected teletext page for the restoration of the ui state
			// after table of contents update.

			int selectedPageIndex = GetIndexForPage(aPageNumber);
			
			// The teletext page must have entry in the contents list.
			if (selectedPageIndex != -1)
			{			
				// A page with no entry in the contents list leaves the previous lastSelectedPage
				// and the list selection unchanged.
				lastSelectedPage = aPageNumber;

				// Restore the selected teletext page in the list so that subsequent page
				// changes with TeletextMenu work better & handles scrolling properly.
				populating = true;
				RestoreListPositions();
				populating = false;
			}
			
			// Subpage figures
			buttonNextSubpage.Visible		= subpageFiguresVisible;
			buttonPreviousSubpage.Visible	= subpageFiguresVisible;
			labelSubpage.Visible			= subpageFiguresVisible;

			string label = LanguageManager.GetInstance().GetString("labelSubpageText");
			// The translated format string takes the current subpage number as {0} and the subpage
			// count as {1}.
			labelSubpage.Text = string.Format(label, aSubpageNumber, aSubpagesCount);
		}

		/// <summary>
		/// This function is called by the base's OnSkinChanged in order for us
		/// to perform any necessary skining changes.
		/// An indentedItemRenderer for the contents list box is created and assigned.
		/// </summary>
		protected override void Skin()
		{
			base.Skin();

			// A fresh renderer is made on every skin change, because EffectiveWidth, which the
			// indentation depends on, can change with the skin.
			this.itemRenderer = new IndentedItemRenderer(this.teletextMenuList);

			// Give the item renderer a nice indentation offset
			this.itemRenderer.IndentationOffset = teletextMenuList.EffectiveWidth / 6;

			// Each indentation level moves the text by a sixth of the list's effective width; with
			// the designer width of 89 that is 14 units, since integer division truncates.
			this.teletextMenuList.ListItemRenderer = this.itemRenderer;
		}
		#endregion

		#region methods (protected hidden)
			
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">If true, disposes all resources held. Otherwise false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (selectionDelayTimer != null)
				{
					// The timer is stopped before disposal so a pending tick cannot call GoToPage
					// on a form being torn down.
					this.selectionDelayTimer.Stop();
					this.selectionDelayTimer.Dispose();
					this.selectionDelayTimer = null;
				}
				
				if(components != null)
				{
					components.Dispose();
				}

			}

			base.Dispose( disposing );
		}

		#endregion
		
		#region InitializeComponent and event handlers

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TeletextPlayer10ftUI));
			this.teletextMenuList = new Elreno.Spezi.Controls.GalrozaMiniScrollListBox(this.components);
			this.teletextFrame = new Elreno.Spezi.Controls.Frame.FrameControl();
			this.labelSubpage = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// teletextContainer
			// 
			this.teletextContainer.Dock = System.Windows.Forms.DockStyle.None;
			this.teletextContainer.Location = new System.Drawing.Point(312, 24);
			this.teletextContainer.Name = "teletextContainer";
			this.teletextContainer.Size = new System.Drawing.Size(160, 136);
			this.teletextContainer.Visible = false;
			// 
			// panel
			// 
			this.panel.Controls.Add(this.labelSubpage);
			this.panel.Controls.Add(this.teletextMenuList);
			this.panel.Controls.Add(this.teletextFrame);
			this.panel.Name = "panel";
			this.panel.Controls.SetChildIndex(this.teletextFrame, 0);
			this.panel.Controls.SetChildIndex(this.teletextMenuList, 0);
			this.panel.Controls.SetChildIndex(this.labelSubpage, 0);
			this.panel.Controls.SetChildIndex(this.teletextContainer, 0);
			this.panel.SizeChanged += new System.EventHandler(this.OnPanelSizeChanged);
			// 
			// teletextMenuList
			// 
			this.teletextMenuList.BackColor = System.Drawing.Color.Transparent;
			this.teletextMenuList.ButtonDownAtTop = false;
			this.teletextMenuList.ButtonDownImage = ((System.Drawing.Image)(resources.GetObject("teletextMenuList.ButtonDownImage")));
			this.teletextMenuList.ButtonDownImageDisabled = ((System.Drawing.Image)(resources.GetObject("teletextMenuList.ButtonDownImageDisabled")));
			this.teletextMenuList.ButtonDownImageDown = ((System.Drawing.Image)(resources.GetObject("teletextMenuList.ButtonDownImageDown")));
			this.teletextMenuList.ButtonDownImageOver = ((System.Drawing.Image)(resources.GetObject("teletextMenuList.ButtonDownImageOver")));
			this.teletextMenuList.ButtonUpAtTop = false;
			this.teletextMenuList.ButtonUpImage = ((System.Drawing.Image)(resources.GetObject("teletextMenuList.ButtonUpImage")));
			this.teletextMenuList.ButtonUpImageDisabled = ((System.Drawing.Image)(resources.GetObject("teletextMenuList.ButtonUpImageDisabled")));
			this.teletextMenuList.ButtonUpImageDown = ((System.Drawing.Image)(resources.GetObject("teletextMenuList.ButtonUpImageDown")));
			this.teletextMenuList.ButtonUpImageOver = ((System.Drawing.Image)(resources.GetObject("teletextMenuList.ButtonUpImageOver")));
			this.teletextMenuList.CaptionAntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.teletextMenuList.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.teletextMenuList.CaptionScale = new System.Drawing.Size(870, 860);
			this.teletextMenuList.CaptionStretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.teletextMenuList.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
			this.teletextMenuList.ControlID = "10";
			this.teletextMenuList.DoubleBuffer = true;
			this.teletextMenuList.EffectiveHeight = 96;
			this.teletextMenuList.EffectiveWidth = 89;
			this.teletextMenuList.Font = new System.Drawing.Font("Arial", 5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.teletextMenuList.ForeColor = System.Drawing.Color.White;
			this.teletextMenuList.ForeColorChecked = System.Drawing.Color.White;
			this.teletextMenuList.ForeColorDisabled = System.Drawing.Color.White;
			this.teletextMenuList.ForeColorDisabledChecked = System.Drawing.Color.White;
			this.teletextMenuList.ForeColorDown = System.Drawing.Color.White;
			this.teletextMenuList.ForeColorDownChecked = System.Drawing.Color.White;
			this.teletextMenuList.ForeColorMouseOver = System.Drawing.Color.White;
			this.teletextMenuList.ForeColorMouseOverChecked = System.Drawing.Color.White;
			this.teletextMenuList.ImageChecked = ((System.Drawing.Image)(resources.GetObject("teletextMenuList.ImageChecked")));
			this.teletextMenuList.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("teletextMenuList.ImageCheckedDisabled")));
			this.teletextMenuList.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("teletextMenuList.ImageCheckedDown")));
			this.teletextMenuList.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("teletextMenuList.ImageCheckedMouseOver")));
			this.teletextMenuList.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("teletextMenuList.ImageDisabled")));
			this.teletextMenuList.ImageDown = ((System.Drawing.Image)(resources.GetObject("teletextMenuList.ImageDown")));
			this.teletextMenuList.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("teletextMenuList.ImageMouseOver")));
			this.teletextMenuList.ImageNormal = ((System.Drawing.Image)(resources.GetObject("teletextMenuList.ImageNormal")));
			this.teletextMenuList.Location = new System.Drawing.Point(48, 160);
			this.teletextMenuList.MaxItems = 5;
			this.teletextMenuList.Name = "teletextMenuList";
			this.teletextMenuList.Offset = new System.Drawing.Point(0, 0);
			this.teletextMenuList.OffsetChecked = new System.Drawing.Point(0, 0);
			this.teletextMenuList.OffsetDisabled = new System.Drawing.Point(0, 0);
			this.teletextMenuList.OffsetDisabledChecked = new System.Drawing.Point(0, 0);
			this.teletextMenuList.OffsetDown = new System.Drawing.Point(0, 0);
			this.teletextMenuList.OffsetDownChecked = new System.Drawing.Point(0, 0);
			this.teletextMenuList.OffsetOver = new System.Drawing.Point(0, 0);
			this.teletextMenuList.OffsetOverChecked = new System.Drawing.Point(0, 0);
			this.teletextMenuList.ScrollDownSound = "";
			this.teletextMenuList.ScrollUpSound = "";
			this.teletextMenuList.SelectedIndexChangedSound = "";
			this.teletextMenuList.Size = new System.Drawing.Size(136, 96);
			this.teletextMenuList.TabIndex = 7;
			this.teletextMenuList.Text = "pcleMiniScrollListBox1";
			this.teletextMenuList.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.teletextMenuList.SelectedIndexChanged += new Elreno.Spezi.Controls.ListBox.SelectedIndexChangedHandler(this.OnSelectedIndexChanged);
			this.teletextMenuList.SynchronizeScroll += new Elreno.Spezi.Controls.ScrollBar.SynchronizeScrollHandler(this.OnSynchronizeScroll);
			// 
			// teletextFrame
			// 
			this.teletextFrame.BackColor = System.Drawing.Color.Transparent;
			this.teletextFrame.BackgroundImageFocus = null;
			this.teletextFrame.ControlID = "124";
			this.teletextFrame.DoubleBuffer = true;
			this.teletextFrame.Location = new System.Drawing.Point(0, 0);
			this.teletextFrame.Name = "teletextFrame";
			this.teletextFrame.TabIndex = 10;
			// 
			// labelSubpage
			// 
			this.labelSubpage.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.labelSubpage.BackColor = System.Drawing.Color.Transparent;
			this.labelSubpage.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.labelSubpage.ControlID = "4";
			this.labelSubpage.DoubleBuffer = true;
			this.labelSubpage.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.labelSubpage.Location = new System.Drawing.Point(264, 256);
			this.labelSubpage.Name = "labelSubpage";
			this.labelSubpage.Offset = new System.Drawing.Point(0, 0);
			this.labelSubpage.Size = new System.Drawing.Size(112, 32);
			this.labelSubpage.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.labelSubpage.TabIndex = 11;
			this.labelSubpage.Text = "0 of 0";
			this.labelSubpage.TextTransparency = 1;
			this.labelSubpage.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// TeletextPlayer10ftUI
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(568, 397);
			this.Name = "TeletextPlayer10ftUI";
			this.panel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		
		/// <summary>
		/// Event handler for next teletext page button click.
		/// Calls teletext controller's GoNextPage function.
		/// </summary>
		/// <param name="sender">Button used to select next teletext page.</param>
		/// <param name="args">Event args.</param>
		private void OnClickNextPage(object sender, System.EventArgs args)
		{
			// The page buttons call the controller directly, without the selection delay used by
			// the contents list.
			TeletextControllerInstance.GoNextPage();
		}

		/// <summary>
		/// Event handler for previous teletext page button click.
		/// Calls teletext controller's GoPreviousPage function.
		/// </summary>
		/// <param name="sender">Button used to select previous teletext page.</param>
		/// <param name="args">Event args.</param>
		private void OnClickPreviousPage(object sender, System.EventArgs args)
		{
			TeletextControllerInstance.GoPreviousPage();
		}

		
		/// <summary>
		/// Event handler for next teletext subpage button click.
		/// Calls teletext controller's GoNextSubpage function.
		/// </summary>
		/// <param name="sender">Button used to select next teletext subpage.</param>
		/// <param name="args">Event args.</param>
		private void OnClickNextSubpage(object sender, System.EventArgs args)
		{
			TeletextControllerInstance.GoNextSubpage();
		}

		/// <summary>
		/// Event handler for previous teletext subpage button click.
		/// Calls teletext controller's GoPreviousSubpage function.
		/// </summary>
		/// <param name="sender">Button used to select previous teletext subpage.</param>
		/// <param name="args">Event args.</param>
		private void OnClickPreviousSubpage(object sender, System.EventArgs args)
		{
			TeletextControllerInstance.GoPreviousSubpage();
		}

		/// <summary>
		/// Event handler for selected index change of the contents list box.
		/// </summary>
		/// <param name="sender">Contents list box</param>
		/// <param name="args">Event args.</param>
		private void OnSelectedIndexChanged(object sender, System.EventArgs args)
		{
			// Return immediately if populating.
			if (populating)
			{
				// Selection changes caused by ParseNode and RestoreListPositions must not trigger
				// page jumps.
				return;
			}

			// Stop the timer
			this.selectionDelayTimer.Stop();

			// Retrieve teletextTop from the PcleListBox item.
			ITeletextTop teletextTop = GetTopFromItem(this.teletextMenuList.SelectedItem);
			
			// Items without a teletext entry leave the timer stopped and lastSelectedPage
			// unchanged.
			if (teletextTop == null)
			{
				return;
			}
						
			// Mark last selected item.
			lastSelectedPage = teletextTop.Page;

			// Start the selection delay timer
			this.selectionDelayTimer.Start();
		}

		/// <summary>
		/// Event handler for selection delay timer tick.
		/// Calls teletext controller's GoToPage function.
		/// </summary>
		/// <param name="sender">Timer.</param>
		/// <param name="e">Event args.</param>
		private void OnSelectionDelayTimerTick(object sender, EventArgs e)
		{
			// Stopped before the jump so that it fires once per selection and does not repeat
			// every second.
			this.selectionDelayTimer.Stop();
			
			TeletextControllerInstance.GoToPage(lastSelectedPage);
		}

		
		/// <summary>
		/// Event handler for scroll positon change of the contents list box.
		/// </summary>
		/// <param name="sender">contents list box</param>
		/// <param name="s">Scroll args.</param>
		private void OnSynchronizeScroll(object sender, ScrollArgs s)
		{
			// Return immediatedly if populating.
			if (populating)
			{
				// Scroll events raised by repopulation must not replace the remembered first
				// visible page.
				return;
			}
			
			// Update first visible element
			bool anyItems = (teletextMenuList.TopIndex >= 0) &&
				(teletextMenuList.TopIndex < teletextMenuList.ItemCount);

			// TopIndex can be out of range, for instance -1 on an empty list, so it is checked
			// against ItemCount before indexing the model.
			ITeletextTop teletextTop = anyItems
				? GetTopFromItem(teletextMenuList.Model[teletextMenuList.TopIndex])
				: null;

			firstVisiblePage = (teletextTop != null)
				? teletextTop.Page
				: -1;
		}

		/// <summary>
		/// Retrieves teletext top from the item object.
		/// </summary>
		/// <param name="anItem">Item object.</param>
		/// <returns>Teletext top if available, otherwise null.</returns>
		private static ITeletextTop GetTopFromItem(object anItem)
		{
			DefaultIndentedEntry indentedListEntry = anItem as DefaultIndentedEntry;

			if (indentedListEntry == null)
			{
				return null;
			}

			// Separator or header entries have no entry object and count as having no page.
			if (indentedListEntry.Entry == null)
			{
				return null;
			}

			return indentedListEntry.Entry as ITeletextTop;
		}

		/// <summary>
		/// Event handler for panel size changes.
		/// </summary>
		/// <param name="sender">Panel</param>
		/// <param name="e">Event args.</param>
		private void OnPanelSizeChanged(object sender, System.EventArgs e)
		{
			// May be null if this function is called before Skin() etc. functions have a chance
			// to run.
			if (this.itemRenderer == null)
			{
				// The panel can be resized before Skin() has created the renderer.
				return;
			}

			// Adjust the indented offset (Effective width changed during Skin(), but panel size changes later)
			this.itemRenderer.IndentationOffset = teletextMenuList.EffectiveWidth / 6;
		}		
		
		#endregion

		#region private methods

        /// <summary>
        /// Adds table of contents entries to the list box from ITeletextTop.
        /// </summary>
        /// <param name="aTop">Top containing the table of contents.</param>
        /// <param name="depth">Depth in the table.</param>
        private void ParseNode(ITeletextTop aTop, int depth)
        {
			// A null node ends the recursion for that branch.
			if (aTop == null)
			{
				return;
			}
		
			// If depth is -1, we are at the root, and we should clear
			// the listbox from previous entries.
    		if (depth == -1)
    		{
				// Only the outermost call clears the list; the recursive calls always pass depth 0
				// or more, so they append.
				teletextMenuList.Model.Clear();
    		}

			int itemCount = aTop.ItemCount;

			// Children of the root get depth 0, their children depth 1, and so on. The list is
			// filled depth first, so every parent appears directly above its subtree.
			depth++;

			for (int i = 0; i < itemCount; i++)
			{
				ITeletextTop subTop = aTop.GetSubItem(i);
				DefaultIndentedEntry entry = new DefaultIndentedEntry(depth, subTop);
				
				// A newly constructed object is never null, so every subitem, including a null
				// subTop, is added.
				if (entry != null)
				{
					teletextMenuList.Model.Add(entry);
				}
					
				// recursive call.
				ParseNode(subTop, depth);
			}
        }

		/// <summary>
		/// Restores the contents list box to the state before population.
		/// </summary>
		private void RestoreListPositions()
		{
			// The selection is restored before the scroll position; setting SelectedIndex may
			// scroll the list, and the TopIndex set afterwards wins.
			if (lastSelectedPage != -1)
			{
				int selectedPageIndex = GetIndexForPage(lastSelectedPage);
				
				if (selectedPageIndex != -1)
				{			
					teletextMenuList.SelectedIndex = selectedPageIndex;
				}
			}

			// A page that no longer appears in the new table is skipped, leaving the scroll
			// position where repopulation put it.
			if (firstVisiblePage != -1)
			{
				int firstPageIndex = GetIndexForPage(firstVisiblePage);

				if (firstPageIndex != -1)
				{
					teletextMenuList.TopIndex = firstPageIndex;				
				}
			}
		}

		/// <summary>
		/// Retrieves the specified page number's index in the list box or model.
		/// </summary>
		/// <param name="pageNo">Teletext page number.</param>
		/// <returns>The index of the list item having given teletext top, otherwise -1 if not found.</returns>
		private int GetIndexForPage(int pageNo)
		{
			// A linear scan that returns the first match, so if a page appears more than once its
			// first occurrence is selected.
			for (int i = 0; i < teletextMenuList.ItemCount; i++)
			{
				ITeletextTop teletextTop = GetTopFromItem(teletextMenuList.Model[i]);

				if (teletextTop != null && teletextTop.Page == pageNo)
				{
					return i;
				}
			}

			return -1;
		}
		#endregion
    }
}
