#region Using directives

using System.Drawing;

#endregion

namespace Elreno.Spezi.Controls.ListBox.CompoundItem
{
	/// <summary>
	/// Renderer that supports the complex item (ComplexItemDescriptor) 
	/// rendering.
	/// </summary>
	public class CompoundItemListRenderer : ICompoundItemListRenderer
	{
		#region Constructors
		#endregion
		#region Instance methods

		#endregion
		#region Instance properties
		
		public ICompoundItemDescriptor ItemDescriptor
		{
			set { itemDesc = value; }
			get { return itemDesc; }
		}

		public int ReferenceHeight
		{
			set { refHeight = value; }
			get { return refHeight; }
		}

		public int ReferenceWidth
		{
			set { refWidth = value; }
			get { return refWidth; }
		}

		#endregion
		#region IListItemRenderer Members

		public void BeforeRendering(object sender)
		{
			// Update the scaling factor for the item
			GalrozaCompoundItemListBox list = sender as GalrozaCompoundItemListBox;
			if(list == null)
			{
				return;
			}
			// A zero reference width or height leaves that axis of the scale unchanged from
			// before; the scale starts at 0,0, so item sizes are zero until a positive reference
			// has been applied once.
			if(refWidth > 0)
				scale.Width = (float) list.EffectiveWidth/ (float)refWidth;
			if(refHeight > 0)
				scale.Height = (float) list.EffectiveHeight/ (float)refHeight;
			// Every subitem receives the same scale, which recomputes its scaled bounds
			// immediately.
			for(int i=0; i<itemDesc.SubItemsCount; i++ )
				itemDesc[i].ScalingFactor = scale;
		}

		public void AfterRendering(object sender)
		{
		}

		public void RenderItem(object sender, RenderItemArgs args)
		{
			// Draw the given item using the designated rendering
			GalrozaCompoundItemListBox list = sender as GalrozaCompoundItemListBox;
			if(list == null)
			{
				return;
			}
			// With an empty model nothing is drawn, not even the state background.
			if(list.Model.Count == 0)
				return;
			args.Graphics.DrawImage(
				args.StateContext.Image,	
				args.Bounds,
				0, 0, args.StateContext.Image.Width, args.StateContext.Image.Height,
				GraphicsUnit.Pixel);
			for(int i=0; i<itemDesc.SubItemsCount; i++ )
				itemDesc[i].Draw(list, args);
		}

		/// <summary>
		/// Returns the item size based on the image size that corresponds to the specific state.
		/// </summary>
		public Size GetItemSize(object sender, ItemSizeArgs args)
		{
			// Compute and return the Size of the item
			GalrozaCompoundItemListBox list = (GalrozaCompoundItemListBox)sender;
			// This check never succeeds for a non-list sender, because the direct cast above
			// throws first.
			if(list == null)
				return Size.Empty;
			return new Size(
				(int)(scale.Width * list.ItemDesignedSize.Width),
				(int)(scale.Height * list.ItemDesignedSize.Height));
		}

		#endregion

		#region Instance variables

		private SizeF scale;
		private ICompoundItemDescriptor itemDesc;
		public int refHeight;
		public int refWidth;
		

		#endregion
	}
}
