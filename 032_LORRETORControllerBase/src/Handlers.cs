/*
 * Declares a delegate type for callbacks that receive one double value.
 */
namespace  LORRETOR.Controller.Base
{
  public delegate void DoubleHandler             ( double aDoubleValue                      );
}
