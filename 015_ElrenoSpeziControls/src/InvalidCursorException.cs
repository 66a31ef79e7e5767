using System;

namespace Elreno.Spezi.Controls
{
	/// <summary>
	/// Thrown when a cursor file cannot be loaded.
	/// </summary>
	public class InvalidCursorException : ApplicationException
	{
		private string fileName;

		/// <summary>
		/// Creates the exception for the given file.
		/// </summary>
		/// <param name="filename">The file that failed to load.</param>
		public InvalidCursorException (string filename) {
			// The base message stays the default one; only the file name is carried.
			fileName = filename;
		}

		/// <summary>
		/// Gets the file that failed to load.
		/// </summary>
		public string FileName {
			get { return fileName; }
		}
	}
}
