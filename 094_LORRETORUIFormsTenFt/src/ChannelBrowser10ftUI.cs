namespace LORRETOR.UI.Forms.TenFt
{
	using System;
	using System.Drawing;
    using System.Windows.Forms;
	using LORRETOR.Controller;
    using LORRETOR.Controller.Browser;
    using LORRETOR.Controller.ChannelPlayer;
    using LORRETOR.Controller.Tv;
    using BraviVia.Translation;
    using LanguageManager = BraviVia.Translation.LanguageManager;
    using LORRETOR.Typedefs;
    using Elreno.Spezi.Controls;
    using Elreno.Spezi.Controls.ListBox;
    using Elreno.Spezi.Controls.ListBox.TextImage;
    using LORRETOR.Controller.Radio;

	/// <summary>
	/// Implements a Channelbrowser for 3-step-mode.
	/// </summary>
	public abstract class ChannelBrowser10ftUI : Browser10ftUI
	{
		#region protected members
		/// <summary>
		/// The channel player controller
		/// </summary>
		protected ChannelPlayerController channelPlayerController;
		#endregion
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ChannelBrowser10ftUI()
		{
			InitializeComponent();
		}

		#region implements ListFormBase
		/// <summary>
		/// Sets focus on control to start an eventually specified actions
		/// </summary>
		/// <param name="aDefaultAction">a specified action</param>
		public override void SelectDefaultControl(string aDefaultAction) 
		{
			// this is a channel list with only one listbox
			// so we must this setting before the items are tried set!
			Navigator.SelectFirstWorkAreaControl();

			// select current item (from the list!)
			if (this.itemsListView.SelectedIndex < 0)
			{
				// A negative index means no selection, so there is nothing to scroll into view.
				return;
			}
			this.itemsListView.EnsureVisible(this.itemsListView.SelectedIndex);
		}
		#endregion

		#region implements UI state machine
		/// <summary>
		/// called when form will be activated
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			channelPlayerController = CreateChannelPlayerController();
			// Uninitialize detaches this handler and releases the controller, so each activation
			// creates a fresh controller.
			channelPlayerController.ChannelSwitched += new ChannelChangedHandler(this.OnChannelSwitched);
            SelectionDelay = 500;
		}

		/// <summary>
		/// called when form will be deactivated (and for all remaining forms in a form hierarchy
		/// </summary>
		public override void Uninitialize()
		{
			// The channelplaycontroller is disposed...
			channelPlayerController.ChannelSwitched -= new ChannelChangedHandler(this.OnChannelSwitched);
			// Released by type, so the controller manager drops whichever concrete radio or TV
			// controller was created.
			ControllerManager.GetInstance().ReleaseController(channelPlayerController.GetType());
			channelPlayerController = null;
			base.Uninitialize();
		}
		#endregion 
		#region implements BrowserUIBase
		/// <summary>
		/// creates the browser list entry item renderer
		/// </summary>
		/// <returns>Item renderer for this picker</returns>
		protected override ItemRenderer CreateItemRenderer()
		{
			ItemRenderer renderer = new ChannelListRenderer(itemsListView, BrowserController, channelPlayerController);
			renderer.ImageOffset = new Point(10, 7);
			return renderer;
		}

		/// <summary>
		/// creates the browser controller
		/// </summary>
		/// <returns></returns>
		protected override BrowserController CreateBrowserController()
		{
			return ControllerManager.GetInstance().CreateChannelBrowserController();
		}

		/// <summary>
		/// called when enter key was pressed
		/// </summary>
		protected override void EnterPressed()
		{
			// Stops the selection timer from switching the channel on its own while Enter is
			// handled.
			InhibitItemChangedTimer = true;

			if (CanChangeSelectedIndex())
			{
				IChannelItem channel = BrowserController.SelectedItem as IChannelItem;
				// An inactive channel is ignored, and neither the selection nor the browser
				// changes.
				if ( channel != null && !channelPlayerController.IsChannelActive(channel) )
				{
					return;
				}

				ChangeSelectedIndex();

				BrowserController.EnterPressed();
			}

		}

		/// <summary>
		/// called when an item was opened
		/// </summary>
		protected override void OpenItem()
		{
			base.OpenItem();

			// but a browser keeps its history, so we have to go back a step
			Back();
		}

		#endregion
		#region implement Channel10ftUI
		/// <summary>
		/// Dispose the member.
		/// </summary>
		/// <param name="disposing"></param>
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

		/// <summary>
		/// creats a list box item from the item
		/// </summary>
		/// <param name="piconTable"> The picon table to look up possille icons from</param>
		/// <param name="item"> The item to draw the entry for</param>
		/// <returns></returns>
		protected override Object CreateListBoxItem(PiconTable piconTable, IItem item)
		{
			if (item is IChannelItem)
			{
				IChannelItem tvItem = item as IChannelItem;

				// The key joins the display name and channel index with the folder separator. For
				// example, two channels with the same name but indexes 3 and 7 still get distinct
				// keys.
				string key = item.DisplayName + ChannelFolder.ITEM_SEPARATOR + tvItem.Index;
				if (tvItem.ChannelLogo != null)
				{
					return new DefaultEntry(tvItem.ChannelLogo, key);
				}
				else
				{
					//Try to find normal picon
					Bitmap picon = piconTable.GetDefaultChannelPicon();
					return new DefaultEntry(picon, key);
				}
			}
			else if (item is ChannelFolder)
			{
				Bitmap folderImage = piconTable.GetDefaultFavoritesListPicon();
				return new DefaultEntry(folderImage, item.DisplayName);
			}
			else
			{
				return base.CreateListBoxItem(piconTable, item);
			}
		}

		/// <summary>
		/// Handle keydown events.
		/// </summary>
		/// <param name="sender"> The sender of the event</param>
		/// <param name="e"> The event arguments</param>			
		protected override void HandleKeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
		{
            if (MappedKey.CHANNEL_UP.IsEqual(e) || MappedKey.CHANNEL_DOWN.IsEqual(e))
            {
                // Channel up and down keys are marked handled here, so the keys are not acted on
                // as list navigation by the base handler.
                e.Handled = true;
            }
            base.HandleKeyDown(sender, e);
		}

		/// <summary>
		/// Handle The change of the current folder.
		/// </summary>
		protected override void CurrentFolderChanged()
		{
			base.CurrentFolderChanged ();
			SetActiveChannelList();
		}

		/// <summary>
		/// Determine whether the selection can be changed. Force the listbox to determine which item is selected.
		/// </summary>
		/// <returns>True if the selection of an item is allowed.</returns>
		protected override bool CanChangeSelectedIndex()
		{
			// Picker-only mode never switches channels, so recording and timeshift do not restrict
			// it.
			if (IsOnlyPickingAChannel())
			{
				return true;
			}

			if(IsRecording())
			{
				// While recording, the selection is never allowed to change, and no message is
				// shown here.
				return false;
			}
			if(IsTimeshifting())
			{
				string caption = LanguageManager.GetInstance().GetString("MSG_TIMESHIFTING_ACTIVE_SELECT");
				bool yesClicked = (SkinedMessageBox.ShowYesNoDialog(GetPanel(), caption, MessageBoxIconType.Question) == MessageBoxResult.FirstButton);
				// Declining keeps the item change timer inhibited, so the paused live TV is not
				// dropped by a delayed switch.
				InhibitItemChangedTimer=!yesClicked;
				return yesClicked;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Called when the selection changed. Switch the channel if applicable.
		/// </summary>
		protected override void CurrentItemChanged()
		{		
			base.CurrentItemChanged();
						
			// Switch channel if the selected item is a channel
			bool success = SwitchChannel();	
			
			// Show error message that the channel doesn't correspond to the recording
			// taking place.
			if(!success && IsRecording() && !IsOnlyPickingAChannel())
			{
				String text = LanguageManager.GetInstance().GetString("WARN_NO_CHANNELSWITCH_ONRECORDING");
				SkinedMessageBox.ShowOkDialog(GetPanel(), text, MessageBoxIconType.Warning);
			}			
		}
		#endregion implement Channel10ftUI

		/// <summary>
		/// Creates the specific channel player controller.
		/// </summary>
		/// <returns>The created player controller.</returns>
		protected abstract ChannelPlayerController CreateChannelPlayerController();

		/// <summary>
		/// Detemines if a channel is being recorded.
		/// </summary>
		/// <returns>True if recording is taking place.</returns>
		protected  abstract bool IsRecording();

		#region Form Designer

		private void InitializeComponent()
		{
			this.panel.SuspendLayout();
			// 
			// itemsListView
			// 
            ((Elreno.Spezi.Controls.GalrozaListBox)(this.itemsListView)).EffectiveWidth = 433;
            this.itemsListView.LargeStepSize = -1;
            this.itemsListView.Name = "itemsListView";
			// 
			// panel
			// 
			this.panel.Name = "panel";
			this.panel.Controls.SetChildIndex(this.itemsListView, 0);
			// 
			// ChannelBrowserUI
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(568, 397);
			this.Name = "ChannelBrowserUI";
			this.panel.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Set the active channellist on the current server manager based on the selected index in the browsercontroller.
		/// </summary>
		protected virtual void SetActiveChannelList()
		{
			// Root level folders hold the lists themselves and are not a channel list, so the
			// active list changes only inside a concrete list.
			if ((BrowserController.CurrentFolder is ChannelFolder) &&
				(channelPlayerController != null) &&
				!((BrowserController.CurrentFolder as ChannelFolder).IsRootLevel))
			{
				channelPlayerController.ActiveChannelList = (BrowserController.CurrentFolder as ChannelFolder).ListName;
			}
		}

		/// <summary>
		/// Switch to the currently selected channel in the list box (if applicable).
		/// </summary>
		/// <returns>True if the channel change was successful.</returns>
		protected virtual bool SwitchChannel()
		{
			if ( channelPlayerController == null )
			{
				return false;
			}

			bool success = false;

			IChannelItem aItem = BrowserController.SelectedItem as IChannelItem;
			// Inactive channels are skipped and count as an unsuccessful switch.
			if (aItem != null && channelPlayerController.IsChannelActive(aItem))
			{				
				success = channelPlayerController.SwitchToChannel(aItem);			
			}

			return success;
		}

		protected bool IsTimeshifting()
		{
			return channelPlayerController.Timeshift.IsTimeshifting(null);
		}

		/// <summary>
		/// The channel was changed in the channelplayercontroller - update the selected item in the list (according to the controllers channel).
		/// </summary>
		/// <param name="aNewChannelName">the new channel name</param>
		/// <param name="realSwitch">true if the channel was really switched</param>
		private void OnChannelSwitched(string aNewChannelName, bool realSwitch)
		{
			// Only real switches move the selection. Other notifications leave the list unchanged,
			// so they cause no new switch through the selection path.
			if (realSwitch)
				BrowserController.SelectedItem = channelPlayerController.CurrentChannelItem;
		}

		/// <summary>
		/// Is the PMC only picking a channel without switching.
		/// </summary>
		/// <returns>True if only picking a channel.</returns>
		private bool IsOnlyPickingAChannel()
		{
			// Any other browser controller type is treated as a normal channel switcher.
			if (!(BrowserController is ChannelBrowserController))
			{
				return false;
			}
			return (BrowserController as ChannelBrowserController).IsChannelPickerOnly;
		}
	}
}
