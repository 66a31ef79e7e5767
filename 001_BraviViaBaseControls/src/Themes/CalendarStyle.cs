/*
 * Bundles the renderers that paint each part of a calendar: the overall background, the header
 * band with caption and weekday and weekend labels, and each day cell's background, marked
 * background, selection and text. The constructor gives them working defaults. The interface
 * properties hand out the same instances, so a theme customises a style by changing those
 * renderers in place. Only Name can be replaced.
 */
using System.Drawing;
using System.Drawing.Printing;
using BraviVia.Misc.Drawing;
using System.Windows.Forms;

namespace BraviVia.BaseControls.Themes
{
	public class CalendarStyle : ICalendarStyle
	{
		#region Member variables

		/// <summary>
		/// Null until assigned; nothing here gives it a value.
		/// </summary>
		private string				m_Name;

		ImageRenderer		m_Background			= new ImageRenderer();
		ImageRenderer		m_HeaderBackground		= new ImageRenderer();
		TextRenderer		m_HeaderCaption			= new TextRenderer();
		TextRenderer		m_HeaderWeekdayText		= new TextRenderer();
		TextRenderer		m_HeaderWeekendText		= new TextRenderer();
		
		ImageRenderer		m_CellBackground		= new ImageRenderer();
		ImageRenderer		m_CellMarkedBackground	= new ImageRenderer();
		ImageRenderer		m_CellSelection			= new ImageRenderer();
		TextRenderer		m_CellText				= new TextRenderer();
		TextRenderer		m_CellMarkedText		= new TextRenderer();

		#endregion

		#region Construction
		
		//---------------------------------------------------------------------
		public CalendarStyle()
		{
			// One 8-point font instance is shared by the header caption, weekday, weekend and cell
			// text renderers; marked cells get their own bold font.
			Font font = new Font("Microsoft Sans Serif", 8);

			m_Background.Style = AreaRendererStyle.SolidColor;
			m_Background.Color = Color.White;

			// The header band uses a 90-degree linear gradient from WhiteSmoke to LightGray, set
			// on the Normal state's area renderer.
			AreaRenderer ar = m_HeaderBackground.Normal;
			ar.Color = Color.WhiteSmoke;
			ar.AlternateColor = Color.LightGray;
			ar.Style = AreaRendererStyle.LinearGradient;
			ar.Angle = 90;

			m_HeaderCaption.Font = font;
			m_HeaderCaption.Color = Color.Black;
			m_HeaderCaption.Align = ContentAlignment.TopCenter;

			m_HeaderWeekdayText.Font = font;
			m_HeaderWeekdayText.Color = Color.Black;
			m_HeaderWeekdayText.Align = ContentAlignment.MiddleCenter;

			m_HeaderWeekendText.Font = font;
			// Weekend day names are red while weekday names are black, both centred.
			m_HeaderWeekendText.Color = Color.Red;
			m_HeaderWeekendText.Align = ContentAlignment.MiddleCenter;
		

			// Style None on the Normal area means ordinary cells paint no background, so the
			// calendar background shows through.
			m_CellBackground.Normal.Style = AreaRendererStyle.None;
			
			// Marked days get a solid AliceBlue fill behind them.
			ar = m_CellMarkedBackground.Normal;
			ar.Style = AreaRendererStyle.SolidColor;
			ar.Color = Color.AliceBlue;
			
			// The selected day is shown as a LightBlue ellipse, inset one pixel at the bottom by
			// its margins.
			ar = m_CellSelection.Normal;
			ar.Style = AreaRendererStyle.Ellipse;
			ar.Color = Color.LightBlue;
			ar.Margins = new Margins(0, 0, 0, 1);
		

			m_CellText.Font = font;
			m_CellText.Align = ContentAlignment.MiddleCenter;

			// Marked day numbers are bold and blue, so they stand out from the plain cell text.
			m_CellMarkedText.Font = new Font("Microsoft Sans Serif", 8, FontStyle.Bold);
			m_CellMarkedText.Align = ContentAlignment.MiddleCenter;
			m_CellMarkedText.Color = Color.Blue;
		}

		#endregion
		#region ICalendarStyle Members

		/// <summary>
		/// The only settable member; the renderer properties are read-only and return the instances
		/// created in the field initialisers.
		/// </summary>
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

		public IImageRenderer HeaderBackground
		{
			get
			{
				return m_HeaderBackground;
			}
		}

		public IImageRenderer Background
		{
			get
			{
				return m_Background;
			}
		}


		public ITextRenderer HeaderCaption
		{
			get
			{
				return m_HeaderCaption;
			}
		}

		public ITextRenderer HeaderWeekdayText
		{
			get
			{
				return m_HeaderWeekdayText;
			}
		}

		public ITextRenderer HeaderWeekendText
		{
			get
			{
				return m_HeaderWeekendText;
			}
		}

		public IImageRenderer CellBackground
		{
			get
			{
				return m_CellBackground;
			}
		}

		public IImageRenderer CellMarkedBackground
		{
			get
			{
				return m_CellMarkedBackground;
			}
		}

		public IImageRenderer CellSelection 
		{
			get
			{
				return m_CellSelection;
			}
		}

		public ITextRenderer CellText
		{
			get
			{
				return m_CellText;
			}
		}

		public ITextRenderer CellMarkedText
		{
			get
			{
				return m_CellMarkedText;
			}
		}

		#endregion
	}
	
}
