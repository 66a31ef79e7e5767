/*
 * Keeps one ordered favourites list per FavouritesManagerType, optionally limited in length, and
 * shares each list through a static cache. CreateFavouritesManager loads the list for a type by
 * its object ID, or creates and stores a new one. Add, and a limit change that actually trims
 * items, raise FavouritesChanged, fire an Items property change and then commit.
 */
using System;
using System.IO;
using System.Collections;

using BraviVia.OOF;
using BraviVia.QUASL;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Processes;

namespace BraviVia.PMC.Base.MediaItems
{
	public class FavouritesManager : AbstractPersistentObject
	{
		#region static
		private static Hashtable favouriteManagers = new Hashtable();
		
		/// <summary>
		/// Each type is created or loaded once and cached for good; the application passed on later
		/// calls is ignored.
		/// </summary>
		public static FavouritesManager CreateFavouritesManager( FavouritesManagerType type,  PMCApplication application)
		{
 			if( !favouriteManagers.ContainsKey( type ) )
			{
				FavouritesManager manager = null;
				IPersistenceManager pm = BasePersistenceManager.GetPersistenceManagerForObject(typeof(FavouritesManager));
				if( pm != null )
				{
					FavouritesManagerObjectID id = new FavouritesManagerObjectID();

					id.IDFromString(type.ToString());

					manager = pm.SelectWithObjectID( id ) as FavouritesManager;
				}
				if( manager == null)
				{
					if( pm != null )
					{
						manager = pm.CreateObject( null ) as FavouritesManager;
						manager.ObjectID = new FavouritesManagerObjectID();
						manager.ObjectID.IDFromString(type.ToString());
						manager.Create();
					}
					else
					{
						manager = new FavouritesManager(type);
					}
				}

				favouriteManagers.Add( type, manager );

				manager.Application = application;
			}
			return favouriteManagers[type] as FavouritesManager;
 		}

		#endregion
		#region OOF
		#endregion

		PMCApplication application = null;
		private FavouritesManagerType type;
		
		#region constructors
		public FavouritesManager()
		{
			type = FavouritesManagerType.Unknown;
			items = new ArrayList();
		}

		public FavouritesManager(FavouritesManagerType aType) : this()
		{
			type = aType;
		}

		public PMCApplication Application
		{
			get
			{
				return application;
			}
			set
			{
				application = value;
			}
		}
		#endregion

		public FavouritesManagerType Type
		{
			get
			{
				// Lazily derives the type from the object ID: the text after the first colon, or
				// the whole string when there is none, is parsed case-insensitively as a type
				// name.
				if( type == FavouritesManagerType.Unknown )
				{
					if( ObjectID != null )
					{
						string id = ObjectID.IDToString();
						int index = id.IndexOf(":");
						type = (FavouritesManagerType)FavouritesManagerType.Parse(typeof(FavouritesManagerType), id.Substring(index+1), true).GetHashCode();
					}
				}
				return type;
			}
		}

		#region MaxNumberOfItems
		/// <summary>
		/// Zero or less means no limit.
		/// </summary>
		private int itemLimit = 0;
		public int MaxNumberOfItems
		{
			set
			{
				if( itemLimit != value )
				{
					itemLimit = value;
					if( AdjustNumberOfItems() )
					{
						RaiseFavouritesChangedEvent();
						FirePropertyChange("Items", null, Items );
						Commit();
					}
				}
			}
			get
			{
				return itemLimit;
			}
		}
		#endregion
		#region Add
		/// <summary>
		/// Duplicates are removed before insertion, so re-adding moves an item to the front. With
		/// limit 3, adding D to [A,B,C] gives [D,A,B], while adding B gives [B,A,C].
		/// </summary>
		public void Add(object obj)
		{
			if( items.Contains( obj ))
			{
				items.Remove( obj );
			}
			items.Insert( 0, obj );

			AdjustNumberOfItems();

			RaiseFavouritesChangedEvent();
			// The list is changed in place, so there is no separate old list; null is passed as
			// the old value.
			FirePropertyChange("Items", null, Items);

			Commit();
		}
		#endregion
		#region Items
		private ArrayList items;

		[PersistentAttributeWinReg]
		public ArrayList Items
		{
			set
			{
				if( value != items )
				{
					ArrayList oldItems = items;
					items = value;
					FirePropertyChange( "Items", oldItems, value);
				}
			}
			get
			{
				return items;
			}
		}
		#endregion

		#region helper
		private bool AdjustNumberOfItems()
		{
			// Keeps the first, newest entries: with limit 2 and 5 items, RemoveRange(2, 3) leaves
			// two. Returns true only if something was removed.
			if( MaxNumberOfItems > 0 && items.Count > MaxNumberOfItems )
			{
				items.RemoveRange(MaxNumberOfItems, items.Count-MaxNumberOfItems);
				return true;
			}
			return false;
		}

		#endregion

		#region events
		private EventHandler m_FavouritesChangedHandler;

		public event EventHandler FavouritesChanged
		{
			add
			{
				m_FavouritesChangedHandler += value;
			}
			remove
			{
				m_FavouritesChangedHandler -= value;
			}
		}

		private void RaiseFavouritesChangedEvent()
		{
			if( m_FavouritesChangedHandler != null )
			{
				EventArgs eArgs = new EventArgs();
				m_FavouritesChangedHandler( this, eArgs );
			}
		}
		#endregion

	}
}
