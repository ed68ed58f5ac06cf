using System;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// How a sensor is named in lists.
    /// </summary>
    public enum SensorDisplay
    {
        Name = 0
    }
}
