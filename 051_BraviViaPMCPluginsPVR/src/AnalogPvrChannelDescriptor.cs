/*
 * Declares a public class that has no members or behavior.
 */
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Plugins.PVR
{
  public class AnalogPvrChannelDescriptor
  {
  }
}
