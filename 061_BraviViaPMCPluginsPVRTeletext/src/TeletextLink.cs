namespace BraviVia.PMC.Plugins.PVR.Teletext
{
    #region CTeletextLink
    /// <summary>
    /// This class represents a link in the teletext page.
    /// </summary>
    public class TeletextLink
    {
        /// <summary>
        /// Page and subpage start at zero and are stored as given; no range check is made, so a
        /// link holds whatever number the caller sets.
        /// </summary>
        private int m_nPage;
        private int m_nSubPage;

        /// <summary>
        /// Gets or sets the page number.
        /// </summary>
        /// <value>The page number.</value>
        public int Page
        {
            get { return m_nPage; }
            set { m_nPage = value; }
        }

        /// <summary>
        /// Gets or sets the sub page number.
        /// </summary>
        /// <value>The sub page number.</value>
        public int SubPage
        {
            get { return m_nSubPage; }
            set { m_nSubPage = value; }
        }
    }
    #endregion CTeletextLink
}
