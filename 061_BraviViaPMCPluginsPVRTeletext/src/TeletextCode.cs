/*
 * Each name gets the value of its place in declaration order, from ttxAlphaBlack = 0 to
 * ttxReleaseMosaics = 31. Inserting or reordering names therefore changes the number that every
 * later name stands for.
 */
namespace BraviVia.PMC.Plugins.PVR.Teletext
{ 
	/// <summary>
	/// Format of codes when being sent from pal decoder
	/// </summary>
	enum TeletextCode
	{
		ttxAlphaBlack,
		ttxAlphaRed,
		ttxAlphaGreen,
		ttxAlphaYellow,
		ttxAlphaBlue,
		ttxAlphaMagenta,
		ttxAlphaCyan,
		ttxAlphaWhite,
		ttxFlash,
		ttxSteady,
		ttxEndBox,
		ttxStartBox,
		ttxNormalSize,
		ttxDoubleHeight,
		ttxDoubleWidth,
		ttxDoubleSize,
		ttxMosaicsBlack,
		ttxMosaicsRed,
		ttxMosaicsGreen,
		ttxMosaicsYellow,
		ttxMosaicsBlue,
		ttxMosaicsMagenta,
		ttxMosaicsCyan,
		ttxMosaicsWhite,
		ttxConceal,
		ttxContiguousGraphics,
		ttxSeparatedGraphics,
		ttxSwitchCharSet,
		ttxBlackBackground,
		ttxNewBackground,
		ttxHoldMosaics,
		ttxReleaseMosaics
    };

}
