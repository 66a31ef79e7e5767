#region Using directives

using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;

#endregion

namespace Elreno.Spezi.Controls.ListBox.CompoundItem
{
	#region SubItemDescriptor abstract class

	/// <summary>
	/// The base class for all subitems that are to be rendered in a complex list box item.
	/// </summary>
	public abstract partial class SubItemDescriptor : ISubItemDescriptor
	{
		#region Constructors

		public SubItemDescriptor(
			RectangleF bounds,
			string getterName,
			object getterObject)
		{
			// A getter name is required, since drawing looks it up by reflection on every paint.
			if(getterName == null || getterName == String.Empty)
				throw new Exception("Invalid getter!");
			origBounds = bounds;
			ScalingFactor = new SizeF(1.0f, 1.0f);
			this.getterName = getterName;
			this.getterObject = getterObject;
		}
		#endregion
		#region Instance methods
		#endregion
		#region Instance properties
		
		public object GetterObject
		{
			get{return getterObject;}
		}

		public string GetterName
		{
			get{return getterName;}
		}

		/// <summary>
		/// Gets or sets the coordinates of the subitem.
		/// </summary>
		public RectangleF Bounds
		{
			set 
			{ 
				origBounds = value;
				// Reapplying the current factor keeps the scaled bounds in step with the new
				// original bounds.
				ScalingFactor = scalingFactor;
			}
			get { return origBounds; }
		}

		/// <summary>
		/// Gets the coordinates of the subitem after scaling
		/// the subitem to device units.
		/// </summary>
		public RectangleF ScaledBounds
		{
			get { return scaledBounds; }
		}

		/// <summary>
		/// Gets or sets the scaling factor.
		/// </summary>
		public SizeF ScalingFactor
		{
			set
			{ 
				scalingFactor = value;
				ApplyScalingFactor();
			}
			get { return scalingFactor; }
		}

		#endregion
		#region Instance variables

		private string getterName;
		private object getterObject;
		private SizeF scalingFactor;
		private RectangleF origBounds;

		#endregion


		#region ISubItemDescriptor Members

		public abstract void Draw(IGalrozaListBox sender, RenderItemArgs args);
		/// <summary>
		/// This resolves the displayed value by name. Without a getter object the name is a
		/// property or parameterless method of the data item itself. With a getter object the name
		/// is looked up on that object and the data item is passed as the single argument.
		/// </summary>
		protected object TheDisplayingInfo(object fromObject)
		{
			if(fromObject == null)
				return null;
			Type ItemType = null;
			object inst = null;
			object[] parms = null;

			if(getterObject == null)
			{
				ItemType = fromObject.GetType();
				inst = fromObject;
			}
			else
			{
				ItemType = getterObject.GetType();
				inst = getterObject;
				parms = new object[1]{fromObject};
			}
			if(ItemType == null)
				return null;
			System.Reflection.PropertyInfo memberProp =
				ItemType.GetProperty(getterName);
			// A property is tried before a method of the same name; if neither exists the result
			// is null.
			if(memberProp != null)
				return memberProp.GetValue(inst, parms);
			else
			{
				// handle methods
				System.Reflection.MethodInfo memberMethod =
					ItemType.GetMethod(getterName);
				if(memberMethod != null)
					return memberMethod.Invoke(inst, parms);
			}
			return null;
		}

		#endregion
		#region Protected variables
		protected RectangleF scaledBounds;
		#endregion
	}
	#endregion
	#region ImageDescriptor class
	/// <summary>
	/// The renderer class that draws images to complex list boxes.
	/// </summary>
	public class ImageDescriptor : SubItemDescriptor
	{
		#region Constructors
		/// <summary>
		/// Constructor that is expected to be used
		/// </summary>
		/// <param name="bounds">Bounds of the image</param>
		/// <param name="getterName">Name of the method or property to retrieve the image name from the data item</param>
		/// <param name="getterObject">Object that contains the getter. Can be null.</param>
		public ImageDescriptor(
			RectangleF bounds,
			string getterName,
			object getterObject)
			:
			base(bounds, getterName, getterObject)
		{
			this.alignment = ContentAlignment.MiddleCenter;
		}
		#endregion
		#region Instance methods
		#endregion
		#region Instance properties
		
		/// <summary>
		/// Gets or sets how does the image align itself in the rectangle available
		/// </summary>
		public ContentAlignment Alignment
		{
			set { alignment = value; }
			get { return alignment; }
		}

		#endregion
		#region Instance variables

		private ContentAlignment alignment;
		private RectangleF refRect;

		#endregion
		#region SubItemDescriptor Members

		/// <summary>
		/// Function inherited from SubItemDescriptor. 
		/// </summary>
		/// <param name="sender">the list box objct</param>
		/// <param name="args">Index, size etc information</param>
		public override void Draw(IGalrozaListBox sender, RenderItemArgs args)
		{
			// A subitem with zero size is skipped before the model is queried.
			if(Bounds.Size == Size.Empty)
				return;
			Image img = null;
			try
			{
				// Any failure in the lookup, including a wrong cast, is swallowed and treated as
				// having no image.
				img = (Image)TheDisplayingInfo(
					((IList)sender.Model)[args.Index]);
			}
			catch{/* Fine, use the empty image instead*/ }
			if(img == null || img.Height == 0 || img.Width == 0)
				return;
			RectangleF r = ScaledBounds;
			// offset the image to its position in the item
			r.Offset((PointF)args.Bounds.Location);
			// The full scaled slot is stored before it is shrunk, so AlignIt can place the image
			// within the original area.
			refRect = r;   // Store the reference rectangle for alignment
			// The smaller of the two ratios keeps the aspect ratio. For example, a 100x50 slot
			// with a 200x200 image gives a factor of 0.25 and a 50x50 image.
			float factor = Math.Min(
				r.Width / img.Width,
				r.Height / img.Height);
			r.Size = new SizeF(
				factor * img.Width, 
				factor * img.Height);
			AlignIt(ref r);
			// Partial transparency takes the slower attribute path, which truncates the rectangle
			// to whole pixels.
			if(sender.Transparency != 1.0)
			{
				ImageAttributes iattrib = ControlsHelper.GetAttrForAlpha((float)sender.Transparency);
				args.Graphics.DrawImage(
					img,
					Rectangle.Truncate(r),
					0,0,
					img.Width, img.Height,
					GraphicsUnit.Pixel,
					iattrib);
				iattrib.Dispose();
			}
			else
				args.Graphics.DrawImage(
					img,
					r);
		}
		#endregion

		#region Align management
		private bool IsTopAligned()
		{
			return alignment == ContentAlignment.TopLeft ||
				alignment == ContentAlignment.TopCenter ||
				alignment == ContentAlignment.TopRight;
		}
		private bool IsMiddleAligned()
		{
			return alignment == ContentAlignment.MiddleLeft ||
				alignment == ContentAlignment.MiddleCenter ||
				alignment == ContentAlignment.MiddleRight;
		}
		private bool IsBottomAligned()
		{
			return alignment == ContentAlignment.BottomLeft ||
				alignment == ContentAlignment.BottomCenter ||
				alignment == ContentAlignment.BottomRight;
		}
		private bool IsLeftAligned()
		{
			return alignment == ContentAlignment.TopLeft ||
				alignment == ContentAlignment.MiddleLeft ||
				alignment == ContentAlignment.BottomLeft;
		}
		private bool IsCenterAligned()
		{
			return alignment == ContentAlignment.TopCenter ||
				alignment == ContentAlignment.MiddleCenter ||
				alignment == ContentAlignment.BottomCenter;
		}
		private bool IsRightAligned()
		{
			return alignment == ContentAlignment.TopRight ||
				alignment == ContentAlignment.MiddleRight ||
				alignment == ContentAlignment.BottomRight;
		}
		private void AlignIt(ref RectangleF r)
		{
			// Top alignment keeps r.Top, which still equals refRect.Top because only the size was
			// changed after the offset.
			if(IsTopAligned())
				r.Y = r.Top;
			else if(IsMiddleAligned())
				r.Y = refRect.Y + (refRect.Height - r.Height)/2;
			else if(IsBottomAligned())
				r.Y= refRect.Bottom - r.Height;
			if(IsLeftAligned())
				r.X = refRect.Left;
			else if(IsCenterAligned())
				r.X = refRect.X + (refRect.Width - r.Width)/2;
			else if(IsRightAligned())
				r.X = refRect.Right - r.Width;
		}
		#endregion
	}
	#endregion
	#region StringDescriptor class
	/// <summary>
	/// The renderer of strings that are part of complex list box items.
	/// </summary>
	public class StringDescriptor : SubItemDescriptor
	{        
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="bounds">Bounds of the text within the item</param>
		/// <param name="getterName">Name of the method or property to retrieve the string from the data item</param>
		/// <param name="getterObject">Object that contains the getter. Can be null.</param>
		public StringDescriptor(
			RectangleF bounds,
			string getterName,
			object getterObject)
			:
			base(bounds, getterName, getterObject)
		{
			Font = new System.Drawing.Font("Arial", 9.75F, FontStyle.Bold);
			tm = new Elreno.Spezi.Controls.Text.TextManager();
			// The text manager is configured once per descriptor and then reused for every row it
			// draws.
			tm.CaptionScale = new Size(800, 800);
			tm.Offset = new Point();
			tm.CaptionAntiAlias = GalrozaTextAntiAlias.Video;
			tm.CaptionStretchMode = GalrozaTextStretchModes.ShrinkToFit;
			tm.CaptionVerticalAlign = StringAlignment.Center;
			tm.CaptionHorizontalAlign = StringAlignment.Near;
			tm.Trimming = StringTrimming.EllipsisCharacter;
		}

		public Elreno.Spezi.Controls.Text.TextManager TextManager
		{
			get {return tm;}
		}

		/// <summary>
		/// Function inherited from SubItemDescriptor. Renders the string information from the given item.
		/// </summary>
		/// <param name="sender">the list box objct</param>
		/// <param name="args">Index, size etc information</param>
		public override void Draw(IGalrozaListBox sender, RenderItemArgs args)
		{
			if(Bounds.Size == Size.Empty)
				return;
			RectangleF r = ScaledBounds;
			// offset the text to its position in the item
			r.Offset(args.Bounds.Location);
			string aString = null;
			try
			{
				aString = (string)TheDisplayingInfo(
					((IList)sender.Model)[args.Index]);
			}
			catch{}
			if(aString == null)
				return;
			// The offset is restored after painting because the same text manager is shared by all
			// rows.
			Point origOffset = tm.Offset;
			if(args.StateContext.State != ControlState.Normal)
			{
				Point off = tm.Offset;
				off.Offset(
					args.StateContext.Offset.X,
					args.StateContext.Offset.Y);
				tm.Offset = off;
			}
			// ForegroundTransparency scales the alpha, so 1.0 gives 255 and 0.5 gives 127.
			int opacity = (int)(sender.ForegroundTransparency * 255);
			SolidBrush forColor = new SolidBrush(
				Color.FromArgb(opacity, args.StateContext.TextColor));
			tm.DoPaint(
				args.Graphics,
				forColor,
				aString,
				Font,
				Rectangle.Truncate(r),
				false);
			forColor.Dispose();
			tm.Offset = origOffset;
		}


		#region Instance methods
		#endregion
		#region Instance variables

		public Font Font;
		private Elreno.Spezi.Controls.Text.TextManager tm;

		#endregion
	}
	#endregion
}
