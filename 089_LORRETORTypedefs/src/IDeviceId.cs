/*
 * Identifies a capture device by a fixed name and a friendly name that callers can change.
 */
namespace LORRETOR.Typedefs
{
	public interface IDeviceId
	{
        string DeviceName
        {
            get;
        }

        string FriendlyDeviceName
        {
            get;
            set;
        }
        new string ToString();
    }
}
