namespace BraviVia.PMC.Plugins.PVR.Teletext
{
    #region CTeletextPage
    /// <summary>
    /// This class represents a teletext page.
    /// </summary>
    public class TeletextPage : TeletextContent
    {
        /// <summary>
        /// Page and subpage are fixed at construction and have no setters, so a page keeps its
        /// identity while its contents change.
        /// </summary>
        private int _pageNumber;
        private int _subpageNumber;

        /// <summary>
        /// C-tor for intance creation.
        /// </summary>
        /// <param name="pageNumber">The page number.</param>
        /// <param name="subpageNumber">The subpage number.</param>
        public TeletextPage(int pageNumber, int subpageNumber)
        {
            // Values are stored as given with no range check; a zero or negative number is
            // accepted.
            _pageNumber = pageNumber;
            _subpageNumber = subpageNumber;
        }

        /// <summary>
        /// Gets the page number.
        /// </summary>
        /// <value>The page number.</value>
        public int PageNumber { get { return _pageNumber; } }
        /// <summary>
        /// Gets the subpage number.
        /// </summary>
        /// <value>The subpage number.</value>
        public int SubpageNumber { get { return _subpageNumber; } }
    }
    #endregion CTeletextPage
}
