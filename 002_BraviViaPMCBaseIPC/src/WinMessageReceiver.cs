using System.ComponentModel;
using System.Windows.Forms;

namespace BraviVia.PMC.Base.IPC
{
	public delegate void MessageReceivedHandler(int sender, int message, int wparam, int lparam);

	/// <summary>
	/// Hidden control that receives window messages sent by other processes.
	/// </summary>
	public class WinMessageReceiver : System.Windows.Forms.UserControl
	{
		const int WM_COPYDATA				=	0x004A;

		public event MessageReceivedHandler MessageReceived;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		protected WinMessageReceiver()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Inits the form, even if it's not active
			this.CreateControl();
		}

		private static WinMessageReceiver instance;
 
		public static WinMessageReceiver Instance
		{
			get 
			{ 
				if (instance == null)
				{
					// The window is created on the thread that first reads Instance, so messages
					// arrive through that thread's message loop.
					instance = new WinMessageReceiver();
				}
				return instance;
			}
		}
 
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		protected override void DefWndProc(ref Message m)
		{
			// Messages from 0x400 up are application-defined; only those and WM_COPYDATA reach
			// subscribers, and every other message goes straight to default handling.
			if (m.Msg >= 0x400 || m.Msg == WM_COPYDATA)
			{
				if (MessageReceived != null)
					MessageReceived(unchecked((int)m.HWnd.ToInt64()),m.Msg,unchecked((int)m.WParam.ToInt64()), unchecked((int)m.LParam.ToInt64()));
			}

			// Runs for every message, after any subscribers return.
			base.DefWndProc(ref m);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
