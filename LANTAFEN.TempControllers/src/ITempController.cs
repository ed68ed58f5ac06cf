using System;
using LANTAFEN.Core.Module;
using LANTAFEN.TempControllers.DataAccess;
using SelreFen.Application.Core;

namespace LANTAFEN.TempControllers
{
    /// <summary>
    /// Raised by a controller each time it has read its process values; PV comes first.
    /// </summary>
    public delegate void ProcessVarChangedEventHandler(ITempController sender, TVar[] processVars);

    /// <summary>
    /// A heat source (dry-well, bath) driven through a connected service.
    /// </summary>
    public interface ITempController : IDisposable
    {
        string Name { get; }
        string SN { get; }
        /// <summary>
        /// Measured temperature in Celsius; null until the first reading arrives.
        /// </summary>
        TVar PV { get; }
        ControllerRange Range { get; }
        ControllerInfo ControllerInfo { get; }
        ITempControlService Service { get; }

        /// <summary>
        /// Starts controlling toward the given temperature.
        /// </summary>
        void SetTarget(double value, TemperatureUnit unit);
        /// <summary>
        /// Stops controlling; the source only measures.
        /// </summary>
        void SetMeasure();

        event ProcessVarChangedEventHandler OnProcessVarChanged;
    }
}
