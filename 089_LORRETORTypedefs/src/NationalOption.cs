/*
 * Teletext national character set choices; Auto is value 0 and therefore the default.
 */
namespace LORRETOR.Typedefs
{
	public enum NationalOption
	{
		Auto, 
		Arabic,
		CzechSlovak,
		English,
		Estonian,
		French,
		German,
		Greek,
		Hebrew,
		Italian,
		LettishLithuanian,
		Polish,
		PortugueseSpanish,
		Romanian,
		RussianBulgarian,
		SerbianCroatianSlovenian,
		SwedishFinnishHungarian,
		Turkish,
		Ukrainian,

	}
}
