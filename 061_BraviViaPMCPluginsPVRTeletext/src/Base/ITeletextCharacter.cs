namespace BraviVia.PMC.Base.Teletext
{
	/// <summary>
	/// One cell of a decoded teletext page, as the page views read it. Colours are packed
	/// 0xAARRGGBB with four bits a channel (e.g. 0x0F0F0000 is red).
	/// </summary>
	public interface ITeletextCharacter
	{
		int Code { get; }
		int DiaMark { get; }
		uint ForegroundColor { get; }
		uint BackgroundColor { get; }
		bool Underline { get; }
		bool LineDoubleHeight { get; }
		bool DoubleHeight { get; }
		bool DoubleWidth { get; }
		bool Visible { get; }
		bool Conceal { get; }
		bool Flashing { get; }
		int FlashingFrequency { get; }
		char WideChar { get; }
	}
}
