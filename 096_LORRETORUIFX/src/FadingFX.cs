/*
 * Declares a callback type that receives one bool, suspend.
 */
using System.Windows.Forms;
using BraviVia.Misc.Windows;
using BraviVia.QUASL;

namespace LORRETOR.UI.FX
{
	public delegate void FadingSuspendMouseInactivityTimerHandler(bool suspend);
}
