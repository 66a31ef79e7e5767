namespace BraviVia.RALRONOR
{
	/// <summary>
    /// Summary description for ISettingsPlugin.
	/// </summary>
	public interface ISettingsPlugin
	{
        /// <summary>
        /// Called with the manager the plug-in adds its pages to.
        /// </summary>
        void Initialize(ISettingsManager sm);
        void Shutdown();
	}
}
