/*
 * Entry contract that pairs ToString text with a read-only integer Level.
 */
namespace Elreno.Spezi.Controls.ListBox.Indentation {
	public interface IIndentedEntry {
		string ToString();
		int Level { get; }
	}
}
