/*
 * Lists, as browsable sub-folders, the days of a year and month that have image creation dates.
 * CreateQuery builds a day-level creation-date query, narrowed by year and by month when those are
 * positive. FillSubitems runs it through the inherited Query and wraps each returned day in a
 * PhotoWrapper around a PhotosByDay folder for that date. An optional leading "all days" entry
 * passes day 0, which leaves the day unfiltered in PhotosByDay.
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
	/// Sub folder for photosByDay providing an DB-Query with day information
	/// </summary>
	public class DaysQuery : DbFolder
    {	
        /// <summary>
        /// A year or month of 0 or less adds no equality condition for that part.
        /// </summary>
        private int year;
        private int month;
        /// <summary>
        /// When true, FillSubitems puts the "all days" entry ahead of the individual days.
        /// </summary>
        private bool hasAllDays;

        public DaysQuery(IFolder parent, int aYear, int aMonth, string name, bool aHasAllDays) : base(parent, name)
		{
            year = aYear;
            month = aMonth;
            hasAllDays = aHasAllDays;
        }
        #region IPMCQuery Members
        protected override IQuery CreateQuery()
        {
            IQuery query = new BaseMediaItemCreationDatesQuery(MediaItemType.Image, "Day");

            // With year 0 the query instead keeps only creation years greater than 1753.
            if (year > 0) 
            { 
                query.And( new QueryExpressionEqual("CreationDate.Year", year.ToString()) );
            }
            else 
            {
                query.And(new QueryExpressionGreater("CreationDate.Year", 1753));
            }                

            if (month > 0) 
            { 
                query.And( new QueryExpressionEqual("CreationDate.Month", month.ToString()) );
            }

            // Ascending order makes the day entries appear from the first day to the last.
            query.Sorting = QuerySortType.ascending;
            return query;
        }
		#endregion

		#region DbFolder
        protected override void FillSubitems() 
        {
            // Any exception from querying or adding entries is swallowed, so the folder keeps only
            // the entries added before the failure.
            try
            {
                if (hasAllDays)
                {
                    Add(new PhotoWrapper(this,
                        LanguageManager.GetInstance().GetString("BROWSE_PHOTOS_DATE_ALLDAYS"),
                        new PhotosByDay(null, year, month, 0, DisplayName)));
                }

                IQueryResult queryResult = this.Query.Execute();
                // Each result is read as an int day number. Its PhotosByDay gets a null parent and
                // this folder's display name.
                foreach (int day in queryResult)
                {
                    Add(new PhotoWrapper(this,
                        day.ToString(),
                        new PhotosByDay(null, year, month, day, DisplayName)));
                }
            }
            catch
            {
            }
        }
		#endregion		
    }    
}
