namespace LORRETOR.AudioCD.CdInfo
{
    /// <summary>
    /// Signature for handlers that receive data read from the CD.
    /// </summary>
    public delegate void CdDataReadEventHandler(object sender, DataReadEventArgs ea);
}
