using System.Drawing;

namespace Elreno.Spezi.Controls.Frame
{
	/// <summary>
	/// The BoxImages class
	/// </summary>
	internal class BoxImages
	{


		// the current normal image of buttons
		private Image	normal;
		// the current image of buttons when them are over
		private Image	over;
		// the current image of buttons when them are pressed
		private Image	down;

		// Constructor
		public BoxImages(Image normal, Image over, Image down)
		{
			this.normal = normal;
			this.over = over;
			this.down = down;
		}

		// Public properties
		public Image	Normal
		{
			get { return normal; }
			set { normal = value; }
		}

		public Image	Over
		{
			get { return over; }
			set { over = value; }
		}

		public Image	Down
		{
			get { return down; }
			set { down = value; }
		}

		/// <summary>
		/// The down flag is accepted but not used: a pressed button shows the over image while the
		/// mouse is on it, otherwise the normal one.
		/// </summary>
		public Image GetImageToDraw(bool over, bool down)
		{
			if(over) 
				return this.over;
			else
				return this.normal;
		}

	} // end of BoxImages
}
