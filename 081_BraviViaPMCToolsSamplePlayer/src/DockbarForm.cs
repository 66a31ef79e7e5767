using System;
using System.Windows.Forms;

namespace BraviVia.PMC.Tools.SamplePlayer
{
	/// <summary>
	/// CustomizableForm with a Dockbar on each of its four edges.
	/// </summary>
	public class DockbarForm : CustomizableForm
	{
		private Dockbar[] _dockbars = new Dockbar[4];

		public DockbarForm()
		{
			foreach (DockbarPosition position in Enum.GetValues(typeof(DockbarPosition)))
			{
				_dockbars[(int)position] = new Dockbar(position);
				Controls.Add(_dockbars[(int)position]);
			}
		}

		public Dockbar GetDockbar(DockbarPosition position)
		{
			return _dockbars[(int)position];
		}
	}
}
