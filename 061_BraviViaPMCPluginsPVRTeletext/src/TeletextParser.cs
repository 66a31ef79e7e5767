using BraviVia.PMC.Base.Teletext;

namespace BraviVia.PMC.Plugins.PVR.Teletext
{
	/// <summary>
	/// Decodes the rows of a teletext page (40 bytes each, row 0 from its address bytes on) into
	/// the 26 rows of 40 characters of a TeletextPage or TeletextHeader, after the Level 1 spacing
	/// attributes; row 25 stays blank for the TOP line. Header cells 0 to 7 (the address) are
	/// blank. Mosaic cells get code MosaicBase + sixels (1 to 6 in bits 0 to 5), + 0x40 when
	/// separated.
	/// </summary>
	public class TeletextParser
	{
		public enum Level
		{
			Level1,
			Level15,
			Level25,
			Level35
		}

		public const int MosaicBase = 0x200;

		private TeletextCharSet m_CharSet;
		private Hamming m_Hamming = new Hamming();

		public TeletextParser(TeletextCharSet charSet)
		{
			m_CharSet = charSet;
		}

		private static uint Color(int nColor)
		{
			// Colours 0 to 7 are black, red, green, yellow, blue, magenta, cyan, white.
			return 0x0F000000u | ((nColor & 1) != 0 ? 0xF0000u : 0) | ((nColor & 2) != 0 ? 0xF00u : 0) | ((nColor & 4) != 0 ? 0xFu : 0);
		}

		public void Decode(byte[] rows, int nCNI, TeletextContent content)
		{
			content.RawHeader = rows;
			m_CharSet.DecodeLanguage(m_Hamming.Hamming8Bit(rows, 6), nCNI);
			// C5 (newsflash) and C6 (subtitle) show only what stands in boxes.
			int nControl = m_Hamming.Hamming4Bit(rows, 5);
			bool bBoxed = nControl != -1 && (nControl & 0x0C) != 0;
			content.Characters.Clear();
			for (int i = 0; i < 6; i++)
			{
				content.QuickLinks[i] = new TeletextLink();
			}
			bool bHidden = false;
			for (int row = 0; row < 26; row++)
			{
				bHidden = DecodeRow(rows, row, bBoxed, bHidden, content);
			}
		}

		/// <summary>
		/// Returns whether the row holds double height, which hides the row below.
		/// </summary>
		private bool DecodeRow(byte[] rows, int row, bool bBoxed, bool bHidden, TeletextContent content)
		{
			int nFirst = content.Characters.Count;
			int nFore = 7, nBack = 0, nHeld = 0;
			bool bMosaic = false, bSeparated = false, bFlash = false, bConceal = false, bHold = false;
			bool bDoubleHeight = false, bDoubleWidth = false, bBox = false, bAnyDouble = false;
			for (int col = 0; col < 40; col++)
			{
				int b = row == 25 || (row == 0 && col < 8) || row * 40 + col >= rows.Length ? 0x20 : rows[row * 40 + col] & 0x7F;
				// Set-at codes take effect in their own cell.
				switch ((TeletextCode)b)
				{
					case TeletextCode.ttxSteady: bFlash = false; break;
					case TeletextCode.ttxNormalSize: bDoubleHeight = bDoubleWidth = false; nHeld = 0; break;
					case TeletextCode.ttxConceal: bConceal = true; break;
					case TeletextCode.ttxContiguousGraphics: bSeparated = false; break;
					case TeletextCode.ttxSeparatedGraphics: bSeparated = true; break;
					case TeletextCode.ttxBlackBackground: nBack = 0; break;
					case TeletextCode.ttxNewBackground: nBack = nFore; break;
					case TeletextCode.ttxHoldMosaics: bHold = true; break;
				}
				TeletextChar ch = new TeletextChar();
				if (b < 0x20)
				{
					ch.Code = bHold && bMosaic ? nHeld : 0;
				}
				else if (bMosaic && (b & 0x20) != 0)
				{
					nHeld = MosaicBase + (bSeparated ? 0x40 : 0) + (b & 0x1F) + ((b & 0x40) >> 1);
					ch.Code = nHeld;
				}
				else
				{
					ch.Code = m_CharSet.LocalizeChar(b);
				}
				ch.WideChar = ch.Code >= MosaicBase && ch.Code < MosaicBase + 0x80 ? ((ch.Code & 0x3F) == 0 ? ' ' : '█') : m_CharSet.ConvertCode2Unicode(ch.Code);
				ch.ForegroundColor = Color(nFore);
				ch.BackgroundColor = Color(nBack);
				ch.Flashing = bFlash;
				ch.Conceal = bConceal;
				ch.DoubleHeight = bDoubleHeight;
				ch.DoubleWidth = bDoubleWidth;
				ch.Invisible = bHidden || (bBoxed && !bBox);
				bAnyDouble |= bDoubleHeight;
				content.Characters.Add(ch);
				// Set-after codes take effect from the next cell.
				if (b < 0x08 || (b >= 0x10 && b < 0x18))
				{
					if (bMosaic != (b >= 0x10))
					{
						nHeld = 0;
					}
					nFore = b & 7;
					bMosaic = b >= 0x10;
					bConceal = false;
				}
				switch ((TeletextCode)b)
				{
					case TeletextCode.ttxFlash: bFlash = true; break;
					case TeletextCode.ttxEndBox: bBox = false; break;
					case TeletextCode.ttxStartBox: bBox = true; break;
					case TeletextCode.ttxDoubleHeight: bDoubleHeight = true; bDoubleWidth = false; nHeld = 0; break;
					case TeletextCode.ttxDoubleWidth: bDoubleWidth = true; bDoubleHeight = false; nHeld = 0; break;
					case TeletextCode.ttxDoubleSize: bDoubleHeight = bDoubleWidth = true; nHeld = 0; break;
					case TeletextCode.ttxReleaseMosaics: bHold = false; break;
				}
			}
			for (int i = nFirst; i < content.Characters.Count; i++)
			{
				((TeletextChar)content.Characters[i]).LineDoubleHeight = bAnyDouble;
			}
			// The header and the row below a hidden one never hide the next.
			return bAnyDouble && !bHidden && row > 0 && row < 23;
		}
	}
}
