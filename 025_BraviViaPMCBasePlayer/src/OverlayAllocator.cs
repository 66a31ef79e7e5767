/*
 * Declares overlay players, which test and overlay objects, and their allocator.
 */
namespace BraviVia.PMC.Base.Player
{
	public interface IOverlayPlayer
	{
		bool CanOverlay(object o);
		void Overlay(object o);

        bool OverlayEnable { get; set;}
	}
	
	public interface IOverlayAllocator
	{
		IOverlayPlayer AllocateOverlay(object o);
	}
}
