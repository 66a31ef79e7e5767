/*
 * Entry contract that pairs ToString text with a read-only Image.
 */
using System.Drawing;
namespace Elreno.Spezi.Controls.ListBox.TextImage {
	public interface ITextImageEntry {
		string ToString();
		Image Img { get; }
	}
}
