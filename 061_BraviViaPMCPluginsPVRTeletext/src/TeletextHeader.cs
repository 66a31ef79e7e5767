namespace BraviVia.PMC.Plugins.PVR.Teletext
{
    #region CTeletextHeader
    /// <summary>
    /// This class represents a teletext header.
    /// </summary>
    public class TeletextHeader : TeletextContent
    {
        #region Construction
        /// <summary>
        /// C-tor for instance creation
        /// </summary>
        public TeletextHeader()
        {
        }
        #endregion

        #region Operation

        /// <summary>
        /// Replaces the specified string status.
        /// </summary>
        /// <param name="strStatus">The string status.</param>
        /// <param name="nCount">The count.</param>
        public void Replace(string strStatus, int nCount)
        {
            // Writes the first nCount characters of strStatus over the codes of the first nCount
            // header characters, in list order.
            int nPos = 0;
            foreach (TeletextChar ttchr in _Chars)
            {
                // Stops at nCount even when strStatus is longer; when the list is shorter, the
                // loop ends early without error.
                if (nPos >= nCount)
                {
                    break;
                }
                // The code is the char value minus 32, e.g. 'A' (65) gives 33 and a space gives 0.
                // nCount must not exceed strStatus.Length, otherwise indexing throws.
                ttchr.Code = (strStatus[nPos] - 32);
                ++nPos;
            }
        }
        #endregion
    }
    #endregion CTeletextHeader
}
