namespace BraviVia.OOF
{
	/// <summary>
	/// extended wrapper interface for wrappoer capabilities
	/// </summary>
	public interface IWrapper3: IWrapper2, IWrapper
	{
		/// <summary>
		/// tell the underlying object store which features are supported
		/// or not supported by the wrapper/connection
		/// internal use only
		/// </summary>
		IWrapperCapabilities Capabilities {get;}
	}
}
