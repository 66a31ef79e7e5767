using System.Drawing;
using System.Windows.Forms;
using BraviVia.BaseControls.Themes;
using BraviVia.Misc.Drawing;

namespace BraviVia.BaseControls
{
	/// <summary>
	/// Keeps the IPcleControl values of a control (ControlID, opacities), repainting it when an
	/// opacity changes, and gives the control's base state and the built-in bitmaps.
	/// </summary>
	public class ControlsHelper
	{
		private Control m_Control;
		private string m_ControlID = string.Empty;
		private double m_Opacity = 1;
		private double m_OpacityForeground = 1;

		public ControlsHelper(Control control)
		{
			m_Control = control;
		}

		public string ControlID
		{
			get { return m_ControlID; }
			set { m_ControlID = value; }
		}

		public double Opacity
		{
			get { return m_Opacity; }
			set
			{
				m_Opacity = value;
				m_Control.Invalidate();
			}
		}

		public double OpacityForeground
		{
			get { return m_OpacityForeground; }
			set
			{
				m_OpacityForeground = value;
				m_Control.Invalidate();
			}
		}

		/// <summary>
		/// Disabled for a disabled control, otherwise Focused when it has the focus, or Normal.
		/// </summary>
		public static ControlState GetState(Control control)
		{
			if (!control.Enabled)
				return ControlState.Disabled;
			return control.Focused ? ControlState.Focused : ControlState.Normal;
		}

		/// <summary>
		/// A bitmap built into this assembly under Images\, e.g. "buttonNormal.png"; a blank 16x16
		/// placeholder when there is none of that name.
		/// </summary>
		public static Bitmap LoadBitmap(string name)
		{
			Bitmap bmp = ImageHelper.LoadBitmapFromAssembly("BraviVia.BaseControls.Images." + name, typeof(ControlsHelper).Assembly);
			return (bmp != null) ? bmp : new Bitmap(16, 16);
		}
	}
}
