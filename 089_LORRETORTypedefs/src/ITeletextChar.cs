/*
 * One teletext screen cell: a character code plus colors and display attributes such as flashing,
 * double size, conceal and underline.
 */
namespace LORRETOR.Typedefs
{
	public interface ITeletextChar
	{
		/// <summary>
		/// The Set overloads write the code, and the second also passes a color as an int.
		/// </summary>
		void Set(int aCode);
		void Set(int aCode, int aColor);

		uint BackgroundColor { get; } 
		int Code { get; set; } 

		bool Conceal { get; }
		int DiaMark { get; }
		bool DoubleHeight { get; }
		bool DoubleWidth { get; }
		bool Flashing { get; }
		int FlashingFrequency { get; }
		uint ForegroundColor { get; }
		bool LineDoubleHeight { get; }
		bool Underline { get; }
		bool Visible { get; }
		char WideChar { get; }

	}

}
