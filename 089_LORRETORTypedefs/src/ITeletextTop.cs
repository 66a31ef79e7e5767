/*
 * Node of a teletext table of contents, with label, page, depth level and child nodes. Children
 * are reached by index through GetSubItem, counted by ItemCount.
 */
namespace LORRETOR.Typedefs
{
    public interface ITeletextTop
    {
        void SetContent(object anItem);

        ITeletextTop GetSubItem(int anIndex);

        new string ToString();

        string Label { get; }
        int Page { get; }
        int Level { get; }
        int ItemCount { get; }
        int Hash { get; }
        bool IsValid { get; set; }
    }
}
