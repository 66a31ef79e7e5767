/*
 * Base for text renderers: holds an optional font and a table of text colours keyed by
 * ControlState. The colour is resolved with ControlStateHelper fallback, and Black is used when no
 * entry applies.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

namespace BraviVia.BaseControls.Themes 
{
	public abstract class TextRendererBase: RendererBase
	{
		private Font m_Font = null;
		private Hashtable m_Colors = new Hashtable();

		public TextRendererBase()
		{
		}
		
		/// <summary>
		/// Unset reads as Control.DefaultFont, so callers always get a usable font from the getter.
		/// </summary>
		public virtual Font Font
		{
			get
			{
				if (m_Font == null)
					return Control.DefaultFont;

				return m_Font;
			}
			set
			{
				m_Font = value;
			}
		}

		/// <summary>
		/// Each colour property is a shortcut for one single-flag entry in the colour table.
		/// </summary>
		public Color Color
		{
			get
			{
				return GetTextColor(ControlState.Normal);
			}
			set
			{
				SetTextColor(ControlState.Normal, value);
			}
		}

		public Color ColorDisabled
		{
			get
			{
				return GetTextColor(ControlState.Disabled);
			}
			set
			{
				SetTextColor(ControlState.Disabled, value);
			}
		}
	

		public Color ColorMouseOver
		{
			get
			{
				return GetTextColor(ControlState.MouseOver);
			}
			set
			{
				SetTextColor(ControlState.MouseOver, value);
			}
		}

		public Color ColorDown
		{
			get
			{
				return GetTextColor(ControlState.Down);
			}
			set
			{
				SetTextColor(ControlState.Down, value);
			}
		}

		public Color ColorChecked
		{
			get
			{
				return GetTextColor(ControlState.Checked);
			}
			set
			{
				SetTextColor(ControlState.Checked, value);
			}
		}

		public Color ColorReadOnly
		{
			get
			{
				return GetTextColor(ControlState.ReadOnly);
			}
			set
			{
				SetTextColor(ControlState.ReadOnly, value);
			}
		}

		/// <summary>
		/// Looks up through the fallback chain, e.g. with only ColorDisabled set to Gray, a request
		/// for Disabled|MouseOver strips MouseOver and returns Gray.
		/// </summary>
		public Color GetTextColor(ControlState state)
		{
			object o=ControlStateHelper.GetFallbackObject(m_Colors, state);
			if (o == null)
				return Color.Black;
			return (Color)o;
		}

		public void SetTextColor(ControlState state, Color Color)
		{
			// Overwrites any earlier colour for the same state; only the exact key is set, and
			// combined states reach it through fallback.
			m_Colors[state] =  Color;
		}
	}
}
