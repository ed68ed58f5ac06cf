using System;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// Common base of measuring and sourcing channels (the sender type of channel events).
    /// </summary>
    public abstract class BaseChannel
    {
    }
}
