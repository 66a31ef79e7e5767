/*
 * Holds theme values in two levels: an outer Hashtable keyed by Type whose values are per-type
 * Hashtables keyed by name. Entries may be stored raw, such as strings from a reader. GetObject
 * converts such an entry on read through the custom converter for the requested type and writes
 * the result back in place. GlobalInstance creates a shared instance lazily and runs
 * DefaultTheme.Init after creating it. The typed Get and Set shortcuts all route through GetObject
 * and SetObject.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using BraviVia.Spezi.Themes.TypeConverters;

namespace BraviVia.Spezi.Themes
{
	/// <summary>
	/// Summary description for Theme.
	/// </summary>
	public class Theme : System.ComponentModel.Component, ITheme
	{
		private Hashtable m_Themes = new Hashtable();
		CustomConverters m_CustomConverters = new CustomConverters();

		public Theme()
		{
			InitializeComponent();
		}
		
		public Theme(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}

		private static ITheme s_Instance = null;
		public static ITheme GlobalInstance
		{
			get
			{
				// The outer test skips the lock once an instance exists; the inner test stops a
				// thread that waited on the lock from creating a second instance.
				if (s_Instance == null)
				{
					lock(typeof(Theme))
					{
						if (s_Instance == null)
						{
							s_Instance = new Theme();
							DefaultTheme.Init();
						}
					}
				}
				return s_Instance;
			}
			set
			{
				lock(typeof(Theme))
				{
					s_Instance = value;
				}
			}
		}
		
		#region Provide shortcut methods for some of the most common pic types
		public Image GetImage(string name)
		{
			return GetObject(typeof(Image), name) as Image;
		}
		
		public void SetImage(string name, Image image)
		{
			SetObject(typeof(Image), name, image);
		}

		public Color GetColor(string name)
		{
			// A missing name makes GetObject return null, and unboxing null to Color throws.
			return (Color)GetObject(typeof(Color), name);
		}

		public void SetColor(string name, Color color)
		{
			SetObject(typeof(Color), name, color);
		}

		public Font GetFont(string name)
		{
			return (Font)GetObject(typeof(Font), name);
		}

		public void SetFont(string name, Font font)
		{
			SetObject(typeof(Font), name, font);
		}
		#endregion

		public Object GetObject(Type type, string name)
		{
			if (name == null || type == null)
				return null;

			Hashtable theme = m_Themes[type] as Hashtable;
			if (theme == null)
				return null;

			object objOut = theme[name];
			if (objOut == null)
				return null;
			// Values already of the requested type, or a subtype, are returned unchanged.
			if (type.IsAssignableFrom(objOut.GetType()))
				return objOut;

			// Then we need to convert it

			try
			{
				// Any exception from the string cast, the converter lookup or the parse is
				// swallowed, so objOut keeps the value that was stored.
				objOut = m_CustomConverters[type].FromString((string)objOut);
			}
			catch
			{
			}
			
			if (objOut == null)
				return null;

			// Storing the result back means a later read of a successfully converted entry takes
			// the IsAssignableFrom shortcut instead of converting again.
			theme[name] = objOut;

			return objOut;
		}
		
		public void SetObject(Type type, string name, Object obj)
		{
			_GetTheme(type)[name] = obj;
		}

		#region Private methods
		private Hashtable _GetTheme(Type type)
		{
			Hashtable theme = m_Themes[type] as Hashtable;
			if (theme == null)
			{
 				// A type's inner table is created only on first write; reads never create one.
 				m_Themes[type] = theme = new Hashtable();
			}
			return theme;
		}

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		public IDictionaryEnumerator GetEnumerator(Type type)
		{
			Hashtable theme = m_Themes[type] as Hashtable;
			if (theme != null)
				return theme.GetEnumerator();
			// Returns null, not an empty enumerator, when nothing of this type has been stored.
			return null;
		}
		#endregion
	}
}
