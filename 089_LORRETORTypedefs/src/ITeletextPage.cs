/*
 * Decoded teletext page: its own link, character cells, DRCS bytes, four colored navigation links,
 * emptiness, subtitle flag and hash.
 */
namespace LORRETOR.Typedefs
{
	public interface ITeletextPage
	{
		ITeletextLink Link { get; }

		ITeletextChar[] Characters { get; }
		byte[] DRCS { get; }
		ITeletextLink Red { get; }
		ITeletextLink Green { get; }
		ITeletextLink Yellow { get; }
		ITeletextLink Blue { get; }
		bool IsEmpty { get; }
		int Hash { get; }

		bool IsSubtitlePage { get; }

	}
}
