using System.Collections;

namespace BraviVia.PMC.Plugins.PVR.Teletext
{
    #region CTeletextContent
    /// <summary>
    /// This class represents a teletext content.
    /// </summary>
    public class TeletextContent
    {
        #region Instance member variables
        /// <summary>
        /// Holds TeletextChar items untyped; Replace in TeletextHeader casts each entry, so
        /// anything else added here breaks it.
        /// </summary>
        protected ArrayList _Chars;
        protected TeletextLink[] _QuickLinks;
        protected byte[] _rawHeader;
        protected string _strStatus;
        protected byte[] _DRCS;
        #endregion

        #region Construction
        /// <summary>
        /// C-tor for instance creation.
        /// </summary>
        public TeletextContent()
        {
            // The buffers are allocated once here, and the setters below copy into them rather
            // than swap the arrays, so references taken from the getters stay valid.
            _Chars = new ArrayList();
            // Six slots, all null until links are assigned.
            _QuickLinks = new TeletextLink[6];
            _rawHeader = new byte[40];
            // DRCS can only be filled through the array the getter returns, since it has no
            // setter.
            _DRCS = new byte[13500];
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the constituent characters.
        /// </summary>
        /// <value>The characters.</value>
        public ArrayList Characters
        {
            get { return _Chars; }
        }

        /// <summary>
        /// Gets or sets the quick links.
        /// </summary>
        /// <value>The quick links.</value>
        public TeletextLink[] QuickLinks
        {
            get { return _QuickLinks; }
            set
            {
                // Copies exactly six entries: a shorter array throws IndexOutOfRangeException, a
                // null one throws NullReferenceException, and extra entries are ignored.
                for (int i=0; i < 6; i++)
                {
                    _QuickLinks[i] = value[i];
                }
            }
        }

        /// <summary>
        /// Gets or sets the raw header.
        /// </summary>
        /// <value>The raw header.</value>
        public byte[] RawHeader
        {
            get { return _rawHeader; }
            set 
            {
                // Copies exactly 40 bytes under the same rule: fewer throws, more are cut off.
                for (int i = 0; i < 40; ++i)
                {
                    _rawHeader[i] = value[i];
                }
            }
        }

        /// <summary>
        /// Gets the DRCS.
        /// </summary>
        /// <value>The DRCS.</value>
        public byte[] DRCS
        {
            get { return _DRCS; }
        }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>The status.</value>
        public string Status
        {
            get { return _strStatus; }
            set { _strStatus = value; }
        }
        #endregion
    }
    #endregion CTeletextContent
}
