using System;

namespace SelreFen.Comm.Core
{
    /// <summary>
    /// The remote side a command came from; replies are sent back through it. ToString names it
    /// in logs.
    /// </summary>
    public interface IClient
    {
        void Send(byte[] data);
        void Send(string text);
    }
}
