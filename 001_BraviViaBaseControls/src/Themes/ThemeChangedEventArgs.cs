/*
 * Immutable event data describing a theme change. It carries the kind of change, a type, a name
 * and the affected item, all fixed by the constructor and exposed read-only.
 */
using System;

namespace BraviVia.BaseControls.Themes 
{	
	public class ThemeChangedEventArgs : EventArgs
	{
		#region Member variables

		object			m_Item;
		string			m_Name;
		System.Type		m_Type;
		ThemeChangedType m_ThemeChangedType;

		#endregion

		#region Construction

		//---------------------------------------------------------------------
		public ThemeChangedEventArgs(ThemeChangedType tct, Type type, string name, object item)
		{
			m_ThemeChangedType = tct;
			m_Type = type;
			m_Name = name;
			m_Item = item;
		}
		#endregion

		#region Public properties

		//---------------------------------------------------------------------
		public ThemeChangedType ThemeChangedType
		{
			get
			{
				return m_ThemeChangedType;
			}
		}
		
		//---------------------------------------------------------------------
		public System.Type Type
		{
			get
			{
				return m_Type;
			}
		}

		//---------------------------------------------------------------------
		public string Name
		{
			get
			{
				return m_Name;
			}
		}

		//---------------------------------------------------------------------
		public object Item
		{
			get
			{
				return m_Item;
			}
		}
		#endregion	
		
	}
}
