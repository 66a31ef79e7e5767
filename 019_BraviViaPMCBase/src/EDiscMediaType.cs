/*
 * Internal numbering of optical disc media kinds (CD, DVD and dual-layer variants), with zero
 * meaning unknown.
 */
namespace BraviVia.PMC.Base
{
	internal enum EDiscMediaType
	{
		dbmUnknown = 0,
		dbmCDR = 1,
		dbmCDRW = 2,
		dbmCDROM = 3,
		dbmDVDR = 4,
		dbmDVDRW = 5,
		dbmDVDPLUSRW = 6,
		dbmDVDRAM = 7,
		dbmDVDROM = 8,
		dbmDVDPLUSR = 9,
		dbmMRW = 10,
		dbmDDCDROM = 11,
		dbmDDCDR = 12,
		dbmDDCDRW = 13,
		dbmDVDRDL = 14,
		dbmDVDRWDL = 15,
		dbmDVDPLUSRDL = 16,
		dbmDVDPLUSRWDL = 17,
	}
}
