/*
 * A folder whose contents are supplied only through Add, because marking subitems as loaded stops
 * Subitems from clearing and refilling the list.
 */
using LORRETOR.Typedefs;

namespace LORRETOR.Controller.Browser
{
	/// <summary>
	/// Summary description for ConcreteFolderList.
	/// </summary>
	public class ConcreteFolderList : FolderList
	{
		public ConcreteFolderList(IFolder aParent, string aName, string aPath)
			: base(aParent, aName, aPath)
		{
			this.loadedSubitems = true;
		}
		public ConcreteFolderList(IFolder aParent, string aName)
			: this(aParent, aName, aName)
		{
		}
	}
}
