/*
 * Base for checkable buttons: subclasses supply the Checked value and the toggle behavior, and
 * this class adds Checked to the reported control state. On a click it calls the toggle when
 * AutoCheck is on and the pointer is over the hit region. Appearances other than Button are sized
 * from the renderer's glyph size plus the text width.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using BraviVia.BaseControls.Themes;

#endregion

namespace BraviVia.BaseControls
{
	// Default properties, events, methods attributes
	[DefaultEvent("CheckedChanged")]
	public abstract class PcleCheckable : GalrozaButtonBase
	{
		protected PcleCheckable()
		{
		}

		// Abstract overrides

		// Checked should be implemented by subclass
		public abstract bool Checked
		{
			get; set;
		}

		// This method should be implemented to react to mouse click event
		protected abstract void HandleClickEvent();

		// Events

		[method:MethodImpl(MethodImplOptions.Synchronized)]
		[Category("Elreno")]
		public event EventHandler CheckedChanged;

		// Properties

		[DefaultValue(Appearance.Normal)]
		[Category("Appearance")]
		public Appearance Appearance
		{
			get {return m_Appearance;}
			set
			{
				m_Appearance = value;
				ResetRenderer();
			}
		}

		public bool AutoCheck
		{
			get {return m_bAutoCheck;}
			set {m_bAutoCheck = value;}
		}

		public override ControlState State
		{
			get
			{
				ControlState state = base.State;
				// Adding the Checked flag lets renderers draw the checked look from State alone.
				if(Checked)
					state |= ControlState.Checked;
				return state;
			}
		}

		public override string Text
		{
			get {return base.Text;}
			set
			{
				base.Text = value;
				ResetRenderer();
			}
		}

		// Overrides
		protected override void OnClick(EventArgs e)
		{
			// The toggle runs before base Click handling, so Click handlers already see the new
			// value; a click with AutoCheck off or outside the hit region leaves Checked alone.
			if(AutoCheck && IsMouseOverHitRegion())
				HandleClickEvent();
			base.OnClick (e);
		}

		protected virtual void OnCheckedChanged(EventArgs e)
		{
			// Raises CheckedChanged only when a handler is attached.
			if(CheckedChanged != null)
				CheckedChanged(this, e);
		}

		public override AutoSizeHelper AutoSizeHelper
		{
			get
			{
				// Button appearance keeps the base sizing. Other appearances put the text beside
				// the renderer's original glyph, so widths add and the height is the larger of the
				// two; a 13x13 glyph with 40x15 text gives 53x15.
				if(m_Appearance == Appearance.Button)
					return base.AutoSizeHelper;

				IButtonRenderer renderer = Renderer;
				Size size = renderer.OriginalSize;
				Size sizeText = renderer.GetTextSize(DefaultGraphics, Text);
				size.Width += sizeText.Width;
				if(size.Height < sizeText.Height)
					size.Height = sizeText.Height;
				return new AutoSizeHelper(size, true, true);
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		// Implementation
		private Graphics DefaultGraphics
		{
			get
			{
				// The Graphics used for text measurement is created once and then reused.
				if(m_Graphics == null)
					m_Graphics = CreateGraphics();
				return m_Graphics;
			}
		}

		// Control data
		private bool m_bAutoCheck = true;
		private Appearance m_Appearance = Appearance.Normal;
		private Graphics m_Graphics;

		// Component designer support
		private const int DEFAULT_X_CHECKED_10FOOT = 0;
		private const int DEFAULT_Y_CHECKED_10FOOT = 0;
		private const int DEFAULT_X_CHECKED_2FOOT = 0;
		private const int DEFAULT_Y_CHECKED_2FOOT = 0;
		private System.ComponentModel.Container components = null;
	}
}
