using System;

namespace SelreFen.Comm.Dispatcher
{
    /// <summary>
    /// How a dispatcher waits for a reply (timeouts).
    /// </summary>
    public interface IPolicy
    {
    }
}
