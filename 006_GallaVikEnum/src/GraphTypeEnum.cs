/*
 * How the raw data graph draws a scan: a shaded line, a line or scattered points. The 024 view and
 * view model name them differently; Polar is the graph type on which the menu (020) turns the
 * reflector highlight off.
 */
namespace GallaVik.Enum
{
    public enum GraphTypeEnum
    {
        LINE_PLOT_SHADED,
        LINE_PLOT,
        SCATTERED_PLOT,
        Polar,

        GRAPH_SHADEDPLOT = LINE_PLOT_SHADED,
        GRAPH_LINEPLOT = LINE_PLOT,
        GRAPH_SCATTERED = SCATTERED_PLOT
    }
}
