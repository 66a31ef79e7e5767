/*
 * Places a primary internal wrapper in front of a secondary external one. Lookups try the internal
 * side first and fall back to the external side. When AutoStoreEnable is set, objects fetched from
 * the external side are marked created and committed. Writes, storage preparation and attributes
 * use only the internal wrapper, while new ids come only from the external one.
 */
using System.Collections;
using BraviVia.QUASL;

namespace BraviVia.OOF 
{
    public class BaseWrapperProxy : BaseWrapper 
    {
	    private BaseWrapper _internalWrapper = null;
	    private BaseWrapper _externalWrapper = null;
	    private bool _selectAllOnExternal = false;
	    private bool _autoStoreEnable = true;

	    /// <summary>
	    /// The base type is read from internalWrapper, so internalWrapper must not be null.
	    /// </summary>
	    public BaseWrapperProxy(BaseWrapper internalWrapper, BaseWrapper externalWrapper) : base(internalWrapper.ObjectType)
	    {
		    _internalWrapper = internalWrapper;
		    _externalWrapper = externalWrapper;
	    }

	    public BaseWrapper InternalWrapper
	    {
		    get {return _internalWrapper;}
		    set {_internalWrapper = value;}
	    }

	    public BaseWrapper ExternalWrapper
	    {
		    get {return _externalWrapper;}
		    set {_externalWrapper = value;}
	    }

	    public bool SelectAllOnExternal
	    {
		    get {return _selectAllOnExternal;}
		    set {_selectAllOnExternal = value;}
	    }

	    public bool AutoStoreEnable
	    {
		    get {return _autoStoreEnable;}
		    set {_autoStoreEnable = value;}
	    }

	    public override void PrepareStorage()
	    {
		    _internalWrapper.PrepareStorage();
	    }

	    public override IPersistentObject SelectWithObjectID(IObjectID id) 
	    {
		    IPersistentObject obj = InternalWrapper.SelectWithObjectID(id);
		    if (obj != null)
		    {
			    return obj;
		    }
		    obj = ExternalWrapper.SelectWithObjectID(id);
		    if (obj == null)
		    {
			    return null;
		    }
		    // This only runs after the internal wrapper returned nothing. The external object is
		    // marked created and then committed.
		    if (AutoStoreEnable == true)
		    {
			    obj.State = ObjectState.StateCreated;
			    obj.Commit();
		    }
		    return obj;
	    }

	    public override ArrayList SelectAll() 
	    {
		    ArrayList objs = InternalWrapper.SelectAll();
		    // Without SelectAllOnExternal, only the internal wrapper's objects are returned.
		    if (SelectAllOnExternal == true)
		    {
			    ArrayList extObjs = ExternalWrapper.SelectAll();
			    MergeObjectLists(objs, extObjs);
		    }
		    return objs;
	    }

	    public override ArrayList SelectWithQuery(IQuery query) 
	    {
		    ArrayList objs = InternalWrapper.SelectWithQuery(query);
		    if (SelectAllOnExternal == true)
		    {
			    ArrayList extObjs = ExternalWrapper.SelectWithQuery(query);
			    MergeObjectLists(objs, extObjs);
		    }
		    return objs;
	    }

	    public override IObjectID GetNewObjectID() 
	    {
		    return ExternalWrapper.GetNewObjectID();
	    }

	    public override void Update(IPersistentObject obj) 
	    {
		    InternalWrapper.Update(obj);
	    }

	    public override void Create(IPersistentObject obj)  
	    {
		    InternalWrapper.Create(obj);
	    }

	    public override void Delete(IPersistentObject obj) 
	    {
		    InternalWrapper.Delete(obj);
	    }

	    public override IPersistentAttribute[] GetAttributes() 
	    {
		    return InternalWrapper.GetAttributes();
	    }

	    protected void MergeObjectLists(ArrayList intList, ArrayList extList) 
	    {
		    // As in the array wrapper, only entries present before the merge are compared. When
		    // AutoStoreEnable is on, each external object that gets added is also committed as
		    // created, so a single SelectAll can commit many objects.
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
				    if (AutoStoreEnable == true)
				    {
					    obj.State = ObjectState.StateCreated;
					    obj.Commit();				
				    }
			    }
		    }
	    }
    }
}
