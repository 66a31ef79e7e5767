namespace LORRETOR.AudioCD.CdInfo
{
      internal delegate void DeviceChangeEventHandler(object sender, DeviceChangeEventArgs ea);
            
      /// <summary>
      /// Tells whether a device change is an insertion or a removal.
      /// </summary>
      internal  enum DeviceChangeEventType : int
      {
            DeviceInserted, 
            DeviceRemoved
      } 
}
