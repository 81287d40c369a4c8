/*
 * Extends a raw scan point with optional X and Y plot values and a text label.
 */
namespace GallaVik.Plotter;
public class GraphPlotInformation : RawDataPoint
{
    public double? XValue { get; set; }

    public double? YValue { get; set; }

    public string Info { get; set; }
}
