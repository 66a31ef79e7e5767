/*
 * Hidden control holding a ControlID and an image array that starts empty rather than null.
 */
namespace LORRETOR.UI.Forms.Controls
{
	public class WinImageList: System.Windows.Forms.Control
	{
		string controlID = null;
		System.Drawing.Image[] images;
	
		public WinImageList()
		{
			images = new System.Drawing.Image[0];
			Visible = false;
		}

		public string ControlID
		{
			get{ return controlID; }
			set{ controlID = value; }
		}

		public System.Drawing.Image[] Images
		{
			get { return images; }
			set
			{
				// A null assignment is ignored and the old array is kept, so Images never returns
				// null.
				if (value == null)
					return;
				images = value;
			}
		}
	}
}
