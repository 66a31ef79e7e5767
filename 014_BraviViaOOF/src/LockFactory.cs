/*
 * Always returns a NullLock, so every lock created here only counts calls and never blocks.
 */
namespace BraviVia.OOF
{
	public class LockFactory
	{
		public static ILock CreateLock(string name)
		{
			return new NullLock(name);
		}
	}
}
