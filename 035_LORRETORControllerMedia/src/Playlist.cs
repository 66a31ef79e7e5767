/*
 * Keeps a media playlist as an item list in insertion order plus a parallel list of itemsList
 * indexes that gives play order, and fills it from folders by walking their contents.
 * PlaylistController moves a current play-order position forward and back, with optional repeat
 * and shuffle, and reports changes through events; its indexer and CurrentIndex work in insertion
 * order, while navigation works in play order. PlaylistItemsFinder feeds the playlist through its
 * NewItem event. With background processing on, it raises up to 15 playable items on the calling
 * thread, then drains the rest on a low-priority thread that posts each item back through a
 * Control created on the calling thread. FindCompleted makes the playlist rebuild its permutation.
 */
using System;
using System.Collections;
using System.Threading;
using System.Windows.Forms;

using LORRETOR.Controller.Base;
using LORRETOR.Controller.Browser;
using LORRETOR.Logging;
using LORRETOR.Typedefs;

namespace LORRETOR.Controller.Media
{
	#region delegates
	// Raised when item is added to the playlist.
	// This is used as a mediator signal to components that CAN'T have reference to the playlist.
	public delegate void ItemAddedHandler(IItem anItem);
	#endregion

	/// <summary>
	/// The two lists must stay the same length: indexesPermutation[p] is the itemsList index of the
	/// item played at position p, and Add, Clear and RemoveFirstNItems each update both.
	/// </summary>
	public class PlaylistController : IDisposable
	{
		public event ItemAddedHandler ItemAdded;
		public event EmptyHandler CurrentItemChanged;
		public event EmptyHandler PlaylistCompleted;
		public event EmptyHandler PlaylistCleared;
		public event EmptyHandler PlaylistRefreshed;

		//The items array list.
		private ArrayList itemsList = new ArrayList();

		/// <summary>
		/// The handlers stay attached for the object's lifetime; Dispose removes them with new
		/// delegates, which match because delegates compare by target and method.
		/// </summary>
		public PlaylistController()
		{
			finderItems = new PlaylistItemsFinder();
			finderItems.NewItem += new ItemFoundHandler(OnNewItem);
			finderItems.FindCompleted += new EmptyHandler(OnFindComplete);
		}

		public bool IsFirstItemPlaying
		{
			get
			{
				// With Repeat on the list has no ends, so neither the first nor the last item is
				// reported.
				if (Repeat) return false;
				return (CurrentIndexOrder == 0);
			}
		}

		public bool IsLastItemPlaying
		{
			get
			{
				if (Repeat) return false;
				return (CurrentIndexOrder == Count - 1);
			}
		}

		public bool Repeat
		{
			get
			{
				return repeatMode;
			}
			set
			{
				repeatMode = value;
			}
		}

		public bool Shuffle
		{
			get
			{
				return shuffleMode;
			}
			set
			{
				// Returning early keeps an unchanged value from reshuffling and moving the
				// position back to 0.
				if (shuffleMode == value) return;
				shuffleMode = value;

				DoShuffle();

				// RefreshList(0) moves to play-order position 0 while muting CurrentItemChanged;
				// this flag also mutes PlaylistRefreshed, so toggling shuffle raises no event.
				enablePlaylistRefreshed = false;
				RefreshList(0);
				enablePlaylistRefreshed = true;
			}
		}

		public IItem this[int indexOf] 
		{ 
			get 
			{ 
				try 
				{
					if (itemsList == null) return null; 
					// The exception is caught just below, so a bad index is logged and answered
					// with null rather than reaching the caller.
					if (indexOf < 0 || indexOf >= Count) 
						throw new ArgumentOutOfRangeException("indexOf", indexOf , ""); 
					return (IItem)itemsList[indexOf]; 
				} 
				catch (Exception ex) 
				{
					Logger.GetLogger().Error(string.Format("Error getting playlist item at position {0} - {1}", indexOf, ex.Message));

					return null;
				}
			} 
		}

		public int CurrentIndex
		{
			get
			{
				// The permutation turns a play-order position into an itemsList index. Example:
				// permutation [2,0,1] at position 0 gives index 2.
				if (CurrentIndexOrder == INVALID_INDEX) return INVALID_INDEX;
				return (int)indexesPermutation[CurrentIndexOrder];
			}
			set
			{
				// The value is stored as a play-order position, not as an itemsList index.
				if (IsPlaylistEmpty()) return;
				CurrentIndexOrder = value;
			}
		}

		public IItem CurrentItem
		{
			get 
			{
				// With no current item this asks for index -1, which the indexer logs and answers
				// with null.
				return this[CurrentIndex];
			}
		}

		public bool ExistsCurrentItem
		{
			get
			{ 
				return (CurrentIndex != INVALID_INDEX);
			}
		}

		// Returns the number of items in the playlist.
		public int Count
		{
			get
			{
				return itemsList.Count;
			}
		}

		public void Dispose()
		{
			// FindStop ends any running search thread before the finder is dropped.
			if (finderItems != null)
			{
				finderItems.NewItem -= new ItemFoundHandler(OnNewItem);
				finderItems.FindCompleted -= new EmptyHandler(OnFindComplete);
				finderItems.FindStop();
				finderItems = null;
			}
		}

		public void Add(IItem anItem)
		{
			// AddItemToIndexes must follow the append so the permutation holds the new index
			// before ItemAdded listeners read the playlist.
			if (anItem == null) throw new ArgumentNullException("anItem");

			itemsList.Add(anItem);
			AddItemToIndexes();

			FireItemAdded(anItem);
		}

		public void Add(IFolder aFolder, PlayMode playMode, bool findInBackground)
		{
			if (aFolder == null) throw new ArgumentNullException("aFolder");

			// Only the two PlayAll modes are accepted; PlaySingle reaches the default and throws.
			finderItems.BackgroundProcessingEnabled = findInBackground;
			switch (playMode)
			{
				case PlayMode.PlayAllDeep:
					finderItems.FindDeep(aFolder);
					break;
				case PlayMode.PlayAllFlat:
					finderItems.FindFlat(aFolder);
					break;
				default:
					throw new ArgumentOutOfRangeException("playMode", playMode, "");
			}
		}

		public void Clear()
		{
			// The position is cleared on the field directly, so only PlaylistCleared is raised,
			// not CurrentItemChanged.
			finderItems.FindStop();

			itemsList.Clear();
			indexesPermutation.Clear();

			currentIndexPermutation = INVALID_INDEX;
			FirePlaylistCleared();
		}

		public void PreviousItem()
		{
			// With no current item, CanChangeCurrentItem selects position 0 and returns false, so
			// the first call only picks the first item.
			if (!CanChangeCurrentItem()) return;

			// Example with three items and Repeat on: position 0 wraps to 2. Without Repeat,
			// position 0 decrements to -1, which the setter stores as INVALID_INDEX and reports as
			// a change.
			if (CurrentIndexOrder == 0 && repeatMode)
			{
				// A single item cannot wrap to a different position, so the setter would see no
				// change; the event is raised by hand instead.
				if (indexesPermutation.Count <= 1)
				{
					//If we haven't items enough, just fire event for item has changed...
					FireCurrentItemChanged();
					return;
				}
				CurrentIndexOrder = indexesPermutation.Count -1;
			}
			else
				CurrentIndexOrder--;
		}
		
		public bool EqualsPlayingItem(IItem anItem)
		{
			// Matching is by DisplayName, so a different object with the same name counts as
			// playing.
			if (anItem == null) return false;  
			if (anItem is LinkToParentFolder) return false;
			if (IsPlaylistEmpty()) return false;
			if (CurrentIndex < 0) return false;
			if (CurrentIndex >= Count) return false;

			// CurrentIndex is already an itemsList index, so the list is read without the
			// permutation.
			IItem existingItem = (IItem)itemsList[CurrentIndex];
			if (existingItem == null) return false;

			return (anItem.DisplayName == existingItem.DisplayName); 
		}

		public void NextItem()
		{
			if (!CanChangeCurrentItem()) return;

			// At the last position without Repeat the position stays put and PlaylistCompleted is
			// raised instead of CurrentItemChanged.
			if (CurrentIndexOrder == indexesPermutation.Count - 1)
			{
				if (repeatMode)
				{
					if (indexesPermutation.Count <= 1) 
					{
						//If we haven't items enough, just fire event for item has changed...
						FireCurrentItemChanged();
						return;
					}
					CurrentIndexOrder = 0;
				}
				else
					FirePlaylistCompleted();
			}
			else 
				CurrentIndexOrder++;
		}

		public IEnumerable GetItemsInCurrentOrder()
		{
			// Each enumeration reads the live permutation, so items come out in the current play
			// order.
			return new ItemsPermutationEnumerable(this);
		}

		public IItem GetPreviousItem()
		{
			// Looks ahead without moving or raising events; fewer than two items, or position 0
			// without Repeat, gives null. Example: four items, Repeat on, position 0 looks at
			// position 3.
			int previousIndexOrder = INVALID_INDEX;

			if (indexesPermutation.Count > 1)
			{
				if (CurrentIndexOrder > 0)
					previousIndexOrder = CurrentIndexOrder - 1;
				else if (Repeat)
					previousIndexOrder = indexesPermutation.Count - 1;
			}

			if (previousIndexOrder == INVALID_INDEX) return null;

			int previousIndex = (int)indexesPermutation[previousIndexOrder];
			return this[previousIndex];
		}

		public IItem GetNextItem()
		{
			// Mirrors GetPreviousItem: the last position wraps to 0 only with Repeat, otherwise
			// null.
			int nextIndexOrder = INVALID_INDEX;

			if (indexesPermutation.Count > 1)
			{
				if (CurrentIndexOrder < indexesPermutation.Count - 1)
					nextIndexOrder = CurrentIndexOrder + 1;
				else if (Repeat)
					nextIndexOrder = 0;
			}

			if (nextIndexOrder == INVALID_INDEX) return null;

			int nextIndex = (int)indexesPermutation[nextIndexOrder];
			return this[nextIndex];
		}

		public void ResetCurrentIndex(int aCurrentIndex)
		{
			// Invalidating silently first makes the next assignment differ from the stored
			// position, so CurrentItemChanged fires even when the same item is chosen again. An
			// index missing from the permutation gives -1 and raises nothing.
			SetCurrentIndex(INVALID_INDEX);
			// The CurrentIndex setter stores a play-order position, so the itemsList index is
			// turned into its position first.
			CurrentIndex = indexesPermutation.IndexOf(aCurrentIndex);
		}

		public void SetCurrentItem(IItem anItem)
		{
			// Searches in insertion order with Equals, converts the found index to its play-order
			// position, and moves there without CurrentItemChanged; an absent item leaves the
			// position unchanged.
			for (int i = 0; i < Count; i++)
			{
				if (this[i].Equals(anItem))
				{
					SetCurrentIndex(indexesPermutation.IndexOf(i));
					return;
				}
			}
		}

		public void RefreshList(int newCurrentIndex)
		{
			enableCurrentIndexChanged = false;

			// Outside shuffle mode the permutation is identity, so the given itemsList index is
			// also its position; in shuffle mode play restarts at position 0.
			CurrentIndexOrder = (shuffleMode ? 0 : newCurrentIndex);

			enableCurrentIndexChanged = true;

			FirePlaylistRefreshed();
		}

		internal void RemoveFirstNItems(int itemsNumber)
		{
			// Zero removes nothing; a number above Count is cut down to Count.
			if (itemsNumber == 0)
			{
				Logger.GetLogger().Debug("There are no items to be removed in the RemoveFirstNItems method.");
				return;	
			}
			if (Count < itemsNumber) itemsNumber = Count;

			int oldCurrentIndex = CurrentIndex;
			// A current itemsList index from 0 through itemsNumber inclusive clears the position;
			// otherwise the old index is kept to find the item after the shift.
			if (CurrentIndex >= 0 && CurrentIndex <= itemsNumber)
				currentIndexPermutation = INVALID_INDEX;

			itemsList.RemoveRange(0, itemsNumber);

			// AddRange only gives the new list Count entries; DoShuffle then overwrites each with
			// an itemsList index.
			indexesPermutation = new ArrayList(Count);
			indexesPermutation.AddRange(itemsList);
			DoShuffle();
			// Remaining items shift down by itemsNumber. Example: index 7 with 3 removed is looked
			// up as 4. No CurrentItemChanged is raised here.
			if (currentIndexPermutation != INVALID_INDEX)
				currentIndexPermutation = indexesPermutation.IndexOf(oldCurrentIndex - itemsNumber);
		}

		internal int FindItemIndex(IItem anItem)
		{
			// Matches by reference, unlike SetCurrentItem's Equals and EqualsPlayingItem's
			// DisplayName.
			for(int i=0; i<itemsList.Count; i++)
				if (anItem == itemsList[i]) return i;

			return INVALID_INDEX;
		}

		//PRIVATE AREA
		private int CurrentIndexOrder
		{
			get
			{
				return currentIndexPermutation;
			}

			set
			{
				int oldCurrentIndexOrder = CurrentIndexOrder;
				// Any value outside 0..Count-1 becomes INVALID_INDEX; with 5 items, both 5 and -1
				// clear the current item. The event fires only on a real change, and
				// SetCurrentIndex and RefreshList can mute it.
				currentIndexPermutation = value >= 0 && value < Count ? value : INVALID_INDEX;
				if (oldCurrentIndexOrder != CurrentIndexOrder) 
					FireCurrentItemChanged();
			}
		}

		private void OnNewItem(IItem anItem)
		{
			// Runs on the thread that started the search, either directly or through the finder's
			// posted calls.
			Add(anItem);
		}

		private void OnFindComplete()
		{
			// Rebuilds the whole permutation once searching ends; the stored position number is
			// not changed.
			DoShuffle();
		}

		private void FireItemAdded(IItem anItem)
		{
			if (ItemAdded != null) ItemAdded(anItem);
		}

		private void FirePlaylistCleared()
		{
			if (PlaylistCleared != null) PlaylistCleared();
		}

		private void FirePlaylistCompleted()
		{
			if (PlaylistCompleted != null) PlaylistCompleted();
		}

		private void FireCurrentItemChanged()
		{
			// The log line is written even when the event is muted.
			Logger.GetLogger().Debug("Current item has changed. IndexOrder=" + currentIndexPermutation + " Index=" + CurrentIndex);

			if (!enableCurrentIndexChanged) return;
			if (CurrentItemChanged != null) CurrentItemChanged();
		}

		private void FirePlaylistRefreshed()
		{
			if (!enablePlaylistRefreshed) return;
			if (PlaylistRefreshed != null) PlaylistRefreshed();
		}

		private void SetCurrentIndex(int anIndex)
		{
			enableCurrentIndexChanged = false;

			CurrentIndex = anIndex;

			enableCurrentIndexChanged = true;
		}

		/// <summary>
		/// Starts from identity, then makes Count swaps, each between a random slot in the first
		/// half and one in the second. Example: five items swap a slot in 0..1 with one in 2..4.
		/// With one item both ranges give 0 and the swap is skipped.
		/// </summary>
		private void GenerateRandomPermutation()
		{
			GenerateIdentityPermutation();

			int loopCount = indexesPermutation.Count;
			while ((loopCount--) > 0)
			{
				int	firstHalfLowerBound = 0;
				int firstHalfHigherBound = indexesPermutation.Count/2;
				int	secondHalfLowerBound = indexesPermutation.Count/2;
				int secondHalfHigherBound = indexesPermutation.Count;

				int i = random.Next(firstHalfLowerBound, firstHalfHigherBound);
				int j = random.Next(secondHalfLowerBound, secondHalfHigherBound);
				SwapIndexes(i,j);
			}
		}

		private void GenerateIdentityPermutation()
		{
			for(int i=0; i < indexesPermutation.Count; i++)
				indexesPermutation[i] = i;
		}

		private void AddItemToIndexes()
		{
			// The new item's itemsList index equals the permutation length before this append,
			// since both lists grow together.
			indexesPermutation.Add(indexesPermutation.Count);

			//We swap inserted element with some other random element.
			//So we preserve randomness of the elements order
			if (shuffleMode)
			{
				// The random slot includes the new last one, so the item may stay at the end.
				int randomElementPosition = random.Next(0, indexesPermutation.Count);
				SwapIndexes(randomElementPosition, indexesPermutation.Count - 1);
			}
		}

		private void SwapIndexes(int indexI, int indexJ)
		{
			if (indexI == indexJ) return;

			int aux = (int)indexesPermutation[indexI]; 
			indexesPermutation[indexI] = indexesPermutation[indexJ];
			indexesPermutation[indexJ] = aux;
		}

		private void DoShuffle()
		{
			if (shuffleMode) GenerateRandomPermutation();
			else GenerateIdentityPermutation();
		}

		private bool CanChangeCurrentItem()
		{
			if (IsPlaylistEmpty()) return false;
			if (!ExistsCurrentItem)
			{
				Logger.GetLogger().Debug("No current current item! So we will select " +
					 "first in the indexOrder.");
				// Selecting position 0 raises CurrentItemChanged if it changes anything; false is
				// returned so the caller does not also step past it.
				CurrentIndexOrder = 0;
				return false;
			}

			return true;
		}

		private bool IsPlaylistEmpty()
		{
			if (Count == 0)
			{
				Logger.GetLogger().Debug("The playlist is empty! So we cannot change " +
								 "current item.");
				return true;
			}

			return false;
		}

		private class ItemsPermutationEnumerable : IEnumerable
		{
			private PlaylistController playlist;

			public ItemsPermutationEnumerable(PlaylistController aPlaylist)
			{
				playlist = aPlaylist;
			}

			public IEnumerator GetEnumerator()
			{
				return new PlaylistController.ItemsPermutationEnumerator(playlist);
			}

		}

		private class ItemsPermutationEnumerator : IEnumerator
		{
			private PlaylistController collection = null;
			private IEnumerator indexesEnumerator = null;

			public ItemsPermutationEnumerator(PlaylistController aPlaylist)
			{
				collection = aPlaylist;
				// A change to the permutation during enumeration makes the next MoveNext throw, as
				// ArrayList enumerators do.
				indexesEnumerator = collection.indexesPermutation.GetEnumerator();
			}

			#region IEnumerator Members

			public object Current
			{
				get
				{
					int currentIndex = (int)indexesEnumerator.Current;
					return collection[currentIndex];
				}
			}

			public void Reset()
			{
				indexesEnumerator.Reset();
			}

			public bool MoveNext()
			{
				return indexesEnumerator.MoveNext();
			}

			#endregion

		}

		#region Fields

		// Shared instance of a random generator.
		private static Random random = new Random();

		//The actual status of the indexes array, in terms of randomness.
		//According to this status one reacts... For example,
		//if  we add new element to the playlist, we will add it to the random
		//position in the array, or to the end of it.
		private bool repeatMode = false;
		private bool shuffleMode = false;

		//The index permutation is PlaylistController feature. One can play
		//files in the same order like files are added into the playlist.
		//    currentIndexPermutation -> current's index permutation
		//    indexesPermutation[currentIndexPermutation] -> the index of
		//                  the current item (the item that is playing)
		//        itemsList[itemsList[indexesPermutation[*]]] -> the current item
		//Descriptions:
		//    currentIndexPermutation,
		//    indexesPermutation[], itemsList[] -> var
		private int currentIndexPermutation = INVALID_INDEX;
		private bool enableCurrentIndexChanged = true;
		private bool enablePlaylistRefreshed = true;
		private ArrayList indexesPermutation = new ArrayList();

		#endregion

		#region Constants

		private static readonly int INVALID_INDEX = -1;

		#endregion

		private PlaylistItemsFinder finderItems;
	}

	public interface IPlaylistAdapter : IDisposable
	{
		void StartPlaying();
	}

	public enum PlayMode
	{
		PlaySingle,
		PlayAllFlat,
		PlayAllDeep
	}

	public delegate void ItemFoundHandler(IItem anItem);

	public class PlaylistItemsFinder
	{
		public bool BackgroundProcessingEnabled
		{
			set
			{
				processInBackground = value;
			}
		}

		public void FindFlat(IFolder aFolder)
		{
			FindStart(aFolder, false);
		}

		public void FindDeep(IFolder aFolder)
		{
			FindStart(aFolder, true);
		}

		public void FindStop()
		{
			// The background thread clears processingThread under the same lock.
			lock (this)
			{
				if (processingThread != null)
				{
					// Join(0) only tests whether the thread has ended; a running thread is aborted
					// and then waited for.
					if (!processingThread.Join(0))
					{
						processingThread.Abort();
						processingThread.Join();
					}

					processingThread = null;
				}

				if (affinityThreadObject != null)
				{
					affinityThreadObject.Dispose();
					affinityThreadObject = null;
				}
			}
		}

		private void FindStart(IFolder aFolder, bool recursive)
		{
			if (processingThread != null)
			{
				Logger.GetLogger().Debug("First you must stop existing running finder thread!");
				FindStop();
			}

			Logger.GetLogger().Debug("Starting finder object...");
			// Both collections are reset, so duplicate detection by path covers one search only.
			processedItems.Clear();
			unprocessedItems.Clear();

			processFolderRecursive = recursive;

			//Fill in the queue of unprocessed playable items.
			foreach (IItem item in aFolder.Subitems)
				unprocessedItems.Enqueue(item);

			// With background processing off this drains the whole queue, so no thread starts and
			// FindCompleted fires synchronously.
			ProcessInSameThread(PROCESSED_PLAYABLEITEMS);

			if (unprocessedItems.Count > 0)
			{
				//Attach main thread that we can fire events in the main thread
				//within background thread (using Control.Invoke or Control.BeginInvoke).
				//Notice that one Control object is enough.
				//This doesn't have anything to do with Control being displayed
				//I guess it's about Control's message queue.
				affinityThreadObject = new Control();
				// CreateControl gives the control its handle on this thread, which binds later
				// BeginInvoke calls to it.
				affinityThreadObject.CreateControl();

				//Start tread for processing...
				//Note: Actually, main reason for putting an additional thread is so we could
				//      start calculating playlist's ItemsCount (in a background thread).
				processingThread = new Thread(new ThreadStart(ProcessingInBackgroundThread));
				processingThread.Priority = ThreadPriority.Lowest;
				processingThread.Start();
			}
			else
				FireFindCompleted();
		}

		private void ProcessInSameThread(int maxPlayableItems)
		{
			Logger.GetLogger().Debug("Start processing in the same thread!");

			//Add unprocessed items to the playlist.
			int playableItemsCounter = 0;
			// Only playable items count toward the limit. Example: with background on and 20
			// playable files queued, 15 are raised here and 5 are left for the thread.
			while(unprocessedItems.Count > 0 && 
				(!processInBackground || playableItemsCounter < maxPlayableItems))
			{
				try
				{
					IItem processingItem = (IItem)unprocessedItems.Dequeue();
					if (ProcessItem(processingItem))
					{
						FireNewItem(processingItem);
					
						playableItemsCounter++;
					}
				}
				catch(UnauthorizedAccessException ex)
				{
					Logger.GetLogger().Error(ex.Message);
				}
			}
		}

		private void ProcessingInBackgroundThread()
		{
			Thread.CurrentThread.Name =  "BkgndThread_" + AppDomain.GetCurrentThreadId();

			Logger.GetLogger().Debug("Start processing in a background thread!");

			while(unprocessedItems.Count > 0)
			{
				try
				{
					IItem processingItem = (IItem)unprocessedItems.Dequeue();
					// Posting rather than raising makes NewItem handlers run on the control's
					// thread.
					if (ProcessItem(processingItem))
						FireNewItemInCallerThread(processingItem);
				}
				catch(UnauthorizedAccessException ex)
				{
					Logger.GetLogger().Error(ex.Message);
				}
			}

			// Clearing the thread under the lock leaves FindStop nothing to abort.
			lock(this)
			{
				processingThread = null;
			}

			FireFindCompletedInCallerThread();

			Logger.GetLogger().Debug("Complete processing in a background thread!");
		}

		private bool ProcessItem(IItem processingItem)
		{ 
			if (processingItem == null) return false;
			Logger.GetLogger().Debug("ProcessItem: " + processingItem.DisplayName);

			// In deep mode a folder's subitems join the end of the queue, making the walk
			// breadth-first, and the folder itself is not reported. In flat mode a folder goes
			// through the same checks as any item.
			if (processingItem is IFolder && processFolderRecursive)
			{
				foreach(IItem item in ((IFolder)processingItem).Subitems)
					unprocessedItems.Enqueue(item);

				return false;
			}

			// FullPath is the duplicate key; a first-seen item is recorded whether or not it is
			// playable.
			bool playableItemsContainItem = processedItems.ContainsKey(processingItem.FullPath);
			if (!playableItemsContainItem)
			{
				processedItems.Add(processingItem.FullPath, null);
				if (processingItem.IsPlayable) return true;

				Logger.GetLogger().Debug("Invalid item type! itemPath=" + processingItem.FullPath);
			}

			return false;
		}
		
		private void FireNewItem(IItem anItem)
		{
			if (NewItem != null) NewItem(anItem);
		}

		private void FireNewItemInCallerThread(IItem anItem)
		{
			if (affinityThreadObject == null) 
			{
				Logger.GetLogger().Debug("The affinityThreadObject shouldn't be null!");
				return;
			}

			// Without a control there is no thread to post to, so the item is dropped after
			// logging.
			affinityThreadObject.BeginInvoke(new ItemFoundHandler(FireNewItem), new object[] {anItem});
		}

		private void FireFindCompleted()
		{
			if (FindCompleted != null) FindCompleted();
		}

		private void FireFindCompletedInCallerThread()
		{
			if (affinityThreadObject == null) 
			{
				Logger.GetLogger().Debug("The affinityThreadObject shouldn't be null!");
				return;
			}

			// The delegate is built from the event's handlers at this moment and runs on the
			// control's thread.
			affinityThreadObject.BeginInvoke(new EmptyHandler(FindCompleted));
		}

		public event ItemFoundHandler NewItem;
		public event EmptyHandler FindCompleted;

		/// <summary>
		/// Number of playable items raised synchronously before the rest go to the background
		/// thread.
		/// </summary>
		private const int PROCESSED_PLAYABLEITEMS = 15;

		//Items that have to be processed.
		private Queue unprocessedItems = new Queue();

		//Stores information about items already processed.
		//We store the full path names of the processed items as hash keys.
		private Hashtable processedItems = new Hashtable();

		private bool processFolderRecursive = false;

		//Control object used as the tread affinity object.
		private Control affinityThreadObject = new Control();

		//Thread that processes items.
		private Thread processingThread = null;
		/// <summary>
		/// When false, ProcessInSameThread ignores the item limit.
		/// </summary>
		private bool processInBackground = false;
	}
}
