using System;
using System.Windows.Forms;

using BraviVia.PMC.Base.EPG;
using BraviVia.LORRETOR.Tools.SamplePlayer.EPGBrowser;

namespace BraviVia.PMC.Tools.SamplePlayer.EPGBrowser
{
	/// <summary>
	/// Tool window beside the EPG browser showing the selected entry: its time, title and record
	/// button, and below them its description.
	/// </summary>
	public class EPGEntryView : CustomizableToolbox
	{
		private EPGEntryShortInfoView shortInfo;
		private TextBox textDescription;

		public EPGEntryView()
		{
			shortInfo = new EPGEntryShortInfoView();
			shortInfo.Dock = DockStyle.Top;
			textDescription = new TextBox();
			textDescription.Multiline = true;
			textDescription.ReadOnly = true;
			textDescription.ScrollBars = ScrollBars.Vertical;
			textDescription.Dock = DockStyle.Fill;
			ClientSize = new System.Drawing.Size(300, 400);
			Controls.Add(textDescription);
			Controls.Add(shortInfo);
			Name = "EPGEntryView";
		}

		public EPGEntry CurrentEPGEntry
		{
			get { return shortInfo.EPGEntry; }
			set
			{
				shortInfo.EPGEntry = value;
				textDescription.Text = (value == null) ? string.Empty : value.ShortDescription + Environment.NewLine + value.ExtendedDescription;
			}
		}
	}
}
