/*
 * Anything whose state can change, signalled through the StateChanged event.
 */
namespace BraviVia.PMC.Base
{
    using System;

	public interface IState
	{
		event EventHandler StateChanged;
	}
}
