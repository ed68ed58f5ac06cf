namespace LANTAFEN.Module.Channels
{
    /// <summary>
    /// Scanning done for the calibration of the modules' channels.
    /// </summary>
    public class FunctionCalibrationHelper
    {
        private static readonly FunctionCalibrationHelper entity = new FunctionCalibrationHelper();

        public static FunctionCalibrationHelper Entity
        {
            get { return entity; }
        }

        private FunctionCalibrationHelper()
        {
        }

        public void StopScan()
        {
            FunctionManager.Entity.StopScanning();
        }
    }
}
