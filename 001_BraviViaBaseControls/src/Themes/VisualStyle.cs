/*
 * Holds a named set of colours and fonts for normal, alternate, disabled, focused, hot-track,
 * selected and inactive-selected states, grid lines and headers. Each property is a plain get/set
 * over a field preset to a default, and nothing validates or reacts to a change. The DefaultValue
 * attributes tell the designer and property grid which value each property starts with, so a
 * property left at that value counts as unchanged and is not serialized.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BraviVia.BaseControls.Themes
{
	public class VisualStyle
	{
		#region Attributes

		/// <summary>
		/// Name starts as "Default" and, unlike the colours, has no DefaultValue attribute.
		/// </summary>
		private string m_Name = "Default";
		private Color	m_BackColor			= Color.White;
		/// <summary>
		/// BackColorAlt is a second background kept next to BackColor.
		/// </summary>
		private Color	m_BackColorAlt		= Color.LightGray;
		private Color	m_ForeColor			= Color.Black;
		private Color	m_BackColorDisabled	= Color.White;
		private Color	m_ForeColorDisabled	= Color.LightGray;
		/// <summary>
		/// The focused and hot-track backgrounds both start as red.
		/// </summary>
		private Color	m_BackColorFocused	= Color.Red;
		private Color	m_ForeColorFocused	= Color.Black;
		private Color	m_BackColorHotTrack	= Color.Red;
		private Color	m_ForeColorHotTrack	= Color.Black;
		/// <summary>
		/// Selected and inactive-selected states each have their own background, while both
		/// foregrounds start black.
		/// </summary>
		private Color	m_BackColorSelected	= Color.Khaki;
		private Color	m_ForeColorSelected	= Color.Black;
		private Color	m_BackColorSelectedInactive	= Color.LemonChiffon;
		private Color	m_ForeColorSelectedInactive	= Color.Black;
		private Color	m_GridLineColor = Color.LightGray;
		private Color	m_HeaderBackColor = Color.LightSteelBlue;
		private Color	m_HeaderBackColorAlt = Color.LightSteelBlue;
		private Color	m_HeaderForeColor = Color.Black;
		/// <summary>
		/// Each font is its own 10-pixel regular Verdana instance; a setter stores the given Font
		/// as is and does not dispose the old one.
		/// </summary>
		private Font	m_CellFont = new Font("Verdana", 10, FontStyle.Regular, GraphicsUnit.Pixel);
		private Font	m_HeaderFont = new Font("Verdana", 10, FontStyle.Regular, GraphicsUnit.Pixel);

		#endregion

		#region Properties

		public string Name
		{
			get
			{
				return m_Name;
			}
			set
			{
				m_Name = value;
			}
		}
		
		/// <summary>
		/// Each DefaultValue string must name the same colour as the field it guards; if one is
		/// changed without the other, the designer's reset and serialization stop matching the real
		/// initial value.
		/// </summary>
		[DefaultValue(typeof(Color), "White")]
		public Color BackColor
		{
			get
			{
				return m_BackColor;
			}
			set
			{
				m_BackColor = value;
			}
		}
		
		[DefaultValue(typeof(Color), "LightGray")]
		public Color BackColorAlt
		{
			get
			{
				return m_BackColorAlt;
			}
			set
			{
				m_BackColorAlt = value;
			}
		}
		
		[DefaultValue(typeof(Color), "Black")]
		public Color ForeColor
		{
			get
			{
				return m_ForeColor;
			}
			set
			{
				m_ForeColor = value;
			}
		}
		
		[DefaultValue(typeof(Color), "White")]
		public Color BackColorDisabled
		{
			get
			{
				return m_BackColorDisabled;
			}
			set
			{
				m_BackColorDisabled = value;
			}
		}
		
		[DefaultValue(typeof(Color), "LightGray")]
		public Color ForeColorDisabled
		{
			get
			{
				return m_ForeColorDisabled;
			}
			set
			{
				m_ForeColorDisabled = value;
			}
		}
		
		/// <summary>
		/// Red here matches the m_BackColorFocused initializer.
		/// </summary>
		[DefaultValue(typeof(Color), "Red")]
		public Color BackColorFocused
		{
			get
			{
				return m_BackColorFocused;
			}
			set
			{
				m_BackColorFocused = value;
			}
		}
		
		[DefaultValue(typeof(Color), "Black")]
		public Color ForeColorFocused
		{
			get
			{
				return m_ForeColorFocused;
			}
			set
			{
				m_ForeColorFocused = value;
			}
		}
		
		[DefaultValue(typeof(Color), "Red")]
		public Color BackColorHotTrack
		{
			get
			{
				return m_BackColorHotTrack;
			}
			set
			{
				m_BackColorHotTrack = value;
			}
		}
		
		[DefaultValue(typeof(Color), "Black")]
		public Color ForeColorHotTrack
		{
			get
			{
				return m_ForeColorHotTrack;
			}
			set
			{
				m_ForeColorHotTrack = value;
			}
		}
		
		/// <summary>
		/// Khaki here matches the m_BackColorSelected initializer.
		/// </summary>
		[DefaultValue(typeof(Color), "Khaki")]
		public Color BackColorSelected
		{
			get
			{
				return m_BackColorSelected;
			}
			set
			{
				m_BackColorSelected = value;
			}
		}
		
		[DefaultValue(typeof(Color), "Black")]
		public Color ForeColorSelected
		{
			get
			{
				return m_ForeColorSelected;
			}
			set
			{
				m_ForeColorSelected = value;
			}
		}
		
		/// <summary>
		/// LemonChiffon here matches the m_BackColorSelectedInactive initializer.
		/// </summary>
		[DefaultValue(typeof(Color), "LemonChiffon")]
		public Color BackColorSelectedInactive
		{
			get
			{
				return m_BackColorSelectedInactive;
			}
			set
			{
				m_BackColorSelectedInactive = value;
			}
		}
		
		[DefaultValue(typeof(Color), "Black")]
		public Color ForeColorSelectedInactive
		{
			get
			{
				return m_ForeColorSelectedInactive;
			}
			set
			{
				m_ForeColorSelectedInactive = value;
			}
		}
		
		[DefaultValue(typeof(Color), "LightGray")]
		public Color GridLineColor
		{
			get
			{
				return m_GridLineColor;
			}
			set
			{
				m_GridLineColor = value;
			}
		}
		
		/// <summary>
		/// HeaderBackColor and HeaderBackColorAlt both start as LightSteelBlue, so they look the
		/// same until one is set.
		/// </summary>
		[DefaultValue(typeof(Color), "LightSteelBlue")]
		public Color HeaderBackColor
		{
			get
			{
				return m_HeaderBackColor;
			}
			set
			{
				m_HeaderBackColor = value;
			}
		}
		
		[DefaultValue(typeof(Color), "LightSteelBlue")]
		public Color HeaderBackColorAlt
		{
			get
			{
				return m_HeaderBackColorAlt;
			}
			set
			{
				m_HeaderBackColorAlt = value;
			}
		}
		
		[DefaultValue(typeof(Color), "Black")]
		public Color HeaderForeColor
		{
			get
			{
				return m_HeaderForeColor;
			}
			set
			{
				m_HeaderForeColor = value;
			}
		}
		
		/// <summary>
		/// The Font default is given as a string that the designer turns into a Font through the
		/// Font type converter.
		/// </summary>
		[DefaultValue(typeof(Font), "Verdana,10pt")]
		public Font CellFont
		{
			get
			{
				return m_CellFont;
			}
			set
			{
				m_CellFont = value;
			}
		}
		
		[DefaultValue(typeof(Font), "Verdana,10pt")]
		public Font HeaderFont
		{
			get
			{
				return m_HeaderFont;
			}
			set
			{
				m_HeaderFont = value;
			}
		}
		

		#endregion
	}
}
