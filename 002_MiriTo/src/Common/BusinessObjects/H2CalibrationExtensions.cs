/*
 * Named checks for the None, Factory and Manual values of H2Calibration, each a plain equality
 * test. A value outside these three makes all of them return false.
 */
namespace MiriTo.Common.BusinessObjects
{
    public static class H2CalibrationExtensions
    {
        public static bool IsNone(this H2Calibration calibration)
        {
            return calibration == H2Calibration.None;
        }

        public static bool IsFactory(this H2Calibration calibration)
        {
            return calibration == H2Calibration.Factory;
        }

        public static bool IsManual(this H2Calibration calibration)
        {
            return calibration == H2Calibration.Manual;
        }
    }
}
