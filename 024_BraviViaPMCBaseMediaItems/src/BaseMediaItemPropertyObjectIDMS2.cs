/*
 * Abstract base for IDs that name a media property value rather than a stored row. The ID holds a
 * property type such as Album or Artist, the media item type the value was found under, and the
 * value itself. Two IDs match only when all three agree. The string form holds only the media type
 * and the value, and PropertyType is set only by the constructors that take it.
 */
using System;
using System.ComponentModel;

using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
	public abstract class BaseMediaItemPropertyObjectIDMS2 : Component, IObjectID
	{
		private string			_propertyName	= null;
		private MediaItemType	_mediaItemType	= MediaItemType.Unknown;
		private Type			_propertyType	= null;

		public BaseMediaItemPropertyObjectIDMS2()
		{
			ObjectIDManager.Instance.AddType(GetType());
		}

		public BaseMediaItemPropertyObjectIDMS2(Type propertyType) 
		{
            PropertyType = propertyType;
		}

		public BaseMediaItemPropertyObjectIDMS2(Type propertyType, MediaItemType mediaItemType, string name) 
		{
            PropertyType  = propertyType;
            MediaItemType = mediaItemType;
			Name		  = name;
		}

		public MediaItemType MediaItemType
		{
			get { return _mediaItemType; }
			set { _mediaItemType = value; }
		}

		public Type PropertyType
		{
			get { return _propertyType; }
			set { _propertyType = value; }
		}

		public string Name
		{
			get { return _propertyName; }
			set { _propertyName = value; }
		}

		public bool IsEqual(IObjectID id)
		{
			if (id is BaseMediaItemPropertyObjectIDMS2)
			{
				BaseMediaItemPropertyObjectIDMS2 mid = id as BaseMediaItemPropertyObjectIDMS2;

				// Name is compared with string equality, so differences in case make IDs unequal.
				if ((PropertyType == mid.PropertyType)
					&&	(MediaItemType == mid.MediaItemType)
					&&  (Name == mid.Name))
				{
					return true;
				}
			}

			return false;
		}

		public void IDFromString(string str)
		{
			// Splits at the first colon, so the value may itself contain colons: "Audio:A:B" gives
			// type Audio and name "A:B". A missing colon throws.
			int pos = str.IndexOf(":");

			if (pos == -1)
			{
				throw new Exception("item type or item id missing");
			}

			// An unknown type name makes Enum.Parse throw before Name is touched.
			MediaItemType type = (MediaItemType) Enum.Parse(typeof(MediaItemType), str.Substring(0, pos));
			Name			   = str.Substring(pos+1);

			MediaItemType = type;
		}

		public string IDToString()
		{
			return MediaItemType.ToString() + ":" + Name;
		}
	}
}
