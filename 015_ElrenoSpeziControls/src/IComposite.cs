namespace Elreno.Spezi.Controls
{
    /// <summary>
    /// Marks a control that is built from child controls of its own (buttons, lists, ...).
    /// </summary>
    public interface IComposite
    {
    }
}
