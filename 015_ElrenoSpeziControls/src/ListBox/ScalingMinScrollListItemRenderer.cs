namespace Elreno.Spezi.Controls.ListBox
{
	/// <summary>
	/// This class resembles the ScalingListItemRenderer object and is
	/// used with the mini scroll list box.
	/// </summary>
	public class ScalingMinScrollListItemRenderer : ScalingListItemRenderer
	{
		/// <summary>
		/// Construct a new renderer given the listbox that it will
		/// be used with. In this constructor, we hand the list box
		/// to our base class.
		/// </summary>
		/// <param name="list">The list box that this renderer will be used with.</param>
		public ScalingMinScrollListItemRenderer(GalrozaMiniScrollListBox list) : base(list)
		{
		}
	}
}
