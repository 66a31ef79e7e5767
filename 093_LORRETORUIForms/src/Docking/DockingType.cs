using System;

namespace LORRETOR.UI.Docking
{
	/// <summary>
	/// How a form registered with the DockingManager docks: to which edge of the main (owner)
	/// form, whether it is bound to it (Owner), moves freely (FreeDock) and is kept inside the
	/// screen when moved by keys (ScrollAssist).
	/// </summary>
	[Flags]
	public enum DockingType
	{
		None = 0,
		Top = 1,
		Bottom = 2,
		Left = 4,
		Right = 8,
		Owner = 16,
		FreeDock = 32,
		ScrollAssist = 64
	}

	public delegate void FormDockedStateEventHandler(System.Windows.Forms.Form aForm, DockingState aDockingState);
	public delegate void FormStateEventHandler(System.Windows.Forms.Form aForm, string aFormId, FormState aFormState);
}
