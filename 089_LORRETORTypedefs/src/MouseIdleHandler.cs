/*
 * Parameterless callback raised when the mouse goes idle.
 */
namespace LORRETOR.Typedefs
{
    public delegate void MouseIdleHandler();
}
