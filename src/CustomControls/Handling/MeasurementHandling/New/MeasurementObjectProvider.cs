/*
 * Gives the measurement controller's callers the info panel it works with.
 */
using CustomControls.UserControls;

namespace CustomControls.Handling.MeasurementHandling.New
{
    public class MeasurementObjectProvider
    {
        public MeasurementObjectProvider(ControlCenter controlCenter)
        {
            ControlCenter = controlCenter;
        }

        public ControlCenter ControlCenter { get; }
    }
}
