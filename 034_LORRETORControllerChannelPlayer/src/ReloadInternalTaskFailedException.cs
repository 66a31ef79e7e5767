/*
 * Thrown by ReloadInternalTask after logging; it carries no message.
 */
using System;

namespace LORRETOR.Controller.ChannelPlayer
{
	public class ReloadInternalTaskFailedException: Exception
	{
		public ReloadInternalTaskFailedException():base()
		{
		}
	}
}
