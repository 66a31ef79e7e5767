// Stands in for the ActiveX control PclePvrControl, the window a TaldeVel PVR shows its video in.
// It is a plain window here; its PVR control (GetPvrCtl) is the TaldeVel stand-in's
// PvrControlClass, which keeps the window it shows in. The renderers draw no picture.
using System;
using System.Windows.Forms;

namespace PclePvrControl
{
	public class CPclePvrControl : UserControl
	{
		private Interop.TaldeVel.PvrControlClass _pvrCtl;

		public CPclePvrControl()
		{
			BackColor = System.Drawing.Color.Black;
		}

		/// <summary>
		/// The PVR control of this window, made on first use.
		/// </summary>
		public Interop.TaldeVel.PvrControlClass GetPvrCtl()
		{
			if (_pvrCtl == null)
			{
				_pvrCtl = new Interop.TaldeVel.PvrControlClass();
				_pvrCtl.Window = this;
			}
			return _pvrCtl;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && _pvrCtl != null)
			{
				_pvrCtl.DeactivateWindow();
				_pvrCtl.Window = null;
			}
			base.Dispose(disposing);
		}
	}
}
