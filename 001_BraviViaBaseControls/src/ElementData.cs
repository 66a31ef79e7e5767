using System.Windows.Forms;
using System.Drawing;

namespace BraviVia.BaseControls
{
	/// <summary>
	/// Contains information about the element under the mouse. Is used by PcleScrollBar
	/// </summary>
	public struct ElementData
	{
		// Hittest infos
		public Rectangle m_rcMinArrow;
		/// <summary>
		/// Areas used for hit testing the scroll bar parts.
		/// </summary>
		public Rectangle m_rcMaxArrow;
		public Rectangle m_rcMinArea;
		public Rectangle m_rcMaxArea;
		public Rectangle m_rcThumb;

		// None hittest infos
		public int m_nRangeInPixels;
		public ScrollButton m_btnMin;
		public ScrollButton m_btnMax;
	}
}
