/*
 * Persistent genre with a name and an optional parent genre. The parent link is held in a GenreCAT
 * complex attribute that is created and registered in the constructor, so both parent properties
 * read and write that one attribute.
 */
using System.ComponentModel;

using BraviVia.QUASL;
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
	public class Genre : AbstractPersistentObject
	{
		#region properties

		private string _name;

		[PersistentAttributeADO]
		public string Name
		{
			set
			{
				// Compares through the getter, so assigning an empty string while the field is
				// null changes nothing and fires no event.
				if( Name != value )
				{
					string oldValue = _name;
					_name = value;
					FirePropertyChange("Name", oldValue, value );
				}
			}
			get
			{
				if(_name != null) {
					return _name;
				}
				return "";
			}
		}
		#endregion

		#region ComplexAttributes
		private GenreCAT _parentGenreCAT = null;

		[PersistentAttributeWinReg]
		[PersistentAttributeADO]
		[PersistentAttributeFile]
		[Category("Complex Attributes")]
		public IObjectID ParentGenreID
		{
			set
			{
				IObjectID old = _parentGenreCAT.ChildObjectID;
				if( value != old )
				{
					_parentGenreCAT.ChildObjectID = value;
					// Both parent setters report the change under the name ParentGenre, with
					// object IDs as the old and new values.
					FirePropertyChange("ParentGenre", old , value );
				}
			}
			get
			{
				return _parentGenreCAT.ChildObjectID;
			}
		}

		[Category("Complex Attributes")]
		public Genre ParentGenre
		{
			set
			{
				IObjectID old = _parentGenreCAT.ChildObjectID;
				if( value != old )
				{
					_parentGenreCAT.ChildObject = value;
					FirePropertyChange("ParentGenre", old , _parentGenreCAT.ChildObjectID );
				}
			}
			get
			{
				return _parentGenreCAT.GetGenre();
			}
		}
		#endregion

		#region constructors
		public Genre() : base()
		{
			_parentGenreCAT = new GenreCAT();
			AddComplexAttribute(_parentGenreCAT);
		}
		#endregion

		public override string ToString()
		{
			return Name;
		}
	}
}
