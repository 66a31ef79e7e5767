/*
 * Integer channel figure, paired with a flag saying whether the source supplied it.
 */
namespace LORRETOR.Typedefs
{
	public interface IChannelInfoValue
	{
		int Value { get; }
		bool IsAvailable { get; }
		new string ToString(); 
	}
}
