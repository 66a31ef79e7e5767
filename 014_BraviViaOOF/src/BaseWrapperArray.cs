/*
 * Combines several wrappers behind one wrapper interface and visits them in the order they were
 * added. Reads either return the first non-null answer or merge all results without duplicates.
 * Writes go to every wrapper: Update ignores failures, while Create and Delete stop at the first
 * exception.
 */
using System;
using System.Collections;

namespace BraviVia.OOF 
{
    public class BaseWrapperArray : BaseWrapper 
    {
	    private ArrayList _wrappers = null;

	    public BaseWrapperArray(Type objectType) : base(objectType) 
	    {
		    _wrappers = new ArrayList();
	    }

	    public void AddWrapper(BaseWrapper wrapper)
	    {
		    if (wrapper == null)
			    return;
		    // Contains compares with Equals, so the same wrapper is never added, or visited,
		    // twice.
		    if (!_wrappers.Contains(wrapper)) 
		    {
			    _wrappers.Add(wrapper);
		    }
	    }

	    public void RemoveWrapper(BaseWrapper wrapper)
	    {
		    if (_wrappers.Contains(wrapper)) 
		    {
			    _wrappers.Remove(wrapper);
	    }
	    }
	    public override void PrepareStorage()
	    {
		    foreach(BaseWrapper w in _wrappers)
		    {
			    w.PrepareStorage();
		    }
	    }

	    public override IPersistentObject SelectWithObjectID(IObjectID id) 
	    {
		    foreach (BaseWrapper w in _wrappers)
		    {
			    IPersistentObject obj = w.SelectWithObjectID(id);
			    if (obj != null)
			    {
				    return obj;
			    }
		    }
		    return null;
	    }

	    public override ArrayList SelectAll() 
	    {
		    ArrayList objs = new ArrayList();
		    foreach (BaseWrapper w in _wrappers)
		    {
			    ArrayList wrapperObjects = w.SelectAll();
			    // Each later wrapper only adds objects that have not been collected yet, so when
			    // objects are identical the instance from the earliest wrapper wins.
			    MergeObjectLists(objs, wrapperObjects);
		    }
		    return objs;
	    }

	    public override ArrayList SelectWithQuery(IQuery query) 
	    {
		    ArrayList objs = new ArrayList();
		    foreach (BaseWrapper w in _wrappers)
		    {
			    ArrayList wrapperObjects = w.SelectWithQuery(query);
			    MergeObjectLists(objs, wrapperObjects);
		    }
		    return objs;
	    }

	    public override IObjectID GetNewObjectID() 
	    {
		    foreach (BaseWrapper w in _wrappers)
		    {
			    try 
			    {
				    // An exception from one wrapper is swallowed and the next wrapper is tried. A
				    // null result means no wrapper produced an id.
				    IObjectID id = w.GetNewObjectID();
				    if (id != null)
					    return id;
			    }
			    catch (Exception)
			    {
			    }
		    }
		    return null;
	    }

	    public override void Update(IPersistentObject obj) 
	    {
		    foreach (BaseWrapper w in _wrappers)
		    {
			    try 
			    {
				    w.Update(obj);
			    }
			    catch (Exception)
			    {
			    }
		    }
	    }

	    public override void Create(IPersistentObject obj)  
	    {
		    foreach (BaseWrapper w in _wrappers)
		    {
			    try 
			    {
				    // The rethrow ends the loop, so wrappers before the failing one already hold
				    // the object and wrappers after it never see it.
				    w.Create(obj);
			    }
			    catch (Exception)
			    {
				    throw;
			    }
		    }
	    }

	    public override void Delete(IPersistentObject obj) 
	    {
		    foreach (BaseWrapper w in _wrappers)
		    {
			    try 
			    {
				    w.Delete(obj);
			    }
			    catch (Exception)
			    {
				    throw;
			    }
		    }
	    }

	    public override IPersistentAttribute[] GetAttributes() 
	    {
		    foreach (BaseWrapper w in _wrappers)
		    {
			    try 
			    {
				    IPersistentAttribute[] attr = w.GetAttributes();
				    if (attr != null)
					    return attr;
			    }
			    catch (Exception)
			    {
			    }
		    }
		    return null;
	    }

	    /// <summary>
	    /// Only the first numInt entries, the ones present before this merge, are compared, so
	    /// duplicates inside extList itself are all kept. Example: intList [A,B] and extList
	    /// [B',C,C], where B' is identical to B, give [A,B,C,C].
	    /// </summary>
	    protected void MergeObjectLists(ArrayList intList, ArrayList extList) 
	    {
		    int numInt = intList.Count;
		    foreach (IPersistentObject obj in extList)
		    {
			    bool found = false;
			    for (int i = 0; i < numInt && !found; i ++)
			    {
				    if (obj.IsIdentically(intList[i] as IPersistentObject))
				    {
					    found = true;
				    }
			    }
			    if (!found) 
			    {
				    intList.Add(obj);	
			    }
		    }
	    }
    }
}
