/*
 * Lets the user build channel lists from a tree of available channels (sourceList) and a paged
 * control with one page per editable list (destinationList). Channels reach a list by the add
 * button, a double-click or a drag; dropping a group node instead creates a new list from its
 * channels. Every change to a list is committed first and then both controls are refreshed, after
 * which UpdateButtonStates recomputes which buttons are enabled. The static bInit flag is shared
 * by all instances: the first activation creates the default lists and picks the page to expand,
 * and ResetChannels forces that path again. _myFavouritesToExpand remembers the expanded list so
 * that each reload can reopen the same page.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.MediaItems.Queries;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Settings.Base;
using PTraceConfig = BraviVia.PMC.Settings.Base.PTraceConfig;
using BraviVia.PMC.Settings.Base.Controls;
using BraviVia.PMC.Settings.Controls;
using BraviVia.QUASL;
using Elreno.Spezi.Controls;

namespace BraviVia.PMC.Settings.Channel.Favourites
{
	using Channel = BraviVia.PMC.Base.MediaItems.Channel;
	using MessageBox = BraviVia.PMC.Settings.Base.Controls.MessageBox;

	public class FavouritesPanel : SettingsPanel
	{
		private PageHeaderControl panelGeneral;
		private GalrozaButton galrozaButtonNewList;
		private GalrozaButton galrozaButtonRenameList;
		private GalrozaButton galrozaButtonRemoveList;
		private GalrozaButton galrozaButtonAddToList;
		private GalrozaButton galrozaButtonRemoveFromList;
		private GalrozaButton galrozaButtonMoveUpInList;
		private GalrozaButton galrozaButtonMoveDownInList;
		private GalrozaButton galrozaButtonCompactList;
		private GalrozaPanel galrozaPanel1;
		private GalrozaPanel galrozaPanel3;
		private ChannelPageControl destinationList;
		private GalrozaPanel galrozaPanel2;
		private ChannelTreeView sourceList;
		private GalrozaButton galrozaButton1;
		private GalrozaButton galrozaButton2;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Holds the list names captured when the New dialog opens and is set back to null when it
		/// closes. While it is null, ChannelListNameValidator accepts any non-empty name.
		/// </summary>
		private ArrayList channelListsNames;

		/// <summary>
		/// Parameterless signature that lets UpdateSourceChannelsInternal and
		/// UpdateDestChannelsInternal be passed to Control.Invoke.
		/// </summary>
		private delegate void UpdateChannelsMethod();

		/// <summary>
		/// Clearing the shared flag makes the next OnActivated on any instance run the full
		/// initialization again, including CreateDefaultChannellists.
		/// </summary>
		public static void ResetChannels()
		{
			bInit = false;
		}
		
		/// <summary>
		/// Static, so the state is shared across instances. It is set to true only once an
		/// activation finds at least one node in the source tree.
		/// </summary>
		private static bool bInit = false;
		/// <summary>
		/// Set by destinationList_Expanded, or during first activation to the page holding
		/// "MyVideoFavourites". UpdateDestChannels re-expands it after every reload so the user
		/// stays on the same page.
		/// </summary>
		private ChannelList _myFavouritesToExpand = null;

		
		public FavouritesPanel()
		{
			PTrace.WriteLine("Creating favourites panel.",System.Diagnostics.TraceLevel.Info);

			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();

			//
			// The content of the destination list control is a collection of channel list names (strings).
			//
			destinationList.Content.AddRange(new string[]{"AllEditableChannelLists"});
			PTrace.WriteLine("Initialized",System.Diagnostics.TraceLevel.Info);

			//
			// The content of the source list is a combination of action nodes like "All", "AllAudio", "AllVideo", "AllChannelLists" and "AllDevices".
			// Additional configuration items are appended to the options in square brackets.
			//
			sourceList.Content.AddRange(new string[]{"All[alphabetic]","AllAudio[alphabetic]","AllVideo[alphabetic]", "AllChannelLists[ignoreAllLists]", "AllDevices"});
			PTrace.WriteLine("Added nodes",System.Diagnostics.TraceLevel.Info);

			// InitializeComponent sets this to false, so it must be switched on after that call.
			// The add button and drag both work on SelectedChannelTreeNodes, which can hold
			// several nodes.
			sourceList.AllowMultipleSelection = true;

			PTrace.WriteLine("Completed initialization.",System.Diagnostics.TraceLevel.Info);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public override void OnActivated()
		{
			PTrace.WriteLine("Activating favourites panel.",System.Diagnostics.TraceLevel.Info);
			base.OnActivated();
			Translate();
			// Processes queued window messages so the translated texts can be painted before the
			// initialization below, which runs under a wait cursor.
			Application.DoEvents();
			//make sure the defaults have been initialized.	
			Global.Initialize();

			// First activation: refresh or create the default lists without re-sorting existing
			// ones, load both controls, and if no page is remembered yet, pick the one showing
			// "MyVideoFavourites".
			if(bInit==false)
			{
				this.Cursor = Cursors.WaitCursor;
				try
				{
					Application.DoEvents();
					CreateDefaultChannellists(false);
					UpdateChannels();
					if(_myFavouritesToExpand==null)
					{
						// Every page is scanned and the last page whose list is named
						// "MyVideoFavourites" wins.
						foreach(Control c in destinationList.Controls)
						{
							if(c is ChannelListPageControl)
							{
								ChannelList list = (c as ChannelListPageControl).ChannelList;
								if(list!=null && list.Name=="MyVideoFavourites")
									_myFavouritesToExpand=list;
							}
						}
						destinationList.Expand(_myFavouritesToExpand);
					}

					// If the tree came back empty, bInit stays false and the next activation
					// repeats the whole initialization.
					if(sourceList.Nodes.Count>0)
						bInit = true;
					PTrace.D2(PTraceConfig.DefaultTraceModule,"Expanding my favorites completed.");
				}
				finally
				{
					// Runs whether or not an exception escapes, so the buttons and the cursor are
					// always restored.
					UpdateButtonStates();
					PTrace.DERR(PTraceConfig.DefaultTraceModule,"Init failed");
					this.Cursor = Cursors.Default;
				}
			}
			else
			{
				// Later activations only reload both controls. The remembered page is reopened
				// inside UpdateDestChannels.
				UpdateChannels();
				UpdateButtonStates();

			}
		}

		/// <summary>
		/// Every resource key is "Channel.Favourites." plus the control name; the page header takes
		/// the same prefix and builds its own keys.
		/// </summary>
		private void Translate()
		{
			//translate page header
			this.panelGeneral.Translate("Channel.Favourites.");

			galrozaButtonNewList.Text				 = Global.Translated("Channel.Favourites.galrozaButtonNewList.Text");
			galrozaButtonRenameList.Text			 = Global.Translated("Channel.Favourites.galrozaButtonRenameList.Text");
			galrozaButtonRemoveList.Text			 = Global.Translated("Channel.Favourites.galrozaButtonRemoveList.Text");
			galrozaButtonAddToList.Text			 = Global.Translated("Channel.Favourites.galrozaButtonAddToList.Text");
			galrozaButtonRemoveFromList.Text		 = Global.Translated("Channel.Favourites.galrozaButtonRemoveFromList.Text");
			galrozaButtonMoveDownInList.Text		 = Global.Translated("Channel.Favourites.galrozaButtonMoveDownInList.Text");
			galrozaButtonMoveUpInList.Text			 = Global.Translated("Channel.Favourites.galrozaButtonMoveUpInList.Text");
			galrozaButtonCompactList.Text			 = Global.Translated("Channel.Favourites.galrozaButtonCompactList.Text");
			galrozaPanel2.Text			 = Global.Translated("Channel.Favourites.Channels.Text");
			galrozaPanel3.Text			 = Global.Translated("Channel.Favourites.ChannelLists.Text");
			
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FavouritesPanel));
			this.panelGeneral = new BraviVia.PMC.Settings.Base.Controls.PageHeaderControl();
			this.sourceList = new BraviVia.PMC.Settings.Controls.ChannelTreeView();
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
			this.destinationList = new BraviVia.PMC.Settings.Controls.ChannelPageControl();
			this.galrozaPanel2 = new Elreno.Spezi.Controls.GalrozaPanel();
			this.galrozaButton1 = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.galrozaButton2 = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.galrozaPanel1.SuspendLayout();
			this.galrozaPanel3.SuspendLayout();
			this.galrozaPanel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelGeneral
			// 
			this.panelGeneral.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGeneral.BackgroundImage")));
			this.panelGeneral.Location = new System.Drawing.Point(0, 0);
			this.panelGeneral.Name = "panelGeneral";
			this.panelGeneral.Size = new System.Drawing.Size(616, 68);
			this.panelGeneral.TabIndex = 7;
			// 
			// sourceList
			// 
			this.sourceList.AllowMultipleSelection = false;
			this.sourceList.HideSelection = false;
			this.sourceList.ImageIndex = -1;
			this.sourceList.Location = new System.Drawing.Point(8, 24);
			this.sourceList.Name = "sourceList";
			this.sourceList.SelectedImageIndex = -1;
			this.sourceList.SelectedItem = null;
			this.sourceList.Size = new System.Drawing.Size(216, 368);
			this.sourceList.SkipAuxilaryChannels = true;
			this.sourceList.Sorted = true;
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
			this.galrozaButtonNewList.Location = new System.Drawing.Point(11, 24);
			this.galrozaButtonNewList.LostFocusSound = "";
			this.galrozaButtonNewList.Name = "galrozaButtonNewList";
			this.galrozaButtonNewList.Selectable = true;
			this.galrozaButtonNewList.Size = new System.Drawing.Size(80, 29);
			this.galrozaButtonNewList.TabIndex = 6;
			this.galrozaButtonNewList.Text = "New";
			this.galrozaButtonNewList.ToolTip = "";
			this.galrozaButtonNewList.Click += new System.EventHandler(this.galrozaButtonNewList_Click);
			// 
			// galrozaButtonRenameList
			// 
			this.galrozaButtonRenameList.BackColor = System.Drawing.Color.Transparent;
			this.galrozaButtonRenameList.ClickSound = "";
			this.galrozaButtonRenameList.ControlID = null;
			this.galrozaButtonRenameList.DoubleBuffer = false;
			this.galrozaButtonRenameList.GotFocusSound = "";
			this.galrozaButtonRenameList.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaButtonRenameList.ImageDisabled")));
			this.galrozaButtonRenameList.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaButtonRenameList.ImageDown")));
			this.galrozaButtonRenameList.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaButtonRenameList.ImageMouseOver")));
			this.galrozaButtonRenameList.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaButtonRenameList.ImageNormal")));
			this.galrozaButtonRenameList.ImageStretch = true;
			this.galrozaButtonRenameList.Location = new System.Drawing.Point(91, 24);
			this.galrozaButtonRenameList.LostFocusSound = "";
			this.galrozaButtonRenameList.Name = "galrozaButtonRenameList";
			this.galrozaButtonRenameList.Selectable = true;
			this.galrozaButtonRenameList.Size = new System.Drawing.Size(80, 29);
			this.galrozaButtonRenameList.TabIndex = 7;
			this.galrozaButtonRenameList.Text = "Del";
			this.galrozaButtonRenameList.ToolTip = "";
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
			this.galrozaButtonRemoveList.Location = new System.Drawing.Point(171, 24);
			this.galrozaButtonRemoveList.LostFocusSound = "";
			this.galrozaButtonRemoveList.Name = "galrozaButtonRemoveList";
			this.galrozaButtonRemoveList.Selectable = true;
			this.galrozaButtonRemoveList.Size = new System.Drawing.Size(80, 29);
			this.galrozaButtonRemoveList.TabIndex = 7;
			this.galrozaButtonRemoveList.Text = "Del";
			this.galrozaButtonRemoveList.ToolTip = "";
			this.galrozaButtonRemoveList.Click += new System.EventHandler(this.galrozaButtonRemoveList_Click);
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
			this.galrozaButtonAddToList.Location = new System.Drawing.Point(240, 152);
			this.galrozaButtonAddToList.LostFocusSound = "";
			this.galrozaButtonAddToList.Name = "galrozaButtonAddToList";
			this.galrozaButtonAddToList.Selectable = true;
			this.galrozaButtonAddToList.Size = new System.Drawing.Size(96, 29);
			this.galrozaButtonAddToList.TabIndex = 8;
			this.galrozaButtonAddToList.Text = ">";
			this.galrozaButtonAddToList.ToolTip = "";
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
			this.galrozaButtonRemoveFromList.Location = new System.Drawing.Point(240, 192);
			this.galrozaButtonRemoveFromList.LostFocusSound = "";
			this.galrozaButtonRemoveFromList.Name = "galrozaButtonRemoveFromList";
			this.galrozaButtonRemoveFromList.Selectable = true;
			this.galrozaButtonRemoveFromList.Size = new System.Drawing.Size(96, 29);
			this.galrozaButtonRemoveFromList.TabIndex = 9;
			this.galrozaButtonRemoveFromList.Text = "<";
			this.galrozaButtonRemoveFromList.ToolTip = "";
			this.galrozaButtonRemoveFromList.Click += new System.EventHandler(this.galrozaButtonRemoveFromList_Click);
			// 
			// galrozaButtonMoveDownInList
			// 
			this.galrozaButtonMoveDownInList.BackColor = System.Drawing.Color.Transparent;
			this.galrozaButtonMoveDownInList.ClickSound = "";
			this.galrozaButtonMoveDownInList.ControlID = null;
			this.galrozaButtonMoveDownInList.DoubleBuffer = false;
			this.galrozaButtonMoveDownInList.GotFocusSound = "";
			this.galrozaButtonMoveDownInList.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaButtonMoveDownInList.ImageDisabled")));
			this.galrozaButtonMoveDownInList.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaButtonMoveDownInList.ImageDown")));
			this.galrozaButtonMoveDownInList.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaButtonMoveDownInList.ImageMouseOver")));
			this.galrozaButtonMoveDownInList.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaButtonMoveDownInList.ImageNormal")));
			this.galrozaButtonMoveDownInList.ImageStretch = true;
			this.galrozaButtonMoveDownInList.Location = new System.Drawing.Point(91, 352);
			this.galrozaButtonMoveDownInList.LostFocusSound = "";
			this.galrozaButtonMoveDownInList.Name = "galrozaButtonMoveDownInList";
			this.galrozaButtonMoveDownInList.Selectable = true;
			this.galrozaButtonMoveDownInList.Size = new System.Drawing.Size(80, 29);
			this.galrozaButtonMoveDownInList.TabIndex = 7;
			this.galrozaButtonMoveDownInList.Text = "Del";
			this.galrozaButtonMoveDownInList.ToolTip = "";
			this.galrozaButtonMoveDownInList.Click += new System.EventHandler(this.galrozaButtonMoveDownInList_Click);
			// 
			// galrozaButtonMoveUpInList
			// 
			this.galrozaButtonMoveUpInList.BackColor = System.Drawing.Color.Transparent;
			this.galrozaButtonMoveUpInList.ClickSound = "";
			this.galrozaButtonMoveUpInList.ControlID = null;
			this.galrozaButtonMoveUpInList.DoubleBuffer = false;
			this.galrozaButtonMoveUpInList.GotFocusSound = "";
			this.galrozaButtonMoveUpInList.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaButtonMoveUpInList.ImageDisabled")));
			this.galrozaButtonMoveUpInList.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaButtonMoveUpInList.ImageDown")));
			this.galrozaButtonMoveUpInList.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaButtonMoveUpInList.ImageMouseOver")));
			this.galrozaButtonMoveUpInList.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaButtonMoveUpInList.ImageNormal")));
			this.galrozaButtonMoveUpInList.ImageStretch = true;
			this.galrozaButtonMoveUpInList.Location = new System.Drawing.Point(11, 352);
			this.galrozaButtonMoveUpInList.LostFocusSound = "";
			this.galrozaButtonMoveUpInList.Name = "galrozaButtonMoveUpInList";
			this.galrozaButtonMoveUpInList.Selectable = true;
			this.galrozaButtonMoveUpInList.Size = new System.Drawing.Size(80, 29);
			this.galrozaButtonMoveUpInList.TabIndex = 7;
			this.galrozaButtonMoveUpInList.Text = "Del";
			this.galrozaButtonMoveUpInList.ToolTip = "";
			this.galrozaButtonMoveUpInList.Click += new System.EventHandler(this.galrozaButtonMoveUpInList_Click);
			// 
			// galrozaButtonCompactList
			// 
			this.galrozaButtonCompactList.BackColor = System.Drawing.Color.Transparent;
			this.galrozaButtonCompactList.ClickSound = "";
			this.galrozaButtonCompactList.ControlID = null;
			this.galrozaButtonCompactList.DoubleBuffer = false;
			this.galrozaButtonCompactList.GotFocusSound = "";
			this.galrozaButtonCompactList.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaButtonCompactList.ImageDisabled")));
			this.galrozaButtonCompactList.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaButtonCompactList.ImageDown")));
			this.galrozaButtonCompactList.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaButtonCompactList.ImageMouseOver")));
			this.galrozaButtonCompactList.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaButtonCompactList.ImageNormal")));
			this.galrozaButtonCompactList.ImageStretch = true;
			this.galrozaButtonCompactList.Location = new System.Drawing.Point(171, 352);
			this.galrozaButtonCompactList.LostFocusSound = "";
			this.galrozaButtonCompactList.Name = "galrozaButtonCompactList";
			this.galrozaButtonCompactList.Selectable = true;
			this.galrozaButtonCompactList.Size = new System.Drawing.Size(80, 29);
			this.galrozaButtonCompactList.TabIndex = 7;
			this.galrozaButtonCompactList.Text = "Del";
			this.galrozaButtonCompactList.ToolTip = "";
			this.galrozaButtonCompactList.Click += new System.EventHandler(this.galrozaButtonCompactList_Click);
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
			this.galrozaPanel1.Transparency = 1D;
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
			this.galrozaPanel3.Location = new System.Drawing.Point(336, 8);
			this.galrozaPanel3.Name = "galrozaPanel3";
			this.galrozaPanel3.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.galrozaPanel3.OutlineWidth = 1F;
			this.galrozaPanel3.RescaleMode = false;
			this.galrozaPanel3.Size = new System.Drawing.Size(264, 392);
			this.galrozaPanel3.TabIndex = 12;
			this.galrozaPanel3.Text = "Favourites";
			this.galrozaPanel3.Transparency = 1D;
			// 
			// destinationList
			// 
			this.destinationList.AllowDrop = true;
			this.destinationList.AutoDragExpand = true;
			this.destinationList.AutoScroll = true;
			this.destinationList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.destinationList.Location = new System.Drawing.Point(16, 64);
			this.destinationList.Name = "destinationList";
			this.destinationList.SelectedItem = null;
			this.destinationList.Size = new System.Drawing.Size(224, 280);
			this.destinationList.SkipAuxilaryChannels = true;
			this.destinationList.TabIndex = 12;
			this.destinationList.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.destinationList_ControlRemoved);
			this.destinationList.DragDrop += new System.Windows.Forms.DragEventHandler(this.destinationList_DragDrop);
			this.destinationList.SelectedItemChanged += new System.EventHandler(this.destinationList_SelectedItemChanged);
			this.destinationList.DragOver += new System.Windows.Forms.DragEventHandler(this.destinationList_DragOver);
			this.destinationList.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.destinationList_ControlAdded);
			this.destinationList.Expanded += new System.EventHandler(this.destinationList_Expanded);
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
			this.galrozaPanel2.Size = new System.Drawing.Size(232, 400);
			this.galrozaPanel2.TabIndex = 11;
			this.galrozaPanel2.Text = "Available Channels";
			this.galrozaPanel2.Transparency = 1D;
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
			this.galrozaButton1.Selectable = true;
			this.galrozaButton1.Size = new System.Drawing.Size(126, 29);
			this.galrozaButton1.TabIndex = 0;
			this.galrozaButton1.ToolTip = "";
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
			this.galrozaButton2.Selectable = true;
			this.galrozaButton2.Size = new System.Drawing.Size(126, 29);
			this.galrozaButton2.TabIndex = 0;
			this.galrozaButton2.ToolTip = "";
			// 
			// FavouritesPanel
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.Controls.Add(this.galrozaPanel1);
			this.Controls.Add(this.panelGeneral);
			this.Font = new System.Drawing.Font("Arial", 9.75F);
			this.Name = "FavouritesPanel";
			this.Size = new System.Drawing.Size(616, 496);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.FavouritesPanel_Layout);
			this.galrozaPanel1.ResumeLayout(false);
			this.galrozaPanel3.ResumeLayout(false);
			this.galrozaPanel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The name snapshot must be taken before the dialog opens, because the validator is called
		/// while the dialog is shown. A name already present in the snapshot is rejected, and input
		/// is limited to 30 characters.
		/// </summary>
		private void galrozaButtonNewList_Click(object sender, EventArgs e)
		{
			// get a snapshot of the current channellist names to be used by the validator function below
			channelListsNames=TakeChannelListsSnapshot();

			// create and initalize the inputbox
			TextInputBox inputBox			= new TextInputBox();
			inputBox.Text				= Global.Translated("Channel.Favourites.NewList.Title");
			inputBox.Message			= Global.Translated("Channel.Favourites.NewList.Message");
			inputBox.OKText				= Global.Translated("Channel.Favourites.NewList.OK");
			inputBox.CancelText			= Global.Translated("Channel.Favourites.NewList.Cancel");
			inputBox.Validator			= new TextInputBoxValidatorMethod(this.ChannelListNameValidator);
			inputBox.ValueMaximumLength = 30;
			inputBox.Value				= Global.Translated("MyChannelList");
			inputBox.SelectText();

			// show the modal dialog
			if(inputBox.ShowDialog(this)==DialogResult.OK)
			{
				// if the Ok button has been pressed create a new channel list
				ChannelList newList = new ChannelList();
				// Create is called before Commit, the same order used for every new list in this
				// file. The list is then shown through NewUIChannelList.
				newList.Name = inputBox.Value;
				newList.Create();
				newList.Commit();

				// update the source and destination list control
				NewUIChannelList(newList);

				// update the state of the buttons
				UpdateButtonStates();
			}

			// clear out the channellists cache
			channelListsNames=null;
		}

		/// <summary>
		/// Works on the expanded page only. channelListsNames is null here, so the validator
		/// rejects only empty names; the current name or another list's name is accepted.
		/// </summary>
		private void galrozaButtonRenameList_Click(object sender, EventArgs e)
		{
			ChannelListPageControl pageControl = this.destinationList.ExpandedPage as ChannelListPageControl;
			if(pageControl!=null)
			{
				// create and initalize the inputbox
				TextInputBox inputBox		= new TextInputBox();
				inputBox.Text				= Global.Translated("Channel.Favourites.RenameList.Title");
				inputBox.Message			= Global.Translated("Channel.Favourites.RenameList.Message");
				inputBox.OKText				= Global.Translated("Channel.Favourites.RenameList.OK");
				inputBox.CancelText			= Global.Translated("Channel.Favourites.RenameList.Cancel");
				inputBox.Validator			= new TextInputBoxValidatorMethod(this.ChannelListNameValidator);
				inputBox.ValueMaximumLength = 30;
				inputBox.Value				= pageControl.ChannelList.Name;
				inputBox.SelectText();

				// show the modal dialog
				if(inputBox.ShowDialog(this)==DialogResult.OK)
				{
					// if the Ok button has been pressed rename the channel list
					pageControl.ChannelList.Name = inputBox.Value;
					pageControl.ChannelList.Commit();
				}
			}
		}

		/// <summary>
		/// validate the channel list name - checks duplicates and empty strings
		/// </summary>
		/// <param name="value">the name of a channel list</param>
		/// <returns>true if the proposed name doesn't already exist</returns>
		public bool ChannelListNameValidator(string value)
		{
			if(value==null || value==string.Empty)
				return false;
			else if(channelListsNames==null)
				return true;
			else 
				return channelListsNames.IndexOf(value)==-1;
		}
		
		/// <summary>
		/// Retrieve all channel list names and return them in the form of an ArrayList
		/// </summary>
		/// <returns>ArrayList containing all channel list names</returns>
		private ArrayList TakeChannelListsSnapshot()
		{
			// get all channel lists
			IQueryResult channellistsResult = Global.GetChannelLists();
			ArrayList ret = new ArrayList();

			// no channel lists exist
			if(channellistsResult==null || channellistsResult.Count==0)
				return ret;

			// loop through all channel lists and store the channel list name in an ArrayList
			foreach(ChannelList channellist in channellistsResult)
				ret.Add(channellist.Name);
			return ret;
		}

		/// <summary>
		/// The confirmation defaults to the second button (No). Both Yes and OK count as consent.
		/// The list is deleted and committed before its tree node and page are removed; if any step
		/// throws, the error is logged and the remaining UI steps are skipped.
		/// </summary>
		private void galrozaButtonRemoveList_Click(object sender, EventArgs e)
		{
			ChannelListPageControl pageControl = this.destinationList.ExpandedPage as ChannelListPageControl;
			if(pageControl!=null)
			{
				// ask the user if it is ok to remove this channel list
				string message = Global.Translated("Scan.Favourites.RemoveList.Message");
				message = string.Format(message,pageControl.ChannelList.Name);
				DialogResult res =  MessageBox.Show(this,message, 
					Global.Translated("Scan.Favourites.RemoveList.Title"),MessageBoxButtons.YesNo,
					MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button2);

				// remove the chanellist if OK has been pressed
				if(res==DialogResult.Yes || res==DialogResult.OK)
				{
					try
					{
						pageControl.ChannelList.Delete();
						pageControl.ChannelList.Commit();

						// remove the channel list node from the source list
						TreeNode treenode = this.sourceList.GetExistingTreeNode(pageControl.ChannelList);
						if(treenode!=null)
							this.sourceList.Nodes.Remove(treenode);

						// remove the channel list from the destination list control
						this.destinationList.RemovePageControl(pageControl);

						// update the buttons
						UpdateButtonStates();
					}
					catch(Exception ex)
					{
						PTrace.DERR(PTraceConfig.DefaultTraceModule,ex);
					}
				}
			}
		}

		/// <summary>
		/// Adds every selected tree node's channel to the expanded list; with no expanded page
		/// nothing happens.
		/// </summary>
		private void galrozaButtonAddToList_Click(object sender, EventArgs e)
		{
			AddChannelNodeListToChannelList(sourceList.SelectedChannelTreeNodes);
		}

		private void galrozaButtonRemoveFromList_Click(object sender, EventArgs e)
		{
			ChannelListPageControl pageControl = this.destinationList.ExpandedPage as ChannelListPageControl;
			if(pageControl==null) return;
			this.control_DeleteSelected(pageControl,pageControl.SelectedChannels);
		}

		/// <summary>
		/// The target index is one before the first selected channel. Example: with channels at
		/// positions 3 and 4 selected, index is 3 and MoveChannels receives 2.
		/// </summary>
		private void galrozaButtonMoveUpInList_Click(object sender, EventArgs e)
		{
			ChannelListPageControl pageControl = this.destinationList.ExpandedPage as ChannelListPageControl;
			ArrayList channels = pageControl.SelectedChannels;
			if(channels.Count==0)
				return;

			ChannelList channelList = pageControl.ChannelList;
			int index = channelList.IndexOf((Channel)channels[0]);
			pageControl.MoveChannels(channels,index-1);
		}

		/// <summary>
		/// The target index is one after the last selected channel. Example: with positions 3 and 4
		/// selected, index is 4 and MoveChannels receives 5.
		/// </summary>
		private void galrozaButtonMoveDownInList_Click(object sender, EventArgs e)
		{
			ChannelListPageControl pageControl = this.destinationList.ExpandedPage as ChannelListPageControl;
			ArrayList channels = pageControl.SelectedChannels;
			if(channels.Count==0)
				return;

			ChannelList channelList = pageControl.ChannelList;
			int index = channelList.IndexOf((Channel)channels[channels.Count-1]);
			pageControl.MoveChannels(channels,index+1);
		}

		/// <summary>
		/// The compacted list is committed before the pages are refreshed and sorted, so the pages
		/// show the stored result.
		/// </summary>
		private void galrozaButtonCompactList_Click(object sender, EventArgs e)
		{
			ChannelListPageControl  pageControl = this.destinationList.ExpandedPage as ChannelListPageControl;
			ChannelList channelList = pageControl.ChannelList;
			channelList.Compact();
			channelList.Commit();
			destinationList.UpdateChannelItems();
			destinationList.Sort();
			UpdateButtonStates();
		}

		#region Event Handlers
		/// <summary>
		/// Button availability depends on the tree selection, so every selection change recomputes
		/// it.
		/// </summary>
		private void sourceList_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			UpdateButtonStates();
		}

		private void destinationList_SelectedItemChanged(object sender, System.EventArgs e)
		{
			UpdateButtonStates();
		}

		/// <summary>
		/// A double-click behaves like the add button and uses the whole current selection.
		/// </summary>
		private void sourceList_DoubleClick(object sender, System.EventArgs e)
		{
			this.galrozaButtonAddToList_Click(sender,e);
		}

		/// <summary>
		/// Runs on every layout pass and overwrites the designer positions, so the panel scales
		/// with its client size.
		/// </summary>
		private void FavouritesPanel_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{ 
			const int BORDER=0;
			panelGeneral.Location = new Point(BORDER,BORDER);
			panelGeneral.Size	  = new Size(this.ClientSize.Width-2*BORDER,panelGeneral.Height); 

			galrozaPanel1.Location		= new Point(BORDER,panelGeneral.Bottom+BORDER);
			galrozaPanel1.Size			= new Size(panelGeneral.Width,this.ClientSize.Height-galrozaPanel1.Top);

			// With the designer size of 616x496, galrozaPanel1 is 616x428. That gives masterWidth
			// = (616-40-96)/2 = 240 and masterHeight = 428-10-10 = 408.
			int masterWidth			= (galrozaPanel1.Width-40-galrozaButtonAddToList.Width)/2;
			const int BOTTOM_BORDER	= 10;
			const int TOP_BORDER	= 10;
			int masterHeight		= galrozaPanel1.Height-TOP_BORDER-BOTTOM_BORDER;

			galrozaPanel2.Location		= new Point(10,10);
			galrozaPanel2.Size			= new Size(masterWidth,masterHeight);
			sourceList.Location		= new Point(galrozaPanel2.Location.X,galrozaPanel2.Location.Y+10);
			sourceList.Size			= new Size(galrozaPanel2.Width-20,galrozaPanel2.Height-30);
			// Removing the handler before adding it keeps exactly one ItemDrag subscription, even
			// though Layout runs many times.
			sourceList.ItemDrag		-= new ItemDragEventHandler(this.sourceList_ItemDrag);
			sourceList.ItemDrag		+= new ItemDragEventHandler(this.sourceList_ItemDrag);

			// The right-hand panel ends 10 px inside galrozaPanel1's right edge, mirroring the 10
			// px left margin of galrozaPanel2.
			galrozaPanel3.Location		= new Point(galrozaPanel1.Width-BOTTOM_BORDER-masterWidth,10);
			galrozaPanel3.Size			= new Size(masterWidth,masterHeight);

			// controlWidth is the space left after the three buttons and their two 5 px gaps (the
			// +10). hPos is half of what remains after a further 20 px, plus 10, and becomes the
			// first button's left edge; the other buttons follow 5 px apart.
			int controlWidth = galrozaPanel3.ClientSize.Width-(galrozaButtonNewList.Width+galrozaButtonRenameList.Width+galrozaButtonRemoveList.Width+10);
			int hPos = (controlWidth-20)/2+10/*right border*/;
			galrozaButtonNewList.Location	= new Point(hPos,20);
			galrozaButtonRenameList.Location= new Point(galrozaButtonNewList.Right+5,20);
			galrozaButtonRemoveList.Location= new Point(galrozaButtonRenameList.Right+5,20);

            // Same centering for the bottom row, whose left-to-right order is MoveDown, MoveUp,
            // Compact.
            controlWidth				= galrozaPanel3.ClientSize.Width-(galrozaButtonMoveDownInList.Width+galrozaButtonMoveUpInList.Width+galrozaButtonCompactList.Width+10);
			hPos						= (controlWidth-20)/2+10;
			// The bottom button row sits 5 px above galrozaPanel3's bottom edge. It must be placed
			// before destinationList, whose height is taken from this row's Top.
			galrozaButtonMoveDownInList.Location= new Point(hPos,galrozaPanel3.Height-5-galrozaButtonMoveDownInList.Height);
			galrozaButtonMoveUpInList.Location = new Point(galrozaButtonMoveDownInList.Right+5,galrozaButtonMoveDownInList.Top);
			galrozaButtonCompactList.Location	= new Point(galrozaButtonMoveUpInList.Right+5,galrozaButtonMoveDownInList.Top);

			// The page control fills the space between the top row plus 10 px and the bottom row
			// minus 10 px.
			destinationList.Location	  = new Point(10,galrozaButtonNewList.Bottom+10);
			destinationList.Size		  = new Size(galrozaPanel3.Width-20,galrozaButtonMoveDownInList.Top-destinationList.Top-10);
			
			// The add button ends 5 px above masterHeight/2 and the remove button starts 5 px
			// below it. Example: with masterHeight 408 and the 29 px designer height, their tops
			// are 170 and 209.
			galrozaButtonAddToList.Location = new Point((galrozaPanel1.Width-galrozaButtonAddToList.Width)/2,(masterHeight/2)-galrozaButtonAddToList.Height-5);
			galrozaButtonRemoveFromList.Location = new Point((galrozaPanel1.Width-galrozaButtonRemoveFromList.Width)/2,masterHeight/2+5);																	   
		}

		#endregion

		#region Channellist/channel handling
		/// <summary>
		/// This static function creates two predefined channel lists 
		/// called "AllVideo" and "AllAudio"
		/// </summary>
		public static void CreateDefaultChannellists(bool sortIfExist)
		{
			CreateDefaultChannellists(sortIfExist,Global.IsUSCountry);
		}

		/// <summary>
		/// Existing "AllVideo" and "AllAudio" lists get a fresh query and are updated, and are
		/// sorted only when sortIfExist is true. Missing ones are created afterwards. When
		/// createMyFavourites is true, the two favourites lists are deleted here so they can be
		/// rebuilt below. A failure on one list is logged and the loop continues with the next.
		/// </summary>
		public static void CreateDefaultChannellists(bool sortIfExist, bool createMyFavourites)
		{
			bool createdAllVideo=false;
			bool createdAllAudio=false;

			IQueryResult channelListResult = Global.GetChannelLists();
			if(channelListResult!=null && channelListResult.Count >0)
			{
				foreach(ChannelList list in channelListResult)
				{
					try
					{
						if(list.Name=="AllVideo")
						{
							list.Query = new ChannelQuery_AllVideo();
							list.Update();
							if(sortIfExist) list.Sort();
							createdAllVideo=true;
						}
						else if(list.Name=="AllAudio")
						{
							list.Query = new ChannelQuery_AllAudio();
							list.Update();
							if(sortIfExist) list.Sort();
							createdAllAudio=true;
						}
						else if(list.Name=="MyVideoFavourites" || list.Name=="MyVideoScrambledFavourites")
						{
							if(createMyFavourites)
							{
								list.Delete();
								list.Commit();
							}
						}
					}
					catch(Exception ex)
					{
						PTrace.DERR(PTraceConfig.DefaultTraceModule,"--- CreateDefaultChannellists()" +ex.Message);
						PTrace.D2(PTraceConfig.DefaultTraceModule,ex.StackTrace);
					}
				}
			}
			if(createMyFavourites)
				CreateVideoFavouritesChannelList(ChannelListEditMode.AddRemoveChannels | ChannelListEditMode.ReorderChannels,!Global.IsWizardMode());
			if(!createdAllVideo)
				CreateChannelList("AllVideo",new ChannelQuery_AllVideo(),true,ChannelListEditMode.ReorderChannels);
			if(!createdAllAudio)
				CreateChannelList("AllAudio",new ChannelQuery_AllAudio(),true,ChannelListEditMode.ReorderChannels);
		}

		#region CreateVideoFavouritesChannelList
		/// <summary>
		/// Splits every channel returned by the all-video query: scrambled channels go to
		/// "MyVideoScrambledFavourites" and all others to "MyVideoFavourites". Both flags are reset
		/// for every channel, so each channel goes into exactly one list. The main list is created
		/// when it received channels or when filling was skipped; the scrambled list only when it
		/// is non-empty. Any exception is swallowed without logging.
		/// </summary>
		private static void CreateVideoFavouritesChannelList(ChannelListEditMode editMode,bool fillLists)
		{
			try
			{
				IQuery qVideoFavourites = new ChannelQuery_AllVideo();
				IQueryResult qrMyFavourites = qVideoFavourites.Execute();
		
				ChannelList cl = new ChannelList();
				cl.Name = "MyVideoFavourites";
				cl.SystemList = true;
				cl.EditMode = editMode;
				ChannelList cl_Scr = new ChannelList();
				cl_Scr.Name = "MyVideoScrambledFavourites";
				cl_Scr.SystemList = true;
				cl_Scr.EditMode = editMode;

				if(fillLists)
				{
					bool isListNew;
					bool isListScrNew;
					foreach(Channel iterator in qrMyFavourites)
					{
						isListNew = false;
						isListScrNew = false;
						if (iterator.ScrambleState == ScrambleInformation.Scrambled)
						{
							if (!isListScrNew)
								cl_Scr.Add(iterator);
							isListScrNew = true;
						}
						else
						{
							if (!isListNew)
								cl.Add(iterator);
							isListNew = true;
						}
					}
				}
				if(cl.Channels.Count>0 || !fillLists)
				{
					cl.Create();
					cl.Compact();
					cl.Sort();
					cl.Commit();
				}
				if(cl_Scr.Channels.Count>0)
				{
					cl_Scr.Create();
					cl_Scr.Commit();
				}
			}
			catch
			{

			}

		}
		#endregion

		#region CreateAudioChannelList
		/// <summary>
		/// Creates the Audio channel list - see above
		/// </summary>
		private static void CreateAudioChannelList(ChannelListEditMode editMode,bool fillLists)
		{
			try
			{
				IQuery qAudioFavourites = new ChannelQuery_AllAudio();
				IQueryResult qrMyFavourites = qAudioFavourites.Execute();
		
				ChannelList cl = new ChannelList();
				cl.Name = "MyAudioFavourites";
				cl.SystemList = true;
				cl.EditMode = editMode;
				ChannelList cl_Str = new ChannelList();
				cl_Str.Name = "MyAudioStreamingFavourites";
				cl_Str.SystemList = true;
				cl_Str.EditMode = editMode;

				if(fillLists)
				{
					bool isListNew;
					bool isListStrNew;

					foreach(Channel iterator in qrMyFavourites)
					{
						isListNew = false;
						isListStrNew = false;

						//
						// look for streaming based descriptors
						//
						foreach(IChannelDescriptor cd in iterator.ChannelDescriptors)
						{
							if(cd is URLChannelDescriptor)
							{
								if(!isListStrNew)
									cl_Str.Add(iterator);
								isListStrNew=true;
							}
							else
							{
								if(!isListNew)
									cl.Add(iterator);
								isListNew=true;
							}
						}

					}
				}
				if(cl.Channels.Count>0 || !fillLists)
				{
					cl.Create();
					cl.Commit();
				}
				if(cl_Str.Channels.Count>0 || !fillLists)
				{
					cl_Str.Create();
					cl_Str.Commit();
				}
			}
			catch
			{

			}
		}
		#endregion

		/// <summary>
		/// The query and flags are set before Create, and Update runs before Sort and Commit.
		/// Returns null after logging if any step throws; CreateDefaultChannellists ignores the
		/// returned value.
		/// </summary>
		private static ChannelList CreateChannelList (string name,IQuery query,bool systemList,ChannelListEditMode editMode)
		{
			try
			{
				ChannelList ccl = new ChannelList();
				ccl.Name = name;
				ccl.Query = query;
				ccl.SystemList = systemList;
				ccl.EditMode = editMode;
				ccl.Create();
				ccl.Update();
				ccl.Sort();
				ccl.Commit();
				return ccl;
			}
			catch(Exception ex)
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule,"--- CreateChannelList ("+name+"):: "+ex.Message);
				return null;
			}
		}
		#endregion

		#region channel list initialization
		/// <summary>
		/// The source tree is loaded before the pages. DoEvents after each step keeps the window
		/// painting between the two loads.
		/// </summary>
		private void UpdateChannels()
		{
			UpdateSourceChannels();
			Application.DoEvents();
			UpdateDestChannels();
			Application.DoEvents();
		}

		/// <summary>
		/// Invoke runs the reload on the control's own thread. If Invoke throws, the reload is
		/// attempted directly, and if that fails too the error is only logged. The remembered page
		/// is expanded again after each reload.
		/// </summary>
		private void UpdateDestChannels()
		{   
			try{
				// try executing this function in a thread safe way
				this.Invoke(new UpdateChannelsMethod(this.UpdateDestChannelsInternal));
				if(_myFavouritesToExpand!=null)
					destinationList.Expand(_myFavouritesToExpand);
			}
			catch{
				// if the normal approach failed execute the function directly
				// this may lead to annoying thread related exceptions that are rendering the UI useless
				PTrace.DERR(PTraceConfig.DefaultTraceModule,"Invoke(new UpdateChannelsMethod(this.UpdateDestChannelsInternal) exception");
				try{
					UpdateDestChannelsInternal();
					if(_myFavouritesToExpand!=null)
						destinationList.Expand(_myFavouritesToExpand);
				}
				catch{
					PTrace.DERR(PTraceConfig.DefaultTraceModule,"UpdateDestChannelsInternal exception");
				}
			}
		}

		/// <summary>
		/// Update and Sort are guarded separately, so a failed update is logged and sorting is
		/// still attempted.
		/// </summary>
		private void UpdateDestChannelsInternal()
		{
			try{
				destinationList.UpdateChannels();
			}
			catch{
				PTrace.DERR(PTraceConfig.DefaultTraceModule,"destinationList.UpdateChannels");
			}
			try{
				destinationList.Sort();
			}
			catch{
				PTrace.DERR(PTraceConfig.DefaultTraceModule,"destinationList.Sort");
			}
		}

		/// <summary>
		/// Same Invoke-then-direct-call pattern as UpdateDestChannels, without re-expanding a page.
		/// </summary>
		private void UpdateSourceChannels()
		{
			try{
				// try executing this function in a thread safe way
				this.Invoke(new UpdateChannelsMethod(this.UpdateSourceChannelsInternal));
			}
			catch{
				// if the normal approach failed execute the function directly
				// this may lead to annoying thread related exceptions that are rendering the UI useless
				PTrace.DERR(PTraceConfig.DefaultTraceModule,"Invoke(new UpdateChannelsMethod(this.UpdateSourceChannelsInternal) exception");
				try{
					UpdateSourceChannelsInternal();
				}
				catch{
					PTrace.DERR(PTraceConfig.DefaultTraceModule,"UpdateSourceChannelsInternal exception");
				}
			}
		}

		private void UpdateSourceChannelsInternal()
		{
			sourceList.UpdateChannels();
		}
		#endregion
		#region UI tools

		/// <summary>
		/// Availability rules: add needs a tree selection plus an expanded page whose EditMode
		/// includes AddRemoveChannels; remove-from needs a selected item under the same flag.
		/// Rename and delete list are only for non-system lists. Move needs a selected channel and
		/// ReorderChannels, and compact needs ReorderChannels alone. Example: "AllVideo" is a
		/// system list created with ReorderChannels only, so add, remove-from, rename and delete
		/// stay disabled while move and compact work.
		/// </summary>
		private void UpdateButtonStates()
		{
			// update buttons for source tree
			ChannelTreeView.ChannelTreeNode node = sourceList.SelectedItem;
			ChannelListPageControl pageControl = this.destinationList.ExpandedPage as ChannelListPageControl;
			galrozaButtonAddToList.Enabled = ((node != null) && (pageControl!=null) && ((pageControl.ChannelList.EditMode & ChannelListEditMode.AddRemoveChannels) == ChannelListEditMode.AddRemoveChannels)); 

			// update buttons for destination list
			galrozaButtonRemoveFromList.Enabled = ((pageControl !=null) && (pageControl.SelectedItem != null) && ((pageControl.ChannelList.EditMode & ChannelListEditMode.AddRemoveChannels) == ChannelListEditMode.AddRemoveChannels));
			galrozaButtonNewList.Enabled = true;
			galrozaButtonRenameList.Enabled    = pageControl!=null && !pageControl.ChannelList.SystemList;
			galrozaButtonRemoveList.Enabled    = pageControl!=null && !pageControl.ChannelList.SystemList;
			galrozaButtonMoveDownInList.Enabled= ((pageControl != null) && (pageControl.SelectedChannel != null) && ((pageControl.ChannelList.EditMode & ChannelListEditMode.ReorderChannels) == ChannelListEditMode.ReorderChannels));
			galrozaButtonMoveUpInList.Enabled  = ((pageControl != null) && (pageControl.SelectedChannel != null) && ((pageControl.ChannelList.EditMode & ChannelListEditMode.ReorderChannels) == ChannelListEditMode.ReorderChannels));
			galrozaButtonCompactList.Enabled	= ((pageControl != null) && ((pageControl.ChannelList.EditMode & ChannelListEditMode.ReorderChannels) == ChannelListEditMode.ReorderChannels));
        }
		#endregion

		/// <summary>
		/// Remembering the expanded list lets later reloads reopen this page.
		/// </summary>
		private void destinationList_Expanded(object sender, System.EventArgs e)
		{
			ChannelListPageControl pageControl = this.destinationList.ExpandedPage as ChannelListPageControl;
			if(pageControl!=null)
				_myFavouritesToExpand=pageControl.ChannelList;
			UpdateButtonStates();
		}

		/// <summary>
		/// Dragging a channel node carries the whole multi-selection as a node list; any other node
		/// is dragged by itself. Both use Copy, the only effect the drop handlers accept.
		/// </summary>
		private void sourceList_ItemDrag(object sender, ItemDragEventArgs e)
		{
			TreeNode node = (System.Windows.Forms.TreeNode) e.Item;
			ChannelTreeView.ChannelTreeNode ctn = e.Item as ChannelTreeView.ChannelTreeNode;
			if(ctn!=null)
				DoDragDrop(sourceList.SelectedChannelTreeNodes,DragDropEffects.Copy);
			else
				DoDragDrop(node,DragDropEffects.Copy);
		}

		/// <summary>
		/// A dropped node list is added to the expanded list. Any other dropped tree node becomes a
		/// new list containing every channel beneath it.
		/// </summary>
		private void destinationList_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if(e.AllowedEffect == DragDropEffects.Copy)
			{
				if(e.Data.GetDataPresent(typeof(ChannelTreeView.ChannelNodeList)))
				{
					ChannelTreeView.ChannelNodeList channelList = (ChannelTreeView.ChannelNodeList)e.Data.GetData(typeof(ChannelTreeView.ChannelNodeList));

				
					AddChannelNodeListToChannelList(channelList);
				}
				else
				{
					TreeNode node = null;
					// The data object keys entries by their exact type, so a SortedTreeNode or a
					// ChannelListTreeNode has to be asked for under its own type.
					if(e.Data.GetDataPresent(typeof(ChannelTreeView.SortedTreeNode)))
						node = (TreeNode)e.Data.GetData(typeof(ChannelTreeView.SortedTreeNode));
					else if(e.Data.GetDataPresent(typeof(ChannelTreeView.ChannelListTreeNode)))
						node = (TreeNode)e.Data.GetData(typeof(ChannelTreeView.ChannelListTreeNode));
					else if(e.Data.GetDataPresent(typeof(TreeNode)))
						node = (TreeNode)e.Data.GetData(typeof(TreeNode));
					if(node!=null)
					{
						//
						// add the channel nodes below the dropped node to a new channel list
						//
						ChannelList channelList = new ChannelList();
						// maxIndex counts the top-level tree nodes whose text starts with the
						// dropped text. Example: dropping "Sports" when the top level holds
						// "Sports" and "Sports(2)" gives maxIndex 2 and the name "Sports(3)". With
						// no match at all, the name is just "Sports".
						int maxIndex =0;
						foreach(TreeNode n in sourceList.Nodes)
							if(n.Text.StartsWith(node.Text))
								maxIndex++;
						if(maxIndex==0)
							channelList.Name = node.Text;
						else
						{
							bool hasChanged = true;
							// Raises the suffix while "text(n)" with n = maxIndex+1 already
							// exists. A pass repeats until it finds no clash, so the loop stops
							// once a free number is found.
							while(hasChanged)
							{
								hasChanged = false;
								foreach(TreeNode n in sourceList.Nodes)
									if(n.Text==node.Text+"("+(maxIndex+1)+")")
									{
										hasChanged = true;
										maxIndex++;
									}
							}
							channelList.Name = node.Text+"("+(maxIndex+1)+")";
						}
						// The list is created first, filled recursively and sorted, then
						// committed, and only then shown in both controls.
						channelList.Create();
						AddChildChannelsToList(node,channelList);
						channelList.Commit();
						NewUIChannelList(channelList);

						UpdateButtonStates();
					}
				}
			}
		}
		/// <summary>
		/// Copy is offered only for the four data types that destinationList_DragDrop can handle;
		/// for anything else Effect is left unchanged.
		/// </summary>
		private void destinationList_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if(e.AllowedEffect == DragDropEffects.Copy)
			{
				if(e.Data.GetDataPresent(typeof(ChannelTreeView.ChannelNodeList)) || e.Data.GetDataPresent(typeof(TreeNode)) || e.Data.GetDataPresent(typeof(ChannelTreeView.SortedTreeNode)) || e.Data.GetDataPresent(typeof(ChannelTreeView.ChannelListTreeNode)))
					e.Effect = DragDropEffects.Copy;
			}
		}

		/// <summary>
		/// Channels already present among the list's Channels values are skipped, so repeated adds
		/// create no duplicates. The list is committed even when nothing was added, then its tree
		/// node and page are refreshed.
		/// </summary>
		private void AddChannelNodeListToChannelList(ChannelTreeView.ChannelNodeList channelList)
		{	
			ChannelListPageControl pageControl = this.destinationList.ExpandedPage as ChannelListPageControl;
			if(pageControl!=null)
			{
				foreach(ChannelTreeView.ChannelTreeNode node in channelList)
					if(!pageControl.ChannelList.Channels.ContainsValue(node.Channel))
						pageControl.ChannelList.Add(node.Channel);

				pageControl.ChannelList.Commit();
				sourceList.UpdateChannelsNode(pageControl.ChannelList);
				destinationList.UpdateChannelItems(pageControl);
			}
		}

		/// <summary>
		/// Walks the node depth-first: channel nodes add their channel, and any other node is
		/// searched recursively. There is no duplicate check, and Sort runs at the end of every
		/// recursion level.
		/// </summary>
		private void AddChildChannelsToList(TreeNode node,ChannelList channelList)
		{
			int nChildren =  node.Nodes.Count;
			for(int i=0;i<nChildren;i++)
			{
				ChannelTreeView.ChannelTreeNode ctn = node.Nodes[i] as ChannelTreeView.ChannelTreeNode;
				if(ctn!=null)
					channelList.Add(ctn.Channel);
				else
					AddChildChannelsToList(node.Nodes[i],channelList);
			}

			channelList.Sort();
		}

		#region Child control event handling

		/// <summary>
		/// Each page's events, and the drag events of its inner View, are wired here so a drop onto
		/// a page behaves like a drop onto the page control. ControlRemoved must undo exactly the
		/// same set of subscriptions.
		/// </summary>
		private void destinationList_ControlAdded(object sender, System.Windows.Forms.ControlEventArgs e)
		{
			ChannelListPageControl control = e.Control as ChannelListPageControl;
			if(control == null)
				return;
			
			control.ReorderedList+=new EventHandler(this.control_ReorderedList);
			control.Rename+=new RenameChannelEventHandler(this.control_Rename);
			control.DeleteSelected+=new DeleteChannelsEventHandler(this.control_DeleteSelected);
			control.View.DragOver +=new System.Windows.Forms.DragEventHandler(this.destinationList_DragOver);
			control.View.DragDrop +=new System.Windows.Forms.DragEventHandler(this.destinationList_DragDrop);
		}

		/// <summary>
		/// Removing with a new delegate works because delegates with the same target and method
		/// compare equal.
		/// </summary>
		private void destinationList_ControlRemoved(object sender, System.Windows.Forms.ControlEventArgs e)
		{
			ChannelListPageControl control = e.Control as ChannelListPageControl;
			if(control == null)
				return;

			control.ReorderedList-=new EventHandler(this.control_ReorderedList);
			control.Rename-=new RenameChannelEventHandler(this.control_Rename);
			control.DeleteSelected-=new DeleteChannelsEventHandler(this.control_DeleteSelected);
			control.View.DragOver -=new System.Windows.Forms.DragEventHandler(this.destinationList_DragOver);
			control.View.DragDrop -=new System.Windows.Forms.DragEventHandler(this.destinationList_DragDrop);
		}

		/// <summary>
		/// Only the page that raised the event is refreshed, not all pages.
		/// </summary>
		private void control_ReorderedList(object sender, System.EventArgs e)
		{
			this.destinationList.UpdateChannelItems(sender as ChannelListPageControl);
			UpdateButtonStates();
		}

		/// <summary>
		/// Renames the channel's DisplayName, not the list. The validator rejects only an empty
		/// string, and no length limit is set. After Commit the whole tree is reloaded and the
		/// pages are refreshed and re-sorted.
		/// </summary>
		private void control_Rename(ChannelListPageControl pageControl,Channel channelToRename)
		{
			if(channelToRename==null)
				return;

			// create and initalize the inputbox
			TextInputBox inputBox = new TextInputBox();
			inputBox.Text		= Global.Translated("Channel.Favourites.RenameChannel.Title");
			inputBox.Message	= Global.Translated("Channel.Favourites.RenameChannel.Message");
			inputBox.OKText		= Global.Translated("Channel.Favourites.RenameList.OK");
			inputBox.CancelText = Global.Translated("Channel.Favourites.RenameList.Cancel");
			inputBox.Validator	= new TextInputBoxValidatorMethod(this.ChannelNameValidator);	
			inputBox.Value		= channelToRename.DisplayName;
			inputBox.SelectText();

			// show the modal dialog
			if (inputBox.ShowDialog(this) == DialogResult.OK)
			{
				// if the Ok button has been pressed rename the channel
				channelToRename.DisplayName = inputBox.Value;
				channelToRename.Commit();

				// update the source and destination list control
				this.sourceList.UpdateChannels();
				this.destinationList.UpdateChannelItems();
				this.destinationList.Sort();

				// update the state of the buttons
				UpdateButtonStates();
			}
		}

		/// <summary>
		/// Shared by the remove button and each page's DeleteSelected event. An empty selection
		/// returns without asking; the dialog defaults to No, and both Yes and OK remove the
		/// channels and commit before the refresh.
		/// </summary>
		private void control_DeleteSelected(ChannelListPageControl pageControl,ArrayList channelsToDelete)
		{
			if(channelsToDelete.Count==0)
				return;
			
			string headline	= Global.Translated("Channel.Favourites.RemoveChannels.Title");
			string content	= Global.Translated("Channel.Favourites.RemoveChannels.Message");

			switch(MessageBox.Show(this,content,headline,MessageBoxButtons.YesNo,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button2))
			{
				case DialogResult.OK: 
				case DialogResult.Yes: 
					ChannelList channelList = pageControl.ChannelList;
					foreach(Channel channel in channelsToDelete)
						channelList.Remove(channel);
					channelList.Commit();

					//
					// update source and destination lists
					//
					this.sourceList.UpdateChannelsNode(channelList);
					this.destinationList.UpdateChannelItems();
					UpdateButtonStates();
					break;
			}
		}

		/// <summary>
		/// Unlike ChannelListNameValidator, this checks neither duplicates nor a snapshot; only the
		/// empty string is refused.
		/// </summary>
		private bool ChannelNameValidator(string value)
		{
			return (value!=string.Empty);
		}
		#endregion

		/// <summary>
		/// Calls GetTreeNode for the list and discards the result, refreshes that list's tree node,
		/// adds its page, re-sorts the pages and expands the new page.
		/// </summary>
		void NewUIChannelList(ChannelList aList)
		{
			this.sourceList.GetTreeNode(aList);
			sourceList.UpdateChannelsNode(aList);
			destinationList.UpdateChannelListContent(aList);
			destinationList.Sort();
			destinationList.Expand(aList);
		}
	}

}
