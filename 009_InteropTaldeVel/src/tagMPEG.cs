namespace Interop.TaldeVel
{
    /// <summary>
    /// Values of the MPEG compressor's "Audio.Mode" parameter.
    /// </summary>
    public enum tagMPEGMPAMode
    {
        FULL_STEREO = 0,
    }

    /// <summary>
    /// Values of the MPEG compressor's "Video.Type" parameter.
    /// </summary>
    public enum tagMPEGVideoType
    {
        MPEG1 = 1,
        DVD = 3,
    }
}
