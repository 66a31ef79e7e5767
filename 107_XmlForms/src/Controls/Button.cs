/*
 * Adds a setter that assigns all eight inherited state images from one array indexed by
 * ImageState.
 */
using System.Drawing;

namespace XmlForms.Controls
{
	/// <summary>
	/// Summary description for Button.
	/// </summary>
	public class Button : GraphicButton, IXmlControl
	{
		public enum ImageState
		{
			Normal,
			Over,
			Pushed,
			Disabled,
			Checked,
			CheckedOver,
			CheckedDisabled,
			CheckedPushed,
			/// <summary>
			/// Count is 8, the array length Images needs; a shorter array throws
			/// IndexOutOfRangeException.
			/// </summary>
			Count
		}

		public Image[] Images 
		{
			set
			{
				NormalImage = value[(int)ImageState.Normal];
				OverImage  = value[(int)ImageState.Over];
				PushedImage  = value[(int)ImageState.Pushed];
				DisabledImage  = value[(int)ImageState.Disabled];
				CheckedImage  = value[(int)ImageState.Checked];
				CheckedOverImage  = value[(int)ImageState.CheckedOver];
				CheckedDisabledImage  = value[(int)ImageState.CheckedDisabled];
				CheckedPushedImage  = value[(int)ImageState.CheckedPushed];
			}
		}
	}
}
