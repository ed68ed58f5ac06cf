using System;

namespace SelreFen.Comm.Dispatcher
{
    /// <summary>
    /// A reply a dispatcher returns.
    /// </summary>
    public interface IResponse
    {
    }
}
