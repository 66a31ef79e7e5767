/*
 * Wraps a DictionaryEntry struct so that subclasses can expose its key and value as typed
 * properties.
 */
using System.Collections;

namespace XmlForms
{
	/// <summary>
	///		Essentially a wrapper for a DictionaryEntry
	/// </summary>
	public class CDictionaryEntry
	{
		public CDictionaryEntry()
		{
		}

		public CDictionaryEntry(object key, object val)
		{
			m_de.Key = key;
			m_de.Value = val;
		}

		protected object Key
		{
			get	{	return m_de.Key; }

			set { m_de.Key = value; }
		}

		protected object Value
		{
			get	{	return m_de.Value; }

			set { m_de.Value = value; }
		}

		private DictionaryEntry m_de;

		/// <summary>
		/// Returns the struct by value, so the caller gets a copy of the pair; a null entry throws
		/// NullReferenceException.
		/// </summary>
		public static implicit operator DictionaryEntry (CDictionaryEntry e)
		{
			return e.m_de;
		}
	}
}
