using System.Collections.Generic;
using LANTAFEN.TempControllers.DataAccess;

namespace LANTAFEN.TempControllers
{
    /// <summary>
    /// Keeps the heat-source services that are connected, and connects, starts and stops them.
    /// </summary>
    public static class TempControlServiceManager
    {
        internal const string ConnectFailed = "Temperature_Sources_ERR_Connection_ConnectFailed";

        private static readonly object locker = new object();
        private static readonly List<ITempControlService> connectedServices = new List<ITempControlService>();

        /// <summary>
        /// A copy of the list of connected services.
        /// </summary>
        public static List<ITempControlService> ConnectedServices
        {
            get
            {
                lock (locker) return new List<ITempControlService>(connectedServices);
            }
        }

        /// <summary>
        /// Connects the service and lists it; its ControllerInfo then points at its controller.
        /// </summary>
        public static bool ConnectService(ITempControlService service, ref ServiceError error)
        {
            error = service.Connect();
            if (error != null) return false;
            lock (locker)
            {
                if (!connectedServices.Contains(service)) connectedServices.Add(service);
            }
            service.Controller.ControllerInfo.Controller = service.Controller;
            return true;
        }

        /// <summary>
        /// Starts reading a connected service.
        /// </summary>
        public static bool StartService(ITempControlService service, ref ServiceError error)
        {
            lock (locker)
            {
                if (!connectedServices.Contains(service))
                {
                    error = new ServiceError(ConnectFailed);
                    return false;
                }
            }
            error = service.Start();
            return error == null;
        }

        /// <summary>
        /// Stops the service, closes its link and takes it off the list.
        /// </summary>
        public static void StopService(ITempControlService service)
        {
            lock (locker)
            {
                connectedServices.Remove(service);
            }
            service.Stop();
            ControllerInfo info = service.Controller.ControllerInfo;
            if (info.Controller == service.Controller) info.Controller = null;
        }

        /// <summary>
        /// The connected controller with the Id of info, or null.
        /// </summary>
        public static ITempController FindConnectedController(ControllerInfo info)
        {
            lock (locker)
            {
                ITempControlService found = connectedServices.Find(x => x.Controller.ControllerInfo.Id == info.Id);
                return found != null ? found.Controller : null;
            }
        }
    }
}
