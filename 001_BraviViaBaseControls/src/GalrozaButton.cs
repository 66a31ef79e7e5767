/*
 * A push button that passes its DialogResult to the owning form on every click. While the mouse is
 * held down it can repeat clicks on a timer. Mouse down focuses the button and starts a fresh
 * timer only when ClickInterval is positive. Mouse up and dispose stop and release the timer. A
 * mnemonic key acts as a click only while the button is enabled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;

namespace BraviVia.BaseControls
{
	/// <summary>
	/// A traditional push button (also known as a command button) triggers a command when pressed.
	/// </summary>
	public class GalrozaButton : GalrozaButtonBase
	{
		#region Member Variables

		private System.Windows.Forms.Timer		m_Timer = null;
		/// <summary>
		/// Milliseconds between repeated clicks while the mouse is held; 0 or less turns repetition
		/// off.
		/// </summary>
		private int								m_ClickInterval		= 0;
		private System.Windows.Forms.DialogResult	m_DialogResult	= System.Windows.Forms.DialogResult.None;	

		#endregion
		#region Constructors / Dispose

		public GalrozaButton()
		{

		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				StopTimer();
			}
			base.Dispose (disposing);
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the dialog-box result value for the form when the button is clicked.
		/// </summary>
		public virtual System.Windows.Forms.DialogResult DialogResult
		{
			get { return m_DialogResult; }
			set { m_DialogResult = value; }
		}

		[DefaultValue( 0 )]
		public int ClickInterval
		{
			get { return m_ClickInterval; }
			set { m_ClickInterval = value; }
		}
		#endregion

		#region Private Properties
		#endregion

		#region Private Methods

		private void StartTimer()
		{
			// Stopping first keeps at most one timer alive, even if mouse down arrives twice
			// without a mouse up.
			StopTimer();
			if( m_ClickInterval > 0 )
			{

				m_Timer = new System.Windows.Forms.Timer();
				m_Timer.Interval = m_ClickInterval;
				m_Timer.Tick += new EventHandler(m_Timer_Tick);
				
				m_Timer.Start();
			}
		}

		private void StopTimer()
		{
			if( m_Timer != null )
			{
				m_Timer.Stop();
				m_Timer.Tick -= new EventHandler(m_Timer_Tick);
				m_Timer.Dispose();
				m_Timer = null;
			}
		}

		#endregion
		#region Overridden Properties

		public override Type	RendererType
		{
			get { return( typeof( Themes.IButtonRenderer ) );	}
		}

		#endregion
		#region Overridden Methods
		protected override Size DefaultSize
		{
			get { return( new Size( 80, 16 ) );	}

		}

		protected override bool ProcessMnemonic(char charCode)
		{
			// Returning false leaves a disabled button's mnemonic unprocessed here.
			if( !Enabled )
			{
				return false;
			}

			if (IsMnemonic(charCode, this.Text))
			{
				OnClick(EventArgs.Empty);
				return true;
			}
			
			return false;
		}

		protected override void OnMouseDown( MouseEventArgs e )
		{
			base.OnMouseDown (e);
			Focus();
			StartTimer();
		}

		protected override void OnMouseUp( MouseEventArgs e )
		{
			StopTimer();
			base.OnMouseUp (e);
		}


		protected override void OnClick(EventArgs e)
		{
			Form	f = this.FindForm();

			if( f != null )
			{
				// This runs on timer repeats too, so each repeated click assigns DialogResult
				// again.
				f.DialogResult = m_DialogResult;
			}

			base.OnClick (e);
		}

		#endregion

		#region EventHandlers

		private void m_Timer_Tick(object sender, EventArgs e)
		{
			// Each tick raises a full click, for example ClickInterval 100 held for one second
			// gives about ten clicks.
			OnClick( e );
		}
		#endregion
	}
}
