using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems.Queries
{
	/// <summary>
	/// The distinct values of one part ("Year", "Month" or "Day") of the creation date of the media
	/// items of a kind.
	/// </summary>
	public class BaseMediaItemCreationDatesQuery : BaseMediaItemPropertyValueQuery
	{
		public BaseMediaItemCreationDatesQuery(MediaItemType aMediaItemType, string aDatePart)
			: base(aDatePart, "CreationDate." + aDatePart, aMediaItemType)
		{
		}
	}
}
