/*
 * Shared factory that builds ToolTips for a control's ControlReference, using delay settings held
 * in one instance. Each SetToolTip call makes a new ToolTip with the current delays, so changing a
 * delay affects only later calls. A null or empty tip returns null and attaches nothing.
 */
using System.Windows.Forms;

namespace Elreno.Spezi.Controls.ToolTip
{
	public class ToolTipManager
	{
		private static ToolTipManager instance = new ToolTipManager();

		private int initialDelay = 1000;
		private int autoPopDelay = 5000;
		private int reshowDelay = 500;
		 
		private ToolTipManager()
		{}

		public static ToolTipManager Instance 
		{
			get { return instance; }
		}

		public System.Windows.Forms.ToolTip SetToolTip(IToolTipOwner control, string tip) 
		{
			if (tip == null || string.Empty == tip) return null;

			// The returned ToolTip is not kept here, so holding and disposing it is left to the
			// caller.
			System.Windows.Forms.ToolTip tooltip = new System.Windows.Forms.ToolTip();
			tooltip.AutoPopDelay = this.autoPopDelay;
			tooltip.InitialDelay = this.initialDelay;
			tooltip.ReshowDelay = this.reshowDelay;
			tooltip.ShowAlways = true;
			tooltip.SetToolTip(control.ControlReference, tip);
			return tooltip;
		}

		public int AutoPopDelay
		{
			get { return this.autoPopDelay;}
			set { this.autoPopDelay = value; }
		}

		public int InitialDelay
		{
			get { return this.initialDelay;}
			set { this.initialDelay = value; }
		}

		public int ReshowDelay 
		{
			get { return this.reshowDelay;}
			set { this.reshowDelay = value; }
		}
	}
}
