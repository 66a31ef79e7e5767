using System.Drawing;
using System.Windows.Forms;

namespace BraviVia.BaseControls
{
	/// <summary>
	/// Holds a control to the original size of its renderer in the dimensions it fixes; an empty
	/// dimension of the original size leaves that dimension free.
	/// </summary>
	public class AutoSizeHelper
	{
		private Size m_Size;
		private bool m_bFixWidth;
		private bool m_bFixHeight;

		public AutoSizeHelper(Size originalSize, bool bFixWidth, bool bFixHeight)
		{
			m_Size = originalSize;
			m_bFixWidth = bFixWidth;
			m_bFixHeight = bFixHeight;
		}

		public void AdjustSize(ref int width, ref int height)
		{
			if (m_bFixWidth && m_Size.Width > 0)
				width = m_Size.Width;
			if (m_bFixHeight && m_Size.Height > 0)
				height = m_Size.Height;
		}

		public void AdjustSize(Control control)
		{
			int width = control.Width;
			int height = control.Height;
			AdjustSize(ref width, ref height);
			control.Size = new Size(width, height);
		}
	}
}
