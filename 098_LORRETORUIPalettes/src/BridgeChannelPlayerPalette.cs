/*
 * Channel-player variant of BridgePlayerPalette: it sends the same messages, but Show and Hide
 * identify the palette as CHANNEL_PALETTE.
 */
namespace LORRETOR.UI.Palettes
{
	public class BridgeChannelPlayerPalette : BridgePlayerPalette
	{
		public BridgeChannelPlayerPalette()
		{
		}

		public BridgeChannelPlayerPalette(bool isReceivingEnabled) : base(isReceivingEnabled)
		{
		}

		protected override int GetPaletteType()
		{
			return (int)PaletteMessageConverter.PaletteType.CHANNEL_PALETTE;
		}
	}
}
