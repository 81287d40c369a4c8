/*
 * Stands in for part of Prism 6.3 (WPF, Unity); this is not Prism's code. The region interfaces
 * the program uses: a region manager with its named regions, a region with its views, and the
 * NavigationContext type that a view model method takes as a parameter.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Prism.Regions
{
    /// <summary>
    /// Owns the named regions and the views registered for them.
    /// </summary>
    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        /// <summary>
        /// Shows a view of viewType, made by the container, in the region named regionName: at
        /// once if the region exists, otherwise as soon as it is created.
        /// </summary>
        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);

        /// <summary>
        /// Navigates the named region to the view named source; does nothing but trace a message
        /// if there is no such region.
        /// </summary>
        void RequestNavigate(string regionName, string source);
    }

    /// <summary>
    /// The regions of a region manager, by name.
    /// </summary>
    public interface IRegionCollection : IEnumerable<IRegion>
    {
        /// <summary>
        /// Throws KeyNotFoundException if there is no region of that name.
        /// </summary>
        IRegion this[string regionName] { get; }

        bool ContainsRegionWithName(string regionName);
    }

    /// <summary>
    /// Views shown or held by a region; usable with LINQ and observable.
    /// </summary>
    public interface IViewsCollection : IEnumerable<object>, INotifyCollectionChanged
    {
        bool Contains(object value);
    }

    /// <summary>
    /// A named place in the UI that shows views.
    /// </summary>
    public interface IRegion
    {
        string Name { get; }

        /// <summary>All views added to the region.</summary>
        IViewsCollection Views { get; }

        /// <summary>The views currently shown.</summary>
        IViewsCollection ActiveViews { get; }

        IRegionManager RegionManager { get; }

        IRegionManager Add(object view);

        void Remove(object view);

        void Activate(object view);

        void Deactivate(object view);

        /// <summary>
        /// Shows the view whose type name is target (a relative URI): a view of that type already
        /// in the region is reused, otherwise one is made by the container and added.
        /// </summary>
        void RequestNavigate(Uri target);

        void RequestNavigate(string target);
    }

    /// <summary>
    /// Describes one navigation request.
    /// </summary>
    public class NavigationContext
    {
        public NavigationContext(IRegion region, Uri uri)
        {
            Region = region;
            Uri = uri;
        }

        /// <summary>The region being navigated.</summary>
        public IRegion Region { get; }

        /// <summary>The navigation target.</summary>
        public Uri Uri { get; }
    }
}
