/*
 * Menu entry for one recorded show. It keeps only the item's object ID as a string and its storage
 * path. Clicking the entry or its Play item hands the path to Process.Start. Delete asks for
 * confirmation, removes the persistent object after fetching it again by ID, deletes the file and
 * its .pmf and .xml companions, then disables the entry.
 */
using System;
using System.IO;
using System.Windows.Forms;

using BraviVia.OOF;
using BraviVia.QUASL;
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Tools.PMCSIcon
{
	/// <summary>
	/// Summary description for RecordedShowMenuItem.
	/// </summary>
	public class RecordedShowMenuItem: MenuItem
	{
		private String _storagePath;
		private String _oidstr;

		public RecordedShowMenuItem(BaseMediaItem mediaItem)
		{
			// The delete handler rebuilds the ID from this string and fetches a fresh object,
			// rather than holding the queried item.
			_oidstr = ObjectIDManager.Instance.OIDToString(mediaItem.ObjectID);
			_storagePath = mediaItem.StoragePath;

			MenuItem openStorage = new MenuItem(StringTranslator.GetText("Play"));
			// Disables only the Play child; the entry's own Click, attached below, still calls the
			// open handler.
			openStorage.Enabled = mediaItem.StorageLocationValid;
			openStorage.Click += new System.EventHandler(this.RecordedShowMenuItem_OpenClick);
			MenuItems.Add(openStorage);

			MenuItem delete = new MenuItem(StringTranslator.GetText("Delete"));
			delete.Click += new System.EventHandler(this.RecordedShowMenuItem_DeleteClick);
			MenuItems.Add(delete);

			Text = mediaItem.DisplayName;
			Click += new System.EventHandler(this.RecordedShowMenuItem_OpenClick);
		}

		public String StoragePath
		{
			get { return _storagePath; }
		}

		private void RecordedShowMenuItem_OpenClick(object sender, System.EventArgs e)
		{
			try
			{
				System.Diagnostics.Process.Start(StoragePath);
			}
			catch
			{
				// On failure the sender, either Play or this entry itself, is disabled so the
				// failing open is not offered again.
				System.Windows.Forms.MessageBox.Show(null, StringTranslator.GetText("ErrorPlayRecordedShow"), "Elreno Media Center Service",
					MessageBoxButtons.OK, MessageBoxIcon.Error);

				(sender as MenuItem).Enabled = false;
			}
		}

		private void RecordedShowMenuItem_DeleteClick(object sender, System.EventArgs e)
		{
			IPersistenceManager pm = BasePersistenceManager.GetPersistenceManagerForObject(typeof(BaseMediaItem));

			if (pm != null)
			{
				// Button2 makes No the default answer.
				DialogResult dr = System.Windows.Forms.MessageBox.Show(null, StringTranslator.GetText("DeleteFile"), "Elreno Media Center Service",
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
				if (dr == DialogResult.Yes)
				{
					IObjectID objectID = ObjectIDManager.Instance.OIDFromString(_oidstr);

					IPersistentObject mediaItem = pm.SelectWithObjectID(objectID);

					// When no object is found for the ID, the file deletion below still runs.
					if (mediaItem != null)
					{
						try
						{
							mediaItem.Delete();
							mediaItem.Commit();
						}
						catch(Exception ex)
						{
							// A persistence failure is only traced; file deletion still goes
							// ahead.
							PTrace.DERR("PMCS.UI.SysTray", ex);
						}
					}

					if (File.Exists(StoragePath))
					{
						try
						{
							File.Delete(StoragePath);
							
							try
							{
								// Companion paths come from replacing ".mpg" anywhere in the path,
								// so "show.mpg" yields "show.pmf" and "show.xml". A path without
								// ".mpg" stays unchanged, and File.Exists is then false because
								// that file was just deleted.
								String PMFFilePath = StoragePath.Replace(".mpg", ".pmf");
								if (File.Exists(PMFFilePath))
									File.Delete(PMFFilePath);
								String XMLFilePath = StoragePath.Replace(".mpg", ".xml");
								if (File.Exists(XMLFilePath))
									File.Delete(XMLFilePath);
							}
							catch {}
						}
						catch
						{
							// Unqualified MessageBox here resolves to the themed dialog in this
							// namespace, unlike the System.Windows.Forms calls elsewhere in this
							// class.
							MessageBox.Show(null, StringTranslator.GetText("DeleteFileError"), "Elreno Media Center Service",
								MessageBoxButtons.OK, MessageBoxIcon.Error);							
						}

					}

					// The entry is disabled after any confirmed delete, whether or not each
					// deletion step succeeded.
					this.Enabled = false;
				}
			}
			else
				System.Windows.Forms.MessageBox.Show(null, StringTranslator.GetText("ErrorDeleteRecordedShow"), "Elreno Media Center Service",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
