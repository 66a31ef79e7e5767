/*
 * Parameterless callback raised for mouse activity.
 */
namespace LORRETOR.Typedefs
{
    public delegate void MouseActivityHandler();
}
