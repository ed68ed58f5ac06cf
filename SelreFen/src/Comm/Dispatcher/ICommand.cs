using System;

namespace SelreFen.Comm.Dispatcher
{
    /// <summary>
    /// A request a dispatcher sends.
    /// </summary>
    public interface ICommand
    {
    }
}
