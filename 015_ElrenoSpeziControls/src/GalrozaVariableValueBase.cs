/*
 * An integer value is held inside a min..max range, alongside an optional image. Value raises
 * ValueChanged when it changes, while SetValue changes it silently; both clamp through
 * SetValueCore and repaint. Setting Min or Max keeps min <= max by dragging the other bound, then
 * pulls the value into range through the Value setter, which can raise the event.
 */
#region Using Directives
using System;
using System.ComponentModel;
using System.Drawing;
#endregion

namespace Elreno.Spezi.Controls
{
	public class GalrozaVariableValueBase : GalrozaControlBase
	{
		#region Public constructor
		public GalrozaVariableValueBase()
		{
			// The flag is passed by reference to ControlsHelper.DisposeImage each time an image is
			// released.
			imageMainIsDisposable = true;
		}
		#endregion

		#region Public eventhandler
		public delegate void ValueChangedHandler ( int oldValue, int newValue );
		#endregion

		#region Protected methods
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(image != null)
				{
					ControlsHelper.DisposeImage( image, ref imageMainIsDisposable );
					image = null;
				}
			}

			base.Dispose (disposing);
		}
		#endregion

		#region Public properties
		[Category("Elreno"), DefaultValue(10)]
		public Image Image
		{
			get { return image;	}
			set
			{
				if(value == image)
					return;

				// The old image goes to DisposeImage before being replaced; setting the same
				// instance again does nothing.
				ControlsHelper.DisposeImage( image, ref imageMainIsDisposable );

				image = value;
			}
		}

		/// <summary>
		/// Suppose max is 10 and the value is 5. Setting Min to 20 moves max to 20 and the value to
		/// 20, raising ValueChanged(5, 20).
		/// </summary>
		[Category("Elreno"), DefaultValue(0), Browsable(true)]
		public int Min
		{
			get { return min; }
			set
			{
				min = value;
				if(min > max)
				{
					max = value;
				}
				if(min > absoluteValue)
				{
					Value = min;
				}
				Invalidate();
			}
		}

		[Category("Elreno"), DefaultValue(10), Browsable(true)]
		public int Max
		{
			get { return max; }
			set
			{
				max = value;
				if(min > max)
				{
					min = value;
				}
				if(max < absoluteValue)
				{
					Value = max;
				}
				Invalidate();
			}
		}

		[Category("Elreno"), DefaultValue(0), Browsable(true)]
		public int Value
		{
			get {return absoluteValue;}
			set
			{
				// The event gets the value after clamping, not the value requested.
				int oldValue = absoluteValue;
				if ( absoluteValue != value )
				{
					SetValueCore(value);
					OnValueChanged(oldValue, absoluteValue);
				}
			}
		}

		public void SetValue(int newValue)
		{
			if ( absoluteValue != newValue )
			{
				SetValueCore ( newValue );
			}
		}

		[Category("Elreno")]
		public event ValueChangedHandler ValueChanged;

		protected virtual void OnValueChanged( int oldValue, int newValue )
		{
			if(ValueChanged != null)
			{
				ValueChanged ( oldValue, newValue );
			}
		}
		#endregion

		#region Protected properties
		/// <summary>
		/// Width of the allowed range; the default 0..10 gives 10.
		/// </summary>
		protected internal int Range
		{
			get{return (max - min); }
		}
		#endregion

		#region Protected methods
		protected void SetValueCore( int newValue )
		{
			absoluteValue = newValue;
			KeepAbsoluteValueInRange(); //Keep the value within the min, max range
			Invalidate();
		}
		#endregion

		#region Private methods
		private void KeepAbsoluteValueInRange()
		{
			if ( absoluteValue < min)
			{
				absoluteValue = min;
			}
			if ( absoluteValue > max)
			{
				absoluteValue = max;
			}
		}
		#endregion

		#region Protected members
		protected bool imageMainIsDisposable;
		protected Image image;
		protected int min = 0;
		protected int max = 10;
		private  int absoluteValue = 0;
		#endregion
	}
}
