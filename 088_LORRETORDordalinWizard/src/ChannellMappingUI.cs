/*
 * Wizard form that pairs each PVR channel with an entry from the channels file that EPGSync names.
 * When the page loads, the picker and an ID-to-label table are filled from that file first. Then
 * one list row is built per PVR channel, showing its current pairing, and rows whose TV name
 * equals a picker label are paired and committed at once. Clicking the second column opens the
 * picker in place, and choosing a value marks the form dirty. SaveChannels writes the chosen IDs
 * back to the channels when Next is pressed or the list is reloaded.
 */
namespace LORRETOR.Dordalin.Wizard {
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using LORRETOR.Dordalin.Access;
	using System.IO;
	using BraviVia.PMC.PMCSettingsManager;
	using BraviVia.PMC.Base.MediaItems;
	using BraviVia.PMC.Plugins.EPG.GIST.Settings;
	using ChannelList = LORRETOR.Dordalin.Access.ChannelList;

	public class ChannellMappingUI : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ComboBox theEpgPicker;
		private ListViewInPlaceEdit listviewMapEpg;
		private System.Windows.Forms.ColumnHeader ChannelNameEPG;
		private System.Windows.Forms.ColumnHeader ChannelEPG;
        private ChannelList channelList;
        private dordalinWizardPage page;
		private Elreno.Spezi.Controls.GalrozaTextControl ExplainText;
		/// <summary>
		/// Keyed by file entry ID and holding its label, so AddChannel can show a channel's current
		/// pairing without scanning the picker.
		/// </summary>
		private System.Collections.Hashtable epgChannelMap;

		public string HeaderTextForPage
		{
			set
			{
				page.SetHeaderText(value);
			}
		}

		public string HeaderTitleForPage
		{
			set
			{
				page.SetHeaderTitle(value);
			}
		}

		public bool BackButtonEnabled
		{
			set
			{
				page.EnableBackButton(value);
			}
		}





		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set when the picker value changes; SaveChannels returns at once while it is false and
		/// clears it after writing.
		/// </summary>
		private bool needSaving=false;

		public ChannellMappingUI()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.Text = BraviVia.Translation.LanguageManager.GetInstance().GetString("WIZARD_TITLE");
			BraviVia.Translation.LanguageManager.GetInstance().SetControlText(this);

			epgChannelMap = new Hashtable();

			BackButtonEnabled = false;
            listviewMapEpg.SubItemClicked += new SubItemClickEventHandler(this.EpgMapSubitemClicked);
            // OnNext commits any pending pairings and then returns true, which lets the wizard
            // move on.
            page.Next += new CanProceedHandler(this.OnNext);
            ExplainText.Text = BraviVia.Translation.LanguageManager.GetInstance().GetString("CHANNEL_MAPPING_EXPLAIN");

		}

		private bool OnNext()
		{
			SaveChannels();
			return true;
		}

		private void EpgMapSubitemClicked(object sender, SubItemClickEventArgs e)
		{
			// Only column 1, the paired channel, opens the picker; the TV name in column 0 is
			// never edited here.
			if (e.SubItem == 1)
			{
				listviewMapEpg.BeginEdit(theEpgPicker,e.Item,e.SubItem);
			}
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ChannellMappingUI));
			this.page = new dordalinWizardPage();
			this.ExplainText = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.theEpgPicker = new System.Windows.Forms.ComboBox();
			this.listviewMapEpg = new ListViewInPlaceEdit();
			this.ChannelNameEPG = new System.Windows.Forms.ColumnHeader();
			this.ChannelEPG = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// page
			// 
			this.page.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.page.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.page.Location = new System.Drawing.Point(0, 0);
			this.page.Name = "page";
			this.page.Size = new System.Drawing.Size(544, 376);
			this.page.TabIndex = 0;
			this.page.Load += new System.EventHandler(this.dordalinWizardPage1_Load);
			// 
			// ExplainText
			// 
			this.ExplainText.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.ExplainText.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.ExplainText.ControlID = null;
			this.ExplainText.DoubleBuffer = true;
			this.ExplainText.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ExplainText.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.ExplainText.Location = new System.Drawing.Point(16, 80);
			this.ExplainText.Name = "ExplainText";
			this.ExplainText.Size = new System.Drawing.Size(344, 40);
			this.ExplainText.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.ExplainText.TabIndex = 1;
			this.ExplainText.Text = "Use the drop-down boxes to map the channels";
			this.ExplainText.TextTransparency = 1;
			this.ExplainText.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// theEpgPicker
			// 
			this.theEpgPicker.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.theEpgPicker.Location = new System.Drawing.Point(368, 176);
			this.theEpgPicker.Name = "theEpgPicker";
			this.theEpgPicker.Sorted = true;
			this.theEpgPicker.TabIndex = 3;
			this.theEpgPicker.Visible = false;
			this.theEpgPicker.SelectedValueChanged += new System.EventHandler(this.theEpgPicker_SelectedValueChanged);
			// 
			// listviewMapEpg
			// 
			this.listviewMapEpg.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listviewMapEpg.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							  this.ChannelNameEPG,
																							  this.ChannelEPG});
			this.listviewMapEpg.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.listviewMapEpg.FullRowSelect = true;
			this.listviewMapEpg.GridLines = true;
			this.listviewMapEpg.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listviewMapEpg.Location = new System.Drawing.Point(24, 128);
			this.listviewMapEpg.Name = "listviewMapEpg";
			this.listviewMapEpg.Size = new System.Drawing.Size(504, 136);
			this.listviewMapEpg.TabIndex = 4;
			this.listviewMapEpg.View = System.Windows.Forms.View.Details;
			// 
			// ChannelNameEPG
			// 
			this.ChannelNameEPG.Text = "TV channel name";
			this.ChannelNameEPG.Width = 223;
			// 
			// ChannelEPG
			// 
			this.ChannelEPG.Text = "dordalin channel name";
			this.ChannelEPG.Width = 257;
			// 
			// ChannellMappingUI
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(542, 371);
			this.ControlBox = false;
			this.Controls.Add(this.theEpgPicker);
			this.Controls.Add(this.listviewMapEpg);
			this.Controls.Add(this.ExplainText);
			this.Controls.Add(this.page);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ChannellMappingUI";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ChannellMappingUI";
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion

		private void dordalinWizardPage1_Load(object sender, System.EventArgs e)
		{
            // The picker and epgChannelMap must be filled before the rows are built, because
            // AddChannel and TryToMapChannells read them.
            InitEpgPicker();
            LoadPvrChannels();
			Cursor.Current=Cursors.Default;
		}

		private void InitEpgPicker()
		{
			Cursor.Current=Cursors.WaitCursor;
			theEpgPicker.Items.Clear();
			epgChannelMap.Clear();
			try
			{
				// Each line of the file becomes one picker entry. Any failure, including
				// Hashtable.Add throwing on a repeated ID, goes to the console and stops the
				// reading, so the entries read so far are kept.
				StreamReader sr = new StreamReader(EPGSync.GetChannelsFileName());
				try
				{
					string currentLine;
					// Read and display lines from the file until the end of
					// the file is reached.
					while ((currentLine = sr.ReadLine()) != null)
					{
						LabeledListItem channelItem = new LabeledListItem(currentLine);
						epgChannelMap.Add(channelItem.ID,channelItem.Label);
						theEpgPicker.Items.Add(new LabeledListItem(currentLine));
					}

				}
				finally
				{
					sr.Close();
				}
			}
			catch (Exception ex)
			{
				Console.Write(ex.Message);
			}
			
		}


		private void theEpgPicker_SelectedValueChanged(object sender, System.EventArgs e)
		{
			// Commits the picked value into the edited cell before the form is marked dirty.
			listviewMapEpg.EndEdit(true);
			needSaving=true;
		}

		private void AddChannels()
		{
			listviewMapEpg.Items.Clear();
			// Each row stores its list index x, so row order must match channelList for
			// SaveChannels to reach the right channel.
			channelList = EPGSync.GetInstance().GetPVRChannelList();
			
			for (int x = 0; x < channelList.Count; x++)
			{
				Channel aChannel = channelList[x];
				AddChannel(aChannel,x);
			}
		}

		private void AddDigitalBusinessChannels()
		{
		}

		private void AddChannel(BraviVia.PMC.Base.MediaItems.Channel aChannel,int i)
		{
			// A single space means no pairing, used when the channel has no ID or its ID is not in
			// the file.
			string strDigitalBusinessChannellName=" ";
			if (aChannel.DordaLinID != null && (epgChannelMap[aChannel.DordaLinID] != null) )
			{
				strDigitalBusinessChannellName = epgChannelMap[aChannel.DordaLinID] as string;
			}
			ListViewItem lvi= new System.Windows.Forms.ListViewItem(new string[] {aChannel.Name,strDigitalBusinessChannellName},-1);						
			// Tag holds the name and the index as text; for example, the fourth channel gets "3",
			// which is later parsed back into channelList[3].
			lvi.Tag=new LabeledListItem(aChannel.Name,i.ToString());
			listviewMapEpg.Items.AddRange(new ListViewItem[]{lvi});
		}

		private void SaveChannels()
		{
			if (!needSaving)
				return;

			ChannelList channelList = EPGSync.GetInstance().GetPVRChannelList();

			
			for (int i =0;i<listviewMapEpg.Items.Count;i++)
			{
								ListViewItem.ListViewSubItem lvsi = listviewMapEpg.Items[i].SubItems[1];
								// The cell text is matched against picker labels. If several
								// entries share that label, each match is committed in turn, and
								// the last one's ID stays.
								if (lvsi.Text != string.Empty)
								{
									int pvrChIndex = Convert.ToInt32((listviewMapEpg.Items[i].Tag as LabeledListItem).ID);

									for (int h = 0;h<theEpgPicker.Items.Count;h++)
									{
										LabeledListItem li = theEpgPicker.Items[h] as LabeledListItem;
										if (li.Label == lvsi.Text)
										{
											int pvrChId = Convert.ToInt32((listviewMapEpg.Items[i].Tag as LabeledListItem).ID);
											Channel aPVrChannel = channelList[pvrChId];
											aPVrChannel.DordaLinID = (theEpgPicker.Items[h] as LabeledListItem).ID;
											aPVrChannel.Commit();
										}
									}  

								}
							}

			needSaving=false;
		}

		private void TryToMapChannells()
		{
			ChannelList channelList = EPGSync.GetInstance().GetPVRChannelList();

			// Pairs by exact name: a row whose TV name equals a picker label gets that entry's ID
			// committed and shown in column 1, replacing any earlier pairing.
			for (int i = 0; i<listviewMapEpg.Items.Count;i++)
			{
				ListViewItem.ListViewSubItem lvsi = listviewMapEpg.Items[i].SubItems[0];
				for (int h = 0;h<theEpgPicker.Items.Count;h++)
				{
					LabeledListItem li = theEpgPicker.Items[h] as LabeledListItem;
					if (li.Label == lvsi.Text)
					{
						int pvrChId = Convert.ToInt32((listviewMapEpg.Items[i].Tag as LabeledListItem).ID);
						Channel aPVrChannel = channelList[pvrChId];
						aPVrChannel.DordaLinID = (theEpgPicker.Items[h] as LabeledListItem).ID;
						aPVrChannel.Commit();
						listviewMapEpg.Items[i].SubItems[1].Text=li.Label;
					}
				}
			}
		}

		private void LoadPvrChannels ()
		{
			try 
			{
				Cursor.Current = Cursors.WaitCursor;
				// Pending edits are written before the rows are cleared and rebuilt, so choices
				// made in the old rows are kept.
				SaveChannels();
				AddChannels();
				TryToMapChannells();
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}
	}
}
