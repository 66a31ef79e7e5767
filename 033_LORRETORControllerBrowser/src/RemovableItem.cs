/*
 * A file item for removable media that carries the detected media kind and the volume serial
 * number given at construction.
 */
using LORRETOR.Typedefs;

namespace LORRETOR.Controller.Browser
{
	public interface IRemovableItem : IItem
	{
		RemovableItemType ItemType
		{
			get;
		}
	}

	public class RemovableItem : FileItem, IRemovableItem
	{
		private int serialNumber;
		private RemovableItemType itemType;

		public RemovableItem(IFolder aParent, string aDisplayName, string aFullPath, RemovableItemType aType, int aSerialNumber)
			: base(aParent, aDisplayName, aFullPath)
		{
			itemType = aType;
			serialNumber = aSerialNumber;
		}

		public RemovableItemType ItemType
		{
			get { return itemType; }
		}

		/// <summary>
		/// Overrides the base serial number with the value stored at construction.
		/// </summary>
		public override int SerialNumber
		{
			get { return serialNumber; }

		}
	}
}
