using Elreno.Spezi.Controls.ListBox.MiniScroll;

namespace Elreno.Spezi.Controls
{
	public partial class GalrozaMiniScrollListBox
	{
		/// <summary>
		/// Creates the scroll manager and the up and down buttons, placed at the right-hand side.
		/// </summary>
		public GalrozaMiniScrollListBox()
		{
			this.scrollMgr = new Manager(this);
			this.InitButtons();
			this.SetButtonPositions();
		}
	}
}
