/*
 * Builds the persistence manager for SettingsDescriptor and attaches a registry wrapper rooted at
 * a fixed key under the current user's hive. It also registers the ID type with the ID manager.
 */
using Microsoft.Win32;
using BraviVia.OOF;

namespace BraviVia.PMC.Base.Settings
{
	/// <summary>
	/// Persistence manager of <see cref="SettingsDescriptor"/>. Handles the registry wrapper.
	/// </summary>
	public class SettingsDescriptorPersistenceManager : BasePersistenceManager
	{
		public SettingsDescriptorPersistenceManager() : base(typeof(SettingsDescriptor))
		{

			AddWrapper(new BaseWrapperWinReg(typeof(SettingsDescriptor), typeof(SettingsDescriptorObjectID),
				@"Software\Example Vendor\PMC2", Registry.CurrentUser, true));

            ObjectIDManager.Instance.AddType(typeof(SettingsDescriptorObjectID));
        }
    }
}
