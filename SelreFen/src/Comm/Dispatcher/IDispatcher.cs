using System;
using SelreFen.Comm.Core;

namespace SelreFen.Comm.Dispatcher
{
    /// <summary>
    /// Sends a command over a link and returns the device's response, waiting as the policy
    /// says.
    /// </summary>
    public interface IDispatcher
    {
        IPolicy DefaultPolicy { get; set; }

        IResponse Execute(ICommand command);
        IResponse Execute(ICommand command, IPolicy policy);
        IResponse Execute(IComm client, ICommand command, IPolicy policy);
    }
}
