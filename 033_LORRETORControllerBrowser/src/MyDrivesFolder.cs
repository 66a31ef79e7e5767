/*
 * A non-playable folder whose contents are the machine's drives. Filling is delegated to a drive
 * snapshot builder, or to the default one when none is given, passing this folder and its filter.
 * Refresh marks the contents stale, so the next Subitems access clears and rebuilds them.
 */
using LORRETOR.Typedefs;

namespace LORRETOR.Controller.Browser
{
	/// <summary>
	/// Mount all volumes defined in the virtual mounting table.
	/// </summary>
	public class MyDrivesFolder : FolderList
	{
		IDriveSnapshotBuilder driveSnapshotBuilder = null;
		
		public MyDrivesFolder(IFolder parent, string folderName, IDriveSnapshotBuilder aDriveSnapshotBuilder, IFilterItem aFilter)
			: base(parent, folderName, folderName)
		{
			Filter = aFilter;
			driveSnapshotBuilder = (aDriveSnapshotBuilder != null) ? aDriveSnapshotBuilder : new DefaultDriveSnapshotBuilder();
		}

		public override bool IsPlayable
		{
			get { return false; }
		}
		public override void Refresh()
		{
			loadedSubitems = false;
		}
		#region Derived from FolderList
		protected override void FillSubitems()
		{
			driveSnapshotBuilder.FillDrives(this, Filter);
		}
	
		#endregion
	}
}
