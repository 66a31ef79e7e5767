namespace BraviVia.OOF
{
	/// <summary>
	/// notifies about a changed property
	/// </summary>
	public delegate void PropertyChangeEventHandler(object sender, PropertyChangeEventArgs args);
}
