/*
 * Shows teletext pages from a decoder in a window with a table-of-contents tree on the left and a
 * rendered page on the right. TeletextWindow finds a decoder among the current player's linked
 * components or, failing that, from the plugin manager, and takes the channel from the player. Two
 * WinForms timers then poll the decoder: one rebuilds the tree until a table of contents arrives,
 * the other keeps fetching the chosen page and hands it to TeletextPageView. TeletextPageView
 * paints the page's 40 by 26 character grid, reading its Characters property by name.
 * Double-clicking a tree node switches page at once, and closing the window stops both timers.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Teletext;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Player;
using BraviVia.LORRETOR.Base.Player;
using BraviVia.PMC.Tools.SamplePlayer;
using System.Drawing;

namespace BraviVia.LORRETOR.Tools.SamplePlayer
{
	public class TeletextPageView : System.Windows.Forms.Control
	{
		private System.ComponentModel.Container components = null;
		private object _page = null;

		public TeletextPageView()
		{
			InitializeComponent();
			SetStyle(ControlStyles.UserPaint, true);
		}

		/// <summary>
		/// Comparison is by reference, so only assigning a different page object triggers a
		/// repaint.
		/// </summary>
		public object TeletextPage
		{
			get { return _page; }
			set
			{
				if (value != _page)
				{
					_page = value;
					Invalidate();
				}
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();

			Size = new Size(300, 300);
			Text = "TeletextPageView";
		}
		#endregion

		protected override void OnPaint(PaintEventArgs e)
		{
			if (_page == null) return;

			// The cell side is the smaller of width/40 and height/26 so the square grid fits; at
			// 541x534 that is min(13, 20) = 13 px.
			int x = Width / 40;
			int y = Height / 26;

			int size = x < y ? x : y;

			try
			{
				// Characters are read row by row, so the list needs at least 1040 entries; a
				// shorter list or a null entry throws, and the empty catch ends painting with only
				// the cells drawn so far.
				ArrayList characters = PropertyHelper.GetValue(_page, "Characters") as ArrayList;
				if (characters != null)
				{
					int index = 0;
					for (int row = 0; row < 26; row++)
						for (int col = 0; col < 40; col++)
						{
							DrawCharacter(e.Graphics, col, row, characters[index] as ITeletextCharacter, size);
							index++;
						}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// x and y are grid column and row, not pixels; a character that is not visible leaves its
		/// cell unpainted.
		/// </summary>
		private void DrawCharacter(Graphics graphics, int x, int y, ITeletextCharacter character, int size)
		{
			if (character.Visible == false) return;

			// The glyph height is two pixels less than the cell, so a 13 px cell gets an 11 px
			// font.
			Font font = new Font("Arial", size - 2, GraphicsUnit.Pixel);

			// Expand from 4-bits per channel to 8-bits
			int red = (((int)character.BackgroundColor >> 0) & 0xF) << 4;
			// Each channel keeps only the low 4 bits at offset 0, 8 or 16, shifted up by 4, so 0xF
			// becomes 0xF0 (240).
			int green = (((int)character.BackgroundColor >> 8) & 0xF) << 4;
			int blue = (((int)character.BackgroundColor >> 16) & 0xF) << 4;

			// Color.FromArgb takes red, green, blue in that order, so the bits at offset 16 fill
			// the red slot and the bits at offset 0 fill the blue slot.
			Brush bgBrush = new SolidBrush(Color.FromArgb(blue, green, red));

			graphics.FillRectangle(bgBrush, x * size, y * size, size, size);

			// Expand from 4-bits per channel to 8-bits
			red = (((int)character.ForegroundColor >> 0) & 0xF) << 4;
			green = (((int)character.ForegroundColor >> 8) & 0xF) << 4;
			blue = (((int)character.ForegroundColor >> 16) & 0xF) << 4;

			Brush fgBrush = new SolidBrush(Color.FromArgb(blue, green, red));

			// The text is drawn 1 px inside the cell's top-left corner.
			graphics.DrawString(character.WideChar.ToString(), font, fgBrush, x * size + 1, y * size + 1);
		}
	}

	public class TeletextWindow : CustomizableToolbox
	{
		/// <summary>
		/// Tree nodes built from the table of contents always carry subpage -1, which UpdatePage
		/// treats as "latest received subpage".
		/// </summary>
		private class TeletextPageTreeNode : TreeNode
		{
			private int _page;
			private int _subpage;

            public TeletextPageTreeNode(string name, int page, int subpage)
            {
                Text = name;
                _page = page;
                _subpage = subpage;
            }

			public int Page
			{
				get { return _page; }
			}

			public int SubPage
			{
				get { return _subpage; }
			}
		}

		private System.Windows.Forms.TreeView treeViewMenu;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Timer _timerMenuUpdate = null;
		private System.Windows.Forms.Timer _timerPageUpdate = null;
		private TeletextPageView panelContent;
		private ITeletextDecoder _teletextDecoder;
		private Channel _channel;
		private int _page;
		private int _subpage;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The timers must exist before UpdateTeletextView runs, because UpdateTOC and UpdatePage
		/// stop and restart them.
		/// </summary>
		public TeletextWindow()
		{
			InitializeComponent();

			// Set initial values
			Page = 256;
			SubPage = -1;

			// Show control box on window
			ControlBox = true;

			// Clean up timers when window is closed
			Closed += new EventHandler(TeletextWindow_Closed);

			// Find an appropriate decoder
			InitializeTeletextDecoder();

			// Reached when neither the player's components nor the plugin manager supply a
			// decoder.
			if (TeletextDecoder == null) throw new Exception("no teletext decoder");

			_timerPageUpdate = new Timer();
			_timerPageUpdate.Tick += new EventHandler(_timerPageUpdate_Tick);

			_timerMenuUpdate = new Timer();
			_timerMenuUpdate.Tick += new EventHandler(_timerMenuUpdate_Tick);

			UpdateTeletextView();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		public ITeletextDecoder TeletextDecoder
		{
			get { return _teletextDecoder; }
			set { _teletextDecoder = value; }
		}

		/// <summary>
		/// A new channel resets the page to 256 and the subpage to -1 but does not refresh the view
		/// itself; the next page-timer tick fetches from the new channel.
		/// </summary>
		public Channel Channel
		{
			get { return _channel; }
			set
			{
				if (_channel != value)
				{
					_channel = value;
					_page = 256;
					_subpage = -1;
				}
			}
		}

		public int Page
		{
			get { return _page; }
			set { _page = value; }
		}

		public int SubPage
		{
			get { return _subpage; }
			set { _subpage = value; }
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.treeViewMenu = new System.Windows.Forms.TreeView();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panelContent = new BraviVia.LORRETOR.Tools.SamplePlayer.TeletextPageView();
			this.SuspendLayout();
			// 
			// treeViewMenu
			// 
			this.treeViewMenu.Dock = System.Windows.Forms.DockStyle.Left;
			this.treeViewMenu.ImageIndex = -1;
			this.treeViewMenu.Location = new System.Drawing.Point(0, 0);
			this.treeViewMenu.Name = "treeViewMenu";
			this.treeViewMenu.SelectedImageIndex = -1;
			this.treeViewMenu.Size = new System.Drawing.Size(248, 534);
			this.treeViewMenu.TabIndex = 0;
			this.treeViewMenu.DoubleClick += new System.EventHandler(this.treeViewMenu_DoubleClick);
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(248, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 534);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			// 
			// panelContent
			// 
			this.panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelContent.Location = new System.Drawing.Point(251, 0);
			this.panelContent.Name = "panelContent";
			this.panelContent.Size = new System.Drawing.Size(541, 534);
			this.panelContent.TabIndex = 2;
			// 
			// TeletextWindow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(792, 534);
			this.Controls.Add(this.panelContent);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.treeViewMenu);
			this.Name = "TeletextWindow";
			this.Text = "TeletextWindow";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The first ITeletextDecoder among the player's LinkedComponents wins. Any exception in
		/// that search is swallowed and falls through to the plugin manager, whose first result is
		/// used. If neither has one, the decoder stays null.
		/// </summary>
		private void InitializeTeletextDecoder()
		{
			IPlayer player = PlayerProcess.Instance.Player;

			if (player != null)
			{
				try
				{
					// Search for a teletext decoder among the player's components
					System.ComponentModel.IContainer container = PropertyHelper.GetValue(player, "LinkedComponents") as System.ComponentModel.IContainer;
					if (container != null)
					{
						System.ComponentModel.ComponentCollection components = container.Components;

						foreach (System.ComponentModel.IComponent component in components)
							if (component is ITeletextDecoder)
							{
								TeletextDecoder = component as ITeletextDecoder;

								// Get channel of player (if any)
								object currentChannel = player.CurrentObject;

								if (currentChannel is Channel) Channel = currentChannel as Channel;
								else if (currentChannel is IChannelDescriptor)
								{
									// A channel descriptor is mapped to channels, and only the
									// first match is used.
									ArrayList findChannels = Channel.GetChannelFromChannelDescriptor(currentChannel);

									if (findChannels != null && findChannels.Count > 0)
									{
										// Use information from first channel
										Channel = findChannels[0] as Channel;
									}
								}
								return;
							}
					}
				}
				catch
				{
				}
			}

			// Ask plugin manager
			ArrayList plugins = PluginManager.Instance.FindComponents(typeof(ITeletextDecoder));
			if (plugins == null || plugins.Count == 0) return;

			TeletextDecoder = plugins[0] as ITeletextDecoder;			
		}

		private void UpdateTeletextView()
		{
			UpdateTOC();
			UpdatePage();
		}

		/// <summary>
		/// The tree is cleared and rebuilt on each call. While no table of contents exists it
		/// retries every 400 ms; once one is received the timer stays stopped, so the tree is built
		/// only once.
		/// </summary>
		private void UpdateTOC()
		{
			_timerMenuUpdate.Stop();

			treeViewMenu.Nodes.Clear();

			object table = TeletextDecoder.GetTableOfContent(Channel);

			if (table != null)
			{
				// TOC has been received
				AddNodes(treeViewMenu.Nodes, table);

				_timerMenuUpdate.Interval = 2000;
			}
			else
			{
				_timerMenuUpdate.Interval = 400;
				_timerMenuUpdate.Start();
			}
		}

		/// <summary>
		/// Each element with Name and Page properties becomes a node, and its children are added
		/// recursively when it is itself enumerable. Elements whose properties are missing, or
		/// whose Page is not a boxed int, throw and are skipped by the empty catch.
		/// </summary>
		private void AddNodes(TreeNodeCollection nodes, object toc)
		{
			if (toc is IEnumerable)
			{
				IEnumerable pages = toc as IEnumerable;

				foreach (object e in pages)
				{
					try
					{
						object name = PropertyHelper.GetValue(e, "Name");
						object page = PropertyHelper.GetValue(e, "Page");

						TreeNode node = new TeletextPageTreeNode(name.ToString(), (int)page, -1);

						nodes.Add(node);

						AddNodes(node.Nodes, e);
					}
					catch
					{
					}
				}
			}
		}

		/// <summary>
		/// With subpage -1 the decoder's last received subpage is used, and 0 if that is negative
		/// too. A missing page keeps the previous one on screen and is retried in 400 ms; a found
		/// page is refetched every 1000 ms until the window closes.
		/// </summary>
		private void UpdatePage()
		{
			_timerPageUpdate.Stop();

			int subpage = SubPage;
			if (subpage < 0) subpage = TeletextDecoder.GetLastReceivedSubPage(Channel, Page);
			if (subpage < 0) subpage = 0;

			object teletextPage = TeletextDecoder.GetPage(Channel, Page, subpage);
			if (teletextPage != null)
			{
				panelContent.TeletextPage = teletextPage;
				
				_timerPageUpdate.Interval = 1000;
			}
			else _timerPageUpdate.Interval = 400;
			_timerPageUpdate.Start();
		}

		private void _timerPageUpdate_Tick(object sender, EventArgs e)
		{
			UpdatePage();
		}

		private void _timerMenuUpdate_Tick(object sender, EventArgs e)
		{
			UpdateTOC();
		}

		private void treeViewMenu_DoubleClick(object sender, EventArgs e)
		{
			TeletextPageTreeNode node = treeViewMenu.SelectedNode as TeletextPageTreeNode;
			if (node == null) return;

			// Setting the fields directly skips the Channel reset logic; UpdatePage restarts the
			// page timer so the next tick comes a full interval later.
			_page = node.Page;
			_subpage = node.SubPage;

			UpdatePage();
		}

		private void TeletextWindow_Closed(object sender, EventArgs e)
		{
			// Stop updating teletext
			_timerPageUpdate.Stop();
			// Stopping both timers keeps their ticks from querying the decoder after the window
			// has closed.
			_timerMenuUpdate.Stop();
		}
	}
}
