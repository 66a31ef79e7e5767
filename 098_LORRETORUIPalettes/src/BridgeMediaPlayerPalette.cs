/*
 * Media-player variant of BridgePlayerPalette: it sends the same messages, but Show and Hide
 * identify the palette as MEDIA_PALETTE.
 */
namespace LORRETOR.UI.Palettes
{
	public class BridgeMediaPlayerPalette : BridgePlayerPalette
	{
		public BridgeMediaPlayerPalette()
		{
		}

		public BridgeMediaPlayerPalette(bool isReceivingEnabled) : base(isReceivingEnabled)
		{
		}

		protected override int GetPaletteType()
		{
			return (int)PaletteMessageConverter.PaletteType.MEDIA_PALETTE;
		}
	}
}
