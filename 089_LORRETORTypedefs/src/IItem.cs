/*
 * Base of the browsable tree: every item has a display name, a full path and its parent folder.
 * The type also has a playability flag, a serial number, an alternate image string and its own
 * IsEqual comparison.
 */
namespace LORRETOR.Typedefs
{
    public interface IItem
    {

        string DisplayName
        {
            get;
        }

        string FullPath
        {
            get;
        }

        IFolder Parent
        {
            get;
        }

        bool IsPlayable
        {
            get;
        }

        int SerialNumber
        {
            get;
        }

        string AltImage
        {
            get;
        }

        bool IsEqual(IItem anItem);
    }
}
