/*
 * Lists the images whose creation date matches a given year, month and day, where 0 for a part
 * leaves that part unfiltered. DaysQuery creates these folders. CreateQuery builds an image query
 * titled by GetQueryName and adds an equality condition for each positive date part.
 * AddLinkToParent adds a LinkToParentFolder entry pointing back from this folder.
 */
using System;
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
	/// Provide an DB-Query with day information for images
	/// </summary>
	public class PhotosByDay : DbFolder
    {	
        private int year;
        private int month;
        private int day;

        public PhotosByDay(IFolder parent, int aYear, int aMonth, int aDay, string name) : base(parent, name)
		{
            year = aYear;
            month = aMonth;
            day = aDay;
		}      

		#region IFolder members
        protected override IQuery CreateQuery()
        {
            IQuery query = new BaseMediaItemQuery(GetQueryName(), MediaItemType.Image);

            // The condition "year greater than 1753" is added for every date except exactly
            // 1753/1/1. For example, 2020/5/0 gives year > 1753, year = 2020 and month = 5. 0/0/0
            // gives only year > 1753.
            if (year != 1753 || month != 1 || day != 1)
            {
                query.And(new QueryExpressionGreater("CreationDate.Year", 1753));
            }

            if (year > 0) 
            { 
                query.And( new QueryExpressionEqual("CreationDate.Year", year.ToString()) );
            }

            if (month > 0) 
            { 
                query.And( new QueryExpressionEqual("CreationDate.Month", month.ToString()) );
            }

            if (day > 0)
            {
                query.And(new QueryExpressionEqual("CreationDate.Day", day.ToString()));
            }

            return query;
        }
		#endregion

        private string GetQueryName()
        {
            String name = LanguageManager.GetInstance().GetString("BROWSE_PHOTOS_DATE_CREATEDTITLE");

            // 0/0/0 is titled by the "none" string. Otherwise the created-title string is followed
            // by year, month and day joined with "/", with each 0 replaced by its "all" string.
            // For example, 2020/3/0 gives the title plus "2020/", then the month-3 string, "/" and
            // the all-days string.
            if (year == 0 && month == 0 && day == 0 )
            {
                name = LanguageManager.GetInstance().GetString("BROWSE_PHOTOS_DATE_NONE");
            }
            else
            {
                name += (year == 0) ? LanguageManager.GetInstance().GetString("BROWSE_PHOTOS_DATE_ALLYEARS") : year.ToString();
                name += "/";
                name += (month == 0) ? LanguageManager.GetInstance().GetString("BROWSE_PHOTOS_DATE_ALLMONTHS") : LanguageManager.GetInstance().GetString("BROWSE_PHOTOS_DATE_MONTH_" + month.ToString());
                name += "/";
                name += (day == 0) ? LanguageManager.GetInstance().GetString("BROWSE_PHOTOS_DATE_ALLDAYS") : day.ToString();
            }
            return name;
        }

        /// <summary>
        /// Adds the parent link as an entry of this folder.
        /// </summary>
        protected override void AddLinkToParent()
        {
            Add(new LinkToParentFolder(this));
        }
    }    
}
