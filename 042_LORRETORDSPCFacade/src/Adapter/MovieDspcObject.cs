/*
 * DVD player that adds title and chapter selection, title and chapter counts, and menu navigation
 * on top of the base adapter. Wrong-region reports from the component callback are only recorded
 * by a handler. HandleDspcEvents pumps messages and then throws them as
 * WrongDvdRegionCodeDspcExcpetion on the caller's thread. Titles and chapters are zero-based for
 * callers and converted to the one-based numbers the component expects.
 */
using System;
using System.Windows;

using LORRETOR.Logging;
using PCLEDSPC;

namespace LORRETOR.DSPC.Facade.Adapter
{
    internal class MovieDspcObject : DspcObject
    {
        private static LORRETOR.Logging.ILogger logger = LORRETOR.Logging.Logger.GetLogger(typeof(MovieDspcObject));

        /// <summary>
        /// Set by OnDvdWrongRegionCode and consumed by HandleDspcEvents; the codes stay at -1 until
        /// a report arrives.
        /// </summary>
        private bool isWrongDvdRegionCode = false;
        private int dvdDiscRegionCode = -1;
        private int systemRegionCode = -1;
        private int dvdRegionMode = -1;


        public MovieDspcObject()
            : base()
        {
            this.DvdWrongRegionCode += new WrongDvdRegionCodeEventHandler(OnDvdWrongRegionCode);
        }
        #region DspcWrapperBase

        public override void Dispose()
        {
            // A new delegate for the same instance method compares equal, so this removes the
            // subscription made in the constructor.
            this.DvdWrongRegionCode -= new WrongDvdRegionCodeEventHandler(OnDvdWrongRegionCode);
            base.Dispose();
        }

        #endregion

        #region IDspcDvdNavigationHandler
        public void HandleDspcEvents()
        {
            // Pumping messages first lets pending callbacks, including a region report, run before
            // the flag is checked.
            DoEvents();
            // in Dspc is not posible to set correct DVD region code.
            // we have to send this event to autoplaymanager.
            if (this.isWrongDvdRegionCode)
            {
                // The flag is cleared before throwing, so each recorded report is thrown at most
                // once.
                this.isWrongDvdRegionCode = false;
                throw new WrongDvdRegionCodeDspcExcpetion(this.dvdDiscRegionCode, this.systemRegionCode, this.dvdRegionMode);
            }
        }
        public void PlayDvdTitleChapter(int title, int chapter)
        {
            try
            {
                logger.Debug(String.Format("Set Title: {0} / Chapter:{1}", title + 1, chapter + 1));
                // Example: title 0, chapter 2 plays DVD title 1, chapter 3. Failures are logged
                // with the zero-based values and not rethrown.
                this.DirectShow.Controls.PlayTitleChapter((uint)(title + 1), (uint)(chapter + 1));
            }
            catch (Exception e)
            {
                logger.Error(String.Format("Failed to play T:{0} Ch:{1} ", title, chapter), e);
            }
        }
        public int GetTitlesCount()
        {
            UInt32 numOfVolume = 0;
            UInt32 volume = 0;
            UInt32 numOfTitles = 0;
            try
            {
                tagDVD_DISC_SIDE side = tagDVD_DISC_SIDE.DVD_SIDE_A;
                this.DirectShow.MenuInfo.GetDVDVolumeInfo(out numOfVolume, out volume, out side, out numOfTitles);
            }
            catch (Exception e)
            {
                logger.Error("Exception thrown in GetTitlesCount", e); 
            }
            // Returns 0 when the volume info query fails.
            return (int)numOfTitles;
        }
        public int GetChaptersCount(int titleNumber)
        {
            UInt32 chapters = 0;
            try
            {
                // Turns the zero-based title into the one-based number; 0 chapters are returned on
                // failure.
                titleNumber++;
                this.DirectShow.MenuInfo.GetNumberOfChapters((uint)titleNumber, out chapters);
            }
            catch (Exception e)
            {
                logger.Error("Exception thrown in GetChaptersCount", e); 
            }
            return (int)chapters;
        }


        public bool IsMenuActive()
        {
            if (!this.HasMenu())
            {
                return false;
            }
            DvdDomains domain = this.GetCurrentDomain();
            // Only the title set menu and video manager menu domains count as an active menu.
            return (domain == DvdDomains.VideoTitleSetMenu || domain == DvdDomains.VideoManagerMenu);
        }
        public void ShowMenu(DvdMenus menuID)
        {
            if (!this.HasMenu())
            {
                return;
            }
            try
            {
                // DvdMenus is cast numerically to the component's menu id.
                this.DirectShow.MenuControl.ShowMenu((tagDVD_MENU_ID)menuID, 0);
            }
            catch (Exception e)
            {
                logger.Error("Exception thrown in ShowMenu", e); 
            }
        }
        public void SelectRelativeButton(DvdNavigation navigation)
        {
            // Cursor moves are ignored unless a menu is showing; navigation values not listed
            // below do nothing.
            if (!this.IsMenuActive())
            {
                return;
            }
            try
            {
                switch (navigation)
                {
                    case DvdNavigation.Left:
                        this.DirectShow.MenuControl.CursorLeft();
                        break;
                    case DvdNavigation.Right:
                        this.DirectShow.MenuControl.CursorRight();
                        break;
                    case DvdNavigation.Up:
                        this.DirectShow.MenuControl.CursorUp();
                        break;
                    case DvdNavigation.Down:
                        this.DirectShow.MenuControl.CursorDown();
                        break;
                    case DvdNavigation.Enter:
                        this.DirectShow.MenuControl.CursorEnter();
                        break;
                }
            }
            catch (Exception e)
            {
                logger.Error("Exception thrown in SelectRelativeButton", e); 
            }
        }

        private DvdDomains GetCurrentDomain()
        {
            tagDVD_DOMAIN domain = tagDVD_DOMAIN.DVD_DOMAIN_FirstPlay;
            try
            {
                // On failure the domain silently stays FirstPlay, which IsMenuActive treats as no
                // menu.
                this.DirectShow.MenuInfo.GetCurrentDomain(out domain);
            }
            catch
            { }
            return (DvdDomains)domain;
        }
        private bool HasMenu()
        {
            bool hasMenu = false;
            try
            {
                hasMenu = this.DirectShow.MenuControl.HasMenu();
            }
            catch (Exception e)
            {
                logger.Error("Exception thrown in HasMenu", e); 
            }
            return hasMenu;
        }
        #endregion

        #region Catch events

        private void OnDvdWrongRegionCode(int discRegion, int systemRegion, int mode)
        {
            this.isWrongDvdRegionCode = true;
            this.dvdDiscRegionCode = discRegion;
            this.systemRegionCode = systemRegion;
            this.dvdRegionMode = mode;
        }
        #endregion
    }
}
