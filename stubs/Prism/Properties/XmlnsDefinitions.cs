/*
 * Stands in for part of Prism 6.3 (WPF, Unity); this is not Prism's code. It maps the XAML
 * namespace "http://prismlibrary.com/" to the stand-in's namespaces that XAML uses, so that
 * prism:RegionManager.RegionName and prism:ViewModelLocator.AutoWireViewModel resolve.
 */
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Regions")]
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Mvvm")]
[assembly: XmlnsPrefix("http://prismlibrary.com/", "prism")]
