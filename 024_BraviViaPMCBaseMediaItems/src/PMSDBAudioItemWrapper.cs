/*
 * Binds audio items to the AudioItem table and the Audio media type. Its row-reading override and
 * each of its SQL-building overrides return null, so the class contributes only the table name and
 * the type.
 */
using System.Data;

using BraviVia.OOF;
using BraviVia.PMC.Base;

//using pms; // declared nowhere, and nothing in this file uses it

namespace BraviVia.PMC.Base.MediaItems
{
	public class PMSDBAudioItemWrapper : PMSDBItemWrapper
	{
		protected override string GetTableName()
		{
			return("AudioItem");
		}

		public override MediaItemType GetMediaItemType()
		{
			return(MediaItemType.Audio);
		}

		/// <summary>
		/// Returns null for every reader without touching any column, so no audio item is ever
		/// built from a row here.
		/// </summary>
		protected override IPersistentObject CreateObjectFromResult(IDataReader reader)
		{
			return(null);
		}

		protected override string GetSelectStatement()
		{
			return(null);
		}

		protected override string GetUpdateStatement(BaseMediaItem obj)
		{
			return(null);
		}

		protected override string GetCreateAttributeStatement(BaseMediaItem obj)
		{
			return(null);
		}
    
		protected override string GetCreateValueStatement(BaseMediaItem obj)
		{
			return(null);
		}

	}
}
