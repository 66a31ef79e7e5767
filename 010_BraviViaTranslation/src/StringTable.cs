/*
 * Maps string ids to translated text in a Hashtable and carries the culture, reference culture,
 * version and language name of one string file. The invariant culture's LCID stands for "not set"
 * in both culture fields. AddString refuses duplicate ids, SetString overwrites, and GetString
 * returns null for an unknown id. SetControlText walks a control tree and replaces each control's
 * Text with the entry named after that control.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Globalization;

namespace BraviVia.Translation 
{
	/// <summary>
	/// Summary description for StringTable.
	/// </summary>
	public class StringTable : IEnumerable
	{
		/// <summary>
		/// Left at the invariant LCID until a reader sets it. Readers and writers then treat the
		/// table as having no culture.
		/// </summary>
		protected int cultureId = CultureInfo.InvariantCulture.LCID;
		protected int referenceCultureId = CultureInfo.InvariantCulture.LCID;
		protected System.Version version;
        protected string languageName = null;
		protected Hashtable stringTable = null;

		public StringTable() 
		{
			stringTable = new Hashtable();
		}
		public int CultureId 
		{
			get { return this.cultureId; }
			set { this.cultureId = value; }
		}
		public int ReferenceCultureId 
		{
			get { return this.referenceCultureId; }
			set { this.referenceCultureId = value; }
		}
		public Version Version 
		{
			get { return this.version; }
			set { this.version = value; }
		}
        public string LanguageName 
        {
            get { return this.languageName; }
            set { this.languageName = value; }
        }

		/// <summary>
		/// Removes all strings.
		/// </summary>
		public void Clear()
		{
			stringTable.Clear();
		}

		/// <summary>
		/// Add a string to the string table.
		/// </summary>
		/// <param name="anId">The string id.</param>
		/// <param name="aValue">The string value.</param>
		public void AddString(string anId, string aValue)
		{
			if (anId == null)
			{
				throw new StringTableException("The string id cannot be null");
			}

			// A duplicate id raises StringTableException here, before Hashtable.Add could raise
			// its own exception.
			if (stringTable.ContainsKey(anId))
			{
				throw new StringTableException(string.Format("There is already a string with <{0}> id in the string table",anId));
			}
			// if there is such a key in the resource exception will be thrown
			stringTable.Add(anId, aValue);
		}

		public void SetString(string anId, string aValue)
		{
			if (anId == null)
			{
				throw new StringTableException("The string id cannot be null");
			}

			stringTable[anId] = aValue;
		}

		/// <summary>
		/// Return the value of the string with the given id.
		/// </summary>
		public string GetString(string anId)
		{
			// The Hashtable indexer returns null for a missing id, and a null id throws instead.
			return (string)stringTable[anId];
		}

		/// <summary>
		/// Enumeration yields DictionaryEntry pairs with string keys and values, in no fixed order.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return stringTable.GetEnumerator();
		}

		public bool IsCultureSet() 
		{
			return (cultureId == CultureInfo.InvariantCulture.LCID) ? false : true;
		}
		public bool IsReferenceCultureSet() 
		{
			return (referenceCultureId == CultureInfo.InvariantCulture.LCID) ? false : true;
		}
		public void SetControlText(Control aParentControl) 
		{
            SetControlText(aParentControl, new ArrayList());
        }

        internal void SetControlText(Control aParentControl, ArrayList customStringProcessors) 
        {
			// we have to go in hierarchy
			Control.ControlCollection cc = aParentControl.Controls;
			// Children are handled before their parent, so the whole tree below a control is done
			// before its own processors run.
			foreach (Control c in cc) {
				SetControlText(c, customStringProcessors);
			}

            foreach (ICustomI18nProcessor p in customStringProcessors) {
                p.Localize(aParentControl);
            }

			string s;
			// For example, a control named "okButton" is looked up as "okButton.Text". With no
			// such entry its Text stays unchanged.
			s = string.Format("{0}.Text", aParentControl.Name);
			{
				string aStr = GetString(s);
				if(aStr != null) 
				{
					aParentControl.Text = aStr;
				}
			}
        }

		public virtual void DeleteString(string anId)
		{
			// Removing an id that is not in the table does nothing.
			stringTable.Remove(anId);
		}
    }
}
