/*
 * Declares callback signatures taking a bool, two ints, an enum, a string or nothing, one of them
 * returning a bool.
 */
using System;

namespace LORRETOR.Controller.Base
{
    public delegate void BoolHandler(bool aBooleanValue);
    public delegate bool ReturnBoolBoolHandler(bool aBooleanValue);
    public delegate void DoubleIntHandler(int firstIntegerValue, int secondIntegerValue);
    public delegate void EmptyHandler();
    public delegate void EnumHandler(Enum aEnumeration);
    public delegate void StringHandler(string aString);
}
