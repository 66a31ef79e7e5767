/*
 * Declares on-screen display hooks: an event for changes in the video graph state (none, building,
 * running), and the overlay manager ID and key color.
 */
using System.Drawing;
using BraviVia.LORRETOR.Base.Player;

namespace BraviVia.PMC.Base.Player
{
	public interface IOSDHackInterface
	{
		event OSDHackEventHandler OSDChanged;   

	}
	
	public enum OSDHackState
	{ 
		NoGraph,
		GraphBuild,
		GraphRunning
	}


	public interface IOSDInfo:
		IOSDHackInterface
	{
		int			VMROSDManagerID{get;}
		Color			VMROSDKeyColor{get;}
	}


	public delegate void OSDHackEventHandler(object sender,
		OSDHackEventArgs args);
}
