/*
 * Identifies which favourites list a manager holds; Unknown means not yet determined.
 */
using BraviVia.OOF;
using BraviVia.QUASL;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Processes;

namespace BraviVia.PMC.Base.MediaItems
{
	public enum FavouritesManagerType 
	{
		Unknown,
		Personal,		//'My Favourites'
		LastPlayed		//'Resume'
	}
}
