using System;

namespace BraviVia.PMC.UI.Forms
{
	/// <summary>
	/// represents the event arguments for a disk related event
	/// </summary>
	public class DiskEventArgs : EventArgs
	{
		/// <summary>
		/// The serial number is kept as a signed int, so large volume serials can come out
		/// negative.
		/// </summary>
		public DiskEventArgs(string aDriveLetter, int aSerialNumber)
		{
			driveLetter = aDriveLetter;
			serialNumber = aSerialNumber;
		}

		public string DriveLetter
		{
			get{ return driveLetter; }
		}

		/// <summary>
		///  serialNumber is the volume serial number of the disk. 
        ///  Every volume that is formatted with a file system is assigned an identification number when it is formatted. 
        ///  This number corresponds to the file and date the volume was formatted.   
		/// </summary>
		public int SerialNumber
		{
			get{ return serialNumber; }
		}

		/// <summary>
		/// the drive-letter/path of the media the event took place on
		/// </summary>
		private string driveLetter;

		/// <summary>
		/// the volume serial number of the media the event took place on
		/// </summary>
		private int serialNumber;
	}
}
