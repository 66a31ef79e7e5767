/*
 * Places forms on screen and keeps their bounds between runs. Dialogs are centred over a parent
 * form and locked to their current size. Other windows take a rectangle read back from a per-user,
 * per-domain isolated storage file. SaveWindowBounds writes that file as one line of four
 * comma-separated integers. A null name or missing file gives Rectangle.Empty, which callers treat
 * as nothing stored.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows.Forms;
using System.Drawing;

namespace LORRETOR.UI.FX
{
	public class BoundsFX
	{
		static public void SetDialogWindowBounds(Form aTargetForm, Form aParentForm)
		{
			if (aParentForm == null) return;
			if (aTargetForm == null) return;
            
            SetWindowFixedSize(aTargetForm);
         
			// Centres the target on the parent: a parent at (100,100) sized 800x600 and a 200x100
			// dialog give (100+400-100, 100+300-50) = (400, 350).
			int xPos = (aParentForm.Location.X + (aParentForm.Width / 2)) - (aTargetForm.Size.Width / 2);
			int yPos = (aParentForm.Location.Y + (aParentForm.Height / 2)) - (aTargetForm.Size.Height / 2);
			aTargetForm.Location = new Point(xPos, yPos);
			// A manual start position lets this location stand when the form is shown, instead of
			// being replaced by a default placement.
			aTargetForm.StartPosition = FormStartPosition.Manual;
		}
		
		static public void SetWindowBounds(Form aTargetForm, string aFileName, bool hasFixedSize)
		{
			Rectangle bounds = GetStoredWindowBounds(aFileName);
			// A stored 0,0,0,0 rectangle also equals Empty and is ignored the same way.
			if (bounds == Rectangle.Empty) return;

			aTargetForm.StartPosition = FormStartPosition.Manual;
			aTargetForm.Bounds = bounds;
            
            if (hasFixedSize)
            {
                SetWindowFixedSize(aTargetForm);
            }
		}
		
		static public Rectangle GetStoredWindowBounds(string aFileName)
		{
			if (aFileName == null)
				return Rectangle.Empty;

			IsolatedStorageFile    storeFile   = null;
			IsolatedStorageFileStream stream   = null;
			StreamReader           reader      = null;
			string[] properties;
			Rectangle bounds;

			try
			{
				storeFile = IsolatedStorageFile.GetUserStoreForDomain();
			    stream = new IsolatedStorageFileStream(aFileName, FileMode.Open, FileAccess.Read, FileShare.Read, storeFile);
			    reader = new StreamReader(stream);

				// Only FileNotFoundException is caught. An empty file, fewer than four fields or
				// non-numeric text throws to the caller once the finally block has closed what was
				// opened.
				properties = reader.ReadLine().Split(new char[] { ',' } );
				bounds = new Rectangle(new Point(int.Parse(properties[0]), int.Parse(properties[1])),
									   new Size(int.Parse(properties[2]), int.Parse(properties[3])));
			}
			catch (FileNotFoundException)
			{
				return Rectangle.Empty;
			}
			finally
			{
				if (reader != null) { reader.Close(); reader = null; }
				if (stream != null) { stream.Close(); stream = null; }
				if (storeFile != null) { storeFile.Close(); storeFile = null; }
			}

			return bounds;
		}
		
		static public void SaveWindowBounds(Rectangle aBounds, string aFileName)
		{
			if (aFileName == null)
				return;

			// FileMode.Create replaces any earlier file, so the file holds only the one line
			// GetStoredWindowBounds parses.
			IsolatedStorageFile storeFile = IsolatedStorageFile.GetUserStoreForDomain();
			IsolatedStorageFileStream stream =
				new IsolatedStorageFileStream(aFileName, FileMode.Create, FileAccess.Write, FileShare.Write, storeFile);
			StreamWriter stWr = new StreamWriter(stream);

			stWr.WriteLine(string.Format("{0},{1},{2},{3}",
										 aBounds.Location.X, aBounds.Location.Y,
										 aBounds.Size.Width, aBounds.Size.Height));
			stWr.Close();
			stWr = null;

			stream.Close();
			stream = null;

			storeFile.Close();
			storeFile = null;
		}
		
		static public void SaveWindowBounds(Form aTargetForm, string aFileName)
		{
			if (aTargetForm == null)
				return;

			SaveWindowBounds(aTargetForm.Bounds, aFileName);
		}
        
        static private void SetWindowFixedSize(Form aTargetForm)
        {
            // Minimum and maximum are both pinned to the size read on entry, so the user cannot
            // resize the form.
            Size aSize = aTargetForm.Size;
            aTargetForm.ClientSize = aSize;
            aTargetForm.MinimumSize = aSize;               
            aTargetForm.MaximumSize = aSize;
        }
	}
}
