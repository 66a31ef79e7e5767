/*
 * Base for folders filled from a database query. The subclass builds the query through CreateQuery
 * on first access, and the result is cached. FillSubitems executes the query, calls
 * ProcessItemPrepare once, and then calls ProcessItem for each result, with both writing into the
 * inner list. By default only BaseMediaItem results become DbItem entries titled by the media
 * item's title, and other results are skipped. Any failure is logged and rethrown as a new
 * exception whose message is the language manager's ERR_DATABASE_CONNECT string.
 */
using System;
using System.Collections;
using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;
using LORRETOR.Logging;
using LORRETOR.Typedefs;

namespace LORRETOR.Controller.Browser
{
	/// <summary>
	/// Represents a FolderList based on the database.
	/// </summary>
	public abstract class DbFolder : FolderList
	{
		protected BraviVia.OOF.IQuery query = null;
		
		public BraviVia.OOF.IQuery Query
		{
			get 
			{
				// A null CreateQuery result is not cached, so CreateQuery runs again on the next
				// access.
				if (query == null)
				{
					query = CreateQuery();
				}
				return query;
			}
		}

		protected abstract IQuery CreateQuery();


		protected const string creationDateYear = "CreationDate.Year";
		protected const string creationDateMonth = "CreationDate.Month";
		protected const string creationDateDay = "CreationDate.Day";

		public DbFolder(IFolder parent, string name)
			: base (parent, name, name)
		{}

		public override bool IsPlayable
		{
			get {	return false;	}
		}

		#region FolderList Implementation
		protected override void FillSubitems()
		{
			// With no query the folder keeps only the parent link, if any.
			if (Query == null)
				return;
			BraviVia.OOF.IQueryResult results;
			try
			{
				results = Query.Execute();
				if (results != null) {
					this.ProcessItemPrepare(InnerList);
					foreach (AbstractPersistentObject item in (System.Collections.IEnumerable)results) 
					{								
						this.ProcessItem(item, InnerList);
					}                    
				}
			}
			catch(Exception e)
			{
				Logger.GetLogger().Error("DBItem::Cannot activate.", e);
				string message = BraviVia.Translation.LanguageManager.GetInstance().GetString("ERR_DATABASE_CONNECT");
				throw new Exception(message);
			}
		}

        protected virtual void ProcessItem(AbstractPersistentObject item, ArrayList list)
        {
			BaseMediaItem mediaItem = item as BaseMediaItem;
			if (mediaItem == null)
				return;
 
			list.Add(new DbItem(this, mediaItem.Title, mediaItem));

        }
		protected virtual void ProcessItemPrepare(ArrayList list)
		{
		}
		#endregion
	}
}
