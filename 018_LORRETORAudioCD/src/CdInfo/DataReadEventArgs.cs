namespace LORRETOR.AudioCD.CdInfo
{
    /// <summary>
    /// Signature for handlers that receive data read from the CD.
    /// </summary>
    public delegate void CdDataReadEventHandler(object sender, DataReadEventArgs ea);

    /// <summary>
    /// A block of data read from the CD and the number of its bytes that hold data.
    /// </summary>
    public class DataReadEventArgs : System.EventArgs
    {
        private byte[] data;
        private uint dataSize;

        public DataReadEventArgs(byte[] data, uint size)
        {
            this.data = data;
            this.dataSize = size;
        }

        public byte[] Data
        {
            get { return data; }
        }

        public uint DataSize
        {
            get { return dataSize; }
        }
    }
}
