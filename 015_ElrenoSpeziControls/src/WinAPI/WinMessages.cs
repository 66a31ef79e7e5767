namespace Elreno.Spezi.Controls.WinAPI
{
	/// <summary>
	/// Window messages the controls handle or send.
	/// </summary>
	public enum WinMessages
	{
		WM_PAINT = 0x000F,
		WM_MOUSEMOVE = 0x0200,
		WM_LBUTTONDOWN = 0x0201,
		WM_LBUTTONUP = 0x0202,
		WM_LBUTTONDBLCLK = 0x0203,
		WM_RBUTTONDOWN = 0x0204,
		WM_RBUTTONUP = 0x0205,
		WM_MOUSELEAVE = 0x02A3,
		WM_PRINT = 0x0317
	}

	/// <summary>
	/// Edit control messages.
	/// </summary>
	public enum WM
	{
		EM_POSFROMCHAR = 0x00D6
	}
}
