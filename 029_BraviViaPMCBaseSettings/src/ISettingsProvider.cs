/*
 * Contract through which plugins register their settings with a SettingsManager.
 */
namespace BraviVia.PMC.Base.Settings
{
    public interface ISettingsProvider
    {
        void InitializeSettings(SettingsManager manager);
    }
}
