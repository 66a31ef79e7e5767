/*
 * Runs a teletext player screen for a 10-foot interface, with a table-of-contents list, a frame
 * over the page area, and four on-screen buttons that ask the teletext controller to step pages
 * and subpages. HandleSelectedControl records whether the frame holds focus, and HandleKeyDown
 * reads that flag to decide whether remote keys turn pages or go to the base class for navigation.
 * When the table of contents changes, ParseNode flattens the tree into indented list entries, and
 * picking an entry jumps to its page. When the page figures change, the subpage controls are shown
 * or hidden and the subpage label is refreshed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elreno.Spezi.Controls;
using Elreno.Spezi.Controls.ListBox;
using Elreno.Spezi.Controls.ListBox.Indentation;
using Elreno.Spezi.Controls.Frame;
using BraviVia.Translation;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.Settings;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Tv;

namespace LORRETOR.UI.Forms
{
	#region TeletextPlayer10ftUI
	public class TeletextPlayer10ftUI : TeletextPlayerUI
	{
		private GalrozaMiniScrollListBox teletextMenuList;
		private FrameControl teletextFrame;
		private UnselectableButton buttonNextPage;
		private UnselectableButton buttonPreviousPage;
		private UnselectableButton buttonNextSubpage;
		private UnselectableButton buttonPreviousSubpage;
		private GalrozaTextControl labelSubpage;

		/// <summary>
		/// True only while the navigator reports the teletext frame as the selected control;
		/// HandleKeyDown reads it to choose between page turning and navigation.
		/// </summary>
		private bool isTeletextFrameSelected;

		private System.ComponentModel.IContainer components = null;

		#region Construction
		public TeletextPlayer10ftUI()
		{
			InitializeComponent();

			// The list becomes the action control and the frame (added below) the work-area
			// control; SelectDefaultControl chooses between these two groups.
			Navigator.AddActionControl(teletextMenuList);

			// Control factory for buttons
			ControlFactory factory;

			// Each button gets its own factory and is placed on the panel returned by GetPanel.
			factory = new ControlFactory("PreviousPage", "1");
			buttonPreviousPage = factory.CreateUnselectableButton();
			buttonPreviousPage.Parent = GetPanel();
			buttonPreviousPage.Click += OnClickPreviousPage;

			factory = new ControlFactory("NextPage", "2");
			buttonNextPage = factory.CreateUnselectableButton();
			buttonNextPage.Parent = GetPanel();
			buttonNextPage.Click += OnClickNextPage;

			factory = new ControlFactory("PreviousSubpage", "3");
			buttonPreviousSubpage = factory.CreateUnselectableButton();
			buttonPreviousSubpage.Parent = GetPanel();
			buttonPreviousSubpage.Click += OnClickPreviousSubpage;

			factory = new ControlFactory("NextSubpage", "5");
			buttonNextSubpage = factory.CreateUnselectableButton();
			buttonNextSubpage.Parent = GetPanel();
			buttonNextSubpage.Click += OnClickNextSubpage;

			Navigator.AddWorkAreaControl(teletextFrame);
			// Keeps the teletext container above the frame in z-order, so the frame stays behind
			// the page display.
			teletextFrame.SendToBack();
			teletextContainer.BringToFront();

			isTeletextFrameSelected = false;

			(Topology as TeletextPip10ftFormTopology).SetTeletextContainer(teletextContainer);
		}
		#endregion

		#region Methods

		public override void InitPlayback()
		{
			base.InitPlayback();
			TvControllerInstance.SwitchToChannel(null);
		}

		protected override BaseFormTopology CreateTopology()
		{
			return new TeletextPip10ftFormTopology(this);
		}

		public override void SelectDefaultControl(string aDefaultAction)
		{
			// An empty table of contents leaves nothing to pick in the list, so focus goes to the
			// frame instead.
			if (teletextMenuList.Model.Count > 0)
			{
				Navigator.SelectFirstActionControl();
			}
			else
			{
				Navigator.SelectFirstWorkAreaControl();
			}
		}

		protected override void HandleSelectedControl(Control aControl)
		{
			// Any control other than the frame clears the flag, so moving focus to the list
			// restores normal key navigation.
			if (aControl.Equals(teletextFrame))
			{
				isTeletextFrameSelected = true;
			}
			else
			{
				isTeletextFrameSelected = false;
			}
		}

		/// <summary>
		/// When the frame is not selected, the subpage and channel keys are still marked handled but
		/// do nothing, so the base class never sees them; move up and down go to the base class.
		/// </summary>
		protected override void HandleKeyDown(object sender, KeyEventArgs e)
		{
			// Subpage keys step subpages only while the frame is focused.
			if (MappedKey.FAST_BACKWARD.IsEqual(e))
			{
				if (isTeletextFrameSelected)
				{
					TeletextControllerInstance.GoPreviousSubpage();
				}
				
				e.Handled = true;
			}
			else if (MappedKey.FAST_FORWARD.IsEqual(e))
			{
				if (isTeletextFrameSelected)
				{
					TeletextControllerInstance.GoNextSubpage();
				}
				
				e.Handled = true;
			}
			else if (MappedKey.MOVE_UP.IsEqual(e) || MappedKey.CHANNEL_UP.IsEqual(e))
			{
				// With the frame focused, up and channel up both go to the next page, and down and
				// channel down to the previous page.
				if (isTeletextFrameSelected)
				{
					TeletextControllerInstance.GoNextPage();
				}
				else if (MappedKey.MOVE_UP.IsEqual(e))
				{
					// Returns before Handled is set, so the base handler alone decides what
					// happens to the key.
					base.HandleKeyDown(sender, e);
					return;
				}

				e.Handled = true;
			}
			else if (MappedKey.MOVE_DOWN.IsEqual(e) || MappedKey.CHANNEL_DOWN.IsEqual(e))
			{
				if (isTeletextFrameSelected)
				{
					TeletextControllerInstance.GoPreviousPage();
				}
				else if (MappedKey.MOVE_DOWN.IsEqual(e))
				{
					base.HandleKeyDown(sender, e);
					return;
				}

				e.Handled = true;
			}
			else
			{
				base.HandleKeyDown(sender, e);
			}
		}

		protected override void OnTeletextTableOfContentsChanged(TeletextTableOfContentsChangedEventArgs e)
		{
			// A depth of -1 marks the root call, which clears the list and adds the root before
			// walking its children.
			ParseNode(e.TableOfContents, -1);
		}

		protected override void OnTeletextPageFiguresChanged(TeletextPageFiguresChangedEventArgs e)
		{
			// For example, SubpagesCount 1 hides both subpage buttons and the label, and 3 shows
			// them; the label text below is updated either way.
			bool visibility = e.SubpagesCount > 1;
			buttonNextSubpage.Visible = visibility;
			buttonPreviousSubpage.Visible = visibility;
			labelSubpage.Visible = visibility;

			String format = LanguageManager.GetInstance().GetString("labelSubpageText");
			// The localized format gets SubpageNumber as argument 0 and SubpagesCount as argument
			// 1.
			labelSubpage.Text = String.Format(format, e.SubpageNumber, e.SubpagesCount);
		}

		protected override void Skin()
		{
			base.Skin();

			// teletext table of contents consists of tree with indented entries
			IndentedItemRenderer renderer = new IndentedItemRenderer(teletextMenuList);
			// This renderer indents each entry by the depth that ParseNode stores in it.
			renderer.IndentationOffset = 60;
			teletextMenuList.ListItemRenderer = renderer;
		}
		#endregion

		#region Clean up
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container (which owns the list) before the base class disposes
			// the rest.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources =
				new System.Resources.ResourceManager(typeof(TeletextPlayer10ftUI));
			this.teletextMenuList = new Elreno.Spezi.Controls.GalrozaMiniScrollListBox(components);
			this.teletextFrame = new Elreno.Spezi.Controls.Frame.FrameControl();
			this.labelSubpage = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// teletextContainer
			// 
			this.teletextContainer.Dock = DockStyle.None;
			this.teletextContainer.Location = new System.Drawing.Point(312, 24);
			this.teletextContainer.Name = "teletextContainer";
			this.teletextContainer.Size = new System.Drawing.Size(160, 136);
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
			this.panel.Controls.SetChildIndex(teletextContainer, 0);
			// 
			// teletextMenuList
			// 
			this.teletextMenuList.BackColor = System.Drawing.Color.Transparent;
			this.teletextMenuList.ButtonDownAtTop = false;
			this.teletextMenuList.ButtonDownImage = (System.Drawing.Image)(resources.GetObject("teletextMenuList.ButtonDownImage"));
			this.teletextMenuList.ButtonDownImageDisabled = (System.Drawing.Image)(resources.GetObject("teletextMenuList.ButtonDownImageDisabled"));
			this.teletextMenuList.ButtonDownImageDown = (System.Drawing.Image)(resources.GetObject("teletextMenuList.ButtonDownImageDown"));
			this.teletextMenuList.ButtonDownImageOver = (System.Drawing.Image)(resources.GetObject("teletextMenuList.ButtonDownImageOver"));
			this.teletextMenuList.ButtonUpAtTop = false;
			this.teletextMenuList.ButtonUpImage = (System.Drawing.Image)(resources.GetObject("teletextMenuList.ButtonUpImage"));
			this.teletextMenuList.ButtonUpImageDisabled = (System.Drawing.Image)(resources.GetObject("teletextMenuList.ButtonUpImageDisabled"));
			this.teletextMenuList.ButtonUpImageDown = (System.Drawing.Image)(resources.GetObject("teletextMenuList.ButtonUpImageDown"));
			this.teletextMenuList.ButtonUpImageOver = (System.Drawing.Image)(resources.GetObject("teletextMenuList.ButtonUpImageOver"));
			this.teletextMenuList.CaptionAntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.teletextMenuList.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.teletextMenuList.CaptionScale = new System.Drawing.Size(870, 860);
			this.teletextMenuList.CaptionStretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.teletextMenuList.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
			this.teletextMenuList.ControlID = "10";
			this.teletextMenuList.DoubleBuffer = true;
			this.teletextMenuList.EffectiveHeight = 96;
			this.teletextMenuList.EffectiveWidth = 89;
			this.teletextMenuList.Font = new System.Drawing.Font("Arial", 5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
			this.labelSubpage.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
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
		#endregion

		#region Event handling
		private void OnClickNextPage(object sender, EventArgs args)
		{
			// The buttons call the controller whether or not the frame is focused, unlike the
			// keys.
			TeletextControllerInstance.GoNextPage();
		}

		private void OnClickPreviousPage(object sender, EventArgs args)
		{
			TeletextControllerInstance.GoPreviousPage();
		}

		private void OnClickNextSubpage(object sender, EventArgs args)
		{
			TeletextControllerInstance.GoNextSubpage();
		}

		private void OnClickPreviousSubpage(object sender, EventArgs args)
		{
			TeletextControllerInstance.GoPreviousSubpage();
		}

		private void OnSelectedIndexChanged(object sender, EventArgs args)
		{
			// ParseNode adds only DefaultIndentedEntry items wrapping ReadOnlyTeletextNode
			// objects, which makes both casts hold.
			DefaultIndentedEntry item = (DefaultIndentedEntry) teletextMenuList.SelectedItem;
			int page = ((ReadOnlyTeletextNode) item.Entry).Page;
			TeletextControllerInstance.GoToPage(page);
		}
		#endregion

		#region Helper methods
		private void ParseNode(ReadOnlyTeletextNode aNode, int depth)
		{
			// A null node stops recursion; a null root returns before clearing, so the list keeps
			// its old entries.
			if (aNode.IsNull)
			{
				return;
			}

			if (depth == -1)
			{
				teletextMenuList.Model.Clear();
				DefaultIndentedEntry parent = new DefaultIndentedEntry(depth++, aNode);
				teletextMenuList.Model.Add(parent);
			}

			int size = aNode.GetChildrenCount();

			depth++;
			// Each child is added before its descendants, giving a depth-first order that matches
			// the tree reading order.
			for (int i = 0; i < size; i++)
			{
				var node = aNode.GetChild(i);
				DefaultIndentedEntry child = new DefaultIndentedEntry(depth, node);
				teletextMenuList.Model.Add(child);
				ParseNode(node, depth);
			}
		}
		#endregion
	}
	#endregion
}
