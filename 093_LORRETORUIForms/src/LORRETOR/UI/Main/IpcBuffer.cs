/*
 * Declares a callback type that receives message data as a single string.
 */
namespace LORRETOR.UI.Main
{
    public delegate void IpcMessageHandler(string aData);
}
