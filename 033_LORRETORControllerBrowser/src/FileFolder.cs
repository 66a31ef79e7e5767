/*
 * A folder backed by a file-system directory. Filling lists subdirectories first and files second,
 * each group sorted by path with ArrayList's default comparer. Each path becomes a FileFolder
 * carrying the same filter, or a FileItem. Only the entries the filter accepts are added, or all
 * of them when there is no filter.
 */
using System;
using System.Collections;
using System.IO;
using LORRETOR.Typedefs;

namespace LORRETOR.Controller.Browser
{
	/// <summary>
	/// Represents a FolderList based on the file system.
	/// </summary>
	public class FileFolder : FolderList
	{
		public FileFolder(IFolder parent, string folderName, string folderPath, IFilterItem aFilter)
			: base(parent, folderName, folderPath)
		{
			Filter = aFilter;
		}

		public override bool IsPlayable
		{
			get { return false; }
		}

		public override bool IsValid()
		{
			return Directory.Exists(fullPath);
		}

		#region Derived from FolderList
		protected override void FillSubitems()
		{
			FillFromList(Directory.GetDirectories(FullPath));
			FillFromList(Directory.GetFiles(FullPath));
		}
		#endregion

		private void FillFromList(string[] items)
		{
			ArrayList sorted = new ArrayList(items);
			sorted.Sort();
			int sortedCount = sorted.Count;
			IItem item;
			string itemPath;
			for( int i = 0; i < sortedCount; i++)
			{
				itemPath = (string) sorted[i];
				item = null;
				if (Directory.Exists(itemPath))
				{
					item = new FileFolder(this, Path.GetFileName(itemPath), itemPath, Filter);
				}
				// Each path is checked again, so one deleted since listing matches neither test,
				// stays null and is skipped.
				if (File.Exists(itemPath))
				{
					item = new FileItem(this, Path.GetFileName(itemPath), itemPath);
				}
				if (item != null && CheckFilter(item))
				{
					Add(item);
				}
			}
		}

		private bool CheckFilter(IItem item)
		{
			if (Filter == null)
				return true;
			return Filter.Check(item);
		}
	}
}
