/*
 * Exposes a favourites list as an IQuery result. The query lazily obtains the shared
 * FavouritesManager for its type, and Execute returns that manager's items, optionally filtered by
 * a validator delegate. Count and Sorting are only stored, Expression is always null, and And and
 * Or throw.
 */
using System;
using System.Collections;

using BraviVia.QUASL;
using BraviVia.PMC.Base;
//using BraviVia.PMC.Base.Database; // declared nowhere, and nothing in this file uses it
using BraviVia.PMC.Base.Processes;
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
	public class FavouritesQuery : IQuery
	{
		private FavouritesManager _manager = null;
		private FavouritesManagerType _type = FavouritesManagerType.Unknown;
		private FavouritesQueryTypeValidator _validator = null;
		private int _count = 0;
		private QuerySortType _sorting = QuerySortType.none;

		#region constructors
		public FavouritesQuery(FavouritesManagerType type) : base()
		{
			_type = type;
		}

		public FavouritesQuery(FavouritesManagerType type, FavouritesQueryTypeValidator validator) : this(type)
		{
			_validator = validator;
		}
		#endregion

		public FavouritesManager Manager
		{
			get
			{
				if( _manager == null )
				{
					// Uses the process-wide application; the manager instance is shared with every
					// other query and caller of the same type.
					_manager = FavouritesManager.CreateFavouritesManager( _type, PMCProcess.Application );
				}
				return _manager;
			}
		}

		#region IQuery implementation
		public Type QueryType
		{
			#region IQuery implementation
			get
			{
				return typeof(Object);
			}
			#endregion
		}

		public int Count
		{
			#region IQuery implementation
			get
			{
				return _count;
			}
			#endregion
			#region IQuery implementation
			set
			{
				_count = value;
			}
			#endregion
		}

		public QuerySortType Sorting
		{
			#region IQuery implementation
			get
			{
				return _sorting;
			}
			#endregion
			#region IQuery implementation
			set
			{
				_sorting = value;
			}
			#endregion
		}

		public IQueryExpression Expression
		{
			#region IQuery implementation
			get
			{
				return null;
			}
			#endregion
		}

		public IQueryResult Execute()
		{
			// Without a validator, the manager's own list is handed to the result unfiltered.
			ArrayList items = Manager.Items;

			if( _validator != null )
			{
				ArrayList filteredItems = new ArrayList();

				foreach( object o in items )
				{
					// Complex attributes are unwrapped, so the validator sees, and the result
					// holds, the child object rather than the wrapper.
					if( o is BaseComplexAttribute )
					{
						object val = ((BaseComplexAttribute)o).ChildObject;

						if( _validator( val ) )
						{
							filteredItems.Add( val );
						}
					}
					else if( _validator( o ) )
					{
						filteredItems.Add( o );
					}
				}
				return new QueryResult( filteredItems );
			}
			return new QueryResult( items );
		}

		/// <summary>
		/// Any expression is rejected, so callers can narrow results only through the validator.
		/// </summary>
		public void And(IQueryExpression expression)
		{
			throw new Exception("expressions not supported");
		}

		public void Or(IQueryExpression expression)
		{
			throw new Exception("expressions not supported");
		}
		#endregion

	}
}
