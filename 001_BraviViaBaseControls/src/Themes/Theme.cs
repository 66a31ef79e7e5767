/*
 * Holds theme values in a two-level table, keyed first by Type and then by name, and shares it
 * through a lazily created global instance. SetObject, RemoveObject, RemoveType and RemoveAll
 * change the table and report each change through ThemeChanged. Between BeginUpdate and EndUpdate
 * those reports are held back, and the outermost EndUpdate sends them as a single Reset event.
 * GetObject returns a stored value that already fits the requested type; otherwise it converts the
 * stored string with the converter registered for that type and caches the result. ApplyValue uses
 * GetObject to copy a named value onto a property found by reflection.
 */
using System;
using System.Collections;
using BraviVia.BaseControls.Themes.TypeConverters;

namespace BraviVia.BaseControls.Themes
{
	public class Theme : ITheme
	{
		#region Attributs

		private static ITheme s_Instance = null;
		/// <summary>
		/// Maps each Type to its own Hashtable of name to value; an inner table is created on the
		/// first SetObject for that type.
		/// </summary>
		private Hashtable m_Themes = new Hashtable();
		private CustomConverters m_CustomConverters = new CustomConverters();
		#endregion

		#region ITheme Members

		public static ITheme GlobalInstance 
		{
			get
			{
				// Double-checked lock, so concurrent first reads create only one default Theme;
				// the setter can replace the shared instance with any ITheme.
				if( s_Instance == null )
				{
					lock( typeof( Theme ) )
					{
						if( s_Instance == null )
						{
							s_Instance = new Theme();
						}
					}
				}

				return s_Instance; 
			}

			set
			{
				lock( typeof( Theme ) )
				{
					s_Instance = value;
				}
			}
		}

		public void BeginUpdate()
		{
			// When begun update is called, and then decreased to zero, if anything was
			// changed, call event
			if( m_nUpdateCount == 0 )
			{
				m_bOutstandingUpdateEvent = false;
			}

			// Begin update count
			m_nUpdateCount ++;
		}

		public void EndUpdate()
		{
			if( m_nUpdateCount == 0 )
			{
				throw new Exception( "Theme.EndUpdate() called without BeginUpdate()." );
			}

			m_nUpdateCount --;

			// Inner EndUpdate calls stop here, and only the call that brings the count back to
			// zero can send the collected event.
			if( m_nUpdateCount > 0 )
			{
				return;
			}

			// End update
			if( m_bOutstandingUpdateEvent )
			{
				if( m_ThemeChanged != null )
				{
					// Several changes may have been held back, so one Reset with no type, name or
					// item stands for all of them.
					m_ThemeChanged( this, new ThemeChangedEventArgs( ThemeChangedType.Reset, null, null, null ) );
				}

				m_bOutstandingUpdateEvent = false;
			}
		}

		/// <summary>
		/// Apply value from theme to target
		/// </summary>
		public static bool ApplyValue( ITheme theme, object target, string member, string name )
		{
			// Returns false when the target has no public property of that name, or when the theme
			// holds no value for it; the property's type selects which inner table is searched.
			System.Reflection.PropertyInfo pi = target.GetType().GetProperty( member );

			if( pi == null )
			{
				return false;
			}

			object val = theme.GetObject( pi.PropertyType, name );

			if( val == null )
			{
				return false;
			}

			pi.SetValue( target, val, null );

			return true;
		}

		public object GetObject( Type type, string name )
		{
			// A null name or type, an unknown type, or an unknown name all give null rather than
			// an exception.
			if( name == null || type == null )
			{
				return null;
			}

			Hashtable ht = m_Themes[type] as Hashtable;

			if( ht == null )
			{
				return null;
			}

			object val = ht[name];

			if( val == null )
			{
				return null;
			}

			// A value already of the requested type or a subtype is returned as is; anything else
			// is treated as a string read from a theme source.
			if( type.IsAssignableFrom( val.GetType() ) )
			{
				return val;
			}

			ICustomConverter converter = m_CustomConverters[type];

			if( converter == null )
			{
				throw new Exception( string.Format( "Theme.GetObject: Cannot create object of type {0}.", type.Name ) );
			}

			// The converted object replaces the string in the table, so later lookups skip
			// conversion; a null result leaves the string in place.
			val = converter.FromString( (string)val );

			if( val != null )
			{
				ht[name] = val;
			}

			return val;
		}

		public void SetObject( Type type, string name, object obj )
		{
			// Reported as ItemAdded unless the name already exists in that type's table, in which
			// case it is ItemChanged.
			ThemeChangedType tct = ThemeChangedType.ItemAdded;

			Hashtable ht = m_Themes[type] as Hashtable;

			if( ht == null )
			{
				m_Themes[type] = ht = new Hashtable();
			}
			else if( ht.ContainsKey( name ) )
			{
				tct = ThemeChangedType.ItemChanged;
			}

			ht[name] = obj;
			FireThemeChanged( tct, type, name, obj );
		}

		public bool RemoveObject( System.Type type, string name )
		{
			Hashtable ht = m_Themes[type] as Hashtable;

			if( ht == null )
			{
				return false;
			}

			// Removing an absent name returns false and fires nothing.
			if( !ht.ContainsKey( name ) )
			{
				return false;
			}

			ht.Remove( name );
			FireThemeChanged( ThemeChangedType.ItemDeleted, type, name, null );
			return true;
		}


		public bool RemoveType( Type type )
		{
			if( !m_Themes.ContainsKey( type ) )
			{
				return false;
			}

			m_Themes.Remove( type );
			// Dropping a whole type is reported as a Reset that carries the type but no name.
			FireThemeChanged( ThemeChangedType.Reset, type, null, null );
			return true;
		}

		public bool RemoveAll()
		{
			// An already empty theme returns false without firing.
			if( m_Themes.Count == 0 )
			{
				return false;
			}

			m_Themes.Clear();
			FireThemeChanged( ThemeChangedType.Reset, null, null, null );
			return true;
		}

		public IDictionaryEnumerator GetEnumerator( Type type )
		{
			Hashtable ht = m_Themes[type] as Hashtable;

			if( ht != null )
			{
				return ht.GetEnumerator();
			}

			// Null, not an empty enumerator, when the type has no table.
			return null;
		}

		#endregion

		#region ITheme event members

		public event ThemeChangedHandler ThemeChanged
		{
			// Synchronized accessors lock on the instance while the handler list is changed.
			[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
			add
			{
				m_ThemeChanged += value;
			}
	
			[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
			remove
			{
				m_ThemeChanged -= value;
			}
		}

		private void FireThemeChanged( ThemeChangedType tct, Type type, string name, object item )
		{
			// Outside an update the change is sent at once with its details; inside one it only
			// sets the pending flag.
			if( m_nUpdateCount == 0 )
			{
				// No update active, fire event directly
				if( m_ThemeChanged != null )
				{
					m_ThemeChanged( this, new ThemeChangedEventArgs( tct, type, name, item ) );
				}
			}
			else
			{
				// Update active, remember that something has changed
				m_bOutstandingUpdateEvent = true;
			}
		}
		private ThemeChangedHandler m_ThemeChanged;
		/// <summary>
		/// Depth of nested BeginUpdate calls; it is unsigned, so EndUpdate checks for zero before
		/// decrementing.
		/// </summary>
		private uint m_nUpdateCount = 0;
		private bool m_bOutstandingUpdateEvent = false;

		#endregion
	}
}
