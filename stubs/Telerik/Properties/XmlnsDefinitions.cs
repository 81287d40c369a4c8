/*
 * Stands in for the XAML namespace mapping of Telerik UI for WPF; this is not Telerik's code. It
 * maps "http://schemas.telerik.com/2008/xaml/presentation" to the stand-in's namespaces that the
 * program's XAML uses (RadTabControl, RadCartesianChart and its axes, series, annotations and
 * behaviors).
 */
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]
[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls.ChartView")]
[assembly: XmlnsPrefix("http://schemas.telerik.com/2008/xaml/presentation", "telerik")]
