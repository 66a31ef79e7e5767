/*
 * Mirrors Windows device-broadcast constants: header device-type codes and volume flags marking
 * media or network changes.
 */
namespace LORRETOR.AudioCD.CdInfo
{
	internal enum DeviceType : uint{
	  DBT_DEVTYP_OEM         = 0x00000000,
	  DBT_DEVTYP_DEVNODE     = 0x00000001, 
	  DBT_DEVTYP_VOLUME      = 0x00000002, 
	  DBT_DEVTYP_PORT        = 0x00000003, 
	  DBT_DEVTYP_NET         = 0x00000004
	}

	internal enum VolumeChangeFlags : ushort
	{
	  DBTF_MEDIA =0x0001, 
	  DBTF_NET = 0x0002
	}

}
