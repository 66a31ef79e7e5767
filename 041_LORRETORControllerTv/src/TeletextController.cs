/*
 * Drives a teletext view by fetching pages through a facade for the active player, editing the
 * header row of the page's 40-column character grid, and raising events that hand listeners the
 * page bitmap. Reference-counted ResumeUpdate and SuspendUpdate start and stop two one-second
 * timers. The page timer retrieves the requested page when automatic update is on or the shared
 * settingsChanged flag is set, and the table-of-contents timer reports only hash changes. Mouse
 * hit-testing maps a point to a grid cell and stores the link target in pageNumberUnderCursor for
 * OnMouseClick. A separate filter accepts TV channel items and recurses into folders.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using PMCSettingsManager = BraviVia.PMC.PMCSettingsManager;
using LORRETOR.Typedefs;
using BraviVia.PMC.Base.MediaItems;
using LORRETOR.PVR.Facade;
using LORRETOR.Controller.Base;

namespace LORRETOR.Controller.Tv
{
    public partial class TeletextController : BaseController
    {
        #region InnerConstants

        /// <summary>
        /// Indexed by the integer value of NationalOption in RetrieveRequestedPage, and the entry
        /// found there is passed to the facade as the nationality. The order must therefore follow
        /// the enum's order, and an enum value of 19 or more falls outside these 19 entries.
        /// </summary>
        public static int[] NationalOption2Code = new int[] { 0, 72, 7, 1, 35, 5, 2, 56, 86, 4, 36, 9, 22, 32, 37, 30, 3, 23, 38 };
        /// <summary>
        /// Sentinel for allowedContainerId: while it holds this value,
        /// IsPlayerOnTheAllowedContainer accepts any player.
        /// </summary>
        private readonly int ANY_CONTAINER = -1;

        #endregion
        #region EventHandlers

        public event TeletextPageChangedEventHandler PageChanged;
        public event TeletextPageFiguresChangedEventHandler PageFiguresChanged;
        public event TeletextTopChangedEventHandler TableOfContentsChanged;
        public event BeforeSaveTeletextPageEventHandler BeforeSavingPage;
        public event EventHandler TeletextDisplayModeChanged;
        public event EventHandler TeletextCanFollowPipChanged;

        /// <summary>
        /// Used to compare a player's container with allowedContainerId; while it is null, only
        /// ANY_CONTAINER admits a player that is offered when the controller is not following the
        /// active player.
        /// </summary>
        public GetContainerIdForPlayerHandler GetContainerIdForPlayer;
        /// <summary>
        /// UpdatePlayerInfo chooses between this delegate and GetCurrentPlayerInfo based on the
        /// display mode, then adopts the player and container id that the chosen delegate returns.
        /// </summary>
        public GetPlayerInfoHandler GetMainPlayerInfo;
        public GetPlayerInfoHandler GetCurrentPlayerInfo;
        #endregion
        #region StoreVariables

        private Timer refreshTocTimer;
        private Timer refreshPageTimer;
        private Timer numericInputDisplayTimer;
        private TeletextFacade teletextFacade;

        private bool automaticUpdate;
        private bool displayHiddenSimbols;
        /// <summary>
        /// Set by setters, navigation and player changes so that the next page-timer tick retrieves
        /// a page even with automatic update off; RetrieveRequestedPage clears it.
        /// </summary>
        private bool settingsChanged;
        private int osdDuration;
        private Bitmap fontMozaic;
        private Bitmap pageBitmap;
        private bool autoOpen = false;
        /// <summary>
        /// Written as a side effect of IsLinkUnderCursor and read by OnMouseClick; 999 and 1001
        /// stand for the previous and next subpage.
        /// </summary>
        private int pageNumberUnderCursor;
        /// <summary>
        /// Page number being typed, shown in the header while greater than zero; the OSD timer or
        /// the arrival of a non-empty page sets it back to 0.
        /// </summary>
        private int theNumericInput;
        /// <summary>
        /// -1 never matches a real hash here, so the next non-null table of contents is always
        /// reported.
        /// </summary>
        private int oldTopHash;
        /// <summary>
        /// Number of ResumeUpdate calls not yet matched by SuspendUpdate.
        /// </summary>
        private int refCount;
        /// <summary>
        /// Link the page timer asks the facade for; InvokePageRelatedEvents overwrites it with the
        /// figures of the page actually received.
        /// </summary>
        private TeletextLink pageRequested;
        private bool preserveState;
        private TeletextDisplayMode teletextDisplayMode;
        private NationalOption nationalOption;
        private int allowedContainerId;
        private bool canFollowActivePlayer;

        #endregion
        #region Constructor/Destructor\SetFont

        public TeletextController() 
        {
            this.teletextFacade = new TeletextFacade();
            string fontFileName = System.IO.Path.Combine(PMCSettingsManager.PmcSettingsManager.GetInstance().GetProperty("General.LanguagePath"), "TeletextCharSet.jfn");
            // Read through the file API, which takes the path as the settings write it
            // (<program folder>\Language); the image decoder would open that name as it is.
            this.fontMozaic = new Bitmap(new MemoryStream(File.ReadAllBytes(fontFileName)));
            this.pageBitmap = new Bitmap(600, 468, PixelFormat.Format32bppArgb);
            this.automaticUpdate = true;
            this.displayHiddenSimbols = PMCSettingsManager.PmcSettingsManager.GetInstance().GetPropertyAsBool("Teletext.ShowHiddenText", false);
            // The setting is in seconds and the timer takes milliseconds, so the default of 2
            // gives a 2000 ms display of typed digits.
            this.osdDuration = 1000 * PMCSettingsManager.PmcSettingsManager.GetInstance().GetPropertyAsInt("General.OSDDuration", 2);
            this.oldTopHash = -1;
            this.pageRequested = new TeletextLink();
            this.teletextDisplayMode = TeletextDisplayMode.None;
            this.canFollowActivePlayer = true;
            this.allowedContainerId = ANY_CONTAINER;
            this.refCount = 0;
            // The delegates are still null here, so ConfigFollowPlayerInfo ends either way with
            // allowedContainerId equal to ANY_CONTAINER and no player set.
            InitializeNationalOption();
            ConfigFollowPlayerInfo();
            // Starts false; the first ResumeUpdate sets it again through Reset unless
            // preserveState is on.
            settingsChanged = false;
        }
        #endregion

        #region Properties
        public bool CanFollowActivePlayer
        {
            // Both the field and the Teletext.FollowPlayer setting (default true) must be true.
            get { return  canFollowActivePlayer && PMCSettingsManager.PmcSettingsManager.GetInstance().GetPropertyAsBool("Teletext.FollowPlayer",true); }
            set 
            { 
                canFollowActivePlayer = value;
                // Recomputes which player teletext follows before listeners hear about the change;
                // the event is raised on every set, even when the value is unchanged.
                ConfigFollowPlayerInfo();
                if (this.TeletextCanFollowPipChanged != null)
                {
                    this.TeletextCanFollowPipChanged(this, EventArgs.Empty);
                }
            }
        }

        public TeletextDisplayMode TeletextDisplayMode
        {
            get { return teletextDisplayMode;
            }
            set 
            { 
                teletextDisplayMode = value;
                // Only None and Standalone are written to Teletext.Mode, so
                // RestoreLastTeletextDisplayModeUsed reads back whatever was last written in one
                // of those two modes.
                if (teletextDisplayMode == TeletextDisplayMode.None || teletextDisplayMode == TeletextDisplayMode.Standalone)
                {
                    PMCSettingsManager.PmcSettingsManager.GetInstance().SetProperty("Teletext.Mode",((int)teletextDisplayMode).ToString());
                }
                if (this.TeletextDisplayModeChanged!=null)
                {
                    this.TeletextDisplayModeChanged(this, EventArgs.Empty);
                }
                // Following the active player is allowed only in Standalone and None; this
                // assignment runs the CanFollowActivePlayer setter, which reconfigures the player
                // and raises TeletextCanFollowPipChanged.
                this.CanFollowActivePlayer =
                    teletextDisplayMode == TeletextDisplayMode.Standalone ||
                    teletextDisplayMode == TeletextDisplayMode.None;
                UpdatePageBitmap();
            }
        }

        public bool PreserveState
        {
            get { return preserveState; }
            set { preserveState=value; }
        }

        public ITeletextLink CurrentLink
        {
            get { return this.pageRequested; }
        }

        public NationalOption NationalOption
        {
            get { return nationalOption; }
            set
            {
                nationalOption = value;
                // Stored as the enum name so that InitializeNationalOption can read it back with
                // Enum.Parse.
                PMCSettingsManager.PmcSettingsManager.GetInstance().SetProperty("Teletext.Language", nationalOption.ToString());
                // Forces a fresh retrieval with the new nationality on the next tick.
                settingsChanged = true;
            }
        }

        public bool DisplayHiddenSimbols
        {
            get { return this.displayHiddenSimbols; }
            set 
            { 
                this.displayHiddenSimbols = value;
                PMCSettingsManager.PmcSettingsManager.GetInstance().SetPropertyAsBool("Teletext.ShowHiddenText", this.displayHiddenSimbols);
                this.settingsChanged = true;
            }
        }

        public bool AutomaticUpdate
        {
            get { return this.automaticUpdate; }
            // When false, the page timer retrieves only after settingsChanged has been set.
            set { this.automaticUpdate = value; this.settingsChanged = true; }
        }

        public bool AutoOpen
        {
            get { return this.autoOpen; }
            set { this.autoOpen = value; }
        }
        #endregion

        #region Operations

        public void RestoreLastTeletextDisplayModeUsed()
        {
            int displayMode;
            // The default of 0 is cast to the enum; assigning through the property persists the
            // mode and re-renders the page.
            displayMode = PMCSettingsManager.PmcSettingsManager.GetInstance().GetPropertyAsInt("Teletext.Mode",0);
            TeletextDisplayMode = (TeletextDisplayMode)displayMode;
        }

        public void ToggleDebugWindow()
        {
            if (PMCSettingsManager.PmcSettingsManager.Instance.GetPropertyAsBool("General.DebugWindows", false))
            {
                this.teletextFacade.ToggleDebugWindow();
            }
        }

        public static bool HasTeletext()
        {
            return TeletextFacade.HasTeletext();
        }

        #region Update related functions
        public void ResumeUpdate()
        {
            // Only the first call (count 0 to 1) resets state and starts the timers. For example,
            // Resume, Resume, Suspend leaves the count at 1 with the timers running, and a second
            // Suspend stops them.
            this.refCount++;
            if (this.refCount>1)
            {
                return;
            }
            
            // Resets first so the initial render and the first ticks work on a clean request,
            // unless preserveState is set.
            Reset();
            UpdatePageBitmap();
            InitPageRefreshTimer();
            InitTocRefreshTimer();
        }

        public void SuspendUpdate()
        {
            // The count never drops below zero; an unmatched Suspend just stops timers that are
            // already stopped, since the Stop methods return early on null.
            if (this.refCount>0)
            {
                this.refCount--;
            }

            if (this.refCount>0)
            {
                return;
            }
            StopPageRefreshTimer();
            StopTocRefreshTimer();
        }

        public void Reset()
        {
            // With preserveState on, the requested link, the facade state and the TOC hash all
            // survive a resume.
            if (this.preserveState)
            {
                return;
            }

            this.oldTopHash = -1;
            this.pageRequested.Reset();
            this.teletextFacade.Reset();
            // Ensures the next tick retrieves even when automatic update is off.
            this.settingsChanged = true;
        }

        public void SetActivePlayer(Control aPlayer)
        {
            // A player is accepted when the controller follows the active player, or when the
            // player sits in the allowed container.
            if (CanFollowActivePlayer || IsPlayerOnTheAllowedContainer(aPlayer))
            {
                _SetActivePlayer(aPlayer);                
            }            
        }
        #endregion

        #region Functionality
        public void SavePage()
        {
            // Builds the name from the long date, channel name, page and subpage joined by
            // underscores, such as page 100, subpage 0 giving "<date>_<channel>_100_0.txt". It is
            // a relative path unless the handler changes it.
            ITeletextPage thePage = ThePage;
            string sep = "_";
            StringBuilder fnStringBuilder = new StringBuilder();
            fnStringBuilder.Append(DateTime.Now.ToLongDateString());
            fnStringBuilder.Append(sep);
            fnStringBuilder.Append(this.teletextFacade.ChannelName);
            fnStringBuilder.Append(sep);
            fnStringBuilder.Append(ThePage.Link.Page);
            fnStringBuilder.Append(sep);
            fnStringBuilder.Append(ThePage.Link.SubPage);
            fnStringBuilder.Append(".txt");
            string fileName = fnStringBuilder.ToString();

            if (this.BeforeSavingPage != null)
            {
                // The handler can rewrite the name through ref or cancel the save by returning
                // false.
                if (!this.BeforeSavingPage(ref fileName))
                {
                    return;
                }
            }

            // Opened in append mode, so saving the same page again on the same day adds to the
            // existing file.
            StreamWriter sw = new StreamWriter(fileName, true);
            for (int i = 0; i < thePage.Characters.Length; i++)
            {
                sw.Write(thePage.Characters[i].WideChar);
                // Breaks the line after every 40 characters, so each grid row becomes one text
                // line.
                if ((i + 1) % 40 == 0)
                {
                    sw.Write(Environment.NewLine);
                    sw.Flush();
                }
            }
            sw.Close();
            sw = null;
        }

        public void SetNumericInput(int aNumber)
        {
            this.theNumericInput = aNumber;
            UpdatePageBitmap();
            // Restarts the OSD timer, which clears the typed digits after osdDuration.
            InitNumericInputDisplayTimer();
        }

        public void GoToPage(int aPageNumber, int aSubpageNumber)
        {
            // Numbers outside 100 to 999 are ignored without notice. For example, GoNextPage on
            // page 999 asks for 1000, and GoPreviousPage on page 100 asks for 99; neither request
            // has any effect.
            if ((aPageNumber < 100) || (aPageNumber > 999))
            {
                return;
            }
            SetNumericInput(aPageNumber);
            // The subpage count of 0 is a placeholder; InvokePageRelatedEvents replaces it with
            // the count the facade reports.
            this.pageRequested.Set(aPageNumber, aSubpageNumber, 0);
            this.settingsChanged = true;
        }

        public void GoToPage(int aPageNumber)
        {
            GoToPage(aPageNumber, TeletextLink.BasePage);
        }

        public void GoToRed()
        {
            // Uses the link page stored in the current page; an out-of-range value is dropped by
            // the range check in GoToPage.
            GoToPage(ThePage.Red.Page);
        }

        public void GoToGreen()
        {
            GoToPage(ThePage.Green.Page);
        }

        public void GoToYellow()
        {
            GoToPage(ThePage.Yellow.Page);
        }

        public void GoToBlue()
        {
            GoToPage(ThePage.Blue.Page);
        }

        public bool IsLinkUnderCursor(int mouseX, int mouseY, Rectangle aCtrlRect)
        {
            // Converts to control coordinates; points exactly on the right or bottom edge still
            // pass these checks.
            int realX = mouseX - aCtrlRect.Left;
            if (realX < 0 || realX > aCtrlRect.Width)
            {
                return false;
            }
            int realY = mouseY - aCtrlRect.Top;
            if (realY < 0 || realY > aCtrlRect.Height)
            {
                return false;
            }
            // Scales to a 40-by-26 grid. For example, a 600x468 control hit at (300, 100) gives
            // col 20 and row 2600/468 = 5, so chIndex is 5*40+20 = 220.
            int col = (realX * 40) / aCtrlRect.Width;
            int row = (realY * 26) / aCtrlRect.Height;
            if (-1 == row)
            {
                return false;
            }

            int chIndex = row * 40 + col;
            ITeletextChar[] pageChars = ThePage.Characters;

            if (chIndex >= pageChars.Length)
            {
                return false;
            }
            ITeletextChar ch = pageChars[chIndex];
            if (null == ch)
            {
                return false;
            }
            // The checks run in order: digits anywhere, then colour on row 24, then navigator
            // codes on row 0. The first check that matches also sets pageNumberUnderCursor.
            if (IsPageNumber(chIndex, ch.Code))
            {
                return true;
            }
            if (IsColouredLink(row, ch))
            {
                return true;
            }
            if (IsNavigatorLink(row, ch))
            {
                return true;
            }
            return false;
        }

        public void OnMouseClick(int mouseX, int mouseY, Rectangle aCtrlBounds)
        {
            if (!this.IsLinkUnderCursor(mouseX, mouseY, aCtrlBounds))
            {
                return;
            }
            // 999 and 1001 are the values IsNavigatorLink stores for the previous and next subpage
            // codes; any other value is treated as a page number.
            switch (this.pageNumberUnderCursor)
            {
                case 999:
                    this.GoPreviousSubpage();
                    break;
                case 1001:
                    this.GoNextSubpage();
                    break;
                default:
                    this.GoToPage(this.pageNumberUnderCursor);
                    break;
            }
        }

        public void GoNextPage()
        {
            // Counts from the page currently displayed, not from the one requested.
            this.GoToPage(ThePage.Link.Page + 1);
        }

        public void GoPreviousPage()
        {
            this.GoToPage(ThePage.Link.Page - 1);
        }

        /// <summary>
        /// Subpage indices are zero-based here, while the header and PageFiguresChanged show
        /// SubPage + 1.
        /// </summary>
        public void GoNextSubpage()
        {
            this.GoToPage(ThePage.Link.Page, this.ThePage.Link.SubPage + 1);
        }

        public void GoPreviousSubpage()
        {
            this.GoToPage(ThePage.Link.Page, this.ThePage.Link.SubPage - 1);
        }
        #endregion

        #endregion

        #region Utility functions
        /// <summary>
        /// Releases resources occupied by the bitmap objects
        /// </summary>
        public override void Dispose()
        {
            // The timers stop before the bitmaps are released, so no tick can call
            // UpdatePageBitmap afterwards.
            this.StopTocRefreshTimer();
            this.StopPageRefreshTimer();
            this.StopNumericInputDisplayTimer();
            if (null != this.fontMozaic)
            {
                this.fontMozaic.Dispose();
                this.fontMozaic = null;
            }
            if (null != this.pageBitmap)
            {
                this.pageBitmap.Dispose();
                this.pageBitmap = null;
            }
            base.Dispose();
        }

        #region Page number detection
        private bool IsPageNumber(int aCharIndex, int aCharCode)
        {
            // Codes 0x10 to 0x19 are digits 0 to 9, matching the 16 + digit the header code
            // writes. A page number is a run of exactly three digits with a non-digit on each
            // side, found in a seven-cell window centred on the clicked cell.
            if (aCharCode < 0x10 || aCharCode > 0x19)
            {
                return false;
            }
            int digitIndex = -1;
            int[] digits = new int[3];
            bool[] isDigit = new bool[7];
            bool isPageNumber = false;
            ITeletextChar[] pageChars = ThePage.Characters;
            int i;
            for (i = 0; i < 7; i++)
            {
                // Cells outside the array are skipped and keep isDigit false, so they act as
                // non-digit borders.
                int index = aCharIndex - 3 + i;
                if (index < 0 || index > pageChars.Length - 1)
                {
                    continue;
                }
                int chCode = pageChars[index].Code;
                isDigit[i] = (0x10 <= chCode && chCode <= 0x19);
                if (isDigit[i])
                {
                    // Collects at most three digits; the reset below discards digits gathered
                    // before any non-digit, so the array holds the current run.
                    if (digitIndex < 2)
                    {
                        digitIndex++;
                        digits[digitIndex] = chCode - 0x10;
                    }
                }
                // Each test covers five cells and is checked only when i reaches its last cell.
                // For example, with "e 245 n" and a click on '4', isDigit is [F,F,T,T,T,F,F], the
                // test at i=5 succeeds, and the digits are 2, 4 and 5.
                isPageNumber =
                    (4 == i && !isDigit[0] && isDigit[1] && isDigit[2] && isDigit[3] && !isDigit[4]) ||
                    (5 == i && !isDigit[1] && isDigit[2] && isDigit[3] && isDigit[4] && !isDigit[5]) ||
                    (6 == i && !isDigit[2] && isDigit[3] && isDigit[4] && isDigit[5] && !isDigit[6]);
                if (isPageNumber)
                {
                    break;
                }
                if (chCode < 0x10 || 0x19 < chCode)
                {
                    digitIndex = -1;
                }
            }
            if (!isPageNumber)
            {
                return false;
            }
            int pageNumber = digits[0] * 100 + digits[1] * 10 + digits[2];
            // Only 100 to 900 inclusive count as a link; anything else leaves
            // pageNumberUnderCursor unchanged.
            if (100 > pageNumber || pageNumber > 900)
            {
                return false;
            }
            this.pageNumberUnderCursor = pageNumber;
            return true;
        }
        #endregion

        #region Link detection
        private bool IsColouredLink(int aRow, ITeletextChar aChar)
        {
            // Only row 24 carries the coloured-key links, and cells with code 0 never count.
            if (24 != aRow)
            {
                return false;
            }
            if (0 == aChar.Code)
            {
                return false;
            }
            // Each channel is the low nibble of its byte moved into the high nibble; for example,
            // 0x0F0000 and 0xFF0000 both give R = 0xF0 with G and B at 0.
            byte bgR = (byte)(((aChar.BackgroundColor >> 0x10) & 0x0F) << 4);
            byte bgG = (byte)(((aChar.BackgroundColor >> 0x08) & 0x0F) << 4);
            byte bgB = (byte)(((aChar.BackgroundColor >> 0x00) & 0x0F) << 4);
            // A black background falls back to the foreground, so both coloured text on black and
            // any text on a coloured background are detected.
            if (bgR == 0 && bgG == 0 && bgB == 0)
            {
                byte fgR = (byte)(((aChar.ForegroundColor >> 0x10) & 0x0F) << 4);
                byte fgG = (byte)(((aChar.ForegroundColor >> 0x08) & 0x0F) << 4);
                byte fgB = (byte)(((aChar.ForegroundColor >> 0x00) & 0x0F) << 4);
                return this.IdentifyColor(fgR, fgG, fgB);
            }
            else
            {
                return this.IdentifyColor(bgR, bgG, bgB);
            }
        }

        private bool IdentifyColor(byte R, byte G, byte B)
        {
            // Red is R alone, green is G alone, and yellow is R with G. Blue needs B with R at
            // zero and accepts any G, so R=0, G>0, B>0 also maps to blue. White, magenta and black
            // return false.
            if (0 < R && 0 == G && 0 == B)
            {
                this.pageNumberUnderCursor = this.ThePage.Red.Page;
                return true;
            }
            if (0 == R && 0 < G && 0 == B)
            {
                this.pageNumberUnderCursor = this.ThePage.Green.Page;
                return true;
            }
            if (0 < R && 0 < G && 0 == B)
            {
                this.pageNumberUnderCursor = this.ThePage.Yellow.Page;
                return true;
            }
            if (0 == R && 0 <= G && 0 < B)
            {
                this.pageNumberUnderCursor = this.ThePage.Blue.Page;
                return true;
            }
            return false;
        }

        private bool IsNavigatorLink(int aRow, ITeletextChar aChar)
        {
            // Only row 0 counts. These are the codes the header code writes: 269, placed at cell 1
            // by PatchHeader, opens page 100, while 331 and 347 from the subpage navigator map to
            // the previous and next subpage values.
            if (0 != aRow)
            {
                return false;
            }
            if (269 == aChar.Code)
            {
                this.pageNumberUnderCursor = 100;
                return true;
            }
            if (331 == aChar.Code)
            {
                this.pageNumberUnderCursor = 999;
                return true;
            }
            if (347 == aChar.Code)
            {
                this.pageNumberUnderCursor = 1001;
                return true;
            }
            return false;
        }
        #endregion

        #region Timers
        private void InitPageRefreshTimer()
        {
            // Stopping first means a repeated Init never leaves an earlier timer ticking.
            this.StopPageRefreshTimer();
            this.refreshPageTimer = new Timer();
            this.refreshPageTimer.Interval = 1000;
            this.refreshPageTimer.Tick += new EventHandler(this.OnPageRefreshTimerTick);
            this.refreshPageTimer.Start();
        }

        private void InitTocRefreshTimer()
        {
            this.StopTocRefreshTimer();
            this.refreshTocTimer = new Timer();
            this.refreshTocTimer.Interval = 1000;
            this.refreshTocTimer.Tick += new EventHandler(this.OnTocRefreshTimerTick);
            this.refreshTocTimer.Start();
        }

        /// <summary>
        /// Fires once in effect, because its tick handler stops it.
        /// </summary>
        private void InitNumericInputDisplayTimer()
        {
            this.StopNumericInputDisplayTimer();
            this.numericInputDisplayTimer = new Timer();
            this.numericInputDisplayTimer.Interval = this.osdDuration;
            this.numericInputDisplayTimer.Tick += new EventHandler(this.OnNumericInputDisplayTimerTick);
            this.numericInputDisplayTimer.Start();
        }

        private void StopPageRefreshTimer()
        {
            if (null == this.refreshPageTimer)
            {
                return;
            }
            this.refreshPageTimer.Stop();
            // Unsubscribes and disposes the timer; setting it to null marks it stopped, so a
            // second Stop returns at once.
            this.refreshPageTimer.Tick -= new EventHandler(this.OnPageRefreshTimerTick);
            this.refreshPageTimer.Dispose();
            this.refreshPageTimer = null;
        }

        private void StopTocRefreshTimer()
        {
            if (null == this.refreshTocTimer)
            {
                return;
            }
            this.refreshTocTimer.Stop();
            this.refreshTocTimer.Tick -= new EventHandler(this.OnTocRefreshTimerTick);
            this.refreshTocTimer.Dispose();
            this.refreshTocTimer = null;
        }

        private void StopNumericInputDisplayTimer()
        {
            if (null == this.numericInputDisplayTimer)
            {
                return;
            }
            this.numericInputDisplayTimer.Stop();
            this.numericInputDisplayTimer.Tick -= new EventHandler(this.OnNumericInputDisplayTimerTick);
            this.numericInputDisplayTimer.Dispose();
            this.numericInputDisplayTimer = null;
        }
        #endregion

        #region Misc
        private byte ShiftIt(byte aByte)
        {
            // Adds 5 to values up to 250, so 100 becomes 105 and 250 becomes 255; values from 251
            // to 255 are set to 250.
            if (0 <= aByte && aByte <= 250)
            {
                aByte = (byte)(aByte + 5);
            }
            else
            {
                aByte = 250;
            }
            return aByte;
        }
        #endregion
        #region Retrival & Rendering
        private void RetrieveRequestedPage()
        {
            // The enum's integer value selects the facade's nationality code.
            int nationality = NationalOption2Code[(int)this.nationalOption];
            this.teletextFacade.RetrivePage(this.pageRequested, nationality);
            // Cleared after each retrieval, so with automatic update off the following ticks do
            // nothing until another change.
            this.settingsChanged = false;
            // The typed number stays visible while the page is empty and is cleared once content
            // arrives.
            if (!ThePage.IsEmpty)
            {
                this.theNumericInput = 0;
            }
            this.teletextFacade.RetriveHeader();
        }

        private void UpdatePageBitmap()
        {
            // PatchHeader edits the page's characters before Render is called, and the events run
            // last, after Render has been called.
            PatchHeader();
            Render();
            InvokePageRelatedEvents();
			
		}
		private void InvokePageRelatedEvents()
		{
            // When the received link differs from the request, the request adopts the received
            // figures and listeners get a one-based subpage; for example, Page 100, SubPage 0 and
            // Count 3 are reported as (100, 1, 3). This happens only while a PageFiguresChanged
            // listener exists.
            bool pageChanged = !ThePage.Link.IsEqual(pageRequested);
            if (pageChanged && PageFiguresChanged != null)
			{
                pageRequested.Set(ThePage.Link.Page, ThePage.Link.SubPage, ThePage.Link.SubPageCount);
                this.PageFiguresChanged(ThePage.Link.Page, ThePage.Link.SubPage + 1, ThePage.Link.SubPageCount);
			}
            if (PageChanged != null)
			{
                this.PageChanged(this.pageBitmap);
			}
        }
        #endregion
        #region PageHeader Rendering
        private void PatchHeader()
        {
            // Writes straight into the facade's character array; cells 0 to 39 form header row 0.
            ITeletextChar[] pageContent = ThePage.Characters;

            if (null == pageContent)
            {
                return;
            }

            // Cell 1 gets 269 first; the later steps can overwrite it, and the numeric input runs
            // last so typed digits take precedence over cells 1 to 7.
            pageContent[1].Set(269);
            if (ThePage.IsEmpty)
            {
                InsertEmptyHeader(pageContent);
            }
            if (ThePage.Link.SubPageCount > 1)
            {
                InsertSubpageNavigator(pageContent);
            }
            if (this.theNumericInput > 0)
            {
                InsertNumericInput(pageContent);
            }
        }

        private void InsertEmptyHeader(ITeletextChar[] pageContent)
        {
            // Fills all 40 header cells. For example, page 123 at 14:05:09 gives cells 8 to 10 as
            // 17, 18 and 19 and cells 32 to 39 as 17, 20, 26, 16, 21, 26, 16 and 25, while cell 1
            // gets 271 because the second is odd; every other cell gets 0.
            DateTime timestamp = DateTime.Now;
            int digit=0;
            #region inserti emptyheader
            int pageNr = 0;
            for (int i = 0; i < 40; i++)
            {
                switch (i)
                {
                    case 1:
                        digit = timestamp.Second % 2;
                        pageContent[i].Set(2 * digit + 269);
                        break;
                    case 8:
                        digit = this.pageRequested.Page / 100;
                        pageContent[i].Set(16 + digit);
                        break;
                    case 9:
                        digit = (this.pageRequested.Page % 100) / 10;
                        pageContent[i].Set(16 + digit);
                        break;
                    case 10:
                        digit = this.pageRequested.Page % 10;
                        pageContent[i].Set(16 + digit);
                        break;
                    case 32:
                        digit = timestamp.Hour / 10;
                        pageContent[i].Set(digit + 16);
                        break;
                    case 33:
                        digit = timestamp.Hour % 10;
                        pageContent[i].Set(digit + 16);
                        break;
                    case 34:
                    case 37:
                        pageContent[i].Set(26);
                        break;
                    case 35:
                        digit = timestamp.Minute / 10;
                        pageContent[i].Set(digit + 16);
                        break;
                    case 36:
                        digit = timestamp.Minute % 10;
                        pageContent[i].Set(digit + 16);
                        break;
                    case 38:
                        digit = timestamp.Second / 10;
                        pageContent[i].Set(digit + 16);
                        break;
                    case 39:
                        digit = timestamp.Second % 10;
                        pageContent[i].Set(digit + 16);
                        break;
                    default:
                        pageContent[i].Set(0);
                        break;
                }
            }
            #endregion inserti emptyheader
        }

        private void InsertNumericInput(ITeletextChar[] pageContent)
        {
            // Cells 3 to 5 hold up to three digits on this background, and code 13 fills leading
            // places that have no digit. For example, 45 gives 13, 20 and 21; 7 gives 13, 13 and
            // 23; and 105 gives 17, 16 and 21, because a value above 99 forces the tens cell.
            const int DEFAULT_BACKGROUND_COLOR = 0xFF00;

            int remainder = theNumericInput;

            #region inserti numericinout
            for (int i = 1; i < 8; i++)
            {
                switch (i)
                {
                    case 1:
                    case 2:
                    case 6:
                    case 7:
                        pageContent[i].Set(0);
                        break;
                    case 3:
                        if (this.theNumericInput > 99)
                        {
                            pageContent[i].Set(16 + remainder / 100, DEFAULT_BACKGROUND_COLOR);
                            remainder = remainder % 100;
                        }
                        else
                        {
                            pageContent[i].Set(13, DEFAULT_BACKGROUND_COLOR);
                        }
                        break;
                    case 4:
                        if ((remainder > 9) || (this.theNumericInput > 99))
                        {
                            pageContent[i].Set(16 + remainder / 10, DEFAULT_BACKGROUND_COLOR);
                            remainder = remainder % 10;
                        }
                        else
                        {
                            pageContent[i].Set(13, DEFAULT_BACKGROUND_COLOR);
                        }
                        break;
                    case 5:
                        pageContent[i].Set(16 + remainder, DEFAULT_BACKGROUND_COLOR);
                        break;
                    default:
                        break;
                }
            }
            #endregion inserti numericinput
        }

        private void InsertSubpageNavigator(ITeletextChar[] pageContent)
        {
            // Starts at cell 1, which is left as 269 on the first subpage. For example, SubPage 1
            // of 3 gives cell 1 as 331, cell 2 as 18, cell 3 as 0x0F, cell 4 as 19 and cell 5 as
            // 347, then zeros in cells 6 and 7; the one or two digit values move the later cells
            // along.
            int i = 1;
            #region inserti subpagenavigator
            if (this.ThePage.Link.SubPage > 0)
            {
                pageContent[i].Set(331);
            }
            i++;
            int value = (this.ThePage.Link.SubPage + 1) / 10;
            if (value > 0)
            {
                pageContent[i].Set(value + 16);
                i++;
            }
            value = (this.ThePage.Link.SubPage + 1) % 10;
            pageContent[i].Set(value + 16);
            i++;
            pageContent[i].Set(0x0F);
            i++;
            value = this.ThePage.Link.SubPageCount / 10;
            if (value > 0)
            {
                pageContent[i].Set(value + 16);
                i++;
            }
            value = this.ThePage.Link.SubPageCount % 10;
            pageContent[i].Set(value + 16);
            i++;
            if (this.ThePage.Link.SubPage < this.ThePage.Link.SubPageCount - 1)
            {
                pageContent[i].Set(347);
                i++;
            }

            for (int k = i; k < 8; k++)
            {
                pageContent[k].Set(0);
            }
            #endregion inserti subpagenavigator
        }
        #endregion PageHeader Rendering

        private void InvokeTocChangedEvent()
        {
            // Without a listener it does nothing, not even a retrieval.
            if (this.TableOfContentsChanged == null)
            {
                return;
            }
            this.teletextFacade.RetrieveTop();
            TeletextTop top = this.teletextFacade.TOP;
            // A missing table of contents or an empty page is reported as null on every tick, and
            // oldTopHash is left unchanged.
            if (null == top || this.ThePage.IsEmpty)
            {
                this.TableOfContentsChanged(null);
                return;
            }
            // An unchanged hash raises nothing, so listeners hear only about new contents.
            if (this.oldTopHash == top.Hash)
            {
                return;
            }
            this.oldTopHash = top.Hash;
            this.TableOfContentsChanged(top);
        }

        #endregion

        #region Private Settings Support
        private void InitializeNationalOption()
        {
            string nationalOptionSettings = PMCSettingsManager.PmcSettingsManager.GetInstance().GetProperty("Teletext.Language");
            // Any parse failure, whether from a missing or an unknown name, falls back to English.
            try
            {
                nationalOption = (NationalOption)Enum.Parse(typeof(NationalOption), nationalOptionSettings);
            }
            catch
            {
                nationalOption = NationalOption.English;
            }
        }

        private bool IsPlayerOnTheAllowedContainer(Control aPlayer)
        {
            // Without a restriction any player passes; with one, the delegate must exist and
            // return the same container id.
            return allowedContainerId == ANY_CONTAINER || (GetContainerIdForPlayer!=null && allowedContainerId == GetContainerIdForPlayer(aPlayer));            
        }

        private void ConfigFollowPlayerInfo()
        {
            // When not following, it locks onto the main player in None or TransparentOverTv and
            // onto the current player in other modes, restricted to that player's container.
            if (!CanFollowActivePlayer)
            {
                bool mainPlayer = (teletextDisplayMode == TeletextDisplayMode.None) || 
                                    teletextDisplayMode == TeletextDisplayMode.TransparentOverTv;
                UpdatePlayerInfo(mainPlayer);
                return;
            }
            // When following, it takes the current player and then lifts the restriction that
            // UpdatePlayerInfo just set.
            UpdatePlayerInfo(false);
            this.allowedContainerId = ANY_CONTAINER;
        }

        private void _SetActivePlayer(Control aPlayer)
        {
            this.teletextFacade.CurrentPlayer = aPlayer;
            // Marks settings as changed so that the next tick fetches from the new source.
            this.settingsChanged = true;
        }

        private void UpdatePlayerInfo(bool mainPlayer)
        {
            GetPlayerInfoHandler del = mainPlayer ? GetMainPlayerInfo : GetCurrentPlayerInfo;

            // A missing delegate lifts the restriction without changing the player.
            if (del == null)
            {
                allowedContainerId = ANY_CONTAINER;
                return;
            }
            int containerId;
            Control player;
            del(out player, out containerId);
            _SetActivePlayer(player);
            allowedContainerId = containerId;
        }
        #endregion

        #region Properties\Attributes

        private ITeletextPage ThePage
        {
            // Every page read goes through the facade, so it reflects the last RetrivePage call.
            get { return this.teletextFacade.Page; }
        }
        #endregion        
        #region Event Handlers

        private void OnPageRefreshTimerTick(object sender, EventArgs e)
        {
            // Nothing is fetched while no page listener is attached.
            if (PageChanged==null && PageFiguresChanged==null)
            {
                Console.WriteLine("TXT:Refresh - return 1");
                return;
            }
            // With automatic update off, only a pending setting or navigation change triggers
            // retrieval.
            if (!this.automaticUpdate && !this.settingsChanged)
            {
                Console.WriteLine("TXT:Refresh - return 2");
                return;
            }
            Console.WriteLine("TXT:Refresh - retrieve");
            RetrieveRequestedPage();
            Console.WriteLine("TXT:Refresh - update");
            UpdatePageBitmap();
        }

        private void OnTocRefreshTimerTick(object sender, EventArgs e)
        {
            InvokeTocChangedEvent();
        }

        private void OnNumericInputDisplayTimerTick(object sender, EventArgs e)
        {
            // Clears the typed number when the OSD time runs out, stops the timer so it fires only
            // once, and re-renders the header without the digits.
            this.theNumericInput = 0;
            StopNumericInputDisplayTimer();
            UpdatePageBitmap();
        }
        #endregion

    }

    /// <summary>
    /// Filter for TV Channels.
    /// </summary>
    class TVChannelsFilter: IFilterItem
    {
        #region IFilterItem Members

        /// <summary>
        /// A folder passes if any subitem passes, checked recursively; otherwise the item must be a
        /// ChannelItem whose channel is a TV channel and not a video input. An empty folder returns
        /// false.
        /// </summary>
        public bool Check(IItem anItem)
        {
            if (anItem is IFolder)
            {
                foreach (IItem item in (anItem as IFolder).Subitems)
                {
                    if (Check(item)) return true;
                }                
            }
            if (!(anItem is ChannelItem))
                return false;
            if (TvFacade.IsVideoInput((anItem as ChannelItem).ItemChannel))
                return false;
            if (TvFacade.IsTvChannel((anItem as ChannelItem).ItemChannel))
                return true;
            return false;
        }

        #endregion
    }
}
