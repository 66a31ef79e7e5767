namespace BraviVia.RALRONOR
{
    /// <summary>
    /// Settings event delegate type
    /// </summary>
	public delegate void SettingsEventHandler(object sender, object item);
}
