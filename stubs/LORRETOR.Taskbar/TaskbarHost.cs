// Stands in for the Windows taskbar deskband host that creates the taskbar palette (075): the host's
// interfaces, a container window at the taskbar's place, and the launcher that makes the control by name.
using System;
using System.Drawing;
using System.Windows.Forms;
using BraviVia.PMC.Base.IPC.WinMessages;

namespace LORRETOR.Taskbar
{
	/// <summary>
	/// The control a container hosts (075 TaskbarUI).
	/// </summary>
	public interface ITaskbarControl
	{
		Control GetControl();
		void Initialize();
		void Uninitialize(bool parentDisposing);
		void SetContainer(ITaskbarContainer container);
		void Ping(int clientId);
	}

	/// <summary>
	/// What the hosted control asks of its container.
	/// </summary>
	public interface ITaskbarContainer
	{
		int Id { get; }
		bool ContainerVisible { get; }
		void ShowContainer();
		void HideContainer();
		void RefreshContainer();
	}

	/// <summary>
	/// The taskbar: a borderless window at the lower right of the screen, named as the program looks
	/// for it (the window search of stubs/win32 goes by name: "Shell_TrayWnd" holding "ReBarWindow32"),
	/// whose deskband window, the rebar's child, holds the control's panel. The program finds the
	/// deskband window and sends it the palette id query (TASKBAR_PALETTE_ID, wparam its receiver
	/// window), which is handed on to the control as a ping.
	/// </summary>
	public class TaskbarContainer : Form, ITaskbarContainer
	{
		private ITaskbarControl control;
		private Control band;

		public TaskbarContainer(ITaskbarControl control)
		{
			this.control = control;
			Text = "Shell_TrayWnd";
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			TopMost = true;
			StartPosition = FormStartPosition.Manual;
			Control rebar = new Control("ReBarWindow32");
			rebar.Dock = DockStyle.Fill;
			band = new Band(control);
			band.Dock = DockStyle.Fill;
			rebar.Controls.Add(band);
			Controls.Add(rebar);
			control.SetContainer(this);
			control.Initialize();
			band.Controls.Add(control.GetControl());
			RefreshContainer();
		}

		public int Id
		{
			get { return Handle.ToInt32(); }
		}

		public bool ContainerVisible
		{
			get { return Visible; }
		}

		/// <summary>
		/// The control may hold another palette since the last call, so its panel is fitted first.
		/// </summary>
		public void ShowContainer()
		{
			RefreshContainer();
			Show();
		}

		public void HideContainer()
		{
			Hide();
		}

		/// <summary>
		/// Fits the window to the control's panel, which may be another palette than before.
		/// </summary>
		public void RefreshContainer()
		{
			Control panel = control.GetControl();
			if (panel.Parent != band)
			{
				band.Controls.Clear();
				band.Controls.Add(panel);
			}
			panel.Location = Point.Empty;
			ClientSize = panel.Size;
			Rectangle area = Screen.PrimaryScreen.Bounds;
			Location = new Point(area.Right - Width, area.Bottom - Height);
		}

		protected override void OnClosed(EventArgs e)
		{
			control.Uninitialize(true);
			base.OnClosed(e);
		}

		/// <summary>
		/// The deskband window. The query reaches its DefWndProc, as a message of the number does on Windows (the stand-in of
		/// user32 hands it there); Mono's own mouse-enter message, which has the query's number (0x401), never does.
		/// </summary>
		private class Band : Control
		{
			private ITaskbarControl control;

			public Band(ITaskbarControl control)
			{
				this.control = control;
			}

			protected override void DefWndProc(ref Message m)
			{
				if (m.Msg == (int)WinMappedMessages.TASKBAR_PALETTE_ID)
				{
					control.Ping(m.WParam.ToInt32());
				}
				base.DefWndProc(ref m);
			}
		}
	}
}

namespace LORRETOR.UI.Helpers
{
	using LORRETOR.Taskbar;

	/// <summary>
	/// Makes the taskbar control by type name on this (STA) thread and binds it to a container.
	/// </summary>
	public class STAThreadLauncher
	{
		public const string TaskbarControlType = "LORRETOR.Taskbar.Palette.TaskbarUI, LORRETOR.Taskbar.Palette";

		public static TaskbarContainer Launch(string typeName)
		{
			ITaskbarControl control = (ITaskbarControl)Activator.CreateInstance(Type.GetType(typeName, true));
			return new TaskbarContainer(control);
		}

		[STAThread]
		public static void Main(string[] args)
		{
			Application.Run(Launch(args.Length > 0 ? args[0] : TaskbarControlType));
		}
	}
}
