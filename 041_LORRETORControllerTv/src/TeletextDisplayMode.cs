using System.Drawing;
using System.Windows.Forms;

using LORRETOR.Typedefs;

namespace LORRETOR.Controller.Tv
{
    /// <summary>
    /// When the teletextpage changes this event is triggered, often while the page is
    /// continuously downloaded.
    /// </summary>
    /// <param name="aPageBitmap">The visual teletext bitmap in the specified pictureformat.</param>
    public delegate void TeletextPageChangedEventHandler(Bitmap aPageBitmap);

    /// <summary>
    /// Called when the numbers identifying the active teletext pagenumber, subpagenumber and
    /// number of subpages change.
    /// </summary>
    /// <param name="aPageNumber">The teletext pagenumber in BCD format.</param>
    /// <param name="aSubpageNumber">The teletext subpagenumber in BCD format.</param>
    /// <param name="aNumberOfSubpages">The number of subpages related to the current page.</param>
    public delegate void TeletextPageFiguresChangedEventHandler(int aPageNumber, int aSubpageNumber, int aNumberOfSubpages);

    /// <summary>
    /// Called when the teletext top (tableofcontents) is changed the received top data provide links to other pages.
    /// </summary>
    /// <param name="tableOfContents">The received teletext top.</param>
    public delegate void TeletextTopChangedEventHandler(ITeletextTop tableOfContents);

    /// <summary>
    /// Ocurre when the teletext controller is going to save the page to a file.
    /// </summary>
    /// <param name="aFileName">The selected filename for the file to be saved.</param>
    /// <returns>True if the save operation should proceed, false if has to be cancelled.</returns>
    public delegate bool BeforeSaveTeletextPageEventHandler(ref string aFileName);

    /// <summary>
    /// Enumeration with the Teletext Display Mode.
    /// </summary>
    public enum TeletextDisplayMode
    {
        /// <summary>
        /// The mode that disables the Teletext visibility.
        /// </summary>
        None = 3,
        /// <summary>
        /// The mode that shows only the Teletext page. The TV signal outside the Teletext window will not appear.
        /// </summary>
        Standalone = 1,
        /// <summary>
        /// The mode that shows the Teletext window over the video. No transparency. TV signal will appear outside the Teletext window .
        /// </summary>
        OverTv = 0,
        /// <summary>
        /// The mode that shows the Teletext window over the video with transparency. TV signal can be seen outside the Teletext window .
        /// </summary>
        TransparentOverTv = 2
    };

    /// <summary>
    /// RGB Color Surcture.
    /// </summary>
    public struct Pixel24bppRgb
    {
        /// <summary>
        /// B
        /// </summary>
        public byte B;
        /// <summary>
        /// G
        /// </summary>
        public byte G;
        /// <summary>
        /// R
        /// </summary>
        public byte R;
    } ;

    /// <summary>
    /// ARGB Color Surcture.
    /// </summary>
    public struct Pixel32bppArgb
    {
        /// <summary>
        /// B
        /// </summary>
        public byte B;
        /// <summary>
        /// G
        /// </summary>
        public byte G;
        /// <summary>
        /// R
        /// </summary>
        public byte R;
        /// <summary>
        /// A
        /// </summary>
        public byte A;
    } ;

    /// <summary>
    /// GetPlayerInfoHandler
    /// </summary>
    /// <param name="thePlayer">out thePlayer</param>
    /// <param name="thePlayerContainerId">out thePlayerContainerId</param>
    public delegate void GetPlayerInfoHandler(out Control thePlayer, out int thePlayerContainerId);

    /// <summary>
    /// GetContainerIdhandler, used as a parameter
    /// </summary>
    /// <param name="aPlayer">The Container we want to get its Id</param>
    /// <returns>The Container Id</returns>
    public delegate int GetContainerIdForPlayerHandler(Control aPlayer);

    /// <summary>
    /// Resethandler
    /// </summary>
    public delegate void ResetTeletextHandler();

    /// <summary>
    /// SimpleEventHandler
    /// </summary>
    public delegate void SimpleEventHandler();
}
