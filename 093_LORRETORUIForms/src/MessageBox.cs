using LORRETOR.Controller;
using LORRETOR.UI.Forms;
using LORRETOR.UI.Palettes;
using BraviVia.Translation;
using System.Windows.Forms;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// PleaseWait is used together with the Wait icon type for progress dialogs.
	/// </summary>
	public enum MessageBoxMode
	{
		Horizontal,
		Vertical,
        PleaseWait,
	}

    /// <summary>
    /// Indicates the exact size of the MessageBox
    /// </summary>
	public enum MessageBoxType
	{
		/// <summary>
		/// Two feet size
		/// </summary>
		TwoFt = 2,
		/// <summary>
		/// Ten feet size
		/// </summary>
		TenFt = 10,
	}

	public enum MessageBoxIconType
	{
		None,
		Error,
		Exclamation,
		Warning,
		Information,
		Wait,
		Question,
	}

	/// <summary>
	/// Zero-based, so FirstButton is 0, while MessageBoxResult.FirstButton is 1 because None comes
	/// first there.
	/// </summary>
	public enum MessageBoxButtonType
	{
		FirstButton,
		SecondButton,
		ThirdButton,
		ForthButton,
	}

	/// <summary>
	/// None is the result when no button was chosen.
	/// </summary>
	public enum MessageBoxResult
	{
		None,
		FirstButton,
		SecondButton,
		ThirdButton,
		FourthButton
	}

}
