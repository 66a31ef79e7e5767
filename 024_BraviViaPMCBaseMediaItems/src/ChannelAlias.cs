/*
 * Persistent record that ties a channel name to a descriptor name and a device name, stored
 * through the ADO, registry and file persistence attributes on each property. ChannelAliasManager
 * creates these records when a descriptor is attached to a channel with a different name. It looks
 * them up to map a descriptor back to its channel name and deletes them when the descriptor moves.
 * Each setter fires FirePropertyChange only when the value really changes.
 */
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
	/// <summary>
	/// Summary description for ChannelAlias.
	/// </summary>
	public class ChannelAlias : AbstractPersistentObject
	{
        /// <summary>
        /// Name of the channel the alias points to; this is the value ChannelAliasManager.GetString
        /// returns for a matching descriptor.
        /// </summary>
        private string _channelName = null;
        /// <summary>
        /// Trimmed name of the descriptor, as written by ChannelAliasManager.Add.
        /// </summary>
        private string _descriptorName = null;
        /// <summary>
        /// Empty when the descriptor exposes no readable DeviceName property.
        /// </summary>
        private string _deviceName = null;

		public ChannelAlias()
		{
		}

        /// <summary>
        /// A property for the channel name.
        /// </summary>
        [PersistentAttributeADO]
        [PersistentAttributeWinReg]
        [PersistentAttributeFile]
        public string ChannelName
        {
            get
            {
                return _channelName;
            }
            set
            {
                if (value != _channelName)
                {
                    string oldValue = _channelName;
                    _channelName = value;
					FirePropertyChange("ChannelName", oldValue, value);
                }
            }
        }

        /// <summary>
        /// A property for the channel descriptor name.
        /// </summary>
        [PersistentAttributeADO]
        [PersistentAttributeWinReg]
        [PersistentAttributeFile]
        public string DescriptorName
        {
            get
            {
                return _descriptorName;
            }
            set
            {
                if (value != _descriptorName)
                {
                    string oldValue = _descriptorName;
                    _descriptorName = value;
					FirePropertyChange("DescriptorName", oldValue, value);
                }
            }
        }

        /// <summary>
        /// A property for the device name.
        /// </summary>
        [PersistentAttributeADO]
        [PersistentAttributeWinReg]
        [PersistentAttributeFile]
        public string DeviceName
        {
            get
            {
                return _deviceName;
            }
            set
            {
                if (value != _deviceName)
                {
                    string oldValue = _deviceName;
                    _deviceName = value;
					FirePropertyChange("DeviceName", oldValue, value);
                }
            }
        }
	}
}
