/*
 * Callback signature taking a connection and a flag for whether it is available.
 */
namespace QuaveZa.Agent.Devices
{
    public delegate void Connection_StateChanged_Delegate(IConnection conn, bool bAvailable);
}
