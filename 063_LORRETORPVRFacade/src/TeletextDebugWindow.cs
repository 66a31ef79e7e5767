using System.Windows.Forms;

namespace LORRETOR.PVR.Facade
{
	/// <summary>
	/// Shows side by side what the framework and what PMC decoded of a teletext page or TOC.
	/// </summary>
	public class TeletextDebugWindow : Form
	{
		private TextBox fromFramework = new TextBox();
		private TextBox fromPMC = new TextBox();

		public TeletextDebugWindow()
		{
			Text = "Teletext";
			foreach (TextBox box in new TextBox[] { fromPMC, fromFramework })
			{
				box.Multiline = true;
				box.ScrollBars = ScrollBars.Both;
				box.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9);
				box.Dock = DockStyle.Left;
				box.Width = 400;
				Controls.Add(box);
			}
			Width = 820;
			Height = 600;
		}

		public void DebugTOC(string tocFromFramework, string tocFromPMC)
		{
			fromFramework.Text = tocFromFramework;
			fromPMC.Text = tocFromPMC;
		}

		public void DebugPage(string pageFromFramework, string pageFromPMC)
		{
			fromFramework.Text = pageFromFramework;
			fromPMC.Text = pageFromPMC;
		}
	}
}
