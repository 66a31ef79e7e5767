using System;

namespace BraviVia.PMC.PMCSettingsManager
{
	/// <summary>
	/// A list entry with the text shown (Label) and the value behind it (ID), e.g. a language name
	/// and its code. A line "name,id" (as in the channels file) gives Label "name" and ID "id".
	/// </summary>
	public class LabeledListItem
	{
		private string _label;
		private string _id;

		public LabeledListItem(string aLabel, string anID)
		{
			_label = aLabel;
			_id = anID;
		}

		public LabeledListItem(string aLine)
		{
			int pos = aLine.LastIndexOf(',');
			if (pos >= 0)
			{
				_label = aLine.Substring(0, pos);
				_id = aLine.Substring(pos + 1);
			}
			else
			{
				_label = aLine;
				_id = "";
			}
		}

		public string Label
		{
			get { return _label; }
		}

		public string ID
		{
			get { return _id; }
		}

		/// <summary>
		/// Lists and combo boxes show the label.
		/// </summary>
		public override string ToString()
		{
			return _label;
		}
	}
}
