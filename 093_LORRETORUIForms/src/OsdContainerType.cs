/*
 * Defines two container resolution kinds an OsdContainerType value can name: LowRes and HiRes.
 */
namespace LORRETOR.UI.Forms
{
	public enum OsdContainerType
	{
		LowRes,
		HiRes,
	}

}
