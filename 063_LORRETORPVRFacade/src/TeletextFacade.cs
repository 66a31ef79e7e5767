/*
 * Binds to the player that PlayerProcess supplies, takes the channel and the first non-null
 * teletext decoder from that player, and fills one TeletextPage and one TeletextTop from decoder
 * calls. Reset finds the channel and decoder again and clears the page. RetrivePage and
 * RetriveHeader call Reset themselves when no channel is known. Decoder failures are logged, and a
 * failed page fetch leaves the page cleared. TeletextLink holds a page and subpage address, where
 * BasePage (-1) stands for the latest subpage. TeletextChar copies display attributes from decoder
 * characters.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using BraviVia.PMC.Base.Teletext;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Player;
using BraviVia.LORRETOR.Base.Player;
using LanguageManager = BraviVia.Translation.LanguageManager;
using LORRETOR.Logging;

namespace LORRETOR.PVR.Facade {
  public class TeletextFacade
  {
    /// <summary>
    /// Null while no debug window is open; ToggleDebugWindow creates it and CloseDebugWindow
    /// disposes it and sets it back to null.
    /// </summary>
    private TeletextDebugWindow debugWindow = null;
		/// <summary>
		/// Channel and decoder are only assigned together in Reset and depend on currentPlayer
		/// alone; either one may stay null.
		/// </summary>
		private Channel             currentChannel = null;
    private ITeletextDecoder    currentDecoder = null;
    private IPlayer             currentPlayer = null;
    /// <summary>
    /// The same page and TOP objects live as long as the facade, so callers holding Page or TOP see
    /// each later fetch in place.
    /// </summary>
    private TeletextPage        txtPage;
    private TeletextTop         txtTop;


    public TeletextFacade()
    {
      txtPage = new TeletextPage();
      txtTop  = new TeletextTop();

			// If the player is not a Control, the cast yields null and the setter ignores it, so
			// currentPlayer stays null and Reset is never run here.
			Control playerControl = BraviVia.LORRETOR.Base.Player.PlayerProcess.Instance.Player as Control;
      CurrentPlayer = playerControl;
    }


    public string ChannelName
    {
      get
      {
        // The name is empty whenever HasTeletext reports false, even when a channel is known.
        if(HasTeletext() == false)
          return string.Empty;

        if(currentChannel == null)
          return string.Empty;

        return currentChannel.Name;
      }
    }


    public TeletextPage Page
    {
      get
      {
        return txtPage;
      }
    }


    public TeletextTop TOP
    {
      get
      {
        return txtTop;
      }
    }


    public Control CurrentPlayer
    {
      get
      {
        return currentPlayer as Control;
      }

      set
      {
        // Only objects that also implement IPlayer are accepted; anything else, including null, is
        // ignored without notice.
        if((value is IPlayer) == false)
          return;

        // Setting the same player again skips Reset, so the current channel, decoder and page
        // content are kept.
        if(value == currentPlayer)
          return;

        currentPlayer = value as IPlayer;
        Reset();
      }
    }


    public void Reset()
    {
      currentChannel = GetCurrentChannel();
      currentDecoder = GetCurrentDecoder();

      // Initialize the page
      txtPage.Initialize();
    }


		/// <summary>
		/// True only when the plugin manager finds at least one ITeletextDecoder and the registry
		/// value TVCountry does not equal 1.
		/// </summary>
		public static bool HasTeletext()
		{
			ArrayList list = BraviVia.PMC.Base.PluginManager.Instance.FindComponents(typeof(ITeletextDecoder));
			bool tvCountry = false;
			// The root key name is shared static state, so it is saved here and put back in both
			// the try path and the catch path.
			string pcleKey     = RegistryAccess.PcleRootKeyName;
			try
			{
				RegistryAccess.PcleRootKeyName = "Software\\Elreno Systems";
				string countryCode = RegistryAccess.GetLocalMachineKey("TVCountry");
				RegistryAccess.PcleRootKeyName = pcleKey;
				// A missing value converts to 0, which counts as a teletext country. A non-numeric
				// value throws, and the catch leaves tvCountry false.
				tvCountry = (Convert.ToInt32(countryCode) == 1);
			}
			catch{ RegistryAccess.PcleRootKeyName = pcleKey; }

			return ((list != null) && (list.Count > 0) && (tvCountry == false));
		}


    public void RetrivePage(LORRETOR.Typedefs.ITeletextLink aPage, int nationalOption)
    {
			// The channel is found on first use, so callers need not call Reset before fetching.
			if(currentChannel == null)
        Reset();

      // With still no channel, the page is cleared rather than left showing old content.
      if(currentChannel == null)
      {
        txtPage.Initialize();
        return;
      }

			object frameworkPage = null;
      // The decoder is addressed in BCD, so page 100 becomes 0x100 (256) and page 123 becomes
      // 0x123 (291).
      int    decPage = Dec2Bcd(aPage.Page);
			int    subPage = aPage.SubPage;
      int    subPageCount = 0;

      try
			{
        currentDecoder.SetPreferredCodePage(nationalOption);

        // A BasePage subpage asks the decoder for the subpage it received last on that page.
        if(TeletextLink.BasePage == subPage)
        {
          subPage = currentDecoder.GetLastReceivedSubPage(currentChannel, decPage);
          Console.WriteLine("TXT:GetLastSubpage - {0}", subPage);
        }

        frameworkPage = currentDecoder.GetPage(currentChannel, decPage, subPage);
        // The count belongs to the page number, not to the chosen subpage, and is stored along
        // with the content.
        subPageCount = currentDecoder.GetSubPageCount(currentChannel, decPage);
      }
			catch (Exception sExc)
      {
        Logger.GetLogger().Error("Could not get teletext page: " + sExc.Message);
        txtPage.Initialize();
        return;
      }

			if(frameworkPage == null)
      {
        txtPage.Initialize();
        return;
      }

      txtPage.SetPageContent(frameworkPage, subPageCount);
    }


    public void RetriveHeader()
    {
			if(currentChannel == null)
        Reset();

      if(currentChannel == null)
      {
        return;
      }

			object frameworkHeader = null;
			try
			{
				// The header is requested per channel only, with no page number.
				frameworkHeader = currentDecoder.GetHeader(currentChannel);
			}
			catch (Exception sExc)
			{
        Logger.GetLogger().Error("Could not get teletext header: " + sExc.Message);
        return;
			}

			if(frameworkHeader == null)
				return;

      txtPage.SetHeader(frameworkHeader);
    }


    /// <summary>
    /// Unlike the page and header fetches, this uses currentChannel as it is, without a lazy Reset.
    /// </summary>
    public void RetrieveTop()
    {
      object frameworkTop = null;
      try
      {
        frameworkTop = currentDecoder.GetTableOfContent(currentChannel);
      }
      catch (Exception sExc)
      {
        Logger.GetLogger().Error("Could not get item: " + sExc.Message);
        return;
      }

      // Whatever the decoder returned, including null, is handed to the TOP object.
      txtTop.SetContent(frameworkTop);
    }


    /// <summary>
    /// Handlers are forwarded to the PlayerProcess singleton; the facade keeps no list of its own.
    /// </summary>
    public event System.EventHandler PlayerClosed
    {
      add
      {
        // The caller's delegate is passed on as it is: delegate equality compares target and
        // method, so a newly built equal handler removes it again.
        PlayerProcess.Instance.PlayerClosed += value;
      }
      remove
      {
        PlayerProcess.Instance.PlayerClosed -= value;
      }
    }


    #region Protected Functions
    
    private ITeletextDecoder GetCurrentDecoder()
    {
      try
      {
        // Only decoders that belong to the current player's component group are considered.
        ICollection decoders = BraviVia.PMC.Base.ComponentGroupHelper.GetComponents(currentPlayer, typeof(ITeletextDecoder));
        if(decoders == null)
          return null;

        foreach(ITeletextDecoder item in decoders)
        {
          if(item == null)
            continue;

          // The first non-null entry wins; any further decoders are ignored.
          return item;
        }
      }
      catch (Exception sExc)
      {
        Logger.GetLogger().Error("Could not find teletext decoder.", sExc);
      }

      // Null means no decoder was found or the lookup threw.
      return null;
    }


    private Channel GetCurrentChannel()
    {
      if(currentPlayer == null)
				return null;

      // The player's current object may be a Channel itself or a channel descriptor that maps to a
      // list of channels.
      object channelObj = currentPlayer.CurrentObject;
      if(channelObj == null)
        return null;

      if(channelObj is Channel)
        return (channelObj as Channel);


      if(channelObj is IChannelDescriptor)
      {
				ArrayList channels = Channel.GetChannelFromChannelDescriptor(channelObj);
        if((channels != null) && (channels.Count > 0))
        {
          // When a descriptor maps to several channels, only the first one is used.
          return (channels[0] as Channel);
        }
      }

      return null;
    }
    
    
    #endregion


    #region Static Helpers
    
    /// <summary>
    /// Decimal to Binary-Code DECimal  (BCD:  0..9, 0..F, 0..F )
    /// 
    ///   aDec - 3-digit value to be converted;
    /// 
    ///   return - BCD value.
    /// 
    /// </summary>
    private static int Dec2Bcd (int aDec)
    {
      // Example for 123: sDigitA = 3, sDigitB = 2, the remaining 1 gives 1*256 + 2*16 + 3 = 0x123.
      // The hundreds part is not reduced modulo 10, so only inputs 0..999 give three BCD digits.
      int sDigitA = aDec % 10;
      aDec /= 10;
      int sDigitB = aDec % 10;
      aDec /= 10;
	    return aDec * 256 + sDigitB * 16 + sDigitA;
    }
    
    #endregion

    
    #region Debugger
      
    public void ToggleDebugWindow()
    {
      // Each call opens the window if none is shown and closes it otherwise.
      if(debugWindow == null)
      {
        debugWindow = new TeletextDebugWindow();
        // The Closed handler lets a window closed by the user also be disposed and forgotten, so
        // the next toggle opens a new one.
        debugWindow.Closed += new EventHandler(debugWindow_Closed);
        debugWindow.Show();
      }
      else
      {
        CloseDebugWindow();
      }
    }


    private void CloseDebugWindow()
    {
      // A new delegate for the same target and method compares equal, so this removes the handler
      // added on open.
      debugWindow.Closed -= new EventHandler(debugWindow_Closed);
      debugWindow.Dispose();
      debugWindow = null;
    }


    private void debugWindow_Closed(object sender, EventArgs e)
    {
      CloseDebugWindow();
    }


    /// <summary>
    /// Silently does nothing while no debug window is open; DebugPage below behaves the same way.
    /// </summary>
    private void DebugTOC(string tocFromFramework, string tocFromPMC)
    {
      if(debugWindow == null)
        return;
      debugWindow.DebugTOC(tocFromFramework, tocFromPMC);
    }


    private void DebugPage(string pageFromFramework, string pageFromPMC)
    {
      if(debugWindow == null)
        return;
      debugWindow.DebugPage(pageFromFramework, pageFromPMC);
    }


    private Color GetColor(uint color)
    {
      // Takes the low nibble of bits 16, 8 and 0 and shifts it up by four. WHITE (0x0f0f0f0f)
      // gives 240, 240, 240 and BLACK (0x0f000000) gives 0, 0, 0; the top byte is dropped.
      byte red   = (byte) (((color >> 16) & 0x0f) << 4);
      byte green = (byte) (((color >>  8) & 0x0f) << 4);
      byte blue  = (byte) (((color >>  0) & 0x0f) << 4);
      return Color.FromArgb(red, green, blue);
    }


    public void DebugChar(LORRETOR.Typedefs.ITeletextChar ch)
    {
      if(debugWindow == null)
        return;

      // The dashes are literal; m, ss and fff stamp each dump with minutes, seconds and
      // milliseconds.
      string s = DateTime.Now.ToString("------------- m:ss.fff ------------");
      s += ("\r\nCHAR: |" + ch.WideChar + "|\r\n");
      s += ("\r\nBackgroundColor: " + GetColor(ch.BackgroundColor));
      s += ("\r\nForegroundColor: " + GetColor(ch.ForegroundColor));
      s += ("\r\nCode: " + ch.Code);
      s += ("\r\nConceal: " + ch.Conceal);
      s += ("\r\nDiaMark: " + ch.DiaMark);
      s += ("\r\nDoubleHeight: " + ch.DoubleHeight);
      s += ("\r\nDoubleWidth: " + ch.DoubleWidth);
      s += ("\r\nLineDoubleHeight: " + ch.LineDoubleHeight);
      s += ("\r\nFlashing: " + ch.Flashing);
      s += ("\r\nFlashingFrequency: " + ch.FlashingFrequency);
      s += ("\r\nUnderline: " + ch.Underline);
      s += ("\r\nVisible: " + ch.Visible);
      s += ("\r\n");

      // The character dump goes to the TOC pane and fills both of its slots with the same text.
      debugWindow.DebugTOC(s, s);
    }


    public void Debug(string s)
    {
      if(debugWindow == null)
        return;
      // Free text also goes to the TOC pane, in both slots.
      debugWindow.DebugTOC(s, s);
    }


    #endregion
  }


  public class TeletextLink : LORRETOR.Typedefs.ITeletextLink
  {
    public TeletextLink()
    {
      // The default link points to page 100, subpage BasePage, with no known subpages.
      Reset();
    }


    public TeletextLink(int aPage, int aSubPage, int aSubpageCount)
    {
      Set(aPage, aSubPage, aSubpageCount);
    }


    #region Properties

    public int Page
    {
      get
      {
        return page;
      }
    }


    public int SubPage
    {
      get
      {
        return subpage;
      }
    }


    public int SubPageCount
    {
      get
      {
        return subpageCount;
      }
    }

    #endregion


    #region Public Functions
    
    public void Reset()
    {
      Set(100, BasePage, 0);
    }


    /// <summary>
    /// -1 is the sentinel for no specific subpage; RetrivePage turns it into the last received
    /// subpage.
    /// </summary>
    public static int BasePage
    {
      get
      {
        return -1;
      }
    }


    public void Set(int aPage, int aSubpage, int aSubpageCount)
    {
      page        = aPage;
      subpage     = aSubpage;
      subpageCount = aSubpageCount;
    }


    /// <summary>
    /// Pages must match and counts must match. Subpages match when equal or when this link holds
    /// BasePage, so (100, -1, 3) equals (100, 2, 3) but not the other way round.
    /// </summary>
    public bool IsEqual(LORRETOR.Typedefs.ITeletextLink aTextLink)
    {
      if(aTextLink.Page == page)
      {
        if((aTextLink.SubPage == subpage) || (BasePage == subpage))
        {
          return (aTextLink.SubPageCount == subpageCount);
        }
      }
      return false;
    }

    #endregion


    private int page;
    private int subpage;
    private int subpageCount;
  }


  public class TeletextChar : LORRETOR.Typedefs.ITeletextChar
  {

    public TeletextChar()
    {
      // Passing null sets the defaults: code 0, zero colors, visible, and a space character.
      Set(null);
    }


    public void Set(object aChar)
    {
      // Any object that is not an ITeletextCharacter is treated the same as null.
      ITeletextCharacter ch = aChar as ITeletextCharacter;
      if(ch == null)
      {
        code             = 0;
        diaMark          = 0;
        foregroundColor  = 0;
        backgroundColor  = 0;
        isUnderline      = false;
        isLineDoubleHeight = false;
        isDoubleHeight     = false;
        isDoubleWidth      = false;
        isVisible          = true;
        isConceal          = false;
        isFlashing         = false;
        flashingFreq       = 0;
        wideChar           = ' ';
      }
      else
      {
        code             = ch.Code;
        diaMark          = ch.DiaMark;
        foregroundColor  = ch.ForegroundColor;
        backgroundColor  = ch.BackgroundColor;
        isUnderline      = ch.Underline;
        isLineDoubleHeight = ch.LineDoubleHeight;
        isDoubleHeight     = ch.DoubleHeight;
        isDoubleWidth      = ch.DoubleWidth;
        isVisible          = ch.Visible;
        isConceal          = ch.Conceal;
        isFlashing         = ch.Flashing;
        flashingFreq       = ch.FlashingFrequency;
        wideChar           = ch.WideChar;
      }
    }


    /// <summary>
    /// Only the code and both colors change; every other attribute keeps its previous value.
    /// </summary>
    public void Set(int aCode)
    {
      code            = aCode;
      foregroundColor = WHITE;
      backgroundColor = BLACK;
    }


    public void Set(int aCode, int aColor)
    {
      code            = aCode;
      // The int color is reinterpreted as uint bits and the background is forced to BLACK.
      foregroundColor = (uint) aColor;
      backgroundColor = BLACK;
    }


    #region Properties
    public uint BackgroundColor
    {
      get
      {
        return backgroundColor;
      }
      set
      {
        backgroundColor = value;
      }
    }


    public int Code
    {
      get
      {
        return code;
      }
      set
      {
        code = value;
      }
    }


    public bool Conceal
    {
      get
      {
        return isConceal;
      }
      set
      {
        isConceal = value;
      }
    }


    public int DiaMark
    {
      get
      {
        return diaMark;
      }
      set
      {
        diaMark = value;
      }
    }


    public bool DoubleHeight
    {
      get
      {
        return isDoubleHeight;
      }
      set
      {
        isDoubleHeight = value;
      }
    }


    public bool DoubleWidth
    {
      get
      {
        return isDoubleWidth;
      }
      set
      {
        isDoubleWidth = value;
      }
    }


    public bool Flashing
    {
      get
      {
        return isFlashing;
      }
      set
      {
        isFlashing = value;
      }
    }


    public int FlashingFrequency
    {
      get
      {
        return flashingFreq;
      }
      set
      {
        flashingFreq = value;
      }
    }


    public uint ForegroundColor
    {
      get
      {
        return foregroundColor;
      }
      set
      {
        foregroundColor = value;
      }
    }


    public bool LineDoubleHeight
    {
      get
      {
        return isLineDoubleHeight;
      }
      set
      {
        isLineDoubleHeight = value;
      }
    }


    public bool Underline
    {
      get
      {
        return isUnderline;
      }
      set
      {
        isUnderline= value;
      }
    }


    public bool Visible
    {
      get
      {
        return isVisible;
      }
      set
      {
        isVisible = value;
      }
    }


    public char WideChar
    {
      get
      {
        return wideChar;
      }
      set
      {
        wideChar = value;
      }
    }
    #endregion


    #region Privates

    // Colors
    const int WHITE = 0x0f0f0f0f;
    /// <summary>
    /// Each color byte keeps its value in the low nibble, which is the layout GetColor in
    /// TeletextFacade reads.
    /// </summary>
    const int BLACK = 0x0f000000;

    private int  code;
    private int  diaMark;
    private uint foregroundColor;
    private uint backgroundColor;
    private bool isUnderline;
    private bool isLineDoubleHeight;
    private bool isDoubleHeight;
    private bool isDoubleWidth;
    private bool isVisible;
    private bool isConceal;
    private bool isFlashing;
    private int  flashingFreq;
    private char wideChar;


    #endregion
  }
}
