/*
 * Import contract driven by Start and Stop, which raises events for the current item, for each
 * accepted item, and on completion.
 */
using System;

namespace BraviVia.PMC.Base
{
	public interface IImporter
	{
		event ImporterEventHandler currentItem;
		event ImporterEventHandler acceptItem;
		event EventHandler importDone;

		void Start();
		void Stop();
	}

	public delegate void ImporterEventHandler(object sender, ImporterEventArgs args);
}
