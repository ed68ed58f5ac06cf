namespace LANTAFEN.UI.TempControllers
{
    using System.Windows.Forms;
    using LANTAFEN.Resources;
    using LANTAFEN.TempControllers;
    using LANTAFEN.TempControllers.DataAccess;
    using LANTAFEN.UI.Components;
    using SelreFen.Comm.Core;

    /// <summary>
    /// Connects a stored heat source and starts reading it, under a waiting box.
    /// </summary>
    internal static class ControllerConnector
    {
        /// <summary>
        /// The reading controller of info (the one already connected, if any); null when it
        /// cannot be reached, which the user is told.
        /// </summary>
        public static ITempController Connect(ControllerInfo info)
        {
            ITempController connected = TempControlServiceManager.FindConnectedController(info);
            if (connected != null)
                return connected;
            ITempControlService service = null;
            ServiceError error = null;
            DialogResult result = IWaitingMessageBox.Show(StringsManager.GetString("Temperature_Sources_Connecting"),
                StringsManager.GetString("Temperature_Sources"), box =>
                {
                    IComm comm = info.ConnectionSetting.CreateCommClient();
                    ServiceStub stub = info.ServiceIdentifier.ServiceStub;
                    if (stub == null || comm == null)
                    {
                        error = new ServiceError("Temperature_Sources_ERR_ProductModelNotSupport");
                        return DialogResult.Abort;
                    }
                    service = stub.CreateService(info, comm, info.ConnectionSetting);
                    if (TempControlServiceManager.ConnectService(service, ref error) && TempControlServiceManager.StartService(service, ref error))
                        return DialogResult.OK;
                    return DialogResult.Abort;
                });
            if (result == DialogResult.OK)
                return service.Controller;
            if (service != null)
                TempControlServiceManager.StopService(service);
            if (error == null)
                error = new ServiceError("Temperature_Sources_ERR_Connection_ConnectFailed");
            IMessageBox.Show(error.Message,
                StringsManager.GetString("Temperature_Sources"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            return null;
        }
    }
}
