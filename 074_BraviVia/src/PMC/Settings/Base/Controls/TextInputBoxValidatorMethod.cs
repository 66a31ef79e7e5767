/*
 * Delegate for a check that accepts or rejects an entered string by returning a bool.
 */
using System.Windows.Forms;

namespace BraviVia.PMC.Settings.Base.Controls
{
	public delegate bool TextInputBoxValidatorMethod(string value);
}
