using BraviVia.PMC.Base.Teletext;

namespace BraviVia.PMC.Plugins.PVR.Teletext
{
    #region CTeletextChar
    /// <summary>
    /// This class represents a teletext character.
    /// </summary>
    public class TeletextChar : ITeletextCharacter
    {
        /// <summary>
        /// Each field keeps the default of its type until set, so a new character is code 0, colour
        /// 0, and not flashing, concealed or hidden.
        /// </summary>
        private int    m_nCode;
        private int    m_nDiaMark;
        private bool   m_bUnderline;
        private uint   m_nForegroundColor;
        private uint   m_nBackgroundColor;
        private bool   m_bLineDoubleHeight;
        private bool   m_bDoubleHeight;
        private bool   m_bDoubleWidth;
        private bool   m_bInvisible;
        private bool   m_bConceal;
        private bool   m_bFlashing;
        private int    m_nFlashingFreq;
        /// <summary>
        /// Stored apart from Code and never derived from it, so the caller must keep the two in
        /// step when either changes.
        /// </summary>
        private char   m_nWideChar;

        /// <summary>
        /// C-tor for instance creation.
        /// </summary>
        public TeletextChar()
        {
            // Only restates the field default; every other attribute also starts at its type
            // default.
            m_bUnderline = false;
        }

        /// <summary>
        /// Gets or sets wide unicode character.
        /// </summary>
        /// <value>The unicode character.</value>
        public char WideChar
        {
            get { return m_nWideChar; }
            set { m_nWideChar = value; }
        }

        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>The code.</value>
        public int Code
        {
            get { return m_nCode; }
            set { m_nCode = value; }
        }

        /// <summary>
        /// Gets or sets the dia mark.
        /// </summary>
        /// <value>The dia mark.</value>
        public int DiaMark
        {
            get { return m_nDiaMark; }
            set { m_nDiaMark = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="TeletextChar"/> is underline.
        /// </summary>
        /// <value>
        ///     <c>true</c> if underline; otherwise, <c>false</c>.
        /// </value>
        public bool Underline
        {
            get { return m_bUnderline; }
            set { m_bUnderline = value; }
        }

        /// <summary>
        /// Gets or sets the foreground color.
        /// </summary>
        /// <value>The foreground color.</value>
        public uint ForegroundColor
        {
            // Colours are kept as raw unsigned values with no conversion here; their packing is
            // left to the code that reads them.
            get { return m_nForegroundColor; }
            set { m_nForegroundColor = value; }
        }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        /// <value>The background color.</value>
        public uint BackgroundColor
        {
            get { return m_nBackgroundColor; }
            set { m_nBackgroundColor = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [line double height].
        /// </summary>
        /// <value>
        ///     <c>true</c> if line is double high; otherwise, <c>false</c>.
        /// </value>
        public bool LineDoubleHeight
        {
            // Kept apart from DoubleHeight: one marks the whole row, the other this character, and
            // setting one never changes the other.
            get { return m_bLineDoubleHeight; }
            set { m_bLineDoubleHeight = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [double height].
        /// </summary>
        /// <value>
        ///     <c>true</c> if double high; otherwise, <c>false</c>.
        /// </value>
        public bool DoubleHeight 
        {
            get { return m_bDoubleHeight; }
            set { m_bDoubleHeight = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [double width].
        /// </summary>
        /// <value>
        ///     <c>true</c> if double width; otherwise, <c>false</c>.
        /// </value>
        public bool DoubleWidth // Das Zeichen ist doppelt breit
        {
            get { return m_bDoubleWidth; }
            set { m_bDoubleWidth = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="TeletextChar"/> is visible.
        /// </summary>
        /// <value>
        ///     <c>true</c> if visible; otherwise, <c>false</c>.
        /// </value>
        public bool Visible
        {
            // Visible has no field of its own and always mirrors Invisible, so setting Visible =
            // true clears Invisible and the reverse.
            get { return !Invisible; }
            set { Invisible = !value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [conceal].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [conceal]; otherwise, <c>false</c>.
        /// </value>
        public bool Conceal
        {
            // Independent of Invisible; a concealed character stays Visible unless Invisible is
            // set too.
            get { return m_bConceal; }
            set { m_bConceal = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="TeletextChar"/> is flashing.
        /// </summary>
        /// <value>
        ///     <c>true</c> if flashing; otherwise, <c>false</c>.
        /// </value>
        public bool Flashing // Das Zeichen soll blinken
        {
            get { return m_bFlashing; }
            set { m_bFlashing = value; }
        }

        /// <summary>
        /// Gets or sets the flashing frequency.
        /// </summary>
        /// <value>The flashing frequency.</value>
        public int FlashingFrequency
        {
            // Stored regardless of Flashing, so a non-zero frequency has no meaning of its own
            // while Flashing is false.
            get { return m_nFlashingFreq; }
            set { m_nFlashingFreq = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="TeletextChar"/> is invisible.
        /// </summary>
        /// <value>
        ///     <c>true</c> if invisible; otherwise, <c>false</c>.
        /// </value>
        public bool Invisible // Das Zeichen wird ausgeblendet
        {
            get { return m_bInvisible; }
            set { m_bInvisible = value; }
        }
    }
    #endregion CTeletextChar
}
