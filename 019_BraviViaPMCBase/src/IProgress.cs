/*
 * Progress reporting: IProgress carries a numeric value, a display hint and short and long
 * descriptions, and raises ProgressChange; IProgressProvider hands out an IProgress.
 */
using System;

namespace BraviVia.PMC.Base
{
	public enum ProgressDisplayHint 
	{
		ProgressBar, 
		List,
		UnknownLimit,
		InitDone
	}

	public interface IProgress
	{
		float Progress{get;}
		ProgressDisplayHint DisplayHint{get;}
		string ShortDescription{get;}
		string LargeDescription{get;}

		event ProgressChangeEventHandler ProgressChange;
	}

	public interface IProgressProvider
	{
		IProgress Progress{get;}
	}

	public delegate void ProgressChangeEventHandler(object sender, ProgressChangeEventArgs args);
}
