// Stand-in for OpenNETCF.WindowsCE.DeviceManagement of the OpenNETCF Smart Device Framework
// (Compact Framework only, no package). Touch calibration is a screen of the OS, and this machine
// has no touch screen to calibrate: each call is written with its time to
// $STUBS_STATE_DIR/calibration.log, and returns as the OS's call does when calibration ends.
using System;
using System.IO;

namespace OpenNETCF.WindowsCE
{
    public static class DeviceManagement
    {
        public static void ShowCalibrationScreen()
        {
            File.AppendAllText(StubsState.PathOf("calibration.log"), string.Format("{0:yyyy-MM-dd HH:mm:ss} ShowCalibrationScreen\n", DateTime.Now));
        }
    }
}
