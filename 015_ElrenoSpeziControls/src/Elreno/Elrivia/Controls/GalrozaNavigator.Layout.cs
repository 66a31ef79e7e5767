using System.Drawing;

namespace Elreno.Elrivia.Controls
{
	public partial class GalrozaNavigator
	{
		/// <summary>
		/// The default areas: item (0.2, 0, 0.6, 1) between the Prev (0, 0, 0.1875, 1) and Next
		/// (0.8125, 0, 0.1875, 1) buttons. Sets the fields only, since the buttons that the
		/// property setters place do not exist yet when the constructor calls this.
		/// </summary>
		private void SetDefaultLayout()
		{
			this.itemArea = new RectangleF(0.2f, 0f, 0.6f, 1f);
			this.prevArea = new RectangleF(0f, 0f, 0.1875f, 1f);
			this.nextArea = new RectangleF(0.8125f, 0f, 0.1875f, 1f);
		}
	}
}
