using System;
using System.ComponentModel;

namespace BraviVia.BaseControls
{
	/// <summary>
	/// Themed control holding an integer Value between Minimum and AllowedMaximumValue.
	/// </summary>
	public abstract class GalrozaControlWithValue : PclePanel
	{
		private int m_Minimum;
		private int m_Maximum;
		private int m_Value;

		public event EventHandler ValueChanged;

		protected GalrozaControlWithValue(int nMin, int nMax, int nVal)
		{
			m_Minimum = nMin;
			m_Maximum = nMax;
			m_Value = nVal;
		}

		[Category("Behavior")]
		public int Minimum
		{
			get { return m_Minimum; }
			set
			{
				m_Minimum = value;
				SetValueClip(m_Value);
				Invalidate();
			}
		}

		[Category("Behavior")]
		public int Maximum
		{
			get { return m_Maximum; }
			set
			{
				m_Maximum = value;
				SetValueClip(m_Value);
				Invalidate();
			}
		}

		/// <summary>
		/// Values outside Minimum..AllowedMaximumValue are clipped into that range.
		/// </summary>
		[Category("Behavior")]
		public int Value
		{
			get { return m_Value; }
			set { SetValueClip(value); }
		}

		/// <summary>
		/// The highest value Value can take; Maximum unless a derived control needs less.
		/// </summary>
		protected virtual int AllowedMaximumValue
		{
			get { return m_Maximum; }
		}

		protected void SetValueClip(int nValue)
		{
			nValue = Math.Max(m_Minimum, Math.Min(nValue, AllowedMaximumValue));
			if (nValue != m_Value)
			{
				m_Value = nValue;
				Invalidate();
				OnValueChanged(EventArgs.Empty);
			}
		}

		protected virtual void OnValueChanged(EventArgs e)
		{
			if (ValueChanged != null)
				ValueChanged(this, e);
		}
	}
}
