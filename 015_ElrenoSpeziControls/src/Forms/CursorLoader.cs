/*
 * Loads a cursor image from a file under a shared lookup folder and wraps its native handle in a
 * Cursor. CursorConfig is a singleton holding that folder. Load picks the animated or bitmap path
 * by file extension, releases any earlier handle and Cursor, then builds a new Cursor. Clone
 * copies the native image into a separate loader, and Dispose releases both the handle and the
 * Cursor.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using Elreno.Spezi.Controls.WinAPI;

namespace Elreno.Spezi.Controls.Forms
{
	public class CursorConfig
	{
		private static CursorConfig instance = new CursorConfig();
		/// <summary>
		/// "." is a relative path, so lookups resolve against the process working directory.
		/// </summary>
		private string lookupFolder = ".";

		private CursorConfig() {}

		public static CursorConfig Instance
		{
			get
			{
				return instance;
			}
		}

		public string LookupFolder 
		{
			get { return lookupFolder; }
			set { lookupFolder = value; }
		}
	}

	/// <summary>
	/// Loads cursor from file on disk, supports Mouse animations ( where
	/// you provide a '.ani' file )
	/// </summary>
	public class CursorLoader : IDisposable, ICloneable
	{

		public CursorLoader() 
		{
		}

		public void Load (string fileName)
		{
			// EndsWith is case-sensitive here, so a name like "arrow.PNG" falls through to the
			// throw.
			if (fileName.EndsWith (PNG)) {
				Load (fileName, false);
				return;
			}
			else if (fileName.EndsWith (ANI)) {
				Load (fileName, true);
				return;
			}

			throw new InvalidCursorException (fileName);
		}

		public object Clone()
		{
			CursorLoader loader;

			// A loader that holds no handle clones into an empty loader whose Cursor is null.
			if (hCur != IntPtr.Zero)
			{
				IntPtr handle = User32.CopyImage(hCur, 2, 0, 0, 0);
                loader = new CursorLoader(handle);
			}
			else
				loader = new CursorLoader();

			return loader;
		}

		public Cursor Cursor
		{
			 get { return cursor; }
		}

		public void Dispose()
		{
			ClearCursor ();
		}

		private void Load (string fileName, bool animated)
		{
			ClearCursor ();

			string lookupFolder = CursorConfig.Instance.LookupFolder;
			// Example: folder "cursors" and "wait.ani" give "cursors\wait.ani" on Windows.
			fileName = lookupFolder + Path.DirectorySeparatorChar + fileName;

			if (animated)
			{
				hCur = User32.LoadImage (
										 System.Runtime.InteropServices.Marshal.GetHINSTANCE (
																															  GetType ().Module),
														   fileName,
														   2,
														   0,
														   0,
														   0x0010);
			}
			else
			{
				Bitmap bitmap = new Bitmap (fileName);
				hCur = bitmap.GetHicon ();
			}

			// Checked after both branches, and the exception reports the combined path.
			if (hCur == IntPtr.Zero)
			{
				throw new InvalidCursorException(fileName);
			}

			cursor = new Cursor (hCur);
		}

		private void ClearCursor ()
		{
			if (hCur != IntPtr.Zero)
			{
				User32.DestroyCursor (hCur);
				hCur = IntPtr.Zero;
			}

			// Load(...) may be called several times
			// before the cursor is used
			if (cursor != null)
			{
				cursor.Dispose ();
				cursor = null;
			}
		}

		private CursorLoader(IntPtr handle)
		{
			// The loader owns this copied handle, and ClearCursor destroys it on Dispose.
			hCur = handle; 
			cursor = new Cursor(hCur);
		}

		static readonly string PNG = ".png";
		static readonly string ANI = ".ani";

		private Cursor cursor = null;
		private IntPtr hCur = IntPtr.Zero;
	}
}
