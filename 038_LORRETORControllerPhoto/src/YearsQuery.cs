/*
 * Builds a browse folder of photo years: a query lists the distinct years of image creation dates,
 * and filling the folder adds a no-date entry, an all-years entry, then one months folder per
 * returned year.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using LORRETOR.Typedefs;
using LORRETOR.Logging;

using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.MediaItems.Queries;
using BraviVia.OOF;
using BraviVia.Translation;

using LORRETOR.Controller.Browser;

namespace LORRETOR.Controller.Photo
{
    public class YearsQuery : DbFolder
    {
        public YearsQuery(IFolder parent, string name)
            : base(parent, name)
        {
        }

        protected override IQuery CreateQuery()
        {
            IQuery query = new BaseMediaItemCreationDatesQuery(MediaItemType.Image, "Year");
            // The strict greater-than drops the 1753 placeholder year, which the no-date entry
            // covers instead.
            query.And(new QueryExpressionGreater("CreationDate.Year", 1753));
            // Newest years come first, so they follow the two fixed entries in that order.
            query.Sorting = QuerySortType.descending;
            return query;
        }

        protected override void FillSubitems()
        {
            try
            {
                //Missing dates default to 1753-01-01. We catch those here:
                Add(new PhotoWrapper(this, LanguageManager.GetInstance().GetString("BROWSE_PHOTOS_DATE_NONE"), new PhotosByDay(null, 1753, 1, 1, DisplayName)));
                Add(new MonthsQuery(this, 0, LanguageManager.GetInstance().GetString("BROWSE_PHOTOS_DATE_ALLYEARS"), true));
                IQueryResult queryRes = Query.Execute();
                // Each result is cast to int, so the query must yield plain years.
                foreach (int year in (IEnumerable)queryRes)
                {
                    Add(new MonthsQuery(this, year, year.ToString(), true));
                }
            }
            catch (Exception e)
            {
                // Errors are only logged, so any entries already added stay in the folder.
                Logger.GetLogger().Debug(e.Message);
            }
        }
    }
}
