namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Size modes.
	/// </summary>
	public enum FormMode
	{
		/// <summary>
		/// Ten foot form mode.
		/// </summary>
		TenFt = 0,
		
		/// <summary>
		/// Two foot form mode.
		/// </summary>
		TwoFt = 1
	}

}
