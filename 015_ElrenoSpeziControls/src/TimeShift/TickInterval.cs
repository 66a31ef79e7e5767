/*
 * Each member's value matches the minute count in its name, so EveryHour is 60.
 */
namespace Elreno.Spezi.Controls.TimeShift {
	public enum TickInterval {
		EveryHour = 60,
		Every15Minutes = 15,
		Every10Minutes = 10,
		Every5Minutes = 5
	}
}
