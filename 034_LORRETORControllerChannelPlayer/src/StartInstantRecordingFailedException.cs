/*
 * Wraps an exception raised while starting an instant recording in a controller exception with a
 * fixed message.
 */
using System;
using LORRETOR.Controller.Base;

namespace LORRETOR.Controller.ChannelPlayer
{
	public class StartInstantRecordingFailedException: ControllerException
	{
		public StartInstantRecordingFailedException(Exception innerException) 
			: base("Failed to start instant recording.", innerException){}
	}
}
