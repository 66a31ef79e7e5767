/*
 * Contract for filling a folder list with drive entries, passing along an item filter.
 */
using Microsoft.Win32;
using BraviVia.PMC.PMCSettingsManager;
using LORRETOR.Logging;
using LORRETOR.Typedefs;

namespace LORRETOR.Controller.Browser
{
	public interface IDriveSnapshotBuilder
	{
		void FillDrives(FolderList aFolderList, IFilterItem aFilter);
	}
}
