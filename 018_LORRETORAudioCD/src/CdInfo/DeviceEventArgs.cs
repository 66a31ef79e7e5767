/*
 * Defines the internal disc-change event: a handler delegate, an enum telling insertion from
 * removal, and an args class holding that kind and the drive letter, both fixed at construction
 * and read-only afterwards.
 */
namespace LORRETOR.AudioCD.CdInfo
{
      internal delegate void DeviceChangeEventHandler(object sender, DeviceChangeEventArgs ea);
            
      internal  enum DeviceChangeEventType : int
      {
            /// <summary>
            /// With no values given, DeviceInserted is 0 and DeviceRemoved is 1.
            /// </summary>
            DeviceInserted, 
            DeviceRemoved
      } 

      /// <summary>
      /// A disc put into or taken out of the drive with this letter.
      /// </summary>
      internal class DeviceChangeEventArgs : System.EventArgs
      {
            private DeviceChangeEventType changeType;
            private char drive;

            public DeviceChangeEventArgs(DeviceChangeEventType changeType, char drive)
            {
                  this.changeType = changeType;
                  this.drive = drive;
            }

            public DeviceChangeEventType ChangeType
            {
                  get { return changeType; }
            }

            public char Drive
            {
                  get { return drive; }
            }
      }
}
