/*
 * Lists the months with image creation dates as DaysQuery sub-folders, either for one year or,
 * when the year is 0, across all years after 1753. CreateQuery builds a month-level creation-date
 * query. FillSubitems executes it and adds one DaysQuery per returned month, named by its
 * translated month string. An optional leading "all months" entry passes month 0 to DaysQuery,
 * which then collects days across every month.
 */
using System.Data;

using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.MediaItems.Queries;
using BraviVia.Translation;

using LORRETOR.Controller.Browser;
using LORRETOR.Typedefs;

using LORRETOR.Logging;

namespace LORRETOR.Controller.Photo
{
	/// <summary>
	/// Sub folder for photosByMonths providing an DB-Query with month information
	/// </summary>
	public class MonthsQuery : DbFolder
    {	
        private int year;
        private bool hasAllMonths;

        public MonthsQuery(IFolder parent, int aYear, string name, bool aHasAllMonths) : base(parent, name)
		{
            year = aYear;
            hasAllMonths = aHasAllMonths;
        }

        #region IPMCQuery Members
        protected override IQuery CreateQuery()
        {
            IQuery query = new BaseMediaItemCreationDatesQuery(MediaItemType.Image, "Month");

            if (year > 0) 
            { 
                query.And( new QueryExpressionEqual("CreationDate.Year", year.ToString()) );
            }
            else 
            {
                query.And(new QueryExpressionGreater("CreationDate.Year", 1753));
            }
                 
            query.Sorting = QuerySortType.ascending;
            return query;
        }
		#endregion

		#region DbFolder
        protected override void FillSubitems() 
        {
            // Exceptions are swallowed, leaving whatever entries were already added.
            try
            {
                if (hasAllMonths)
                {
                    // This entry gets its own "all days" entry only when a specific year is
                    // chosen. With year 0 it gets none.
                    Add(new DaysQuery(this, year, 0, LanguageManager.GetInstance().GetString("BROWSE_PHOTOS_DATE_ALLMONTHS"), (year > 0)));
                }

                IQueryResult queryResult = this.Query.Execute();
                foreach (int month in queryResult)
                {
                    // Month 3, for example, is named by the key "BROWSE_PHOTOS_DATE_MONTH_3".
                    // hasAllMonths is passed on, so the day level offers "all days" exactly when
                    // this level offers "all months".
                    Add(new DaysQuery(this, year, month,
                        LanguageManager.GetInstance().GetString("BROWSE_PHOTOS_DATE_MONTH_" + month.ToString()),
                            hasAllMonths));
                }
            }
            catch
            {
            }
        }
		#endregion		
    }    
}
