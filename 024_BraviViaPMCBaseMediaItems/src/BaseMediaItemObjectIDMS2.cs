/*
 * Identifies a stored media item by media item type and numeric ID. Two IDs are equal when both
 * parts match, and the ID converts to and from a "Type:ID" string.
 */
using System;
using System.ComponentModel;

using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
	public class BaseMediaItemObjectIDMS2 : Component, IObjectID
	{
		private MediaItemType	_type		= MediaItemType.Unknown;
		private long			_objectID	= 0L;

		public BaseMediaItemObjectIDMS2()
		{
			ObjectIDManager.Instance.AddType(GetType());
		}

		public BaseMediaItemObjectIDMS2(MediaItemType type, long id)
		{
			MediaItemType	= type;
			MediaItemID		= id;
		}

		public MediaItemType MediaItemType
		{
			get { return _type; }
			set { _type = value; }
		}

		public long MediaItemID
		{
			get { return _objectID; }
			set { _objectID = value; }
		}

		public bool IsEqual(IObjectID id)
		{
			if (id is BaseMediaItemObjectIDMS2)
			{
				BaseMediaItemObjectIDMS2 mid = id as BaseMediaItemObjectIDMS2;

				if ((MediaItemType == mid.MediaItemType)
					&&  (MediaItemID == mid.MediaItemID))
				{
					return true;
				}
			}

			return false;
		}

		public void IDFromString(string str)
		{
			// Splits at the first colon: "Audio:42" gives type Audio and ID 42. A missing colon
			// throws, and Enum.Parse or long.Parse throws on a bad part.
			int pos = str.IndexOf(":");

			if (pos == -1)
			{
				throw new Exception("item type or item id missing");
			}

			MediaItemType type = (MediaItemType) Enum.Parse(typeof(MediaItemType), str.Substring(0, pos));
			MediaItemID			= long.Parse(str.Substring(pos+1));

			// The parsed type is held in a local until the ID has parsed, so a failed parse leaves
			// both properties unchanged.
			MediaItemType = type;
		}

		public string IDToString()
		{
			return MediaItemType.ToString() + ":" + MediaItemID.ToString();
		}
	}
}
