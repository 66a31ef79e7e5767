using System;
using System.ComponentModel;
using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Base.EPG
{
	/// <summary>
	/// An abstract class that represents a description for an EPGEntry.
	/// </summary>
	public abstract class EPGEntryDescription : AbstractPersistentObject
	{
		/// <summary>
		/// Some language names used and there conversion to the preferred
		/// implementation specific representation. E.g. German can either be
		/// "de" or "ger".
		/// </summary>
		private static string[] _languageConvertTable =
			new string[] {"de", "ger", "deu", "ger", "fr", "fre", "en", "eng"};

		/// <summary>
		/// The title of the program.
		/// </summary>
		private string _title;
		/// <summary>
		/// The short description of the program.
		/// </summary>
		private string _shortdescription;
		/// <summary>
		/// The long/extended description of the program.
		/// </summary>
		private string _extendeddescription;
		/// <summary>
		/// The language of the short and extended description.
		/// </summary>
		private string _language;

		/// <summary>
		/// A complex attribute holding the genre.
		/// </summary>
		private GenreCAT _genreCAT = null;

		/// <summary>
		/// Create an EPGEntryDescription.
		/// </summary>
		public EPGEntryDescription()
		{
		}

		/// <summary>
		/// The short description of the program.
		/// </summary>
		[PersistentAttributeADO]
		[PersistentAttributeWinReg]
		[PersistentAttributeFile]
		public string ShortDescription
		{
			get
			{
				return _shortdescription;
			}
			set
			{
				if(value != _shortdescription)
				{
					string oldValue = _shortdescription;
					_shortdescription = value;
					FirePropertyChange("ShortDescription", oldValue, value);
				}
			}
		}

		/// <summary>
		/// The long/extended description of the program.
		/// </summary>
		[PersistentAttributeADO]
		[PersistentAttributeWinReg]
		[PersistentAttributeFile]
		public string ExtendedDescription
		{
			get
			{
				return _extendeddescription;
			}
			set
			{
				if(value != _extendeddescription)
				{
					string oldValue = _extendeddescription;
					_extendeddescription = value;
					FirePropertyChange("ExtendedDescription", oldValue, value);
				}
			}
		}

		/// <summary>
		/// The ObjectID of the genre.
		/// </summary>
		[PersistentAttributeWinReg]
		[PersistentAttributeADO]
		[Category("Complex Attributes")]
		[PersistentAttributeFile]
		public IObjectID GenreID
		{
			get
			{
				if(_genreCAT == null)
				{
					return null;
				}
				return _genreCAT.ChildObjectID;
			}
			set
			{
				if(_genreCAT == null)
				{
					if(value == null)
					{
						return;
					}
					_genreCAT = new GenreCAT();
					AddComplexAttribute(_genreCAT);
					_genreCAT.ChildObjectID = value;
					FirePropertyChange("Genre", null, value);
				}
				else
				{
					IObjectID oldID = _genreCAT.ChildObjectID;
					if(value != oldID)
					{
						_genreCAT.ChildObjectID = value;
						FirePropertyChange("Genre", oldID, value);
					}
				}
			}
		}

		/// <summary>
		/// The genre.
		/// </summary>
		[Category("Complex Attributes")]
		public Genre Genre
		{
			get
			{
				if(_genreCAT == null)
				{
					return null;
				}
				return _genreCAT.GetGenre();
			}
			set
			{
				if(_genreCAT == null)
				{
					if(value == null)
					{
						return;
					}
					_genreCAT = new GenreCAT();
					AddComplexAttribute(_genreCAT);
					_genreCAT.ChildObject = value;
					FirePropertyChange("Genre", null, value);
				}
				else
				{
					IObjectID oldID = _genreCAT.ChildObjectID;
					if(value != oldID)
					{
						_genreCAT.ChildObject = value;
						FirePropertyChange("Genre", oldID, _genreCAT.ChildObjectID);
					}
				}
			}
		}

		/// <summary>
		/// The language (language code).
		/// </summary>
		[PersistentAttributeFile]
		[PersistentAttributeWinReg]
		public string Language
		{
			get
			{
				return _language;
			}
			set
			{
				// Conversion happens before the change test, so "de" and "ger" count as the same
				// value and fire no second event.
				value = ConvertLanguage(value);
				if(value != _language)
				{
					string oldValue = _language;
					_language = value;
					FirePropertyChange("Language", oldValue, value);
				}
			}
		}

		/// <summary>
		/// Stand alone language conversion table.
		/// </summary>
		/// <param name="language">The language to convert</param>
		/// <returns>The converted language string</returns>
		public static string ConvertLanguage(string language)
		{
			if(language == null)
			{
				return null;
			}
			// Matching ignores case. Codes not in the table are returned in lower case, unchanged
			// otherwise.
			language = language.ToLower();
			// The table holds pairs of alias and target, so the loop steps by two. For example,
			// "DE" becomes "de" and then "ger".
			for(int i = 0; i < _languageConvertTable.Length; i += 2)
			{
				if(language == _languageConvertTable[i])
				{
					return _languageConvertTable[i + 1];
				}
			}
			return language;
		}
	}

}
