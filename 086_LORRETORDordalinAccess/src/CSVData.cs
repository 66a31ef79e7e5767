/*
 * Holds a CSV file in memory: one header row maps column names to their positions, each data row
 * is kept as a string array, and a forward-only cursor reads values by column name. Callers load
 * the header and rows first, then call Open and loop on Next, reading cells with GetColumn.
 */
using System;
using System.Collections;

namespace LORRETOR.Dordalin.Access
{
	using System;
	using System.Collections;


	public class CSVData
	{
		private Hashtable theHeader;
		private ArrayList theRowset;
		private int theCurrentRow;
		private bool isFirst;
		private bool isOpen;

		// Delimiters are comma or carriage return
		private readonly string delimiters = ",\r";

		public CSVData()
		{
			theCurrentRow = 0;
			isFirst = false;
			isOpen = false;
			Init();
		}

		public void Init()
		{
			if( null == theHeader )
			{
				theHeader = new Hashtable();
			}
			else
			{
				theHeader.Clear();
			}

			if( null == theRowset )
			{
				theRowset = new ArrayList();
			}
			else
			{
				theRowset.Clear();
			}

		}
		
		/// <summary>
		/// Fields are split on comma or carriage return and stripped of line feeds; empty fields
		/// get no column number, and a repeated name makes Hashtable.Add throw.
		/// </summary>
		public bool LoadHeader( string aRow )
		{
			char[] aBreak = delimiters.ToCharArray();
			string[] aFields = aRow.Split( aBreak );
			int aColNr =0;
			
			foreach( string aField in aFields )
			{
				string aString = aField.Replace( "\n" , "" );
				
				if( aField.Length >0 )
				{
					theHeader.Add( aString , aColNr );
					aColNr++;
				}
			}

			return true;
		}

		public bool LoadData( string aRow )
		{
			if( aRow.Trim().Length <1 ) return false;  // skip empty rows

			char[] aBreak = delimiters.ToCharArray();
			string[] aCols = aRow.Split( aBreak );
			int aColNr =0;

			foreach( string aCol in aCols )
			{
				// Line feeds left over from CRLF line endings are removed in place, so each stored
				// cell holds only its text.
				aCols[aColNr] = aCol.Replace( "\n" , "" );
				aColNr++;
			}

			theRowset.Add( aCols );

			return true;
		}

		public void Dump()
		{
			// Dump Hashtable
			IDictionaryEnumerator e = theHeader.GetEnumerator();
			while(e.MoveNext())
			{
				System.Console.Write("[{0}:{1}], ",e.Key, e.Value);
			}
	
			// Dump ArrayList
			int aRowNr=0;
			foreach( string[] aRow in theRowset )
			{
				System.Console.Write("\n{0} :",aRowNr);
				for( int aCol=0 ; aCol<aRow.Length; aCol++ )
				{
					System.Console.Write("{0} ",aRow.GetValue( aCol ) );
				}

				aRowNr++;
			}
		}

		public bool Open()
		{
			theCurrentRow = 0;
			isFirst = true;
			
			isOpen = ( theRowset.Count > 0 );
			return isOpen;
		}

		public bool Next()
		{
			// The first Next after Open stays on row 0; with two rows, Next returns true (row 0),
			// true (row 1), then false.
			if( isFirst )
			{
				isFirst = false;
				return true;
			}

			theCurrentRow++;

			return ( theCurrentRow < theRowset.Count );
		}

		public string GetColumn( string aColumnName )
		{
			// check if column exists
			if( false == theHeader.ContainsKey( aColumnName ) ) return "";
			
			// check boundaries
			if( theCurrentRow >=theRowset.Count ) return "";

			// get the required column
			int aColNr   = (int) theHeader[aColumnName];
			// A row with fewer cells than the header's column number for the requested name makes
			// GetValue throw.
			string[] aRow = (string[]) theRowset[theCurrentRow];
			return (string) aRow.GetValue( aColNr );
		}

	}
}
