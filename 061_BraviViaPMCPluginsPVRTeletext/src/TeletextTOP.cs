/*
 * Reads teletext TOP tables through a TeletextAdapter and turns them into a TeletextMenu tree and
 * a navigation line drawn on displayed pages. Update first loads the basic top table on page 0x1F0
 * and decodes an 800-entry page inventory plus 15 table records. It then loads each AIT page those
 * records point to, which gives up to 256 page titles. The inventory, titles and m_bTOPAvailble
 * stay in fields, so PaintPageLine24 draws only after an Update has succeeded. Page numbers switch
 * between a decimal inventory index and hex-digit form through Dec2Bcd and Bcd2Dec.
 */
using System;
using BraviVia.PMC.Base.Teletext;

namespace BraviVia.PMC.Plugins.PVR.Teletext
{
	public class TeletextTOP
	{

		#region internal classes / structures / enums 
		private class TopPage
		{
			public int nPage;
			public int nType;
		}
 

		private class MenuItem
		{
			public int nPage;
			public string strName;
			public int[] Codes;
		}
		#endregion


		#region private methods 
		/// <summary>
		/// Queries the basic tops table.
		/// </summary>
		/// <returns></returns>
		protected  bool QueryBasicTopTable()
		{
			//
			// request the basic top table page (1F0) from the teletext adapter.
			//
			int topPageNr  = 0x1F0;
			// Cleared first, so when the subpage count is zero no table from an earlier call
			// survives.
			m_rawBTT = null;

			byte[] controlBits=null;
			byte[] languages=null;
			byte[] dummy1=null;
			byte[] dummy2=null;

			// query subpage count
			int nSubPageCount = m_ttxAdapter.GetSubPageCount(topPageNr);
			if ( nSubPageCount == 0 )
			{
				return false;
			}
			else
			{
				// Only the most recently received subpage is read; GetPage fills m_rawBTT by ref,
				// and the other buffers are discarded.
				int nLastSubPage = m_ttxAdapter.GetLastReceivedSubPage( topPageNr );
				return m_ttxAdapter.GetPage(
					topPageNr,	nLastSubPage,
					ref m_rawBTT, ref controlBits, ref languages, ref dummy1, ref dummy2 );
			}
		}


		/// <summary>
		/// Works like QueryBasicTopTable for the AIT page in nPage, and also stores the adapter's
		/// CNI, which Update later passes to the language decode.
		/// </summary>
		protected  bool QueryAdvancedInformationTable(int nPage)
		{
			m_rawAIT = null;
			m_nCNI = 0;

			byte[] controlBits = null;
			byte[] touchWord = null;
			byte[] language = null;
			byte[] dummy = null;


			// query subpage count
			int nSubPageCount = m_ttxAdapter.GetSubPageCount( nPage );
			if ( nSubPageCount == 0 )
			{
				return false;
			}
			else
			{
				int nLastSubPage = m_ttxAdapter.GetLastReceivedSubPage( nPage );
				m_nCNI = m_ttxAdapter.GetCNI();

				return m_ttxAdapter.GetPage( nPage, nLastSubPage,
					ref m_rawAIT, ref controlBits, ref touchWord, ref language, ref dummy );
			}
		}


		/// <summary>
		/// Example: 245 gives units 5, tens 4 and hundreds 2, so the result is 2*256 + 4*16 + 5 =
		/// 0x245.
		/// </summary>
		private int Dec2Bcd(int nPage)
		{
			int nUnits=nPage%10;
			nPage /= 10;

			int nTens=nPage%10;
			nPage /= 10;

			return (nPage*256) + (nTens*16) + nUnits;
		}


		/// <summary>
		/// Example: 0x245 gives 2*100 + 4*10 + 5 = 245. No nibble is range-checked, so 0x1F0 yields
		/// 250.
		/// </summary>
		private int Bcd2Dec(int nPage)
		{
			int nUnits=nPage & 0x0F;
			nPage >>= 4;

			int nTens=nPage & 0x0F;
			nPage >>= 4;

			return (nPage*100) + (nTens*10) + nUnits;
		}


		/// <summary>
		/// nPage is in hex-digit form. The first matching title among the m_nMenuCount filled
		/// entries is appended after " - "; with no match, only the decimal number is returned.
		/// </summary>
		public string GetMenuName(int nPage)
		{
			string strName = string.Format("{0}", Bcd2Dec(nPage));

			for ( int i=0; i<m_nMenuCount; i++ )
			{
				if ( m_MenuItems[i].nPage == nPage )
				{
					// Special: default format is "# - Menu", where # is the page number 
					strName += ( " - " + m_MenuItems[i].strName );
					break;
				}
			}

			return strName;
		}


		/// <summary>
		/// When no stored title matches, a fresh entry is returned and not saved. Its codes are 0
		/// except positions 3-5, which hold the page digits as 0x10 + digit; for example, 0x245
		/// gives 0x12, 0x14, 0x15.
		/// </summary>
		private MenuItem GetMenuItem( int nPage )
		{
			int i;
			for ( i=0; i<m_nMenuCount; i++ )
			{
				if ( m_MenuItems[i].nPage == nPage )
				{
					return m_MenuItems[i];
				}
			}

			MenuItem pResult = new MenuItem();
			pResult.Codes = new int[12];

			pResult.Codes[3] = 16 + ((nPage>>8) & 0x0F);
			pResult.Codes[4] = 16 + ((nPage>>4) & 0x0F);
			pResult.Codes[5] = 16 + ((nPage) & 0x0F);

			return pResult;
		}


		public void PaintPageLine24(int nPage,
			ref TeletextPage pPage )
		{
			if ( !m_bTOPAvailble )
			{
				return;
			}

			// Turns the page into an inventory index, e.g. 0x245 becomes 145.
			int nIndex = Bcd2Dec(nPage) - 100;

			// find next block's first page
			int nNextPage = -1;
			// Finds the nearest later inventory entry whose code is 2-5, which marks a block
			// start. If there is none, the current page is used.
			for ( int i=nIndex+1; nNextPage == -1 && i<800; i++ )
			{
				if ( nNextPage == -1 )
				{
					if ( m_Inventory[i] >= 2 &&
						m_Inventory[i] <= 5 )
					{
						nNextPage = i;
					}
				}
			}

			if ( nNextPage == -1 )
			{
				nNextPage = nIndex;
			}

			// The next group is the nearest later entry with any nonzero code.
			int nNextGroup = -1;
			for ( int i=nIndex+1; nNextGroup == -1 && i<800; i++ )
			{
				if ( nNextGroup == -1 )
				{
					if ( m_Inventory[i] != 0 )
					{
						nNextGroup = i;
					}
				}
			}

			if ( nNextGroup == -1 )
			{
				nNextGroup = nIndex;
			}

			// find previous block's first page
			int nPrevPage = -1;
			// Both backward searches mirror the forward ones and likewise fall back to the current
			// index.
			for ( int i=nIndex-1; nPrevPage == -1 && i>=0; i-- )
			{
				if ( nPrevPage == -1 )
				{
					if ( m_Inventory[i] >= 2 &&
						m_Inventory[i] <= 5 )
					{
						nPrevPage = i;
					}
				}
			}

			if ( nPrevPage == -1 )
			{
				nPrevPage = nIndex;
			}

			int nPrevGroup = -1;
			for ( int i=nIndex-1; nPrevGroup == -1 && i>=0; i-- )
			{
				if ( nPrevGroup == -1 )
				{
					if ( m_Inventory[i] != 0 )
					{
						nPrevGroup = i;
					}
				}
			}

			if ( nPrevGroup == -1 )
			{
				nPrevGroup = nIndex;
			}

			// Adding 100 before converting gives hex-digit page numbers again, e.g. index 145
			// becomes 0x245.
			nPrevGroup = Dec2Bcd(nPrevGroup+100);
			nNextGroup = Dec2Bcd(nNextGroup+100);
			nPrevPage = Dec2Bcd(nPrevPage+100);
			nNextPage = Dec2Bcd(nNextPage+100);

			// Link slots are 0 for the previous group, 1 for the next group, 2 for the previous
			// block and 3 for the next block, all at subpage 0.
			pPage.QuickLinks[0].Page = nPrevGroup;
			pPage.QuickLinks[0].SubPage = 0;

			pPage.QuickLinks[1].Page = nNextGroup;
			pPage.QuickLinks[1].SubPage = 0;

			pPage.QuickLinks[2].Page = nPrevPage;
			pPage.QuickLinks[2].SubPage = 0;
			
			pPage.QuickLinks[3].Page = nNextPage;
			pPage.QuickLinks[3].SubPage = 0;

			//
			// paint page
			//
			MenuItem pItem = GetMenuItem(nNextPage);

			MenuItem pPrevPageItem = GetMenuItem(nPrevPage);

			// Row 25 starts at character 1000.
			int nBase = 25*40; // 40 colums, menu line starts at row 25
			TeletextChar pChar;

			// clear previous menu line
			for ( int j=0; j<40; j++ )
			{
				pChar = pPage.Characters[nBase+j] as TeletextChar;
				pChar.Code = 0x000;

				pChar.DiaMark=0;
 			
				// The four ranges cover columns 0-39 exactly once, so each column gets a colour
				// pair.
				if ( j >= 0 && j < 6 )
				{
					pChar.ForegroundColor = 0x0F0F0000;
					pChar.BackgroundColor = 0x0F040000;
				}
				if ( j >= 6 && j < 12 )
				{
					pChar.ForegroundColor = 0x0F000F00;
					pChar.BackgroundColor = 0x0F000400;
				}
				if ( j >= 12 && j < 26 )
				{
					pChar.ForegroundColor = 0x0F0F0F00;
					pChar.BackgroundColor = 0x0F040400;
				}
				if ( j >= 26 && j < 40 )
				{
					pChar.ForegroundColor = 0x0F000F0F;
					pChar.BackgroundColor = 0x0F000004;
				}
			}

			// Layout: column 0 holds "<<", columns 2-4 and 7-9 hold the group numbers, column 11
			// holds ">>", and the two 12-character titles fill the spans after it.
			pChar = pPage.Characters[nBase] as TeletextChar;
			pChar.Code = 0x13C; //  <<
			
			nPage = nPrevGroup;
			pChar = pPage.Characters[nBase+2] as TeletextChar;
			// Each hex digit is drawn as character code 0x10 + digit, the same encoding
			// GetMenuItem uses for its fallback.
			pChar.Code = 0x10 +  (	(nPage>>8) & 0x0F);
			pChar = pPage.Characters[nBase+3] as TeletextChar;
			pChar.Code = 0x10 + (	(nPage>>4) & 0x0F);
			pChar = pPage.Characters[nBase+4] as TeletextChar;
			pChar.Code = 0x10 + (	(nPage>>0) & 0x0F);

			nPage = nNextGroup;
			pChar = pPage.Characters[nBase+7] as TeletextChar;
			pChar.Code = 0x10 +  (	(nPage>>8) & 0x0F);
			pChar = pPage.Characters[nBase+8] as TeletextChar;
			pChar.Code = 0x10 + (	(nPage>>4) & 0x0F);
			pChar = pPage.Characters[nBase+9] as TeletextChar;
			pChar.Code = 0x10 + (	(nPage>>0) & 0x0F);

			pChar = pPage.Characters[nBase+11] as TeletextChar;
			pChar.Code = 0x12C; // >> 

			for ( int j=0; j<12; j++ )
			{
				// Offset 2+10+1 puts the previous block's title in columns 13-24.
				pChar = pPage.Characters[nBase+2+10+1+j] as TeletextChar;
				pChar.Code = pPrevPageItem.Codes[j];
			}

			for ( int j=0; j<12; j++ )
			{
				// Offset 2+24+1 puts the next block's title in columns 27-38, which leaves column
				// 39 blank.
				pChar = pPage.Characters[nBase+2+24+1+j] as TeletextChar;
				pChar.Code = pItem.Codes[j];
			}
		}


		public bool Update(ref TeletextMenu pMenu)
		{
			// The flag goes false before anything else, so any early return leaves PaintPageLine24
			// disabled.
			m_bTOPAvailble = false;

			if ( !QueryBasicTopTable() )
			{
				return false;
			}

			pMenu = new TeletextMenu();
			m_nMenuCount = 0;

			// A table shorter than 960 bytes ends the update before any decoding, but pMenu has
			// already been replaced with an empty menu.
			if (m_rawBTT.Length < (8*5*24))
				return false;
			// Rows 1-20 give 40 codes each; inventory entry i describes page i + 100.
			for( int j=1; j<=20; j++ )
			{
				int index = 40*j; // skip header row

				for ( int i=0; i<40; i++ )
				{
					m_Inventory[((j-1)*40)+i] = m_Hamming.Hamming4Bit( m_rawBTT, index+i );
				}
			}

			// Rows 21-23 each hold five 8-byte records: a page number at offset 0 and a type at
			// offset 7, giving 15 records in all.
			for ( int j=21; j<=23; j++ )
			{
				int index = 40*j; // skip header row

				for ( int i=0; i<5; i++ )
				{
					int ndx = ((j-21)*5)+i;

					m_TopPages[ndx].nPage			= m_Hamming.Hamming12Rev( m_rawBTT, index+8*i );
					m_TopPages[ndx].nType			= m_Hamming.Hamming4Bit( m_rawBTT, index+8*i+7 );
				}
			}

			// scan top page table
			int nBlockCount = 0;
			// Type 1 records are skipped, type 2 records are read as AITs, and any other type ends
			// the scan, as does a failed AIT query.
			for ( int i=0; i<15; i++ )
			{
				if (m_TopPages[i].nType == 0x01)
				{
					// MPT
					// Menu Pointer Table, not evaluated
				}
				else if (m_TopPages[i].nType == 0x02)
				{
					// AIT
					// Advances Information Table
					int nTablePage = m_TopPages[i].nPage;
					if ( !QueryAdvancedInformationTable(nTablePage) )
					{
						break;
					}

					int nThisPage = m_Hamming.Hamming8Bit( m_rawAIT, 0 );
					int nTouchWord	= m_Hamming.Hamming16Bit( m_rawAIT, 2 );
					int nLanguage	= m_Hamming.Hamming8Bit( m_rawAIT, 6 );
					// A -1 from any header decode makes the whole Update return false.
					if ( nThisPage == -1 ||
						nTouchWord == -1 ||
						nLanguage == -1 )
					{
						return false;
					}

					// The decoded language, together with the CNI, sets the character set used by
					// LocalizeChar below.
					m_DefaultCharSet.DecodeLanguage( nLanguage, m_nCNI );
			
					// Each AIT row holds two 20-byte entries, so one AIT fills 44 slots. For
					// example, the second AIT, row 3, right half uses slot 44 + 4 + 1 = 49.
					for ( int j=1; j<=22; j++ )
					{
						for (int k=0; k<2; k++)
						{
							int index = 40*j + 20*k; // skip header row and column set

							int nResultIndex = (nBlockCount*44)+((j-1)*2)+k;
							// Past 256 slots, break leaves only the k loop, so later rows are
							// still visited but store nothing.
							if (nResultIndex >= 256)
								break;
							m_MenuItems[nResultIndex].nPage			= m_Hamming.Hamming12Rev( m_rawAIT, index );
							m_MenuItems[nResultIndex].strName		= "";
							int[] pCodes = m_MenuItems[nResultIndex].Codes;

							for ( int m=0; m<12; m++ )
							{
								// Only the low seven bits of each title byte are kept.
								int nByte=m_rawAIT[index+8+m] & 0x7F;
		
								int nCode = m_DefaultCharSet.LocalizeChar(nByte);
								char nCharacter = m_DefaultCharSet.ConvertCode2Unicode( nCode );


								// The raw codes are kept for painting the navigation line, and the
								// Unicode string builds the name.
								pCodes[m] = nCode;
								m_MenuItems[nResultIndex].strName += System.Convert.ToString(nCharacter);
							}

							m_nMenuCount++;
						}
					}				

					nBlockCount++;
				}
				else
				{
					break;
				}
			}


			// build menu
			int nPage=-1;
			TeletextMenuItem pPage=null;

			// Codes 2-5 start a level-0 item. Codes 1, 6 and 7 become indented level-1 children of
			// the latest such item. Other codes, and any pages before the first block, are left
			// out.
			for ( int i=0; i<800; i++ )
			{
				int nValue = m_Inventory[i] & 0x0F;
				if ( nValue >= 0x02 && nValue <= 0x05 )
				{
					nPage = Dec2Bcd(i+100);

					pPage = new TeletextMenuItem(0,nPage,GetMenuName(nPage));
					pMenu.Items.Add(pPage);
				}
				else
				{
					if ( pPage != null )
					{
						switch( nValue )
						{
							case 0x01:
							case 0x06:
							case 0x07:
								{
									nPage = Dec2Bcd(i+100);
									TeletextMenuItem pPart = new TeletextMenuItem( 1,nPage, "   "+GetMenuName(nPage) );
									pPage.Items.Add(pPart);
								}
								break;
						}
					}
				}
			}

			m_bTOPAvailble = true;
			return true;
		}
		#endregion


		#region construction / destruction 
		/// <summary>
		/// Fixed arrays are allocated once and overwritten in place by each Update: 840 inventory
		/// slots of which 800 are used, 15 table records, and 256 title entries with 12 codes each.
		/// </summary>
		public TeletextTOP( TeletextAdapter ttxAdapter ) 
		{
			m_ttxAdapter = ttxAdapter;
			m_Hamming = new Hamming();
			m_DefaultCharSet = new TeletextCharSet();
			m_bTOPAvailble=false;
			m_Inventory = new int[40*21];

			m_TopPages = new TopPage[15];
			int i;
			for ( i=0; i<15; i++ )
			{
				m_TopPages[i] = new TopPage();
			}

			m_MenuItems = new MenuItem[256];
			for ( i=0; i<256; i++ )
			{
				m_MenuItems[i] = new MenuItem();
				m_MenuItems[i].Codes = new int[12];
			}
						
			m_rawBTT = null;
			m_rawAIT = null;
			m_nCNI = 0;
		}
		#endregion


		#region Member Variables
		private TeletextAdapter m_ttxAdapter;
		private Hamming m_Hamming;
		private TeletextCharSet m_DefaultCharSet;
		private int m_nMenuCount;

		private bool m_bTOPAvailble;
		private int[] m_Inventory;
		private byte[] m_rawBTT;
		private byte[] m_rawAIT;
		private int m_nCNI;

		private TopPage[] m_TopPages;
		private MenuItem[] m_MenuItems;
		#endregion

	}
}
