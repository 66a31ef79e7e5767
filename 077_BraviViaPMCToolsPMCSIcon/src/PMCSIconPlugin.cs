/*
 * Defines a shutdown-confirmation callback type and a plugin contract that builds a menu.
 */
using System.Windows.Forms;

namespace BraviVia.PMC.Tools.PMCSIcon
{
	public delegate bool ShutdownVerificationMethod();

	public interface IPMCSIconPlugin
	{
		MenuItem CreateMenu();
	}
}
