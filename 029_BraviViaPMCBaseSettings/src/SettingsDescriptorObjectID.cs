using BraviVia.OOF;

namespace BraviVia.PMC.Base.Settings
{
    /// <summary>
    /// Persistence IDs for objects of class <see cref="SettingsDescriptor"/>.
    /// The ID is the name of the setting.
    /// </summary>
    public class SettingsDescriptorObjectID : StringObjectID
	{
        /// <summary>
        /// Registers this ID type with the ID manager every time an instance is created.
        /// </summary>
        public SettingsDescriptorObjectID()
		{
            ObjectIDManager.Instance.AddType(this.GetType());
        }
    }
}
