/*
 * Item interfaces that add a title number and, on top of that, a chapter number.
 */
using LORRETOR.Typedefs;

namespace LORRETOR.Controller.Browser
{
	public interface ITitleItem : IItem
	{
		int Title
		{
			get;
			set;
		}
	}

	public interface IChapterItem : ITitleItem
	{
		int Chapter
		{
			get;
			set;
		}
	}
}
