using System;
using System.Windows.Forms;

using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Tools.SamplePlayer.PropertyEditor;

namespace BraviVia.PMC.Tools.SamplePlayer
{
	/// <summary>
	/// Tab of the channel scan window listing the channel finders; a checked finder takes part in
	/// the scan.
	/// </summary>
	public class ChannelFinderListTabPage : TabPage
	{
		private CheckedListBox listFinders;

		public ChannelFinderListTabPage()
		{
			Text = "Channel finders";
			listFinders = new CheckedListBox();
			listFinders.Dock = DockStyle.Fill;
			listFinders.DisplayMember = "Name";
			listFinders.ItemCheck += new ItemCheckEventHandler(listFinders_ItemCheck);
			Controls.Add(listFinders);
		}

		public void Add(IChannelFinder finder)
		{
			listFinders.Items.Add(finder, finder.Enabled);
		}

		private void listFinders_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			((IChannelFinder)listFinders.Items[e.Index]).Enabled = (e.NewValue == CheckState.Checked);
		}
	}

	/// <summary>
	/// Tab of the channel scan window editing one channel finder's properties.
	/// </summary>
	public class ChannelFinderTabPage : TabPage
	{
		private PropertyPage propertyPage;

		public ChannelFinderTabPage()
		{
			propertyPage = new PropertyPage();
			propertyPage.Dock = DockStyle.Fill;
			Controls.Add(propertyPage);
		}

		public IChannelFinder ChannelFinder
		{
			get { return propertyPage.CurrentObject as IChannelFinder; }
			set
			{
				Text = value.Name;
				propertyPage.CurrentObject = value;
			}
		}
	}
}
