/*
 * One row of the realtime measurement table: a scan point's index, angle, distance (in the unit
 * shown), intensity as text ("-" when the sensor gave none) and timestamp, with the opacity that
 * dims a row the data point filter hides. The view model replaces a whole row on each frame.
 */
namespace RawdataDataVisualization.Models
{
    public class RealtimeMeasurementsModel
    {
        public int Index { get; set; }

        public double Angle { get; set; }

        public double Distance { get; set; }

        public string Intensity { get; set; }

        public int Timestamp { get; set; }

        public double Opacity { get; set; }
    }
}
