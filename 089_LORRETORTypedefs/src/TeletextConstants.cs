/*
 * Fixed numbers for teletext layout, page range, page navigation and key or character codes.
 */
namespace LORRETOR.Typedefs
{
    public class TeletextConstants
    {
        /// <summary>
        /// A full row spans 40 × 15 = 600 units and the grid 26 × 18 = 468.
        /// </summary>
        public const int CHAR_WIDTH = 15;
        public const int CHAR_HEIGHT = 18;
        public const int COL_COUNT = 40;
        public const int ROW_COUNT = 26;
        /// <summary>
        /// Row 24 lies inside the 26-row grid.
        /// </summary>
        public const int LINKS_ROW = 24;

        public const int MIN_PAGE_NR = 100;
        public const int MAX_PAGE_NR = 900;

        /// <summary>
        /// 999 and 1001 lie outside the 100–900 page range, so they cannot clash with a real page.
        /// </summary>
        public const int PREVIOUS_PAGE = 999;
        public const int NEXT_PAGE = 1001;

        public const int CODE_SPACE = 0;
        public const int CODE_MINUS = 13;
        public const int CODE_DIV = 15;
        /// <summary>
        /// Digits are consecutive, so digit d has code 16 + d; for example, 7 maps to 23.
        /// </summary>
        public const int CODE_ZERO = 16;
        public const int CODE_NINE = 25;
        public const int CODE_COLON = 26;

        /// <summary>
        /// Adding 0x100 puts these codes at 269, 331 and 347, above any one-byte code.
        /// </summary>
        public const int CODE_HOME = 0x100 + 13;
        public const int CODE_LEFT = 0x100 + 75;
        public const int CODE_RIGHT = 0x100 + 91;
    }
}
