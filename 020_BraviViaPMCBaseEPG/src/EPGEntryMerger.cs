using System;
using System.Collections;
using BraviVia.OOF;

namespace BraviVia.PMC.Base.EPG
{
	/// <summary>
	/// This is class for merging of EPG events with same StartTime from different
	/// providers, when possible.
	/// </summary>
	public class EPGEntryMerger
	{
		/// <summary>
		/// Fast - rate the events only by their provider.
		/// Best - rate the events by their provider and the length of their descriptions.
		/// </summary>
		public enum EPGEntryMergerMode
		{
			Fast = 0,
			Best = 1
		}

		/// <summary>
		/// Merge scheme that is used when merging.
		/// </summary>
		private EPGEntryMergerMode _mode = EPGEntryMergerMode.Fast;
	
		/// <summary>
		/// Create an EPGEntryMerger.
		/// </summary>
		public EPGEntryMerger()
		{
		}

		/// <summary>
		/// Gets or sets the merge scheme.
		/// </summary>
		public EPGEntryMergerMode Mode
		{
			get { return _mode; }
			set { _mode = value; }
		}

		/// <summary>
		/// Remove the same events with the same StartTime.
		/// </summary>
		/// <param name="events">A collection of EPGEntries to remove the same
		/// entries from.</param>
		/// <returns>An ArrayList of all EPGEntries without duplicates</returns>
		public ArrayList RemoveEqualTimedEvents(ICollection events)
		{
			ArrayList collection = new ArrayList(events);
			collection.Sort(new EPGEntryComparer(EPGEntryCompareMethod.StartTime));
            
			int i = 0;
			// Walks adjacent pairs of the list sorted by start time. Removals leave i in place so
			// the new neighbour is checked.
			while(i < collection.Count - 1)
			{
				int increaseCounterBy = 1;
				EPGEntry item1 = collection[i] as EPGEntry;
				EPGEntry item2 = collection[i + 1] as EPGEntry;
				long startTimeGap = item2.StartTime.Ticks - item1.StartTime.Ticks;
                
				// Remove same time entries. One of them with smaller rating will be removed
				// StartTime filter - less than 10 sec
				if(startTimeGap < 100000000)
				{
					int rating1 = GetRating(item1);
					int rating2 = GetRating(item2);
					// On a tie in rating, the earlier entry is kept.
					if(rating1 >= rating2)
					{
						// Remove item2
						collection.RemoveAt(i + 1);
					}
					else
					{
						// Remove item1
						collection.RemoveAt(i);
					}
                    
					// No need to increase, because one item has been removed, so counter is in a
					// right place
					increaseCounterBy = 0;
				}

				// An entry that overlaps both neighbours while they do not overlap each other is
				// taken as a spanning duplicate and removed. The check is skipped in a pass that
				// already removed an entry above.
				if(increaseCounterBy != 0 && i < collection.Count - 2)
				{
					EPGEntry item3 = collection[i + 2] as EPGEntry;
					bool coll12 = CheckCollision(item1, item2);
					bool coll23 = CheckCollision(item2, item3);
					bool coll13 = CheckCollision(item1, item3);
					if(coll12 && coll23 && !coll13)
					{
						collection.RemoveAt(i + 1);
						increaseCounterBy = 0;
					}
				}
                
				i += increaseCounterBy;
			}
            
			return collection;
		}
        
		/// <summary>
		/// Fast mode uses the provider rating only. Best mode adds the character lengths of both
		/// descriptions, so for example provider rating 5, a 40-char short description and a
		/// 200-char extended one give 245.
		/// </summary>
		private int GetRating(EPGEntry e)
		{
			int ret = 0;
            
			// Get Rating by provider
			if(e.ContentProvider != null)
			{
				ret += e.ContentProvider.Rating;
			}
            
			if(_mode == EPGEntryMergerMode.Best)
			{
				// Get Rating by content
				if(e.ShortDescription != null)
				{
					ret += e.ShortDescription.Length;
				}
				if(e.ExtendedDescription != null)
				{
					ret += e.ExtendedDescription.Length;
				}
			}
            
			return ret;
		}
		private bool CheckCollision(EPGEntry e1, EPGEntry e2)
		{
			// Strict comparisons: entries that only touch at a boundary, or that start at the same
			// time, do not count as colliding.
			if(e2.StartTime > e1.StartTime && e2.StartTime < e1.EndTime)
			{
				return true;
			}
			if(e1.StartTime > e2.StartTime && e1.StartTime < e2.EndTime)
			{
				return true;
			}
			return false;
		}
	}
}
