/*
 * Declares a callback type that is passed the NumericInput instance it concerns.
 */
namespace LORRETOR.UI.Forms
{
	public delegate void NumericInputEvent(NumericInput aNumericInput);
}
