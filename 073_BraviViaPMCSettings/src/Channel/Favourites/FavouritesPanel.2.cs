/*
 * Implements a settings panel for editing channel lists, with a tree of available channels on the
 * left and a paged view of editable lists on the right. Channels go from the tree into the
 * currently expanded list through the add button, a double-click or drag and drop, and list
 * buttons create, rename, delete, reorder and compact lists, each change being committed to the
 * list object and then pushed back into both views. The first activation runs a one-time setup:
 * translate captions, initialize Global, ensure the default lists exist, fill both views and
 * expand a list. The field _myFavouritesToExpand remembers the last expanded list so it can be
 * reopened after a refresh, and channelListsNames holds a name snapshot only while the new-list
 * dialog is open. UpdateButtonStates runs after nearly every change to recompute which buttons are
 * enabled.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;
using Elreno.Spezi.Controls;

using BraviVia.QUASL;
using BraviVia.OOF;
using BraviVia.Spezi;

using BraviVia.PMC.Settings.Controls;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.MediaItems.Queries;

namespace BraviVia.PMC.Settings.Channel.Favourites
{
	/// <summary>
	/// A settings page that edits channel lists; its controls are built in InitializeComponent and
	/// repositioned on every Layout event.
	/// </summary>
	public class FavouritesPanel : SettingsPanel
	{
		private BraviVia.PMC.Settings.Controls.PageHeaderControl panelGeneral;
		private Elreno.Spezi.Controls.GalrozaButton galrozaButtonNewList;
		private Elreno.Spezi.Controls.GalrozaButton galrozaButtonRenameList;
		private Elreno.Spezi.Controls.GalrozaButton galrozaButtonRemoveList;
		private Elreno.Spezi.Controls.GalrozaButton galrozaButtonAddToList;
		private Elreno.Spezi.Controls.GalrozaButton galrozaButtonRemoveFromList;
		private Elreno.Spezi.Controls.GalrozaButton galrozaButtonMoveUpInList;
		private Elreno.Spezi.Controls.GalrozaButton galrozaButtonMoveDownInList;
		private Elreno.Spezi.Controls.GalrozaButton galrozaButtonCompactList;
		private Elreno.Spezi.Controls.GalrozaPanel galrozaPanel1;
		private Elreno.Spezi.Controls.GalrozaButton galrozaButton1;
		private Elreno.Spezi.Controls.GalrozaButton galrozaButton2;
		private Elreno.Spezi.Controls.GalrozaPanel galrozaPanel2;
		private Elreno.Spezi.Controls.GalrozaPanel galrozaPanel3;
		private BraviVia.PMC.Settings.Controls.ChannelTreeView sourceList;
		private BraviVia.PMC.Settings.Controls.ChannelPageControl destinationList;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Names of all existing lists, filled only for the duration of the new-list dialog and
		/// null otherwise; ChannelListNameValidator rejects duplicates only while it is filled.
		/// </summary>
		private System.Collections.ArrayList channelListsNames = null;

		public FavouritesPanel()
		{
			PTrace.WriteLine("Creating favourites panel.", TraceLevel.Info);

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			PTrace.WriteLine("Initialized", TraceLevel.Info);

			// Root entries the tree builds its nodes from; each string is handed to
			// ChannelTreeView as written, bracketed suffixes included.
			sourceList.Content.AddRange(new string[] { "All[alphabetic]", "AllAudio[alphabetic]", "AllVideo[alphabetic]", "AllChannelLists[ignoreAllLists]", "AllDevices" });

			PTrace.WriteLine("Added nodes", TraceLevel.Info);

			// Multiple selection lets SelectedChannelTreeNodes hold several channels, which the
			// add button and a drag both pass on as one batch.
			sourceList.AllowMultipleSelection = true;

			PTrace.WriteLine("Completed initialization.", TraceLevel.Info);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Guards the one-time setup in OnActivated, so later activations skip it.
		/// </summary>
		private bool bInit = false;

		/// <summary>
		/// The list to reopen after the right-hand view is refreshed; set by OnActivated's search
		/// and by destinationList_Expanded, read by UpdateDestChannels.
		/// </summary>
		private BraviVia.PMC.Base.MediaItems.ChannelList _myFavouritesToExpand = null;

		public override void OnActivated()
		{
			PTrace.WriteLine("Activating favourites panel.", TraceLevel.Info);

			base.OnActivated ();

			// The flag is set before any work, so if a step throws, the setup is not retried on
			// the next activation; the exception still propagates after the finally block.
			if (bInit == false)
			{
				bInit = true;

				// Lets pending paint messages run before the long setup and the wait cursor.
				Application.DoEvents();
				
				this.Cursor = Cursors.WaitCursor;
			
				try
				{
					// The designer captions (several buttons say "Del") are replaced by translated
					// texts here, before the lists are loaded.
					Translate();
					
					Application.DoEvents();

					// Runs before CreateDefaultChannellists and UpdateChannels, which both read
					// channel lists through Global.
					Global.Initialize();

					// With false, existing AllVideo and AllAudio lists get a fresh query and
					// update but are not re-sorted, and no favourites lists are created.
					CreateDefaultChannellists(false);

					// UpdateChannels already reopens _myFavouritesToExpand if it was set during
					// the refresh, so the search below runs only when nothing was remembered.
					UpdateChannels();

					UpdateButtonStates();

					if ( _myFavouritesToExpand == null )
					{
						//when coming from the scan panel, we should expand "MyVideoFavourites" right from the start
						foreach (System.Windows.Forms.Control control in destinationList.Controls)
						{
							// Pages that are not ChannelListPageControl are skipped; if several
							// pages hold a list named "MyVideoFavourites", the last one wins.
							if ( control is BraviVia.PMC.Settings.Controls.ChannelListPageControl)
							{
                                BraviVia.PMC.Base.MediaItems.ChannelList A_channelList = ((BraviVia.PMC.Settings.Controls.ChannelListPageControl)control).ChannelList;
								if ( A_channelList != null && A_channelList.Name == "MyVideoFavourites" )
								{
									_myFavouritesToExpand = A_channelList;
								}
							}
						}
						// If no page matched, the field is still null and Expand receives null.
						destinationList.Expand( _myFavouritesToExpand );
					}

					PTrace.WriteLine("Expanding my favorites completed.", TraceLevel.Info);
				}
				finally
				{
					// Restores the normal cursor even when a setup step throws.
					this.Cursor = Cursors.Default;
				}
			}
		}

        #region translatable private methods
        private void Translate()
        {
            // The header control resolves its own texts under the same key prefix as the buttons
            // below.
            panelGeneral.Translate("Channel.Favourites.");

            // Keys follow the pattern prefix + control name + ".Text"; the designer's literal
            // texts are kept only until this runs.
            this.galrozaButtonNewList.Text = Global.Translated("Channel.Favourites.galrozaButtonNewList.Text");
            this.galrozaButtonRenameList.Text = Global.Translated("Channel.Favourites.galrozaButtonRenameList.Text");
            this.galrozaButtonRemoveList.Text = Global.Translated("Channel.Favourites.galrozaButtonRemoveList.Text");
            this.galrozaButtonAddToList.Text = Global.Translated("Channel.Favourites.galrozaButtonAddToList.Text");
            this.galrozaButtonRemoveFromList.Text = Global.Translated("Channel.Favourites.galrozaButtonRemoveFromList.Text");
            this.galrozaButtonMoveDownInList.Text = Global.Translated("Channel.Favourites.galrozaButtonMoveDownInList.Text");
            this.galrozaButtonMoveUpInList.Text = Global.Translated("Channel.Favourites.galrozaButtonMoveUpInList.Text");
            this.galrozaButtonCompactList.Text = Global.Translated("Channel.Favourites.galrozaButtonCompactList.Text");
            this.galrozaPanel2.Text = Global.Translated("Channel.Favourites.Channels.Text");
            this.galrozaPanel3.Text = Global.Translated("Channel.Favourites.ChannelLists.Text");
        }
        #endregion

        #region private Windows Form Designer generated code
        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FavouritesPanel));
			this.panelGeneral = new BraviVia.PMC.Settings.Controls.PageHeaderControl();
			this.sourceList = new ChannelTreeView();
			this.galrozaButtonNewList = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.galrozaButtonRenameList = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.galrozaButtonRemoveList = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.galrozaButtonAddToList = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.galrozaButtonRemoveFromList = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.galrozaButtonMoveDownInList = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.galrozaButtonMoveUpInList = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.galrozaButtonCompactList = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.galrozaPanel1 = new Elreno.Spezi.Controls.GalrozaPanel();
			this.galrozaPanel3 = new Elreno.Spezi.Controls.GalrozaPanel();
			this.galrozaPanel2 = new Elreno.Spezi.Controls.GalrozaPanel();
			this.galrozaButton1 = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.galrozaButton2 = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.destinationList = new ChannelPageControl();
			this.panelGeneral.SuspendLayout();
			this.galrozaPanel1.SuspendLayout();
			this.galrozaPanel3.SuspendLayout();
			this.galrozaPanel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelGeneral
			// 
			this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGeneral.BackgroundImage")));
			this.panelGeneral.Location = new System.Drawing.Point(0, 0);
			this.panelGeneral.Name = "panelGeneral";
			this.panelGeneral.Size = new System.Drawing.Size(616, 68);
			this.panelGeneral.TabIndex = 7;
			// 
			// sourceList
			// 
			this.sourceList.HideSelection = false;
			this.sourceList.ImageIndex = -1;
			this.sourceList.Location = new System.Drawing.Point(8, 24);
			this.sourceList.Name = "sourceList";
			this.sourceList.SelectedImageIndex = -1;
			this.sourceList.SelectedItem = null;
			this.sourceList.Size = new System.Drawing.Size(232, 368);
			this.sourceList.TabIndex = 4;
			this.sourceList.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.sourceList_AfterSelect);
			this.sourceList.DoubleClick += new System.EventHandler(this.sourceList_DoubleClick);
			//
			// galrozaButtonNewList
			//
			this.galrozaButtonNewList.BackColor = System.Drawing.Color.Transparent;
			this.galrozaButtonNewList.ClickSound = "";
			this.galrozaButtonNewList.ControlID = null;
			this.galrozaButtonNewList.DoubleBuffer = false;
			this.galrozaButtonNewList.GotFocusSound = "";
			this.galrozaButtonNewList.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaButtonNewList.ImageDisabled")));
			this.galrozaButtonNewList.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaButtonNewList.ImageDown")));
			this.galrozaButtonNewList.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaButtonNewList.ImageMouseOver")));
			this.galrozaButtonNewList.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaButtonNewList.ImageNormal")));
			this.galrozaButtonNewList.ImageStretch = true;
			this.galrozaButtonNewList.Location = new System.Drawing.Point(16, 24);
			this.galrozaButtonNewList.LostFocusSound = "";
			this.galrozaButtonNewList.Name = "galrozaButtonNewList";
			this.galrozaButtonNewList.Size = new System.Drawing.Size(69, 29);
			this.galrozaButtonNewList.TabIndex = 6;
			this.galrozaButtonNewList.Text = "New";
			this.galrozaButtonNewList.Click += new System.EventHandler(this.galrozaButtonNewList_Click);
			// 
			// galrozaButtonRenameList
			// 
			this.galrozaButtonRenameList.BackColor = System.Drawing.Color.Transparent;
			this.galrozaButtonRenameList.ClickSound = "";
			this.galrozaButtonRenameList.ControlID = null;
			this.galrozaButtonRenameList.DoubleBuffer = false;
			this.galrozaButtonRenameList.GotFocusSound = "";
			this.galrozaButtonRenameList.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaButtonRemoveList.ImageDisabled")));
			this.galrozaButtonRenameList.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaButtonRemoveList.ImageDown")));
			this.galrozaButtonRenameList.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaButtonRemoveList.ImageMouseOver")));
			this.galrozaButtonRenameList.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaButtonRemoveList.ImageNormal")));
			this.galrozaButtonRenameList.ImageStretch = true;
			this.galrozaButtonRenameList.Location = new System.Drawing.Point(88, 24);
			this.galrozaButtonRenameList.LostFocusSound = "";
			this.galrozaButtonRenameList.Name = "galrozaButtonRenameList";
			this.galrozaButtonRenameList.Size = new System.Drawing.Size(69, 29);
			this.galrozaButtonRenameList.TabIndex = 7;
			this.galrozaButtonRenameList.Text = "Del";
			this.galrozaButtonRenameList.Click += new System.EventHandler(this.galrozaButtonRenameList_Click);
			// 
			// galrozaButtonRemoveList
			// 
			this.galrozaButtonRemoveList.BackColor = System.Drawing.Color.Transparent;
			this.galrozaButtonRemoveList.ClickSound = "";
			this.galrozaButtonRemoveList.ControlID = null;
			this.galrozaButtonRemoveList.DoubleBuffer = false;
			this.galrozaButtonRemoveList.GotFocusSound = "";
			this.galrozaButtonRemoveList.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaButtonRemoveList.ImageDisabled")));
			this.galrozaButtonRemoveList.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaButtonRemoveList.ImageDown")));
			this.galrozaButtonRemoveList.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaButtonRemoveList.ImageMouseOver")));
			this.galrozaButtonRemoveList.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaButtonRemoveList.ImageNormal")));
			this.galrozaButtonRemoveList.ImageStretch = true;
			this.galrozaButtonRemoveList.Location = new System.Drawing.Point(160, 24);
			this.galrozaButtonRemoveList.LostFocusSound = "";
			this.galrozaButtonRemoveList.Name = "galrozaButtonRemoveList";
			this.galrozaButtonRemoveList.Size = new System.Drawing.Size(69, 29);
			this.galrozaButtonRemoveList.TabIndex = 7;
			this.galrozaButtonRemoveList.Text = "Del";
			this.galrozaButtonRemoveList.Click += new System.EventHandler(this.galrozaButtonRemoveList_Click);
			// 
			// galrozaButtonMoveDownInList
			// 
			this.galrozaButtonMoveDownInList.BackColor = System.Drawing.Color.Transparent;
			this.galrozaButtonMoveDownInList.ClickSound = "";
			this.galrozaButtonMoveDownInList.ControlID = null;
			this.galrozaButtonMoveDownInList.DoubleBuffer = false;
			this.galrozaButtonMoveDownInList.GotFocusSound = "";
			this.galrozaButtonMoveDownInList.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaButtonRemoveList.ImageDisabled")));
			this.galrozaButtonMoveDownInList.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaButtonRemoveList.ImageDown")));
			this.galrozaButtonMoveDownInList.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaButtonRemoveList.ImageMouseOver")));
			this.galrozaButtonMoveDownInList.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaButtonRemoveList.ImageNormal")));
			this.galrozaButtonMoveDownInList.ImageStretch = true;
			this.galrozaButtonMoveDownInList.Location = new System.Drawing.Point(88, 352);
			this.galrozaButtonMoveDownInList.LostFocusSound = "";
			this.galrozaButtonMoveDownInList.Name = "galrozaButtonMoveDownInList";
			this.galrozaButtonMoveDownInList.Size = new System.Drawing.Size(69, 29);
			this.galrozaButtonMoveDownInList.TabIndex = 7;
			this.galrozaButtonMoveDownInList.Text = "Del";
			this.galrozaButtonMoveDownInList.Click += new System.EventHandler(this.galrozaButtonMoveDownInList_Click);
			// 
			// galrozaButtonMoveUpInList
			// 
			this.galrozaButtonMoveUpInList.BackColor = System.Drawing.Color.Transparent;
			this.galrozaButtonMoveUpInList.ClickSound = "";
			this.galrozaButtonMoveUpInList.ControlID = null;
			this.galrozaButtonMoveUpInList.DoubleBuffer = false;
			this.galrozaButtonMoveUpInList.GotFocusSound = "";
			this.galrozaButtonMoveUpInList.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaButtonRemoveList.ImageDisabled")));
			this.galrozaButtonMoveUpInList.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaButtonRemoveList.ImageDown")));
			this.galrozaButtonMoveUpInList.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaButtonRemoveList.ImageMouseOver")));
			this.galrozaButtonMoveUpInList.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaButtonRemoveList.ImageNormal")));
			this.galrozaButtonMoveUpInList.ImageStretch = true;
			this.galrozaButtonMoveUpInList.Location = new System.Drawing.Point(8, 352);
			this.galrozaButtonMoveUpInList.LostFocusSound = "";
			this.galrozaButtonMoveUpInList.Name = "galrozaButtonMoveUpInList";
			this.galrozaButtonMoveUpInList.Size = new System.Drawing.Size(69, 29);
			this.galrozaButtonMoveUpInList.TabIndex = 7;
			this.galrozaButtonMoveUpInList.Text = "Del";
			this.galrozaButtonMoveUpInList.Click += new System.EventHandler(this.galrozaButtonMoveUpInList_Click);
			// 
			// galrozaButtonCompactList
			// 
			this.galrozaButtonCompactList.BackColor = System.Drawing.Color.Transparent;
			this.galrozaButtonCompactList.ClickSound = "";
			this.galrozaButtonCompactList.ControlID = null;
			this.galrozaButtonCompactList.DoubleBuffer = false;
			this.galrozaButtonCompactList.GotFocusSound = "";
			this.galrozaButtonCompactList.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaButtonRemoveList.ImageDisabled")));
			this.galrozaButtonCompactList.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaButtonRemoveList.ImageDown")));
			this.galrozaButtonCompactList.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaButtonRemoveList.ImageMouseOver")));
			this.galrozaButtonCompactList.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaButtonRemoveList.ImageNormal")));
			this.galrozaButtonCompactList.ImageStretch = true;
			this.galrozaButtonCompactList.Location = new System.Drawing.Point(168, 352);
			this.galrozaButtonCompactList.LostFocusSound = "";
			this.galrozaButtonCompactList.Name = "galrozaButtonCompactList";
			this.galrozaButtonCompactList.Size = new System.Drawing.Size(69, 29);
			this.galrozaButtonCompactList.TabIndex = 7;
			this.galrozaButtonCompactList.Text = "Del";
			this.galrozaButtonCompactList.Click += new System.EventHandler(this.galrozaButtonCompactList_Click);
			// 
			// galrozaButtonAddToList
			// 
			this.galrozaButtonAddToList.BackColor = System.Drawing.Color.Transparent;
			this.galrozaButtonAddToList.ClickSound = "";
			this.galrozaButtonAddToList.ControlID = null;
			this.galrozaButtonAddToList.DoubleBuffer = false;
			this.galrozaButtonAddToList.GotFocusSound = "";
			this.galrozaButtonAddToList.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaButtonAddToList.ImageDisabled")));
			this.galrozaButtonAddToList.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaButtonAddToList.ImageDown")));
			this.galrozaButtonAddToList.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaButtonAddToList.ImageMouseOver")));
			this.galrozaButtonAddToList.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaButtonAddToList.ImageNormal")));
			this.galrozaButtonAddToList.ImageStretch = true;
			this.galrozaButtonAddToList.Location = new System.Drawing.Point(272, 152);
			this.galrozaButtonAddToList.LostFocusSound = "";
			this.galrozaButtonAddToList.Name = "galrozaButtonAddToList";
			this.galrozaButtonAddToList.Size = new System.Drawing.Size(64, 29);
			this.galrozaButtonAddToList.TabIndex = 8;
			this.galrozaButtonAddToList.Text = ">";
			this.galrozaButtonAddToList.Click += new System.EventHandler(this.galrozaButtonAddToList_Click);
			// 
			// galrozaButtonRemoveFromList
			// 
			this.galrozaButtonRemoveFromList.BackColor = System.Drawing.Color.Transparent;
			this.galrozaButtonRemoveFromList.ClickSound = "";
			this.galrozaButtonRemoveFromList.ControlID = null;
			this.galrozaButtonRemoveFromList.DoubleBuffer = false;
			this.galrozaButtonRemoveFromList.GotFocusSound = "";
			this.galrozaButtonRemoveFromList.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaButtonRemoveFromList.ImageDisabled")));
			this.galrozaButtonRemoveFromList.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaButtonRemoveFromList.ImageDown")));
			this.galrozaButtonRemoveFromList.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaButtonRemoveFromList.ImageMouseOver")));
			this.galrozaButtonRemoveFromList.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaButtonRemoveFromList.ImageNormal")));
			this.galrozaButtonRemoveFromList.ImageStretch = true;
			this.galrozaButtonRemoveFromList.Location = new System.Drawing.Point(272, 192);
			this.galrozaButtonRemoveFromList.LostFocusSound = "";
			this.galrozaButtonRemoveFromList.Name = "galrozaButtonRemoveFromList";
			this.galrozaButtonRemoveFromList.Size = new System.Drawing.Size(64, 29);
			this.galrozaButtonRemoveFromList.TabIndex = 9;
			this.galrozaButtonRemoveFromList.Text = "<";
			this.galrozaButtonRemoveFromList.Click += new System.EventHandler(this.galrozaButtonRemoveFromList_Click);
			// 
			// galrozaPanel1
			// 
			this.galrozaPanel1.ControlID = "";
			this.galrozaPanel1.Controls.Add(this.galrozaPanel3);
			this.galrozaPanel1.Controls.Add(this.galrozaPanel2);
			this.galrozaPanel1.Controls.Add(this.galrozaButtonRemoveFromList);
			this.galrozaPanel1.Controls.Add(this.galrozaButtonAddToList);
			this.galrozaPanel1.GroupBoxCaption = "";
			this.galrozaPanel1.Location = new System.Drawing.Point(0, 80);
			this.galrozaPanel1.Name = "galrozaPanel1";
			this.galrozaPanel1.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.galrozaPanel1.OutlineWidth = 1F;
			this.galrozaPanel1.RescaleMode = false;
			this.galrozaPanel1.Size = new System.Drawing.Size(608, 416);
			this.galrozaPanel1.TabIndex = 11;
			this.galrozaPanel1.Transparency = 1;
			// 
			// galrozaPanel3
			// 
			this.galrozaPanel3.ControlID = "";
			this.galrozaPanel3.Controls.Add(this.destinationList);
			this.galrozaPanel3.Controls.Add(this.galrozaButtonNewList);
			this.galrozaPanel3.Controls.Add(this.galrozaButtonRenameList);
			this.galrozaPanel3.Controls.Add(this.galrozaButtonRemoveList);
			this.galrozaPanel3.Controls.Add(this.galrozaButtonMoveDownInList);
			this.galrozaPanel3.Controls.Add(this.galrozaButtonMoveUpInList);
			this.galrozaPanel3.Controls.Add(this.galrozaButtonCompactList);
			this.galrozaPanel3.GroupBoxCaption = "Favourites";
			this.galrozaPanel3.HasOutline = true;
			this.galrozaPanel3.Location = new System.Drawing.Point(352, 8);
			this.galrozaPanel3.Name = "galrozaPanel3";
			this.galrozaPanel3.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.galrozaPanel3.OutlineWidth = 1F;
			this.galrozaPanel3.RescaleMode = false;
			this.galrozaPanel3.Size = new System.Drawing.Size(240, 392);
			this.galrozaPanel3.TabIndex = 12;
			this.galrozaPanel3.Text = "Favourites";
			this.galrozaPanel3.Transparency = 1;
			// 
			// galrozaPanel2
			// 
			this.galrozaPanel2.ControlID = "";
			this.galrozaPanel2.Controls.Add(this.sourceList);
			this.galrozaPanel2.GroupBoxCaption = "Available Channels";
			this.galrozaPanel2.HasOutline = true;
			this.galrozaPanel2.Location = new System.Drawing.Point(8, 8);
			this.galrozaPanel2.Name = "galrozaPanel2";
			this.galrozaPanel2.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.galrozaPanel2.OutlineWidth = 1F;
			this.galrozaPanel2.RescaleMode = false;
			this.galrozaPanel2.Size = new System.Drawing.Size(248, 400);
			this.galrozaPanel2.TabIndex = 11;
			this.galrozaPanel2.Text = "Available Channels";
			this.galrozaPanel2.Transparency = 1;
			// 
			// galrozaButton1
			// 
			this.galrozaButton1.BackColor = System.Drawing.Color.Transparent;
			this.galrozaButton1.ClickSound = "";
			this.galrozaButton1.ControlID = null;
			this.galrozaButton1.DoubleBuffer = false;
			this.galrozaButton1.GotFocusSound = "";
			this.galrozaButton1.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaButton1.ImageDisabled")));
			this.galrozaButton1.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaButton1.ImageDown")));
			this.galrozaButton1.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaButton1.ImageMouseOver")));
			this.galrozaButton1.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaButton1.ImageNormal")));
			this.galrozaButton1.ImageStretch = true;
			this.galrozaButton1.Location = new System.Drawing.Point(0, 0);
			this.galrozaButton1.LostFocusSound = "";
			this.galrozaButton1.Name = "galrozaButton1";
			this.galrozaButton1.Size = new System.Drawing.Size(126, 29);
			this.galrozaButton1.TabIndex = 0;
			// 
			// galrozaButton2
			// 
			this.galrozaButton2.BackColor = System.Drawing.Color.Transparent;
			this.galrozaButton2.ClickSound = "";
			this.galrozaButton2.ControlID = null;
			this.galrozaButton2.DoubleBuffer = false;
			this.galrozaButton2.GotFocusSound = "";
			this.galrozaButton2.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaButton2.ImageDisabled")));
			this.galrozaButton2.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaButton2.ImageDown")));
			this.galrozaButton2.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaButton2.ImageMouseOver")));
			this.galrozaButton2.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaButton2.ImageNormal")));
			this.galrozaButton2.ImageStretch = true;
			this.galrozaButton2.Location = new System.Drawing.Point(0, 0);
			this.galrozaButton2.LostFocusSound = "";
			this.galrozaButton2.Name = "galrozaButton2";
			this.galrozaButton2.Size = new System.Drawing.Size(126, 29);
			this.galrozaButton2.TabIndex = 0;
			// 
			// destinationList
			// 
			this.destinationList.Location = new System.Drawing.Point(16, 64);
			this.destinationList.Name = "destinationList";
			this.destinationList.TabIndex = 12;
			this.destinationList.AllowDrop = true;
			this.destinationList.Content.AddRange(new System.Object[] {
			"AllEditableChannelLists"});
			this.destinationList.Size = new System.Drawing.Size(216, 280);
			this.destinationList.DragDrop += new System.Windows.Forms.DragEventHandler(this.destinationList_DragDrop);
			this.destinationList.DragOver += new System.Windows.Forms.DragEventHandler(this.destinationList_DragOver);
			this.destinationList.Expanded += new System.EventHandler(this.destinationList_Expanded);
			this.destinationList.SelectedItemChanged += new System.EventHandler(this.destinationList_SelectedItemChanged);
			this.destinationList.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.destinationList_ControlAdded);
			this.destinationList.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.destinationList_ControlRemoved);
			// 
			// FavouritesPanel
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.Controls.Add(this.galrozaPanel1);
			this.Controls.Add(this.panelGeneral);
			this.Name = "FavouritesPanel";
			this.Size = new System.Drawing.Size(616, 496);
			this.Font = new System.Drawing.Font("Arial", 9.75F);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.FavouritesPanel_Layout);
			this.panelGeneral.ResumeLayout(false);
			this.galrozaPanel1.ResumeLayout(false);
			this.galrozaPanel3.ResumeLayout(false);
			this.galrozaPanel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region UI events private methods

		/// <summary>
		/// Creates a new empty list. The name snapshot is taken first so the validator can reject
		/// names already in use, and it is cleared again at the end whether the dialog was
		/// confirmed or cancelled.
		/// </summary>
		private void galrozaButtonNewList_Click(object sender, EventArgs e)
		{
			this.channelListsNames = TakeChannelListsSnapshot();

			TextInputBox inputBox = new TextInputBox();
			inputBox.Text			= Global.Translated("Channel.Favourites.NewList.Title");
			inputBox.Message		= Global.Translated("Channel.Favourites.NewList.Message");
			inputBox.OKText			= Global.Translated("Channel.Favourites.NewList.OK");
			inputBox.CancelText		= Global.Translated("Channel.Favourites.NewList.Cancel");
			inputBox.Validator		= new TextInputBoxValidatorMethod(ChannelListNameValidator);
			// Names are limited to 30 characters; the default "MyChannelList" is preselected so
			// typing replaces it.
			inputBox.ValueMaximumLength = 30;
			inputBox.Value			= "MyChannelList";
			inputBox.SelectText();

			if (inputBox.ShowDialog(this) == DialogResult.OK)
			{
				ChannelList newList = new ChannelList();
				newList.Name = inputBox.Value;
				// The list is created and committed before it is shown, so the views load an
				// already stored list.
				newList.Create();

				newList.Commit();

				// Adds the list to the tree and to the paged view and expands it, which makes it
				// the target of later add operations.
				NewUIChannelList(newList);

				this.UpdateButtonStates();
			}

			this.channelListsNames = null;
		}

		private void galrozaButtonRenameList_Click(object sender, EventArgs e)
		{
			// Acts on the expanded page only; nothing happens when no page is expanded or the
			// expanded page does not hold a list.
			ChannelListPageControl pageControl = destinationList.ExpandedPage as ChannelListPageControl;
			if (pageControl != null)
			{
				TextInputBox inputBox = new TextInputBox();
				inputBox.Text			= Global.Translated("Channel.Favourites.RenameList.Title");
				inputBox.Message		= Global.Translated("Channel.Favourites.RenameList.Message");
				inputBox.OKText			= Global.Translated("Channel.Favourites.RenameList.OK");
				inputBox.CancelText		= Global.Translated("Channel.Favourites.RenameList.Cancel");
				inputBox.Validator		= new TextInputBoxValidatorMethod(ChannelListNameValidator);
				inputBox.ValueMaximumLength = 30;
				// No snapshot is taken here, so channelListsNames is null and the validator
				// accepts any non-empty name.
				inputBox.Value			= pageControl.ChannelList.Name;
				inputBox.SelectText();

				if (inputBox.ShowDialog(this) == DialogResult.OK)
				{
					pageControl.ChannelList.Name = inputBox.Value;
					pageControl.ChannelList.Commit();
				}
			}
		}

		/// <summary>
		/// Returns false for null or empty input; otherwise true unless the name is in the
		/// snapshot. ArrayList.Contains uses string equality, so with "News" stored, "News" is
		/// rejected while "news" is accepted.
		/// </summary>
		public bool ChannelListNameValidator(string value)
		{
			if (value == null || value == String.Empty)
				return false;

			if (channelListsNames == null)
				return true;
			else
				return !channelListsNames.Contains(value);
		}

		/// <summary>
		/// Never returns null: with no lists, or a null query result, the returned list is empty.
		/// </summary>
		private ArrayList TakeChannelListsSnapshot()
		{
			IQueryResult channelLists = Global.GetChannelLists();

			ArrayList nameList = new ArrayList();

			if ( channelLists == null || channelLists.Count == 0 )
			{
				return nameList;
			}

			foreach ( ChannelList aChannelList in channelLists )
			{
				nameList.Add( aChannelList.Name );
			}

			return nameList;
		}

		/// <summary>
		/// Deletes the expanded, non-system list after a Yes/No warning whose default button is No.
		/// Delete and Commit run first, then the matching tree node and the page are removed; if
		/// any step throws, the message and stack trace are traced and the remaining steps are
		/// skipped.
		/// </summary>
		private void galrozaButtonRemoveList_Click(object sender, EventArgs e)
		{
			ChannelListPageControl pageControl = destinationList.ExpandedPage as ChannelListPageControl;
			if (pageControl != null)
			{
				// The translated message is formatted with the list name as its argument.
				string msg				= String.Format( Global.Translated("Scan.Favourites.RemoveList.Message"), pageControl.ChannelList.Name);
				string strTranslated	= Global.Translated("Scan.Favourites.RemoveList.Title");

				DialogResult result = BraviVia.PMC.Settings.Controls.MessageBox.Show(this, msg, strTranslated, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
				// OK is accepted as well as Yes, matching the check in control_DeleteSelected.
				if (result == DialogResult.Yes || result == DialogResult.OK)
				{
					try
					{
						pageControl.ChannelList.Delete();
						pageControl.ChannelList.Commit();
						
						// find matching node and remove it
						TreeNode node = sourceList.GetExistingTreeNode(pageControl.ChannelList);

						// The tree may have no node for this list, in which case only the page is
						// removed.
						if (node != null)			
							sourceList.Nodes.Remove(node);

						this.destinationList.RemovePageControl(pageControl);

						this.UpdateButtonStates();
					}
					catch ( Exception ex )
					{
						PTrace.DERR( ex.Message );
                        PTrace.D2(ex.StackTrace);
					}
				}
			}
		}

		/// <summary>
		/// Adds every selected tree channel to the expanded list; AddChannelNodeListToChannelList
		/// skips channels already present.
		/// </summary>
		private void galrozaButtonAddToList_Click(object sender, EventArgs e)
		{
			this.AddChannelNodeListToChannelList( this.sourceList.SelectedChannelTreeNodes );
		}

		private void galrozaButtonRemoveFromList_Click(object sender, EventArgs e)
		{
			// Without an expanded list page there is nothing to remove from.
			ChannelListPageControl dest = destinationList.ExpandedPage as ChannelListPageControl;
			
			if ( dest == null )
			{
				return;
			}

			// control_DeleteSelected asks for confirmation and returns early on an empty
			// selection.
			this.control_DeleteSelected( dest, dest.SelectedChannels );
		}

		/// <summary>
		/// Moves the selection one place up. UpdateButtonStates enables this button only when an
		/// expanded list page has a selected channel and the list is OrderEditable. The target is
		/// one above the first selected channel: with channels at positions 3 and 4 selected,
		/// MoveChannels receives 2.
		/// </summary>
		private void galrozaButtonMoveUpInList_Click(object sender, EventArgs e)
		{
			ChannelListPageControl dest = destinationList.ExpandedPage as ChannelListPageControl;
			
			ArrayList channelArray = dest.SelectedChannels;

			if ( channelArray.Count == 0 )
			{
				return;
			}

			ChannelList channelList = dest.ChannelList;
			int index = channelList.IndexOf( (BraviVia.PMC.Base.MediaItems.Channel)channelArray[0] );

			dest.MoveChannels( channelArray, index-1 );
		}

		/// <summary>
		/// Moves the selection one place down, using the last element of SelectedChannels: with
		/// positions 3 and 4 selected, MoveChannels receives 5.
		/// </summary>
		private void galrozaButtonMoveDownInList_Click(object sender, EventArgs e)
		{
			ChannelListPageControl dest = destinationList.ExpandedPage as ChannelListPageControl;
			
			ArrayList channelArray = dest.SelectedChannels;

			if ( channelArray.Count == 0 )
			{
				return;
			}

			ChannelList channelList = dest.ChannelList;

			int index = channelList.IndexOf( (BraviVia.PMC.Base.MediaItems.Channel)channelArray[channelArray.Count-1] );

			dest.MoveChannels( channelArray, index+1 );
		}

		/// <summary>
		/// Enabled only when the expanded list page is OrderEditable. The list is compacted and
		/// committed, then every page is refreshed and re-sorted.
		/// </summary>
		private void galrozaButtonCompactList_Click(object sender, EventArgs e)
		{
			ChannelListPageControl pageControl = destinationList.ExpandedPage as ChannelListPageControl;
			ChannelList listToCompact = pageControl.ChannelList;

			listToCompact.Compact();
			listToCompact.Commit();

			destinationList.UpdateChannelItems();
			destinationList.Sort();
			this.UpdateButtonStates();
		}

		/// <summary>
		/// Selection changes on either side can change which buttons apply.
		/// </summary>
		private void sourceList_AfterSelect(object sender, TreeViewEventArgs e)
		{
			this.UpdateButtonStates();
		}

		private void destinationList_SelectedItemChanged(object sender, EventArgs e)
		{
			this.UpdateButtonStates();
		}

		/// <summary>
		/// A double-click in the tree behaves exactly like the add button.
		/// </summary>
		private void sourceList_DoubleClick(object sender, EventArgs e)
		{
			this.galrozaButtonAddToList_Click( sender, e );
		}

		/// <summary>
		/// Lays out all controls from the current client size, overriding the designer positions:
		/// header on top, two equal columns below, and the add/remove buttons centred between them.
		/// </summary>
		private void FavouritesPanel_Layout(object sender, LayoutEventArgs e)
		{
			int border = 0;

			this.panelGeneral.Location = new Point( border, border );
			// The header keeps its designer height and spans the full width.
			this.panelGeneral.Size = new Size( this.ClientSize.Width - 2 * border, this.panelGeneral.Height );

			//----
			this.galrozaPanel1.Location = new Point( border, this.panelGeneral.Bottom + border );
			// The outer panel takes all the height below the header.
			this.galrozaPanel1.Size = new Size( this.panelGeneral.Width, this.ClientSize.Height - this.galrozaPanel1.Top );

			int startX		= 10;
			// Two equal columns share the width left after four margins and the centre buttons. At
			// the designer sizes, galrozaPanel1 is 616 wide, so width = (616 - 40 - 64) / 2 = 256.
			int width		= (this.galrozaPanel1.Width - 4*startX - this.galrozaButtonAddToList.Width) / 2;
			// At the designer sizes, galrozaPanel1 is 496 - 68 = 428 high, so height = 408.
			int height		= this.galrozaPanel1.Height - 20;
			// Vertical offset that keeps the tree and the top buttons clear of the group caption.
			int labelTop	= 20;
			// Gap between the bottom button row and the lower edge of galrozaPanel3.
			int btmMargin	= 5;

			//----
			this.galrozaPanel2.Location = new Point( startX, 10 );
			// Left column, 10 pixels from the outer panel's left edge.
			this.galrozaPanel2.Size = new Size( width, height );
			
			//----
			this.sourceList.Location = new Point( startX, labelTop );
			// Inset by 10 on each side: with a 256 by 408 column the tree is 236 wide and 408 - 20
			// - 10 = 378 high.
			this.sourceList.Size = new Size( this.galrozaPanel2.Width - 2*startX, this.galrozaPanel2.Height - labelTop - 10);

			// Removing before adding keeps exactly one subscription however often Layout fires,
			// since removing a handler that was never added does nothing.
			this.sourceList.ItemDrag -= new ItemDragEventHandler(this.sourceList_ItemDrag);
			this.sourceList.ItemDrag += new ItemDragEventHandler(this.sourceList_ItemDrag);

			//----
			this.galrozaPanel3.Location = new Point( this.galrozaPanel1.Width - 10 - width, 10 );
			// Right column mirrors the left one: with a 616-wide outer panel it starts at 616 - 10
			// - 256 = 350.
			this.galrozaPanel3.Size = new Size( width, height );
			
			//----
			int linkWidth = this.galrozaButtonNewList.Width + this.galrozaButtonRenameList.Width + this.galrozaButtonRemoveList.Width + 2*5;
			// Centres the three top buttons inside galrozaPanel3. If its client width is 256:
			// linkWidth = 3*69 + 10 = 217, and startX = (256 - 217 - 20) / 2 + 10 = 19.
			startX = (this.galrozaPanel3.ClientSize.Width - linkWidth - 2*10) / 2 + 10;		

			this.galrozaButtonNewList.Location = new Point( startX, labelTop );
			// The top row is New, Rename, Remove, each 5 pixels after the previous one.
			this.galrozaButtonRenameList.Location = new Point( this.galrozaButtonNewList.Right + 5, labelTop );
			// Same 5-pixel gap as the buttons before it.
			this.galrozaButtonRemoveList.Location = new Point( this.galrozaButtonRenameList.Right + 5, labelTop );

			//----
			linkWidth = this.galrozaButtonMoveDownInList.Width + this.galrozaButtonMoveUpInList.Width + this.galrozaButtonCompactList.Width + 2*5;
			// Same centring as the top row; with three 69-wide buttons it again gives 19.
			startX = (this.galrozaPanel3.ClientSize.Width - linkWidth - 2*10) / 2 + 10;		

			// The bottom row hangs from the panel's lower edge (y = Height - 5 - 29) and runs
			// MoveDown, MoveUp, Compact from left to right.
			this.galrozaButtonMoveDownInList.Location = new Point( startX, this.galrozaPanel3.Height - btmMargin - this.galrozaButtonMoveDownInList.Height );
			this.galrozaButtonMoveUpInList.Location = new Point( this.galrozaButtonMoveDownInList.Right + 5, this.galrozaButtonMoveDownInList.Top );
			this.galrozaButtonCompactList.Location = new Point( this.galrozaButtonMoveUpInList.Right + 5, this.galrozaButtonMoveDownInList.Top );
			
			//----
			this.destinationList.Location = new Point( 10, this.galrozaButtonNewList.Bottom + 10 );
			// The list view fills the space between the two button rows with 10-pixel gaps.
			this.destinationList.Size = new Size( this.galrozaPanel3.Width - 20, this.galrozaButtonMoveDownInList.Top - this.destinationList.Top - 10 );

			//----
			this.galrozaButtonAddToList.Location = new Point( (this.galrozaPanel1.Width - this.galrozaButtonAddToList.Width) / 2, height/2 - this.galrozaButtonAddToList.Height - 5 );
			// Add sits just above the column's vertical centre and Remove just below: with height
			// 408 the centre is 204, so Add is at 204 - 29 - 5 = 170 and Remove at 209.
			this.galrozaButtonRemoveFromList.Location = new Point( (this.galrozaPanel1.Width - this.galrozaButtonRemoveFromList.Width) / 2, height/2 + 5 );
		}

		/// <summary>
		/// Shorthand that never creates the favourites lists.
		/// </summary>
		public static void CreateDefaultChannellists(bool sortIfExist)
		{
			CreateDefaultChannellists( sortIfExist, false );
		}

		/// <summary>
		/// Makes sure the AllVideo and AllAudio lists exist, matching names exactly and
		/// case-sensitively. Existing ones get a new query and an Update, and are sorted only when
		/// sortIfExist is set; missing ones are built by CreateChannelList. The favourites lists
		/// are created only when createMyFavourites is set and no list of that name exists.
		/// </summary>
		public static void CreateDefaultChannellists(bool sortIfExist, bool createMyFavourites)
		{
			bool allVideoFound		= false;
			bool allAudioFound		= false;
			bool myVideoFavouritesFound	= false;
			bool myAudioFavouritesFound	= false;

			IQueryResult list = Global.GetChannelLists();
			if (list != null && list.Count > 0)
			{
				foreach (ChannelList aList in list)
				{
					// Each list has its own try so one failure does not stop the loop; if the
					// failure happens before the found flag is set, that default list counts as
					// missing and a new one is created below.
					try
					{
						if (aList.Name == "AllVideo")
						{
							aList.Query = new ChannelQuery_AllVideo();
							aList.Update();

							if (sortIfExist)
							{
								ChannelListsBuilder.SortChannelList(aList);
							}

							allVideoFound = true;
						}
						else if (aList.Name == "AllAudio")
						{
							aList.Query = new ChannelQuery_AllAudio();
							aList.Update();

							if (sortIfExist)
							{
								ChannelListsBuilder.SortChannelList(aList);
							}

							allAudioFound = true;
						}
						else if (aList.Name == "MyVideoFavourites")
						{
							myVideoFavouritesFound = true;
						}
						else if (aList.Name == "MyAudioFavourites")
						{
							myAudioFavouritesFound = true;
						}
					}
					catch (Exception ex)
					{
						PTrace.DERR("--- CreateDefaultChannellists()" + ex.Message);
                        PTrace.D2(ex.StackTrace);
					}
				}
			}

			if (allVideoFound == false)
			{
				// CreateChannelList fills, sorts and commits the new list; its return value, null
				// on failure, is not checked here.
				CreateChannelList("AllVideo", new ChannelQuery_AllVideo(), true, ChannelListEditMode.Editable_Ordering);
			}

			if (allAudioFound == false)
			{
				CreateChannelList("AllAudio", new ChannelQuery_AllAudio(), true, ChannelListEditMode.Editable_Ordering);
			}

			if (createMyFavourites)
			{
				// Both flags are combined so the favourites lists allow adding or removing
				// channels and reordering; UpdateButtonStates tests these same bits.
				ChannelListEditMode favouritesEditMode = ChannelListEditMode.ChannelSelectionEditable | ChannelListEditMode.OrderEditable;

				if (myVideoFavouritesFound == false)
				{
					CreateVideoFavouritesChannelList(favouritesEditMode, true);
				}

				if (myAudioFavouritesFound == false)
				{
					CreateAudioChannelList(favouritesEditMode, true);
				}
			}
		}

		/// <summary>
		/// Builds MyVideoFavourites from every video channel not marked Scrambled_Video and
		/// MyVideoScrambledFavourites from the rest, each channel going into exactly one list. The
		/// free list is stored when it has channels or when fillLists is false; the scrambled list
		/// only when it has channels. Any exception is swallowed.
		/// </summary>
		private static void CreateVideoFavouritesChannelList(ChannelListEditMode editMode, bool fillLists)
		{		
			try
			{
				IQuery query = new ChannelQuery_AllVideo();
				IQueryResult allVideos = query.Execute();

				ChannelList myVideoFavourites = new ChannelList();
				myVideoFavourites.Name = "MyVideoFavourites";
				myVideoFavourites.SystemList = true;
				myVideoFavourites.EditMode = editMode;

				ChannelList scrambledVideoFavorite = new ChannelList();
				scrambledVideoFavorite.Name = "MyVideoScrambledFavourites";
				scrambledVideoFavorite.SystemList = true;
				scrambledVideoFavorite.EditMode = editMode;

				if (fillLists)
				{
					bool alreadyFree;
					bool alreadyScrambled;
					foreach (BraviVia.PMC.Base.MediaItems.Channel channel in allVideos)
					{
						alreadyFree = false;
						alreadyScrambled = false;

						if (channel.ScrambleState == ScrambleInformation.Scrambled_Video)
						{
							if (alreadyScrambled == false)
								scrambledVideoFavorite.Add(channel);
							alreadyScrambled = true;
						}
						else
						{
							if (alreadyFree == false)
								myVideoFavourites.Add(channel);
							alreadyFree = true;
						}
					}
				}

				if (myVideoFavourites.Channels.Count > 0 || fillLists == false)
				{
					myVideoFavourites.Create();

					myVideoFavourites.Commit();
				}

				if (scrambledVideoFavorite.Channels.Count > 0)
				{
					scrambledVideoFavorite.Create();
					
					scrambledVideoFavorite.Commit();
				}
			}
			catch
			{}
		}

		/// <summary>
		/// Sorts audio channels by their descriptors: a URLChannelDescriptor puts the channel into
		/// MyAudioStreamingFavourites, any other descriptor into MyAudioFavourites. Because the
		/// flags reset per channel, a channel with both kinds lands in both lists, each at most
		/// once, and a channel without descriptors lands in neither. Unlike the video case, both
		/// lists are stored when fillLists is false; exceptions are swallowed.
		/// </summary>
		private static void CreateAudioChannelList(ChannelListEditMode editMode, bool fillLists)
		{
			try
			{
				IQuery query = new ChannelQuery_AllAudio();
				IQueryResult allAudios = query.Execute();

				ChannelList allMyAudioFavourites = new ChannelList();
				allMyAudioFavourites.Name = "MyAudioFavourites";
				allMyAudioFavourites.SystemList = true;
				allMyAudioFavourites.EditMode = editMode;

				ChannelList allMyAudioStreamingFavourites = new ChannelList();
				allMyAudioStreamingFavourites.Name = "MyAudioStreamingFavourites";
				allMyAudioStreamingFavourites.SystemList = true;
				allMyAudioStreamingFavourites.EditMode = editMode;

				if (fillLists)
				{
					bool alreadyFree;
					bool alreadyStreaming;
					foreach (BraviVia.PMC.Base.MediaItems.Channel channel in allAudios)
					{
						alreadyFree = false;
						alreadyStreaming = false;

						foreach (IChannelDescriptor descriptor in channel.ChannelDescriptors)
						{
							if (descriptor is URLChannelDescriptor)
							{
								if (alreadyStreaming == false)
									allMyAudioStreamingFavourites.Add(channel);
								alreadyStreaming = true;
							}
							else
							{
								if (alreadyFree == false)
									allMyAudioFavourites.Add(channel);
								alreadyFree = true;
							}
						}
					}
				}

				if (allMyAudioFavourites.Channels.Count > 0 || fillLists == false)
				{
					allMyAudioFavourites.Create();
					
					allMyAudioFavourites.Commit();
				}

				if (allMyAudioStreamingFavourites.Channels.Count > 0 || fillLists == false)
				{
					allMyAudioStreamingFavourites.Create();
				
					allMyAudioStreamingFavourites.Commit();
				}
			}
			catch
			{}
		}

		/// <summary>
		/// Create, Update, sort and Commit run in that order, so the stored list is already filled
		/// and sorted. Any exception is traced with the list name and turns into a null result.
		/// </summary>
		private static ChannelList CreateChannelList(string name, IQuery query, bool systemList, ChannelListEditMode editMode)
		{
			try
			{
				ChannelList newList = new ChannelList();
				newList.Name = name;
				newList.Query = query;
				newList.SystemList = systemList;
				newList.EditMode = editMode;

				newList.Create();

				newList.Update();

				ChannelListsBuilder.SortChannelList( newList );
				
				newList.Commit();

				return newList;
			}
			catch (Exception ex)
			{
				PTrace.DERR("--- CreateChannelList (" + name + "):: " + ex.Message);
				return null;
			}
		}
		
		/// <summary>
		/// Signature used to run the refresh methods through Control.Invoke.
		/// </summary>
		private delegate void UpdateChannelsMethod();
		/// <summary>
		/// Refreshes the tree before the pages; DoEvents after each step lets the UI repaint
		/// between the two long refreshes.
		/// </summary>
		private void UpdateChannels()
		{
			this.UpdateSourceChannels();
			Application.DoEvents();
			this.UpdateDestChannels();
			Application.DoEvents();
		}
		
		private void UpdateDestChannels()
		{
			// Invoke runs the refresh synchronously on the control's thread; the remembered list
			// is then expanded again afterwards.
			this.Invoke(new UpdateChannelsMethod(this.UpdateDestChannelsInternal));

			if ( _myFavouritesToExpand != null )
			{
				this.destinationList.Expand( _myFavouritesToExpand );
			}
		}

		/// <summary>
		/// Each step has its own try so Sort still runs when UpdateChannels throws; failures are
		/// traced at Info level and otherwise ignored.
		/// </summary>
		private void UpdateDestChannelsInternal()
		{
			try
			{
				this.destinationList.UpdateChannels();
			}
			catch
			{
				PTrace.WriteLine("destinationList.UpdateChannels", System.Diagnostics.TraceLevel.Info);
			}
			
			try
			{
				this.destinationList.Sort();
			}
			catch
			{
				PTrace.WriteLine("destinationList.Sort", System.Diagnostics.TraceLevel.Info);
			}
		}
		
		/// <summary>
		/// An exception from the invoked refresh is caught here and only traced.
		/// </summary>
		private void UpdateSourceChannels()
		{
			try
			{
				this.Invoke(new UpdateChannelsMethod(this.UpdateSourceChannelsInternal));
			}
			catch
			{
				PTrace.WriteLine("Invoke(new UpdateChannelsMethod(this.UpdateSourceChannelsInternal) exception", System.Diagnostics.TraceLevel.Info);
			}
		}

		private void UpdateSourceChannelsInternal()
		{
			this.sourceList.UpdateChannels();
		}

		/// <summary>
		/// Recomputes every button's Enabled state from the tree selection, the expanded list page
		/// and that list's EditMode bits. Adding needs a tree selection and
		/// ChannelSelectionEditable; removing needs a selected item and the same bit; moving needs
		/// a selected channel and OrderEditable; Compact needs only OrderEditable. Rename and
		/// Remove are disabled for system lists such as the defaults created above.
		/// </summary>
		private void UpdateButtonStates()
		{
			ChannelTreeView.ChannelTreeNode		currentSource	= sourceList.SelectedItem;
			ChannelListPageControl	currentDest = destinationList.ExpandedPage as ChannelListPageControl;

			galrozaButtonAddToList.Enabled			= ( currentSource  != null) && (currentDest != null) && ((int)currentDest.ChannelList.EditMode & (int)ChannelListEditMode.ChannelSelectionEditable) != 0;
			galrozaButtonRemoveFromList.Enabled	= (currentDest     != null) && (currentDest.SelectedItem   != null) && ((int)currentDest.ChannelList.EditMode & (int)ChannelListEditMode.ChannelSelectionEditable) != 0;

			// do not disable new and rename, the user should always be able to add lists and change the selected list's name!
			galrozaButtonNewList.Enabled			= true;
			galrozaButtonRenameList.Enabled		= (currentDest   != null) && !currentDest.ChannelList.SystemList;
			galrozaButtonRemoveList.Enabled		= (currentDest   != null) && !currentDest.ChannelList.SystemList;

			galrozaButtonMoveDownInList.Enabled	= (currentDest   != null) && (currentDest.SelectedChannel  != null) && ((int)currentDest.ChannelList.EditMode & (int)ChannelListEditMode.OrderEditable) != 0;
			galrozaButtonMoveUpInList.Enabled		= (currentDest   != null) && (currentDest.SelectedChannel  != null) && ((int)currentDest.ChannelList.EditMode & (int)ChannelListEditMode.OrderEditable) != 0;

			galrozaButtonCompactList.Enabled		= (currentDest   != null) && ((int)currentDest.ChannelList.EditMode & (int)ChannelListEditMode.OrderEditable) != 0;
		}

		/// <summary>
		/// Only pages holding a list update the remembered list; other pages leave the previous
		/// value in place.
		/// </summary>
		private void destinationList_Expanded(object sender, EventArgs e)
		{
			ChannelListPageControl aPageControl	= destinationList.ExpandedPage as ChannelListPageControl;
			if ( aPageControl != null )
			{
				this._myFavouritesToExpand = aPageControl.ChannelList;
			}

			this.UpdateButtonStates();
		}

		/// <summary>
		/// Dragging a channel node carries the whole current multi-selection as a ChannelNodeList;
		/// dragging any other node carries the node itself, which a drop turns into a new list.
		/// </summary>
		private void sourceList_ItemDrag(object sender, ItemDragEventArgs e)
		{
			TreeNode node = (TreeNode) e.Item;

			ChannelTreeView.ChannelTreeNode channelNode = e.Item as ChannelTreeView.ChannelTreeNode;
			if ( channelNode != null )
			{
				this.DoDragDrop( sourceList.SelectedChannelTreeNodes, DragDropEffects.Copy );
				return;
			}
			this.DoDragDrop(node, DragDropEffects.Copy);
		}

		/// <summary>
		/// Handles drops only when the allowed effect is exactly Copy. A channel batch goes into
		/// the expanded list; a plain node becomes a new list named after the node text, filled
		/// with every channel below it, committed and expanded, without the duplicate-name check of
		/// the New dialog.
		/// </summary>
		private void destinationList_DragDrop(object sender, DragEventArgs e)
		{
			if ( e.AllowedEffect == DragDropEffects.Copy ) 
			{
				if ( e.Data.GetDataPresent(typeof(ChannelTreeView.ChannelNodeList)))
				{
					ChannelTreeView.ChannelNodeList A_channelList = (ChannelTreeView.ChannelNodeList) e.Data.GetData( typeof(ChannelTreeView.ChannelNodeList) );
					this.AddChannelNodeListToChannelList( A_channelList );
				}
				else if ( e.Data.GetDataPresent(typeof(TreeNode)))
				{
					TreeNode node = (TreeNode) e.Data.GetData(typeof(TreeNode));
					
	
					BraviVia.PMC.Base.MediaItems.ChannelList newList = new ChannelList();
					newList.Name = node.Text;
							
					newList.Create();
							
					this.AddChildChannelsToList( node, newList );
							
					newList.Commit();
						
					this.NewUIChannelList( newList );

					UpdateButtonStates();
				}
			}
		}

		/// <summary>
		/// Offers Copy only for the two formats the drop handler understands.
		/// </summary>
		private void destinationList_DragOver(object sender, DragEventArgs e)
		{
			if ( e.AllowedEffect == DragDropEffects.Copy ) 
			{
				if ( e.Data.GetDataPresent(typeof(ChannelTreeView.ChannelNodeList)) ||
					 e.Data.GetDataPresent(typeof(TreeNode) ))
				{
					e.Effect = DragDropEffects.Copy;
				}
			}
		}

		/// <summary>
		/// Adds channels to the expanded list, skipping any already contained, then commits once
		/// and refreshes that list's tree node and page. Nothing happens without an expanded list
		/// page.
		/// </summary>
		private void AddChannelNodeListToChannelList( ChannelTreeView.ChannelNodeList channelList )
		{
			ChannelListPageControl dest = destinationList.ExpandedPage as ChannelListPageControl;

			if ( dest != null )
			{
				foreach ( ChannelTreeView.ChannelTreeNode node in channelList)
				{
					if ( !dest.ChannelList.Channels.ContainsValue( node.Channel ) )
					{
						dest.ChannelList.Add( node.Channel );
					}
				}

				dest.ChannelList.Commit();
	
				this.sourceList.UpdateChannelsNode( dest.ChannelList );	
				this.destinationList.UpdateChannelItems( dest );
			}
		}

		/// <summary>
		/// Walks the subtree depth-first in node order: channel nodes are added, any other node is
		/// descended into. Duplicates are not checked here.
		/// </summary>
		private void AddChildChannelsToList(TreeNode node, ChannelList channelList)
		{
			int count = node.Nodes.Count;
			for (int i = 0; i < count; i++)
			{
				ChannelTreeView.ChannelTreeNode channelTreeNode = node.Nodes[i] as ChannelTreeView.ChannelTreeNode;
				if (channelTreeNode != null)
				{
					channelList.Add(channelTreeNode.Channel);
				}
				else
				{
					AddChildChannelsToList(node.Nodes[i], channelList);
				}
			}
		}

		/// <summary>
		/// Wires each new list page to this panel, including drag events on its inner view so drops
		/// there reach the same handlers.
		/// </summary>
		private void destinationList_ControlAdded(object sender, ControlEventArgs e)
		{
			ChannelListPageControl dest = e.Control as ChannelListPageControl;
			if (dest == null)
			{
				return;
			}

			dest.ReorderedList += new EventHandler(control_ReorderedList);
			dest.Rename += new RenameChannelEventHandler(control_Rename);
			dest.DeleteSelected += new DeleteChannelsEventHandler(control_DeleteSelected);
			dest.View.DragOver += new DragEventHandler(this.destinationList_DragOver);
			dest.View.DragDrop += new DragEventHandler(this.destinationList_DragDrop );
		}

		/// <summary>
		/// Removes the same handlers; -= matches delegates by target and method, so new delegate
		/// instances are enough.
		/// </summary>
		private void destinationList_ControlRemoved(object sender, ControlEventArgs e)
		{
			ChannelListPageControl dest = e.Control as ChannelListPageControl;
			if (dest == null) return;

			dest.ReorderedList -= new EventHandler(control_ReorderedList);
			dest.Rename -= new RenameChannelEventHandler(control_Rename);
			dest.DeleteSelected -= new DeleteChannelsEventHandler(control_DeleteSelected);
			dest.View.DragOver -= new DragEventHandler(this.destinationList_DragOver);
			dest.View.DragDrop -= new DragEventHandler(this.destinationList_DragDrop );
		}

		/// <summary>
		/// Refreshes only the page that raised the event.
		/// </summary>
		private void control_ReorderedList(object sender, EventArgs e)
		{
			this.destinationList.UpdateChannelItems(sender as ChannelListPageControl);
			this.UpdateButtonStates();
		}

		/// <summary>
		/// Renames a channel's display name rather than a list. ChannelNameValidator accepts any
		/// value that is not the empty string, and no length limit is set. After the commit, the
		/// tree and all pages are refreshed and re-sorted, since the name may appear in several
		/// lists.
		/// </summary>
		private void control_Rename(ChannelListPageControl pageControl, BraviVia.PMC.Base.MediaItems.Channel channelToRename)
		{
			if (channelToRename == null) return;

			TextInputBox inputBox	= new TextInputBox();
			inputBox.Text			= Global.Translated("Channel.Favourites.RenameChannel.Title");
			inputBox.Message		= Global.Translated("Channel.Favourites.RenameChannel.Message");
			inputBox.OKText			= Global.Translated("Channel.Favourites.RenameList.OK");
			inputBox.CancelText		= Global.Translated("Channel.Favourites.RenameList.Cancel");
			inputBox.Validator		= new TextInputBoxValidatorMethod(ChannelNameValidator);
			inputBox.Value			= channelToRename.DisplayName;
			inputBox.SelectText();
			if (inputBox.ShowDialog(this) != DialogResult.OK) return;


			channelToRename.DisplayName = inputBox.Value;
			channelToRename.Commit();

			this.sourceList.UpdateChannels();
			this.destinationList.UpdateChannelItems();
			this.destinationList.Sort();
			this.UpdateButtonStates();
		}

		/// <summary>
		/// Removes the given channels from the page's list after a Yes/No warning whose default
		/// button is No, committing once after all removals. An empty selection returns before the
		/// dialog is shown.
		/// </summary>
		private void control_DeleteSelected(ChannelListPageControl pageControl, System.Collections.ArrayList channelsToDelete)
		{
			if (channelsToDelete.Count == 0) return;

			string message	= Global.Translated("Channel.Favourites.RemoveChannels.Message");
			string caption	= Global.Translated("Channel.Favourites.RemoveChannels.Title");
			
			DialogResult result = BraviVia.PMC.Settings.Controls.MessageBox.Show(this, message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
			if (result != DialogResult.Yes && result != DialogResult.OK) return;

			ChannelList channelList = pageControl.ChannelList;
			foreach(BraviVia.PMC.Base.MediaItems.Channel aChannel in channelsToDelete)
			{
				channelList.Remove(aChannel);
			}
			channelList.Commit();

			sourceList.UpdateChannelsNode(channelList);
			destinationList.UpdateChannelItems();
			this.UpdateButtonStates();
		}

		private bool ChannelNameValidator(string value)
		{
			return value != String.Empty;
		}


		/// <summary>
		/// Shows a newly stored list: its tree node is refreshed, the paged view gains its content
		/// and is re-sorted, and the list is expanded so it becomes the target for later add
		/// operations.
		/// </summary>
		private void NewUIChannelList( BraviVia.PMC.Base.MediaItems.ChannelList aList )
		{
			this.sourceList.GetTreeNode( aList );
			this.sourceList.UpdateChannelsNode( aList );
						
			this.destinationList.UpdateChannelListContent( aList );
			this.destinationList.Sort();
			this.destinationList.Expand( aList );
		}
        #endregion
    }
}
