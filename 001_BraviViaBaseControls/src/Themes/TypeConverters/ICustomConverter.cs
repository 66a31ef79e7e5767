using System.Design;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows.Forms.ComponentModel;

namespace BraviVia.BaseControls.Themes.TypeConverters
{
	#region ICustomConverter
	/// <summary>
	/// Converts an object of arbitrary type to and from a string.
	/// </summary>
	public interface ICustomConverter
	{
		/// <summary>
		/// Converts an object of type other than <C>string</C> to a <C>string</C> representation
		/// </summary>
		string ToString( object obj );

		/// <summary>
		/// Converts a <C>string</C> back to an object.
		/// </summary>
		object FromString( string s );
	}
	#endregion
}
