/*
 * Lists recorded TV shows stored as media items, either all of one media type from a database
 * query or a single given show. RecordedShowItem exposes a media item's fields as a browser item
 * and can delete both its file and its record. RecordedShowsFolder sorts its items by channel and
 * start time after filling.
 */
using System;
using System.Collections;
using System.IO;
using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;
using LORRETOR.Controller.Browser;
using LORRETOR.Typedefs;

namespace LORRETOR.Controller.ChannelPlayer
{
    #region RecordedShowItem

    public class RecordedShowItem : IItem
    {
        private BaseMediaItem baseMediaItem;

        public RecordedShowItem(BaseMediaItem aBaseMediaItem)
        {
            baseMediaItem = aBaseMediaItem;
        }

        public void Delete()
        {
            // The file is removed before the record; if File.Delete throws, the record is neither
            // deleted nor committed.
            if (File.Exists(FileName))
            {
                File.Delete(FileName);
            }

            baseMediaItem.Delete();
            baseMediaItem.Commit();
        }

        #region Properties

        /// <summary>
        /// This is actually the SourceSubType of the base media item
        /// </summary>
        public string Channel
        {
            get { return baseMediaItem.SourceSubtype; }
        }

        public string Title
        {
            get { return baseMediaItem.Title; }
        }

        public string FileName
        {
            get { return baseMediaItem.StoragePath; }
        }

        public DateTime StartTime
        {
            get { return baseMediaItem.RecordingDate; }
        }

        public DateTime StopTime
        {
            // A start of 20:00 with a duration of 90 minutes gives 21:30.
            get { return StartTime.Add(Duration); }
        }

        public TimeSpan Duration
        {
            // The stored duration is read as ticks, at 100 nanoseconds each.
            get { return TimeSpan.FromTicks(baseMediaItem.Duration); }
        }

        public string Description
        {
            get { return baseMediaItem.Description; }
        }

        #endregion

        public bool IsEqual(IItem anItem)
        {
            // The class does not override Equals, so this is reference equality: two wrappers of
            // the same media item differ.
            return Equals(anItem);
        }

        public bool IsPlayable
        {
            get { return true; }
        }

        public string DisplayName
        {
            get { return Title; }
        }

        public string FullPath
        {
            get { return FileName; }
        }

        public string AltImage
        {
            get { return null; }
        }

        public int SerialNumber
        {
            get { return 0; }
        }

        public IFolder Parent
        {
            get { return null; }
        }
    }

    #endregion

    public class RecordedShowsFolder : DbFolder
    {
        private RecordedShowItem item;

        /// <summary>
        /// Chooses between video and audio items in the query.
        /// </summary>
        private ChannelMediaType channelMediaType;

        #region RecordedShowComparer

        /// <summary>
        /// Orders shows by Channel (the source subtype), then by start time; non-show arguments
        /// compare as equal.
        /// </summary>
        private class RecordedShowComparer : IComparer
        {
            public int Compare(Object x, Object y)
            {
                RecordedShowItem rec1 = x as RecordedShowItem;
                RecordedShowItem rec2 = y as RecordedShowItem;
                if (rec1 == null || rec2 == null)
                {
                    return 0;
                }

                int comp = rec1.Channel.CompareTo(rec2.Channel);
                if (comp != 0)
                {
                    return comp;
                }

                return rec1.StartTime.CompareTo(rec2.StartTime);
            }
        }

        #endregion

        #region RecordedShowsFolder

        public RecordedShowsFolder(ChannelMediaType aChannelMediaType)
            : base(null, string.Empty)
        {
            channelMediaType = aChannelMediaType;
        }

        /// <summary>
        /// Chains to the first constructor and then overwrites its media type; with an item set,
        /// the folder holds only that item and no query is built.
        /// </summary>
        public RecordedShowsFolder(ChannelMediaType aChannelMediaType, 
            RecordedShowItem anItem)
            : this(ChannelMediaType.videoChannel)
        {
            channelMediaType = aChannelMediaType;
            item = anItem;
        }

        protected override IQuery CreateQuery()
        {
            if (item != null)
            {
                // Assuming that if the item is not null, 
                // than it is already in the list
                return null;
            }

            MediaItemType mediaItemType =
                channelMediaType == ChannelMediaType.videoChannel ? MediaItemType.Video : MediaItemType.Audio;

            IQuery query = new BaseMediaItemQuery("Recorded Shows",
                                                  mediaItemType);
            // Only media items whose SourceType equals TV are listed.
            query.And(new QueryExpressionEqual("SourceType", "TV"));

            return query;
        }

        /// <summary>
        /// The parameter named item hides the field of the same name inside this method.
        /// </summary>
        protected override void ProcessItem(AbstractPersistentObject item,
                                            ArrayList list)
        {
            BaseMediaItem mediaItem = item as BaseMediaItem;
            if (mediaItem == null)
            {
                return;
            }

            list.Add(new RecordedShowItem(mediaItem));
        }

        protected override void FillSubitems()
        {
            if (item == null)
            {
                base.FillSubitems();
            }
            else
            {
                // Single-item mode empties the list and adds just the given show; both modes end
                // with the same sort.
                Clear();
                Add(item);
            }

            InnerList.Sort(new RecordedShowComparer());
        }

        #endregion
    }
}
