/*
 * Immutable record of one property change: the property's name and its value before and after the
 * change.
 */
namespace BraviVia.OOF
{
    public class PropertyChangeEventArgs 
    {
	    private string _propertyName = null;
	    private object _oldValue = null;
	    private object _newValue = null;

	    public PropertyChangeEventArgs(string propertyName, object oldValue, object newValue) 
	    {
		    _propertyName = propertyName;
		    _oldValue = oldValue;
		    _newValue = newValue;
	    }

	    public string PropertyName { get {return _propertyName;} }

	    public object OldValue { get {return _oldValue;} }

	    public object NewValue { get {return _newValue;} }
    }
}
