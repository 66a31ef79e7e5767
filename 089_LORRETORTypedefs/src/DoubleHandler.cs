/*
 * Callback signature that reports a double value and whether it really changed.
 */
namespace LORRETOR.Typedefs
{
    public delegate void DoubleHandler(double aValue, bool realChange);
}
