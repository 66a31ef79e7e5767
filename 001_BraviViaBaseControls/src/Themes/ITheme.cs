using System;
using System.Collections;
using System.Design;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows.Forms.ComponentModel;

namespace BraviVia.BaseControls.Themes
{
	#region ThemeChangedHandler
	public delegate void ThemeChangedHandler( object sender, ThemeChangedEventArgs e );
	#endregion

	#region ThemeChangedType
	/// <summary>
	/// Tells listeners whether one item was added, changed or deleted, or the whole theme was
	/// reset.
	/// </summary>
	public enum ThemeChangedType
	{
		ItemAdded,
		ItemChanged,
		ItemDeleted,
		Reset
	}
	#endregion

	#region ITheme

	/// <summary>
	/// Interface for themes.
	/// </summary>
	public interface ITheme
	{
		/// <summary>
		/// Retrieves an item from the theme.
		/// </summary>
		/// <param name="type">The <c>type</c> of the elements that is searched for</param>
		/// <param name="name">The name of the elements</param>
		object GetObject( Type type, string name );

		/// <summary>
		/// Items are keyed by type and name together, so one name can exist under several types.
		/// </summary>
		void SetObject( Type type, string name, object obj );

		bool RemoveObject( Type type, string name );

		bool RemoveType( Type type );

		/// <summary>
		/// Removes all theme items
		/// </summary>
		bool RemoveAll();

		/// <summary>
		/// Retrieves an enumerator for the items of the specified type
		/// </summary>
		IDictionaryEnumerator GetEnumerator( Type type );

		/// <summary>
		/// BeginUpdate and EndUpdate are meant to be called in pairs around a batch of changes.
		/// </summary>
		void BeginUpdate();
		void EndUpdate();
		event ThemeChangedHandler ThemeChanged;
	}
	#endregion
} // namespace BraviVia.BaseControls.Themes
