/*
 * Maps BaseMediaItem objects onto media items held by a media server connector, for the
 * persistence layer above it. Reads build an IPMediaQuery or IPMediaPropertyQuery, turn the
 * caller's expression tree into a condition string or into predefined conditions on the query, run
 * it, and convert each returned media item into a BaseMediaItem marked persistent. Writes look up
 * the server item through the object's BaseMediaItemObjectIDMS2, copy the object's fields onto it,
 * and then ask the server to refresh from the file when the object requests it. Most server errors
 * are logged through PTrace; the lookup, query and write paths rethrow them, while bulk reads skip
 * the failing part.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Resources;

using BraviVia.QUASL;
using BraviVia.MediaServer;
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
    /// <summary>
    /// Persistence wrapper for BaseMediaItem that also exposes a minimal IComponent surface.
    /// </summary>
    public class BaseMediaItemWrapperMS2 : BaseWrapper, System.ComponentModel.IComponent, System.IDisposable
    {
        /// <summary>
        /// Registers BaseMediaItem as the handled object type and BaseMediaItemObjectIDMS2 as its
        /// ID type with the base wrapper.
        /// </summary>
        public BaseMediaItemWrapperMS2()
            : base(typeof(BaseMediaItem), typeof(BaseMediaItemObjectIDMS2))
        {
        }

        public override void PrepareStorage()
        {
            // The connector is requested before the base class prepares storage, so it is set up
            // before any later query or write uses it.
            MediaServerConnector.CreateMediaServerConnector();
            base.PrepareStorage();
        }

        public override IPersistentAttribute[] GetAttributes()
        {
            // Returns the attributes of the IPersistentAttribute kind through the base overload.
            return GetAttributes(typeof(IPersistentAttribute));
        }

        #region MediaServer Object and Query Methods

        public override IObjectID GetNewObjectID()
        {
            // Each call returns a fresh ID; the real type and server ID are filled in later by
            // MediaItemToObjectID after a create.
            return new BaseMediaItemObjectIDMS2();
        }

        public override IPersistentObject SelectWithObjectID(IObjectID id)
        {
            // Only the MS2 ID type carries the media type and server ID needed for the lookup, so
            // any other type, null included, is logged and rejected.
            BaseMediaItemObjectIDMS2 mid = id as BaseMediaItemObjectIDMS2;

            if (mid == null)
            {
                PTrace.D2("Error: Invalid object id class used: " + (id == null ? "null object" : id.GetType().FullName));
                throw new Exception("Invalid object id class used");
            }

            // Any type value with the Playlist bit set is not served from this store and yields
            // null rather than an error.
            if ((mid.MediaItemType & MediaItemType.Playlist) == MediaItemType.Playlist)
            {
                return null;
            }

            try
            {
                IPMediaQuery query = MediaServerConnector.CreateMediaServerConnector().CreateQuery(mid.MediaItemType);
                // Restricts the query to the single item with this server ID, for example ID 42
                // gives the condition "(ID = 42)".
                query.ExtendedCondition = "(ID = " + mid.MediaItemID + ")";
                ArrayList list = new ArrayList();
                QueryExecute(list, query);

                // No match returns null; QueryExecute swallows execution errors, so a failed query
                // also ends up here as an empty list.
                if (list == null || list.Count == 0)
                {
                    return null;
                }
                else if (list.Count > 1)
                {
                    // An ID is expected to match at most one item; more than one is raised and
                    // then logged and rethrown by the catch below.
                    throw new Exception("Duplicate items");
                }

                return list[0] as IPersistentObject;
            }
            catch (Exception e)
            {
                PTrace.DERR("Error when accessing MediaServer: " + e.Message);
                PTrace.D2(e.StackTrace);
                // Every failure in the lookup, including the duplicate case, is logged and passed
                // on to the caller.
                throw e;
            }
        }

        /// <summary>
        /// Collects video, audio and image items into one list; playlists are not included.
        /// </summary>
        public override ArrayList SelectAll()
        {
            ArrayList list = new ArrayList();
            // QueryAll logs and swallows its own errors, so a failing media type leaves the others
            // in the result.
            QueryAll(list, MediaItemType.Video);
            QueryAll(list, MediaItemType.Audio);
            QueryAll(list, MediaItemType.Image);

            return list;
        }

        /// <summary>
        /// Dispatches on the runtime query class to one of the two private overloads; the cast
        /// calls pick the overload by static type.
        /// </summary>
        public override ArrayList SelectWithQuery(IQuery query)
        {
            if (query is BaseMediaItemQuery)
            {
                return SelectWithQuery(query as BaseMediaItemQuery);
            }
            else if (query is BaseMediaItemPropertyValueQuery)
            {
                return SelectWithQuery(query as BaseMediaItemPropertyValueQuery);
            }

            // Any other IQuery class is rejected.
            throw new Exception("invalid query class");
        }

        /// <summary>
        /// Runs a property query, which returns raw property values for one named property rather
        /// than BaseMediaItem objects.
        /// </summary>
        private ArrayList SelectWithQuery(BaseMediaItemPropertyValueQuery q)
        {
            // Same Playlist rule as the item lookups: null instead of a list.
            if ((q.MediaItemType & MediaItemType.Playlist) == MediaItemType.Playlist)
            {
                return null;
            }

            try
            {
                IPMediaPropertyQuery query = MediaServerConnector.CreateMediaServerConnector().CreatePropertyQuery(q.MediaItemType, q.PropertyName);

                if (q.Expression != null)
                {
                    try
                    {
                        // Property expressions use the simpler ParsePropertyExpression grammar,
                        // which supports only AND, OR and creation date compares.
                        query.ExtendedCondition = ParsePropertyExpression(q.Expression);
                    }
                    catch (Exception e)
                    {
                        PTrace.DERR("Error: " + e.Message);
                        throw e;
                    }
                }

                // A Count of zero or less leaves the server's default limit in place.
                if (q.Count > 0)
                {
                    query.Limit = q.Count;
                }

                if (q.Sorting != QuerySortType.none)
                {
                    // Any sorting request other than none becomes ascending order; the sort
                    // direction is not taken from the query.
                    query.SortAscending = true;
                }

                ArrayList list = new ArrayList();
                PropertyQueryExecute(list, query);
                return list;
            }
            catch (Exception e)
            {
                PTrace.DERR("Error when accessing MediaServer: " + e.Message);
                PTrace.D2(e.StackTrace);
                throw e;
            }
        }

        /// <summary>
        /// Builds a condition string recursively: AND joins its two sides without parentheses, OR
        /// wraps its joined sides in parentheses, and compare nodes go to GetDateQueryExpression.
        /// </summary>
        private string ParsePropertyExpression(IQueryExpression e)
        {
            if (e is QueryExpressionAnd)
            {
                QueryExpressionAnd and = e as QueryExpressionAnd;
                string condition = ParsePropertyExpression(and.Expression1);
                condition += " AND ";
                condition += ParsePropertyExpression(and.Expression2);
                return condition;
            }
            else if (e is QueryExpressionOr)
            {
                QueryExpressionOr or = e as QueryExpressionOr;
                string condition = ParsePropertyExpression(or.Expression1);
                condition += " OR ";
                condition += ParsePropertyExpression(or.Expression2);
                // Parentheses keep an OR grouped when it sits inside an AND, since AND binds
                // tighter.
                return "(" + condition + ")";
            }
            else if (e is AbstractQueryExpressionCompare)
            {
                return GetDateQueryExpression(e as AbstractQueryExpressionCompare);
            }

            // Tags, and any node type not handled above, are rejected in property queries.
            throw new Exception("Invalid query expression");
        }

        /// <summary>
        /// Runs an item query and returns BaseMediaItem objects built from the matches.
        /// </summary>
        private ArrayList SelectWithQuery(BaseMediaItemQuery q)
        {
            if ((q.MediaItemType & MediaItemType.Playlist) == MediaItemType.Playlist)
            {
                return null;
            }

            try
            {
                IPMediaQuery query = MediaServerConnector.CreateMediaServerConnector().CreateQuery(q.MediaItemType);

                if (q.Expression != null)
                {
                    try
                    {
                        // Trashed items are excluded only when an expression is given; a query
                        // without an expression does not set this condition.
                        query.SetDefinedCondition(DefinedQueryCondition.ExcludeTrashed, null);
                        // ParseExpression may also set predefined conditions on the same query
                        // object, so the query is passed in, not just the expression.
                        query.ExtendedCondition = ParseExpression(query, q.Expression);
                    }
                    catch (Exception e)
                    {
                        PTrace.DERR("Error: " + e.Message);
                        throw e;
                    }
                }

                if (q.Count > 0)
                {
                    query.Limit = q.Count;
                }

                if (q.Sorting != QuerySortType.none)
                {
                    // Any sorting request other than none sorts by display name ascending.
                    query.Sorting = "DisplayName ASC";
                }

                ArrayList list = new ArrayList();
                QueryExecute(list, query);
                return list;
            }
            catch (Exception e)
            {
                PTrace.DERR("Error when accessing MediaServer: " + e.Message);
                PTrace.D2(e.StackTrace);
                throw e;
            }
        }


        /// <summary>
        /// Central dispatcher for item query expressions; the Equal check comes before the general
        /// compare check so Equal first gets the string property handling.
        /// </summary>
        private string ParseExpression(IPMediaQuery msquery, IQueryExpression expression)
        {
            if (expression is QueryExpressionTag)
            {
                return ParseExpressionTag(msquery, expression);
            }
            else if (expression is QueryExpressionAnd)
            {
                return ParseExpressionAnd(msquery, expression);
            }
            else if (expression is QueryExpressionOr)
            {
                return ParseExpressionOr(msquery, expression);
            }
            else if (expression is QueryExpressionEqual)
            {
                return ParseExpressionEqual(msquery, expression);
            }
            else if (expression is AbstractQueryExpressionCompare)
            {
                return ParseExpressionDateCompare(expression as AbstractQueryExpressionCompare);
            }

            throw new Exception("invalid query expression");
        }


        /// <summary>
        /// Tags either produce a condition string or switch on a predefined server condition and
        /// return null, which the AND and OR handlers then drop.
        /// </summary>
        private string ParseExpressionTag(IPMediaQuery msquery, IQueryExpression expression)
        {
            QueryExpressionTag tag = expression as QueryExpressionTag;

            // OneWeekOld compares the private database creation date with the current UTC time
            // minus seven days.
            if (tag.Tag == "OneWeekOld")
            {
                // The tick copy drops the UTC kind, so the date is formatted as is without further
                // conversion.
                DateTime date = new DateTime(DateTime.Now.ToUniversalTime().Ticks);
                date = date.AddDays(-7);

                // The custom format is rendered with the invariant culture, so the output is
                // always MM/dd/yyyy.
                string s = date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture).Replace(".", "/");

                return String.Format("($IPPropertiesPrivate.DBCreationDate >= '{0}')", s);
            }
            else if (tag.Tag == "LastImported")
            {
                // LastImported is expressed as a predefined condition on the query, not as text,
                // hence null.
                msquery.SetDefinedCondition(DefinedQueryCondition.LastImported, null);
                return null;
            }
            else if (tag.Tag == "Favourites")
            {
                msquery.SetDefinedCondition(DefinedQueryCondition.Favourites, null);
                return null;
            }
            else if (tag.Tag == "TopRated")
            {
                // TopRated sets the same Favourites condition as the Favourites tag.
                msquery.SetDefinedCondition(DefinedQueryCondition.Favourites, null);
                return null;
            }
            else if (tag.Tag == "Newest")
            {
                // Newest and LastRecent both set the LastUsed condition.
                msquery.SetDefinedCondition(DefinedQueryCondition.LastUsed, null);
                return null;
            }
            else if (tag.Tag == "LastRecent")
            {
                msquery.SetDefinedCondition(DefinedQueryCondition.LastUsed, null);
                return null;
            }

            // Unknown tag names are rejected.
            throw new Exception("invalid query expression");
        }

        /// <summary>
        /// Joins two sub-conditions with AND; a tag side that returned null has already acted on
        /// the query, so only the other side is kept.
        /// </summary>
        private string ParseExpressionAnd(IPMediaQuery msquery, IQueryExpression expression)
        {
            QueryExpressionAnd and = expression as QueryExpressionAnd;

            IQueryExpression expr1 = and.Expression1;
            IQueryExpression expr2 = and.Expression2;

            string condition1 = ParseExpression(msquery, expr1);
            string condition2 = ParseExpression(msquery, expr2);

            // For example, Favourites AND Title "x" sets the Favourites condition and returns just
            // the Title LIKE clause. If both sides are such tags, condition2 is null and null is
            // returned.
            if (expr1 is QueryExpressionTag && condition1 == null)
            {
                return condition2;
            }
            else if (expr2 is QueryExpressionTag && condition2 == null)
            {
                return condition1;
            }

            // No parentheses are added here; OR results bring their own.
            return condition1 + " AND " + condition2;
        }

        /// <summary>
        /// Same null-dropping rule as ParseExpressionAnd, but a full pair is wrapped in parentheses
        /// so it nests inside AND chains.
        /// </summary>
        private string ParseExpressionOr(IPMediaQuery msquery, IQueryExpression expression)
        {
            QueryExpressionOr or = expression as QueryExpressionOr;

            IQueryExpression expr1 = or.Expression1;
            IQueryExpression expr2 = or.Expression2;

            string condition1 = ParseExpression(msquery, expr1);
            string condition2 = ParseExpression(msquery, expr2);

            if (expr1 is QueryExpressionTag && condition1 == null)
            {
                return condition2;
            }
            else if (expr2 is QueryExpressionTag && condition2 == null)
            {
                return condition1;
            }

            return "(" + condition1 + " OR " + condition2 + ")";
        }

        /// <summary>
        /// Equality on one of eight text properties becomes a LIKE match on the server column;
        /// other properties fall through to the date handling.
        /// </summary>
        private string ParseExpressionEqual(IPMediaQuery msquery, IQueryExpression expression)
        {
            QueryExpressionEqual equ = expression as QueryExpressionEqual;

            string property = equ.Property;

            // search for string comparisons
            if (property == "Title")
            {
                // The compare string is passed through EscapeQueryStringForLike before being
                // placed inside the quotes.
                return "($IPPropertiesTags.Title LIKE '" + MediaDbAdapter.EscapeQueryStringForLike(equ.CompareString) + "')";
            }
            if (property == "DisplayName")
            {
                return "($IPPropertiesTags.DisplayName LIKE '" + MediaDbAdapter.EscapeQueryStringForLike(equ.CompareString) + "')";
            }
            if (property == "StoragePath")
            {
                return "($IPPropertiesBase.StoragePath LIKE '" + MediaDbAdapter.EscapeQueryStringForLike(equ.CompareString) + "')";
            }
            if (property == "SourceType")
            {
                return "($IPPropertiesTags.SourceType LIKE '" + MediaDbAdapter.EscapeQueryStringForLike(equ.CompareString) + "')";
            }
            if (property == "SourceSubtype")
            {
                return "($IPPropertiesTags.SourceSubtype LIKE '" + MediaDbAdapter.EscapeQueryStringForLike(equ.CompareString) + "')";
            }
            if (property == "Genre")
            {
                return "($IPPropertiesTags.Genre LIKE '" + MediaDbAdapter.EscapeQueryStringForLike(equ.CompareString) + "')";
            }
            if (property == "Album")
            {
                return "($IPPropertiesTags.Album LIKE '" + MediaDbAdapter.EscapeQueryStringForLike(equ.CompareString) + "')";
            }
            if (property == "Artist")
            {
                return "($IPPropertiesTags.Artist LIKE '" + MediaDbAdapter.EscapeQueryStringForLike(equ.CompareString) + "')";
            }

            // parse datetime expressions
            string condition = ParseExpressionDateCompare(equ);
            // GetDateQueryExpression returns an empty string rather than null when nothing
            // matches, so an unmatched property returns an empty string here and does not reach
            // the exception.
            if (condition != null)
            {
                return condition;
            }

            throw new Exception("invalid query expression");
        }


        /// <summary>
        /// CreationDate is split into separate day, month and year comparisons; the sub-properties
        /// CreationDate.Day, .Month and .Year go to GetDateQueryExpression.
        /// </summary>
        private string ParseExpressionDateCompare(AbstractQueryExpressionCompare e)
        {
            //special handling
            if (e.Property == "CreationDate")
            {
                // GetCompareSign throws for compare classes it does not know, which stops the
                // whole parse.
                string sign = GetCompareSign(e);
                // The date comes from CompareString when it is set, otherwise from CompareDate.
                DateTime date = GetCompareDate(e);

                string condition = "";

                // The same sign is applied to each part and the parts are ANDed, so with "=" the
                // result matches exactly that calendar day.
                condition += "(Day($IPPropertiesTags.CreationDate) " + sign + " " + date.Day + ")";
                condition += " AND ";
                condition += "(Month($IPPropertiesTags.CreationDate) " + sign + " " + date.Month + ")";
                condition += " AND ";
                condition += "(Year($IPPropertiesTags.CreationDate) " + sign + " " + date.Year + ")";

                return condition;
            }

            return GetDateQueryExpression(e);
        }



        /// <summary>
        /// Produces a single day, month or year comparison for the CreationDate sub-properties,
        /// trying the value sources in order: an integer in CompareString, then CompareDate, then
        /// CompareInt.
        /// </summary>
        private string GetDateQueryExpression(AbstractQueryExpressionCompare e)
        {
            // String comparision
            int compareValue;
            // For example, CompareString "12" with property CreationDate.Month and a Greater
            // expression gives "(Month($IPPropertiesTags.CreationDate) > 12)".
            if (e.CompareString != null && e.CompareString != "" && int.TryParse(e.CompareString, out compareValue))
            {
                string sign = GetCompareSign(e);
                if (e.Property == "CreationDate.Day")
                {
                    return "(Day($IPPropertiesTags.CreationDate) " + sign + " " + compareValue + ")";
                }
                else if (e.Property == "CreationDate.Month")
                {
                    return "(Month($IPPropertiesTags.CreationDate) " + sign + " " + compareValue + ")";
                }
                else if (e.Property == "CreationDate.Year")
                {
                    return "(Year($IPPropertiesTags.CreationDate) " + sign + " " + compareValue + ")";
                }
            }
            // DateTime comparision
            if (e.CompareDate != DateTime.MinValue)
            {
                string sign = GetCompareSign(e);
                if (e.Property == "CreationDate.Day")
                {
                    // Only the matching day, month or year number of CompareDate is used.
                    return "(Day($IPPropertiesTags.CreationDate) " + sign + " " + e.CompareDate.Day + ")";
                }
                else if (e.Property == "CreationDate.Month")
                {
                    return "(Month($IPPropertiesTags.CreationDate) " + sign + " " + e.CompareDate.Month + ")";
                }
                else if (e.Property == "CreationDate.Year")
                {
                    return "(Year($IPPropertiesTags.CreationDate) " + sign + " " + e.CompareDate.Year + ")";
                }
            }
            // Int comparision
            if (e.CompareInt > 0)
            {
                string sign = GetCompareSign(e);
                if (e.Property == "CreationDate.Day")
                {
                    return "(Day($IPPropertiesTags.CreationDate) " + sign + " " + e.CompareInt + ")";
                }
                else if (e.Property == "CreationDate.Month")
                {
                    return "(Month($IPPropertiesTags.CreationDate) " + sign + " " + e.CompareInt + ")";
                }
                else if (e.Property == "CreationDate.Year")
                {
                    return "(Year($IPPropertiesTags.CreationDate) " + sign + " " + e.CompareInt + ")";
                }
            }

            // Reached when no source is set or the property is not one of the three
            // sub-properties.
            return "";
        }

        /// <summary>
        /// Maps the concrete compare class to its operator.
        /// </summary>
        private string GetCompareSign(AbstractQueryExpressionCompare e)
        {
            if (e is QueryExpressionEqual)
            {
                return "=";
            }
            else if (e is QueryExpressionGreater)
            {
                return ">";
            }
            else if (e is QueryExpressionGreaterEqual)
            {
                return ">=";
            }
            else if (e is QueryExpressionLesser)
            {
                return "<";
            }
            else if (e is QueryExpressionLesserEqual)
            {
                return "<=";
            }

            // Any other compare class is rejected.
            throw new Exception("unsupported compare expression");
        }

        /// <summary>
        /// A non-empty CompareString wins over CompareDate; DateTime.Parse uses the current culture
        /// and throws on text it cannot read.
        /// </summary>
        private DateTime GetCompareDate(AbstractQueryExpressionCompare e)
        {
            DateTime date = e.CompareDate;
            if (e.CompareString != null && e.CompareString != "")
            {
                date = DateTime.Parse(e.CompareString);
            }
            return date;
        }


        #endregion

        #region Object Persistency Template Methods

        /// <summary>
        /// Objects that are not BaseMediaItem are ignored without error, while a missing server
        /// item is an error.
        /// </summary>
        public override void Update(IPersistentObject obj)
        {
            if (!(obj is BaseMediaItem))
            {
                return;
            }

            // GetMediaItem returns null for a null or non-MS2 ID as well as for an item the server
            // does not have.
            IPMediaItem item = GetMediaItem(obj);
            if (item == null)
            {
                throw new Exception("media item not available on the database");
            }

            ObjectToMediaItem(obj as BaseMediaItem, item);
            // Fields are copied first, then saved, and only then is the file refresh run so it
            // works on the stored item.
            MediaServerConnector.CreateMediaServerConnector().Update(item);
            UpdateFromFile(obj as BaseMediaItem, item);
        }

        /// <summary>
        /// Creates a server item of the object's media type, fills it, commits it and then gives
        /// the object an ID with the server-assigned item ID.
        /// </summary>
        public override void Create(IPersistentObject obj)
        {
            BaseMediaItem mediaItem = obj as BaseMediaItem;
            if (mediaItem == null)
            {
                return;
            }

            // Only MediaType is checked; Unknown cannot be created.
            if (mediaItem.MediaType != MediaItemType.Unknown)
            {
                IPMediaItem item = MediaServerConnector.CreateMediaServerConnector().Create(mediaItem.MediaType);

                if (item != null)
                {
                    //we have to manually set the state since the state is already upgraded to persistent in ObjectToMediaItem() after we loaded the Id attributes into the new object
                    //otherwise the mapping would do a second Create for this new object
                    obj.State = ObjectState.StateNone;

                    ObjectToMediaItem(obj as BaseMediaItem, item);
                    // The item ID is read after the commit, so the object ID is set from the
                    // committed item.
                    MediaServerConnector.CreateMediaServerConnector().CommitChanges(item);
                    MediaItemToObjectID(obj as BaseMediaItem, item);
                    UpdateFromFile(obj as BaseMediaItem, item);
                }
                else
                {
                    throw new Exception("creation failed");
                }
            }
            else
            {
                throw new Exception("non null storage path or media item type different from unknown required for object creation");
            }
        }

        /// <summary>
        /// Same rules as Update: non-BaseMediaItem objects are skipped and a missing server item
        /// throws.
        /// </summary>
        public override void Delete(IPersistentObject obj)
        {
            if (!(obj is BaseMediaItem))
            {
                return;
            }

            IPMediaItem item = GetMediaItem(obj);
            if (item == null)
            {
                throw new Exception("media item not available on the database");
            }

            MediaServerConnector.CreateMediaServerConnector().Delete(item);
        }

        /// <summary>
        /// The watcher is created on the first call and the same instance is returned afterwards.
        /// </summary>
        public override IObjectPersistencyWatcher GetWatcher()
        {
            if (_watcher == null)
            {
                _watcher = new BaseMediaItemObjectPersistencyWatcher(this);
            }

            return _watcher;
        }

        #endregion

        #region Private MediaServer Methods

        /// <summary>
        /// Adds all items of one media type to the list; errors while creating the query are logged
        /// and not rethrown.
        /// </summary>
        private void QueryAll(ArrayList list, MediaItemType type)
        {
            try
            {
                QueryExecute(list, MediaServerConnector.CreateMediaServerConnector().CreateQuery(type));
            }
            catch (Exception e)
            {
                PTrace.DERR("Creating Query: " + e.Message);
                PTrace.D2(e.StackTrace);
            }
        }

        /// <summary>
        /// Executes the query, records the elapsed ticks under the LowLevelQuery counter, and
        /// appends converted items to the caller's list.
        /// </summary>
        private void QueryExecute(ArrayList list, IPMediaQuery query)
        {
            long start;
            try
            {
                // The variable first holds the start ticks and then the elapsed ticks.
                start = DateTime.Now.Ticks;
                query.Execute();
                start= DateTime.Now.Ticks - start;
                PerformanceCounter.CreatePerformanceCounter().Add(PerformanceCounterName.LowLevelQuery, start);
            }
            catch (Exception e)
            {
                // Execution failures are logged only; the loop below still reads whatever Count
                // the query then reports.
                PTrace.DERR("Query failed: " + e.Message);
                PTrace.D2(e.StackTrace);
            }

            // Items are converted one at a time so a single bad item is logged and skipped without
            // losing the rest.
            for (int i = 0; i < query.Count; ++i)
            {
                try
                {
                    IPersistentObject obj = CreateObjectFromMediaItem(query[i] as IPMediaItem);
                    if (obj != null)
                    {
                        list.Add(obj);

                        // The object is marked persistent because it came from the store; it is
                        // already in the list when this is set.
                        obj.State = ObjectState.StatePersistent;
                    }
                }
                catch (Exception e)
                {
                    PTrace.DERR("Adding object to list failed: " + e.Message);
                    PTrace.D2(e.StackTrace);
                }
            }
        }

        /// <summary>
        /// Same error handling as QueryExecute, but the raw property values are added without
        /// conversion.
        /// </summary>
        private void PropertyQueryExecute(ArrayList list, IPMediaPropertyQuery query)
        {
            try
            {
                query.Execute();
            }
            catch (Exception e)
            {
                PTrace.DERR("Query failed: " + e.Message);
                PTrace.D2(e.StackTrace);
            }

            for (int i = 0; i < query.Count; ++i)
            {
                list.Add(query[i]);
            }
        }

        /// <summary>
        /// Resolves a persistent object to its server item through its ID; null input gives null.
        /// </summary>
        private IPMediaItem GetMediaItem(IPersistentObject obj)
        {
            if (obj == null)
            {
                return null;
            }

            return GetMediaItem(obj.ObjectID);
        }

        private IPMediaItem GetMediaItem(IObjectID oid)
        {
            if (oid == null)
            {
                return null;
            }
            // Only MS2 IDs carry the media type and item ID needed for the server lookup.
            if (!(oid is BaseMediaItemObjectIDMS2))
            {
                return null;
            }

            BaseMediaItemObjectIDMS2 mid = oid as BaseMediaItemObjectIDMS2;
            // The stored item ID is narrowed to int for the connector call.
            return MediaServerConnector.CreateMediaServerConnector().GetMediaItem(mid.MediaItemType, (int)mid.MediaItemID);
        }

        /// <summary>
        /// Builds a new BaseMediaItem from a server item; a null item, such as a result entry that
        /// is not an IPMediaItem, yields null and is skipped by QueryExecute.
        /// </summary>
        private IPersistentObject CreateObjectFromMediaItem(IPMediaItem item)
        {
            if (item == null)
            {
                return null;
            }

            BaseMediaItem obj = new BaseMediaItem();
            MediaItemToObject(obj, item);
            return obj;
        }

        /// <summary>
        /// Change verification is off while the ID is assigned and turned back on afterwards.
        /// </summary>
        private void MediaItemToObjectID(BaseMediaItem obj, IPMediaItem item)
        {
            obj.EnablePropertyChangeVerification = false;
            obj.ObjectID = new BaseMediaItemObjectIDMS2(MediaServerConnector.GetMediaItemType(item), item.ID);
            obj.EnablePropertyChangeVerification = true;
        }

        /// <summary>
        /// Fills a BaseMediaItem from a server item with change verification switched off, and
        /// records the conversion time under the ObjectConverter counter.
        /// </summary>
        private void MediaItemToObject(BaseMediaItem obj, IPMediaItem item)
        {
            long start = DateTime.Now.Ticks;
            obj.EnablePropertyChangeVerification = false;

            obj.ObjectID = new BaseMediaItemObjectIDMS2(MediaServerConnector.GetMediaItemType(item), item.ID);

            //  to those properties that need a reference to a new class object in BaseMediaItem, we
            //  should use a derived class that overrides the SearchObject method so that we always have
            //  synchronized identifiers

            object prop = item.GetProperty("Genre");
            // An empty or missing tag becomes a null name in the genre ID; the same rule holds for
            // album, artist and album artist below.
            obj.GenreID = new GenreObjectIDMS2(MediaServerConnector.GetMediaItemType(item), (prop != null && prop.ToString() != "") ? prop.ToString() : null);

            prop = item.GetProperty("Album");
            obj.AlbumID = new AlbumObjectIDMS2(MediaServerConnector.GetMediaItemType(item), (prop != null && prop.ToString() != "") ? prop.ToString() : null);

            prop = item.GetProperty("Artist");
            obj.ArtistID = new ArtistObjectIDMS2(MediaServerConnector.GetMediaItemType(item), (prop != null && prop.ToString() != "") ? prop.ToString() : null);

            prop = item.GetProperty("AlbumArtist");
            obj.AlbumArtistID = new ArtistObjectIDMS2(MediaServerConnector.GetMediaItemType(item), (prop != null && prop.ToString() != "") ? prop.ToString() : null);

            obj.DisplayName = item.DisplayName;

            // Each group of fields is copied only when the item implements the matching property
            // interface.
            IPPropertiesBase l = item as IPPropertiesBase;
            if (l != null)
            {
                obj.StoragePath = l.StoragePath;
                // RestrainedAccess maps to Encrypted, BusyStore to StorageInProgress, and a set
                // Missing flag makes StorageLocationValid false.
                obj.Encrypted = (l.Info & InfoFlags.RestrainedAccess) != 0;
                obj.StorageInProgress = (l.Info & InfoFlags.BusyStore) != 0;
                obj.StorageLocationValid = (l.Info & InfoFlags.Missing) != 0 ? false : true;
            }

            IPPropertiesTags tags = item as IPPropertiesTags;
            if (tags != null)
            {
                obj.Title = tags.Title;
                obj.Comment = tags.Comment;
                obj.Description = tags.Description;
                // DateTimeFromMS2 turns the server's unknown-date marker into DateTime.MinValue.
                obj.CreationDate = DateTimeFromMS2(tags.CreationDate);
                // RecordingDate is filled from the same CreationDate tag.
                obj.RecordingDate = DateTimeFromMS2(tags.CreationDate);
                obj.SourceType = tags.SourceType;
                obj.SourceSubtype = tags.SourceSubtype;
            }

            IPPropertiesPrivate priv = item as IPPropertiesPrivate;

            if (priv != null)
            {
                obj.PlayCount = priv.PlayCount;
                obj.PlayDate = DateTimeFromMS2(priv.PlayDate);
            }

            // Duration is reset so an item that is neither video nor audio ends with zero.
            obj.Duration = 0;
            // A video item is tested before audio, so if both interfaces are present the video
            // duration and type win.
            if (item is IPPropertiesVideo)
            {
                obj.Duration = (item as IPPropertiesVideo).vDuration;
                obj.MediaType = MediaItemType.Video;
            }
            else if (item is IPPropertiesAudio)
            {
                obj.Duration = (item as IPPropertiesAudio).aDuration;
                obj.MediaType = MediaItemType.Audio;
            }

            // Checked separately from video and audio, so an image interface sets MediaType to
            // Image even after one of them matched.
            if (item is IPPropertiesImage)
            {
                obj.MediaType = MediaItemType.Image;
                obj.ImageRotation = (int)((IPPropertiesImage)item).iRotation;
            }

            obj.EnablePropertyChangeVerification = true;
            start = DateTime.Now.Ticks - start;
            PerformanceCounter.CreatePerformanceCounter().Add(PerformanceCounterName.ObjectConverter, start);
        }


        /// <summary>
        /// Copies the object's fields onto a server item, turning null strings into empty strings;
        /// it does not commit or save the item.
        /// </summary>
        private void ObjectToMediaItem(BaseMediaItem obj, IPMediaItem item)
        {

            item.DisplayName = obj.DisplayName != null ? obj.DisplayName : "";

            IPPropertiesBase l = item as IPPropertiesBase;
            if (l != null)
            {
                l.StoragePath = obj.StoragePath != null ? obj.StoragePath : "";
                l.StorageType = StorageTypes.FileName;

                // The flags are rebuilt from scratch each time from the object's three storage
                // flags.
                l.Info = InfoFlags.None;

                if (obj.Encrypted)
                {
                    l.Info |= InfoFlags.RestrainedAccess;
                }

                // Missing is set only when the location is invalid and no store is running; for
                // example, invalid and in progress gives BusyStore alone.
                if (!obj.StorageLocationValid && !obj.StorageInProgress)
                {
                    l.Info |= InfoFlags.Missing;
                }

                if (obj.StorageInProgress)
                {
                    l.Info |= InfoFlags.BusyStore;
                }
            }



            IPPropertiesTags tags = item as IPPropertiesTags;
            if (tags != null)
            {
                // Related objects are written by their Name; a null reference writes an empty
                // string.
                tags.Genre = (obj.Genre != null) ? (obj.Genre.Name) : "";
                tags.Album = (obj.Album != null) ? (obj.Album.Name) : "";
                tags.AlbumArtist = (obj.AlbumArtist != null) ? (obj.AlbumArtist.Name) : "";
                tags.Artist = (obj.Artist != null) ? (obj.Artist.Name) : "";
                tags.Comment = (obj.Comment != null) ? (obj.Comment) : "";
                tags.Description = (obj.Description != null) ? (obj.Description) : "";
                // Dates earlier than the server's unknown-date marker, MinValue included, are
                // stored as that marker.
                tags.CreationDate = DateTimeToMS2(obj.CreationDate);
                tags.Title = (obj.Title != null) ? (obj.Title) : "";
                tags.SourceType = (obj.SourceType != null) ? obj.SourceType : "";
                tags.SourceSubtype = (obj.SourceSubtype != null) ? obj.SourceSubtype : "";
            }

            IPPropertiesPrivate priv = item as IPPropertiesPrivate;

            if (priv != null)
            {
                priv.PlayCount = obj.PlayCount;
                priv.PlayDate = DateTimeToMS2(obj.PlayDate);
            }

            // Video and audio are both checked, so an item with both interfaces gets the same
            // Duration in each.
            if (item is IPPropertiesVideo)
            {
                (item as IPPropertiesVideo).vDuration = obj.Duration;
            }
            if (item is IPPropertiesAudio)
            {
                (item as IPPropertiesAudio).aDuration = obj.Duration;
            }

            if (item is IPPropertiesImage)
            {
                (item as IPPropertiesImage).iRotation = obj.ImageRotation;
            }
        }

        /// <summary>
        /// Turns the server's unknown-date marker into DateTime.MinValue; all other values pass
        /// through.
        /// </summary>
        private DateTime DateTimeFromMS2(DateTime src)
        {
            if (src == DateConstants.UnknownDate)
            {
                return DateTime.MinValue;
            }
            return src;
        }

        /// <summary>
        /// Maps every date earlier than the unknown-date marker to the marker, so MinValue
        /// round-trips through DateTimeFromMS2 back to MinValue.
        /// </summary>
        private DateTime DateTimeToMS2(DateTime src)
        {
            if (src < DateConstants.UnknownDate)
            {
                return DateConstants.UnknownDate;
            }
            return src;
        }


        /// <summary>
        /// Acts only when the object asks for it, and clears the flag so the refresh runs once per
        /// request.
        /// </summary>
        private void UpdateFromFile(BaseMediaItem obj, IPMediaItem item)
        {
            if (obj.UpdateFromFile)
            {
                MediaServerConnector.CreateMediaServerConnector().UpdateFromFile(item);
                obj.UpdateFromFile = false;
            }
        }

        #endregion

        #region System.ComponentModel.IComponent
        /// <summary>
        /// Declared for IComponent; nothing in this class raises it.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// The site is never stored: the setter discards the value and the getter returns null.
        /// </summary>
        public System.ComponentModel.ISite Site
        {
            set
            {
            }
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Nothing is released here.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
    }

    /// <summary>
    /// ID type for a genre entry, built from the media type and the genre name.
    /// </summary>
    public class GenreObjectIDMS2 : BaseMediaItemPropertyObjectIDMS2
    {
        /// <summary>
        /// The parameterless constructor registers this ID type with the shared ObjectIDManager.
        /// </summary>
        public GenreObjectIDMS2()
        {
            ObjectIDManager.Instance.AddType(GetType());
        }

        /// <summary>
        /// Passes the Genre type to the base along with the media type and the genre name, which
        /// may be null when the tag is empty.
        /// </summary>
        public GenreObjectIDMS2(MediaItemType mediaItemType, string propertyName)
            : base(typeof(Genre), mediaItemType, propertyName)
        {
        }
    }


}
