/*
 * Keeps an ordered, typed list of IServicePlugin objects on top of CollectionBase, so callers can
 * add, insert, look up, remove and copy plugins without casting. Most members pass through the
 * base List wrapper, while both AddRange overloads write straight to InnerList.
 */
using System;
using System.Collections;

namespace BraviVia.PMC.Service.Base
{
	public class ServicePluginCollection : CollectionBase
	{
		/// <summary>
		/// Both flags are constant false, so the collection always reports itself as growable and
		/// writable.
		/// </summary>
		public virtual bool IsFixed
		{
			get
            {
				return false;
			}
		}
		public virtual bool IsReadOnly
		{
			get
            {
				return false;
			}
		}
		public virtual IServicePlugin this[int index]
		{
			get
			{
				// Each stored item was added as an IServicePlugin, so this cast holds.
				return (IServicePlugin) List[index];
			}
			set
            {
                List[index] = value;
            }
		}
		public virtual int IndexOf(IServicePlugin item)
		{
			return List.IndexOf(item);
		}
		public virtual int Add(IServicePlugin item)
        {
            return List.Add(item);
        }
		public virtual void Remove(IServicePlugin item) 
        {
            List.Remove(item);
        }
		public virtual void CopyTo(Array array, int index)
        {
            List.CopyTo(array, index);
        }
		public virtual void AddRange(ServicePluginCollection collection)
		{
			// InnerList skips the OnInsert and OnValidate hooks that List calls, so ranged adds
			// are not seen by those hooks.
			InnerList.AddRange(collection);
		}
		public virtual void AddRange(IServicePlugin[] collection)
		{
			InnerList.AddRange(collection);
		}
		public virtual bool Contains(IServicePlugin item)
		{
			return List.Contains(item);
		}
		public virtual void Insert(int index, IServicePlugin item)
        {
            List.Insert(index, item);
        }
	}
}
