/*
 * Broadcast signal kinds, with Unknwown as the fallback value.
 */
namespace LORRETOR.Typedefs
{
	public enum SignalType
	{
		FmRadio,
		AnalogTv,
		DVBT,
		DVBS,
		Unknwown
	}
}
