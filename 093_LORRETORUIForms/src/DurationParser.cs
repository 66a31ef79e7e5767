/*
 * Parses a comma-separated list of durations into integers. It then finds exact or nearest entries
 * in that list and steps through it cyclically.
 */
using System;
using System.Collections;

namespace LORRETOR.UI.Forms
{
	public class DurationParser
	{
		ArrayList durationFormat;
		ArrayList durationValues;

		public DurationParser(string str)
		{
			this.durationFormat = GetDurationFormat(str);
			this.durationValues = GetDurationValues (this.durationFormat);
		}

		public ArrayList Format 
		{
			get { return durationFormat;}
		}

		public ArrayList Values 
		{
			get { return durationValues;}
		}

		ArrayList GetDurationFormat(string str)
		{
			// An empty string splits into one empty entry, which parses to 0, so the list is never
			// empty.
			string[] strArray = str.Split(',');
			return new ArrayList(strArray);
		}

		ArrayList GetDurationValues (ArrayList formats) 
		{
			ArrayList values = new ArrayList();

			foreach (string duration in formats)
			{
				values.Add (GetTimeFromFormat(duration));
			}

			return values;
		}


		public int GetDurationIndex (int val) 
		{
			// Values are stored as boxed ints, so IndexOf matches by value. When there is no
			// match, index 0 is returned.
			int index = durationValues.IndexOf(val);

			if (index != -1)
			{
				return index;
			}

			return 0;
		}

		//
		// Returns the index of the nearest greater value in the durationValue list
		//
		public int GetNearestIndex (int val) 
		{
			// Returns the first entry that is greater than or equal to val. With [5,10,30], val 12
			// gives 2; val 40 matches nothing and gives 0.
			for (int i = 0; i < durationValues.Count; i++)
			{
				int durationValue = (int)durationValues[i];
				if (durationValue >= val)
				{
					return i;
				}
			}

			return 0;
		}


		public int GetNearestDurationValue(int val)
		{
			int index = GetNearestIndex(val);

			return (int)durationValues[index];
		}


		public int GetNextDurationValue (int val)
		{
			// Get index of the nearest value
			int index = GetNearestIndex(val);
			
			// increase index by one to the the next value
			index++;
			
			// restart from 0 if reach the end
			if (index >= durationValues.Count)
			{
				// Wraps around. With [5,10,30], val 30 gives index 2, then 3, then 0, so the
				// result is 5.
				index = 0;
			}

			return (int)durationValues[index];
		}


		public static int GetTimeFromString(string str)
		{			
			try
			{
				return Int32.Parse(str);
			}
			catch
			{
				return 0;
			}
		}


		public static int GetTimeFromFormat(string str)
		{
			try
			{
				str = str.Trim();

				string strDigits = "";

				// Keeps only the leading digits: " 30 min" gives 30. "abc" gives an empty string,
				// which fails to parse and yields 0.
				for (int i = 0; i < str.Length; i++)
				{	
					if (!Char.IsDigit(str, i))
					{
						break;
					}
		
					strDigits += str[i];
				}

				return GetTimeFromString(strDigits);
			}
			catch
			{
				return 0;
			}
		}
	}
}
