/*
 * Base user control for settings pages. On activation it logs to DebugView and stores its
 * top-level control in a static that all panels share. AdjustTopLevelControl fixes the hosting
 * form's width at 868 and keeps its height between 570 and 2000.
 */
using System.Drawing;
using System.Windows.Forms;
using BraviVia.PMC.Settings.DebugView;

namespace BraviVia.PMC.Settings
{
	public class SettingsPanel : System.Windows.Forms.UserControl
	{

		static System.Windows.Forms.Control _globalTopLevelControl = null;
		public static System.Windows.Forms.Control GlobalTopLevelControl
		{
			get { return _globalTopLevelControl; }
			set	{ _globalTopLevelControl = value; }
		}


		virtual public void OnActivated()
		{
			DebugView.DebugView.WriteLine(this.GetType().Name + ".OnActivated() called");
			GlobalTopLevelControl = TopLevelControl;
		}

		virtual public void OnDeactivated()
		{
		}

		public SettingsPanel()
		{
		}
		protected void AdjustTopLevelControl()
		{
            // Nothing is resized when the top-level control is not a Form.
            Form container = TopLevelControl as Form;
			if(container!=null)
			{
				container.MinimumSize = new Size(868, 570);
				container.MaximumSize = new Size(868, 2000);
			}
		}

		virtual public void Apply() {}
		virtual public void Reset() {}
		virtual public void Cancel() {}
	}
}
