/*
 * Abstract base for browser items that stores the parent folder, display name and alternative
 * image given at construction and exposes them read-only. By default the serial number is zero and
 * the item is playable, and each subclass must define equality.
 */
using LORRETOR.Controller.Browser;
using LORRETOR.PVR.Facade;
using LORRETOR.Typedefs;
using BraviVia.PMC.Base.MediaItems;

namespace LORRETOR.Controller.ChannelPlayer
{
  public abstract class BaseItem : IItem
  {
    protected IFolder parent;
    protected string displayName;
    protected string alternativeImage;

    public BaseItem ( IFolder aParent, string aDisplayName, string aAltImage )
    {
      parent				= aParent;
      displayName		= aDisplayName;
      alternativeImage	= aAltImage;
    }

    public virtual int SerialNumber
    {
			get
			{
      	return 0;
			}
    }

    public virtual bool IsPlayable
    {
			get
			{
      	return true;
			}
    }

    public abstract bool IsEqual ( IItem anItem );

    public string DisplayName					{ get{ return displayName; }}
    /// <summary>
    /// The full path is just the display name, with no parent folder names joined in.
    /// </summary>
    public string FullPath						{ get{ return DisplayName; }}
    public IFolder Parent							{ get{ return parent; }}
    public string AltImage						{ get{ return alternativeImage; }}
  }
}
