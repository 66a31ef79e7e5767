using System;
using System.Drawing;
using System.Windows.Forms;
using BraviVia.BaseControls.Themes;
using System.Drawing.Printing;

namespace BraviVia.BaseControls
{
	/// <summary>
	/// A traditional push button (also known as a command button) triggers a command when pressed.
	/// </summary>
	internal class GalrozaComboBoxButton : GalrozaButton
	{
		#region Overridden Methods

		public override void ResetRenderer()
		{
			base.ResetRenderer ();

			// Changing the renderer can change the button's original size and margins, so the
			// owning combo box must lay itself out again.
			Control	p = this.Parent;

			if( p != null )
			{
				p.PerformLayout();				
			}

		}

		#endregion
		#region Overridden Properties

		public override Type	RendererType
		{
			get { return( typeof( Themes.IComboBoxRenderer ) );	}
		}
		#endregion
		#region Public Properties

		/// <summary>
		/// Gets the text-margins for the ComboBoxButton.
		/// </summary>
		public Margins TextMargins
		{
			get { return( ((IComboBoxRenderer)Renderer).TextMargins );}
		}

		/// <summary>
		/// Gets an helper containing the autosize logic of the control.
		/// </summary>
		public override AutoSizeHelper AutoSizeHelper
		{
			// A new helper is built on every read from the current renderer's original size, so it
			// follows theme changes.
			get { return( new AutoSizeHelper( this.Renderer.OriginalSize, false, true ) ); }
		}

		#endregion

		#region Overridden Methods

		protected override void OnPaint(PaintEventArgs e)
		{
			((IComboBoxRenderer)Renderer).Draw( e, ClientRectangle, State, Opacity, Text, ForegroundRenderer, ((GalrozaComboBox)Parent).DropDownStyle  );
		}

		/// <summary>
		/// Navigation keys are taken as input so the combo box can handle them rather than letting
		/// them move focus.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			if( GalrozaComboBox.IsNavigationKey( keyData ) )
			{
				return true;
			}
			return base.IsInputKey (keyData);
		}

		protected override IButtonRenderer OnCreateDefaultRenderer()
		{
			Themes.ComboBoxRenderer	r = new Themes.ComboBoxRenderer();
			r.Image				= ControlsHelper.LoadBitmap( "comboListButtonNormal.png" );	
			r.ImageMouseOver	= ControlsHelper.LoadBitmap( "comboListButtonMouseOver.png" );	
			r.ImageDown			= ControlsHelper.LoadBitmap( "comboListButtonDown.png" );	
			r.ImageDisabled		= ControlsHelper.LoadBitmap( "comboListButtonDisabled.png" );	
			// Margins here are image-stretch margins; TextMargins keep text clear of the arrow
			// area on the right (24 pixels).
			r.Margins			= new Margins(14,50,0,0);
			r.TextMargins		= new Margins(6,24,0,0);				
			r.Text.Color		= Color.Black;
			r.Text.ColorDisabled = Color.FromArgb( 160, 160, 160 );

			
			// setup the "Focus" arearenderer to mimic the behavior from a standard .NET ComboBox.
			AreaRenderer	focus		= r.Focus;
			
			// use rectangle
			focus.Style					= AreaRendererStyle.Rectangle;
			
			// fill with no color
			focus.Color					= Color.Empty;
			// An empty fill colour draws only the dotted black outline, like the focus cue of a
			// standard combo box.
			focus.ShapeBorder.Color	=  Color.Black;
			
			// broke borders
			focus.ShapeBorder.DashStyle= System.Drawing.Drawing2D.DashStyle.Dot;
		
			// The focus rectangle is inset 8 left, 26 right, 3 top and 5 bottom so it surrounds
			// the text but not the arrow.
			focus.Margins				= new Margins( 8, 26, 3, 5 );				

			return( r );
		}
		

		#endregion

		#region Public Methods
		#endregion

	}
}
