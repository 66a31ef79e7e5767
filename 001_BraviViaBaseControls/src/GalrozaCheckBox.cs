/*
 * Implements a checkbox whose real state is a three-valued CheckState, with the boolean Checked
 * derived from it so that Indeterminate also reads as checked. Every path that changes state goes
 * through the CheckState setter: clicks through HandleClickEvent, Space/Enter key-ups, mnemonics
 * and Checked assignments. The setter raises CheckedChanged only when the derived boolean flips,
 * then raises CheckStateChanged and repaints. The default renderer is the base button renderer for
 * button appearance; otherwise it is a checkbox renderer with loaded images, and its indeterminate
 * images are blended from the unchecked and checked ones.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.Design;
using BraviVia.Misc.Drawing;
using BraviVia.BaseControls.Themes;
using CheckBoxRenderer = BraviVia.BaseControls.Themes.CheckBoxRenderer;

namespace BraviVia.BaseControls
{
	public class GalrozaCheckBox : PcleCheckable
	{
		private const double m_BlendFactor = 0.5;
		private bool m_bThreeState;
		private CheckState m_CheckState;

		public event EventHandler CheckStateChanged;

		public bool ThreeState
		{
			get { return m_bThreeState; }
			set { m_bThreeState = value; }
		}

		public override Type RendererType		                            
		{ 
			get 
			{ 
				if (Appearance != Appearance.Normal)
					return typeof(IButtonRenderer);
				else
					return typeof(ICheckBoxRenderer); 
			} 
		}

		public override bool Checked
		{
			get 
			{
				// Both Checked and Indeterminate make this true, so the boolean loses the
				// difference between them.
				return m_CheckState != CheckState.Unchecked;
			}

			set 
			{
				// From Indeterminate, assigning true moves to Checked and assigning false moves to
				// Unchecked.
				CheckState = (value) ? CheckState.Checked : CheckState.Unchecked;
			}
		}

		public CheckState CheckState
		{
			get 
			{ 
				return m_CheckState; 
			}

			set
			{
				if (m_CheckState != value)
				{
					// The old boolean is kept so CheckedChanged fires only on a real flip. For
					// example, Checked to Indeterminate keeps Checked true, so only
					// CheckStateChanged is raised.
					bool bIsChecked = Checked;
					m_CheckState    = value;

					if (bIsChecked != Checked)
						OnCheckedChanged(EventArgs.Empty);

					OnCheckStateChanged(EventArgs.Empty);
					Invalidate();
				}
			}
		}

		public override ControlState State
		{
			get 
			{ 
				// Adds the Indeterminate flag to whatever flags the base state already holds.
				ControlState state = base.State;

				if (CheckState == CheckState.Indeterminate)
					state |= ControlState.Indeterminate;

				return state; 
			}
		}

		protected virtual void OnCheckStateChanged(EventArgs e)
		{
			if (CheckStateChanged != null)
				CheckStateChanged(this, e);
		}

		protected override void HandleClickEvent()
		{
			// With ThreeState on, clicks cycle Unchecked, then Checked, then Indeterminate, then
			// back to Unchecked. With it off, an Indeterminate box set in code goes to Unchecked
			// on the next click, because it reads as checked.
			if (ThreeState)
			{
				switch (CheckState)
				{
					case CheckState.Unchecked:
						CheckState = CheckState.Checked;
						break;

					case CheckState.Checked:
						CheckState = CheckState.Indeterminate;
						break;

					case CheckState.Indeterminate:
						CheckState = CheckState.Unchecked;
						break;
				}
			}
			else
			{
				Checked = !Checked;
			}
		}


		protected override void OnKeyUp(KeyEventArgs e)
		{
			// Space and Enter only toggle the boolean, even with ThreeState on, so keys never
			// produce Indeterminate.
			if ((e.KeyData == Keys.Space && !IgnoreSpaceKey) || 
				(e.KeyData == Keys.Enter && SelectViaEnter))
			{
				Checked = !Checked;
			}

			base.OnKeyUp(e);
		}

		protected override bool ProcessMnemonic(char charCode)
		{
			// A disabled box reports the mnemonic as unhandled so the key can be processed
			// elsewhere.
			if (!Enabled)
				return false;

			if (IsMnemonic(charCode, Text))
			{
				Checked = !Checked;
				return true;
			}

			return false;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// Takes focus on any mouse button press, after the base handling has run.
			Focus();
		}

		protected override IButtonRenderer OnCreateDefaultRenderer()
		{
			// If we're aligned like a button, let's call our parent to create us a good
			// button renderer.
			if (Appearance == Appearance.Button)
				return base.OnCreateDefaultRenderer();

			CheckBoxRenderer renderer = new CheckBoxRenderer();

			// Set up images.
			renderer.Image               = ControlsHelper.LoadBitmap(@"checkBoxNormal.png");
			renderer.ImageMouseOver      = ControlsHelper.LoadBitmap(@"checkBoxMouseOver.png");
			renderer.ImageDown           = ControlsHelper.LoadBitmap(@"checkBoxDown.png");
			renderer.ImageDisabled       = ControlsHelper.LoadBitmap(@"checkBoxDisabled.png");

			renderer.ImageChecked        = ControlsHelper.LoadBitmap(@"checkBoxChecked.png");
			renderer.ImageCheckedMouseOver = ControlsHelper.LoadBitmap(@"checkBoxCheckedMouseOver.png");
			renderer.ImageCheckedDisabled  = ControlsHelper.LoadBitmap(@"checkBoxCheckedDisabled.png");
			renderer.ImageCheckedDown      = ControlsHelper.LoadBitmap(@"checkBoxCheckedDown.png");

			// Set up the "indeterminate" images
			renderer.ImageIndeterminate           = DrawingHelper.AlphaBlend(renderer.Image, renderer.ImageChecked, m_BlendFactor);
			renderer.ImageIndeterminateMouseOver  = DrawingHelper.AlphaBlend(renderer.ImageMouseOver, renderer.ImageCheckedMouseOver, m_BlendFactor);
			renderer.ImageIndeterminateDisabled   = DrawingHelper.AlphaBlend(renderer.ImageDisabled, renderer.ImageCheckedDisabled, m_BlendFactor);
			renderer.ImageIndeterminateDown       = DrawingHelper.AlphaBlend(renderer.ImageDown, renderer.ImageCheckedDown, m_BlendFactor);

			// Set up text properties.
			renderer.Text.Color = Color.Black;

			AreaRenderer focus = renderer.Focus;
			focus.Style                = AreaRendererStyle.Rectangle;
			focus.Color                = Color.Empty;
			focus.ShapeBorder.Color    = Color.Black;
			focus.ShapeBorder.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
			// These Margins are left 22, right 1, top 3 and bottom 3, and they set the dotted
			// focus rectangle's insets.
			focus.Margins              = new System.Drawing.Printing.Margins(22, 1, 3, 3);

			return renderer;
		}
	}
}
