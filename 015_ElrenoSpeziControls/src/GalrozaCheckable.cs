/*
 * Adds a checked state to the skinned button base. Four extra StateContexts hold the image, text
 * color and caption offset of each checked look, and GetState returns one of them while Checked is
 * true, so the base's painting picks them up without knowing about checking. Image setters and
 * Dispose pass the old image, with a flag saying whether it is a default the control loaded, to
 * ControlsHelper.DisposeImage. SetDefaultImagesFlags raises all those flags.
 */
using System.ComponentModel;
using System.Drawing;

namespace Elreno.Spezi.Controls
{
	/// <summary>
	/// Button with a checked state and four more looks for it (checked normal, down, mouse over,
	/// disabled). Setting Checked stores the value and repaints; the subclass decides when the
	/// value changes and raises CheckedChanged through OnCheckedChanged.
	/// </summary>
	[DefaultEvent ("CheckedChanged")]
	public abstract class GalrozaCheckable : GalrozaButtonBase, I8StateControl, ICheckableAnimatedControl
	{
		/// <summary>
		/// Handlers receive only the new value, not the sender.
		/// </summary>
		public delegate void CheckedChangedHandler (bool newValue);

		public event CheckedChangedHandler CheckedChanged;

		// Set up before the base constructor runs, since its layout already asks GetState.
		private bool isChecked;
		/// <summary>
		/// Each context starts with no image, black text and no offset. Its ControlState flags
		/// combine Checked with the state the look stands for.
		/// </summary>
		private StateContext checkedNormal = new StateContext (null, Color.Black, Point.Empty, ControlState.Checked);
		private StateContext checkedDown = new StateContext (null, Color.Black, Point.Empty, ControlState.Checked | ControlState.Down);
		private StateContext checkedOver = new StateContext (null, Color.Black, Point.Empty, ControlState.Checked | ControlState.Over);
		private StateContext checkedDisabled = new StateContext (null, Color.Black, Point.Empty, ControlState.Checked | ControlState.Disabled);

		// True while the image is a default this control loaded itself (see SetDefaultImagesFlags).
		protected bool defaultCheckedImage;
		protected bool defaultCheckedDownImage;
		protected bool defaultCheckedOverImage;
		protected bool defaultCheckedDisabledImage;

		[Category ("Skyward")]
		[DefaultValue (false)]
		public virtual bool Checked {
			get { return isChecked; }
			set {
				// There is no equality check and no event here: every set repaints, and
				// CheckedChanged fires only when a subclass calls OnCheckedChanged.
				isChecked = value;
				Invalidate ();
			}
		}

		[Category ("Skyward")]
		public Image ImageChecked {
			get { return checkedNormal.Image; }
			set {
				// The old image and its default flag go to ControlsHelper.DisposeImage before the
				// new image is stored. The flag is passed by ref so the helper can update it.
				ControlsHelper.DisposeImage (checkedNormal.Image, ref defaultCheckedImage);
				checkedNormal.Image = value;
				Invalidate ();
			}
		}

		[Category ("Skyward")]
		public Image ImageCheckedDown {
			get { return checkedDown.Image; }
			set {
				ControlsHelper.DisposeImage (checkedDown.Image, ref defaultCheckedDownImage);
				checkedDown.Image = value;
				Invalidate ();
			}
		}

		[Category ("Skyward")]
		public Image ImageCheckedMouseOver {
			get { return checkedOver.Image; }
			set {
				ControlsHelper.DisposeImage (checkedOver.Image, ref defaultCheckedOverImage);
				checkedOver.Image = value;
				Invalidate ();
			}
		}

		[Category ("Skyward")]
		public Image ImageCheckedDisabled {
			get { return checkedDisabled.Image; }
			set {
				ControlsHelper.DisposeImage (checkedDisabled.Image, ref defaultCheckedDisabledImage);
				checkedDisabled.Image = value;
				Invalidate ();
			}
		}

		[Category ("Skyward")]
		[DefaultValue (typeof (Color), "Black")]
		public Color ForeColorChecked {
			get { return checkedNormal.TextColor; }
			set { checkedNormal.TextColor = value; Invalidate (); }
		}

		[Category ("Skyward")]
		[DefaultValue (typeof (Color), "Black")]
		public Color ForeColorDownChecked {
			get { return checkedDown.TextColor; }
			set { checkedDown.TextColor = value; Invalidate (); }
		}

		[Category ("Skyward")]
		[DefaultValue (typeof (Color), "Black")]
		public Color ForeColorMouseOverChecked {
			get { return checkedOver.TextColor; }
			set { checkedOver.TextColor = value; Invalidate (); }
		}

		[Category ("Skyward")]
		[DefaultValue (typeof (Color), "Black")]
		public Color ForeColorDisabledChecked {
			get { return checkedDisabled.TextColor; }
			set { checkedDisabled.TextColor = value; Invalidate (); }
		}

		[Category ("Skyward")]
		[DefaultValue (typeof (Point), "0,0")]
		public Point OffsetChecked {
			get { return checkedNormal.Offset; }
			// An offset moves the caption, so its size and place are recomputed before the
			// repaint. Color and image setters only repaint.
			set { checkedNormal.Offset = value; UpdateCaptionSizeAndLocation (); Invalidate (); }
		}

		[Category ("Skyward")]
		[DefaultValue (typeof (Point), "0,0")]
		public Point OffsetDownChecked {
			get { return checkedDown.Offset; }
			set { checkedDown.Offset = value; UpdateCaptionSizeAndLocation (); Invalidate (); }
		}

		[Category ("Skyward")]
		[DefaultValue (typeof (Point), "0,0")]
		public Point OffsetOverChecked {
			get { return checkedOver.Offset; }
			set { checkedOver.Offset = value; UpdateCaptionSizeAndLocation (); Invalidate (); }
		}

		[Category ("Skyward")]
		[DefaultValue (typeof (Point), "0,0")]
		public Point OffsetDisabledChecked {
			get { return checkedDisabled.Offset; }
			set { checkedDisabled.Offset = value; UpdateCaptionSizeAndLocation (); Invalidate (); }
		}

		/// <summary>
		/// Raises CheckedChanged with the new value.
		/// </summary>
		protected virtual void OnCheckedChanged (bool newValue) {
			if (CheckedChanged != null)
				CheckedChanged (newValue);
		}

		/// <summary>
		/// While checked the checked looks are used, in the same order as the base: disabled,
		/// down, over, normal.
		/// </summary>
		protected override StateContext GetState () {
			// While unchecked, the base decides the look completely.
			if (!isChecked) return base.GetState ();
			if (!Enabled) return checkedDisabled;
			else if (IsDown) return checkedDown;
			else if (IsOver) return checkedOver;
			return checkedNormal;
		}

		public override void SetDefaultImagesFlags () {
			// The base flags are set first, and then the four checked images are marked as
			// defaults too.
			base.SetDefaultImagesFlags ();
			defaultCheckedImage = true;
			defaultCheckedDownImage = true;
			defaultCheckedOverImage = true;
			defaultCheckedDisabledImage = true;
		}

		protected override void Dispose (bool disposing) {
			if (disposing) {
				// Checked images go through the same helper as in their setters, before the base
				// disposes its own looks.
				ControlsHelper.DisposeImage (checkedNormal.Image, ref defaultCheckedImage);
				ControlsHelper.DisposeImage (checkedDown.Image, ref defaultCheckedDownImage);
				ControlsHelper.DisposeImage (checkedOver.Image, ref defaultCheckedOverImage);
				ControlsHelper.DisposeImage (checkedDisabled.Image, ref defaultCheckedDisabledImage);
			}
			base.Dispose (disposing);
		}
	}
}
