/*
 * Tracks and switches the main form's window state through one shared instance. Maximized here
 * means a borderless form covering the primary monitor at (0,0), and the getter infers the state
 * from the form's size, not its WindowState. Initialize must be called before State is used. Each
 * switch first saves the bounds if the form is Normal, so returning to Normal restores them.
 */
using System.Windows.Forms;
using System.Drawing;

namespace LORRETOR.UI.FX
{
	public class WindowStateFX
	{
		public static WindowStateFX     GetInstance()
		{
			if (windowStateFX == null)
				windowStateFX = new WindowStateFX();

			return windowStateFX;
		}

		public void     Initialize(Form aForm)
		{
			theMainForm = aForm;
		}

		public FormWindowState     State
		{
			get
			{
				// A form the user sizes to exactly the monitor size also reads as Maximized.
				if (theMainForm.Size == SystemInformation.PrimaryMonitorSize)
					return FormWindowState.Maximized;
				else if (theMainForm.Size == SystemInformation.MinimizedWindowSize)
					return FormWindowState.Minimized;
				else
					return FormWindowState.Normal;
			}
			set
			{
				StoreRestoreBounds();

				switch (value)
				{
					case FormWindowState.Minimized:
						Minimize();
						break;
					case FormWindowState.Normal:
						Normalize();
						break;
					case FormWindowState.Maximized:
						Maximize();
						break;
				}
			}
		}

		private void Minimize()
		{
			theMainForm.WindowState = FormWindowState.Minimized;
		}

		private void Maximize()
		{
			theMainForm.WindowState = FormWindowState.Normal;
			theMainForm.SuspendLayout();
			theMainForm.FormBorderStyle = FormBorderStyle.None;
            theMainForm.Location = new Point(0, 0);
			theMainForm.Size = SystemInformation.PrimaryMonitorSize;
			theMainForm.ResumeLayout();
		}		

		private void Normalize()
		{
			theMainForm.WindowState = FormWindowState.Normal;
			theMainForm.SuspendLayout();
			theMainForm.FormBorderStyle = FormBorderStyle.FixedDialog;
			RestoreBounds();
			theMainForm.ResumeLayout();
		}
        
		private void     StoreRestoreBounds()
		{
			// Bounds are saved only from Normal, so maximizing twice keeps the bounds from before
			// the first maximize.
			if (State != FormWindowState.Normal)
				return;

			restorePoint = theMainForm.Location;
			restoreSize  = theMainForm.Size;
		}

		private void     RestoreBounds()
		{
			theMainForm.Location = restorePoint;
			theMainForm.Size = restoreSize;
		}
        
		static private WindowStateFX windowStateFX = null;

		private Form					theMainForm;
		private Size            restoreSize;
		private Point           restorePoint;
	}
}
