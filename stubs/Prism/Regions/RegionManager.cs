/*
 * Stands in for part of Prism 6.3 (WPF, Unity); this is not Prism's code. RegionManager holds the
 * regions and the views registered for them, and has the attached properties RegionName and
 * RegionManager. A host control that gets a RegionName becomes a region of the nearest region
 * manager attached to it or to an ancestor, else of the first region manager ever attached (the
 * shell's). Hosts named before any region manager is known wait in a static list until
 * UpdateRegions. Views are made by the Unity container the bootstrapper stores in Container.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Practices.Unity;

namespace Prism.Regions
{
    /// <summary>
    /// The program's single region manager, registered in the container by the bootstrapper.
    /// </summary>
    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        public static readonly DependencyProperty RegionManagerProperty = DependencyProperty.RegisterAttached(
            "RegionManager", typeof(IRegionManager), typeof(RegionManager), new PropertyMetadata(null, OnRegionManagerChanged));

        private static readonly List<WeakReference<DependencyObject>> _pendingHosts = new List<WeakReference<DependencyObject>>();
        private static IRegionManager _defaultRegionManager;

        private readonly RegionCollection _regions = new RegionCollection();
        private readonly Dictionary<string, List<Type>> _registeredViews = new Dictionary<string, List<Type>>();

        /// <summary>
        /// Container that makes views; set by UnityBootstrapper.Run. Without it views are made
        /// with Activator.CreateInstance and navigation finds only views already registered
        /// with RegisterViewWithRegion.
        /// </summary>
        internal static IUnityContainer Container { get; set; }

        public IRegionCollection Regions => _regions;

        public static string GetRegionName(DependencyObject regionTarget)
        {
            return (string)regionTarget.GetValue(RegionNameProperty);
        }

        public static void SetRegionName(DependencyObject regionTarget, string regionName)
        {
            regionTarget.SetValue(RegionNameProperty, regionName);
        }

        public static IRegionManager GetRegionManager(DependencyObject target)
        {
            return (IRegionManager)target.GetValue(RegionManagerProperty);
        }

        public static void SetRegionManager(DependencyObject target, IRegionManager value)
        {
            target.SetValue(RegionManagerProperty, value);
        }

        /// <summary>
        /// Creates the regions of all hosts that got a RegionName before a region manager could
        /// be found for them.
        /// </summary>
        public static void UpdateRegions()
        {
            foreach (WeakReference<DependencyObject> reference in _pendingHosts.ToList())
            {
                if (!reference.TryGetTarget(out DependencyObject host))
                {
                    _pendingHosts.Remove(reference);
                    continue;
                }

                IRegionManager regionManager = FindRegionManager(host);
                if (regionManager != null)
                {
                    _pendingHosts.Remove(reference);
                    CreateRegion(host, regionManager);
                }
            }
        }

        public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
        {
            if (regionName == null)
            {
                throw new ArgumentNullException(nameof(regionName));
            }

            if (viewType == null)
            {
                throw new ArgumentNullException(nameof(viewType));
            }

            if (!_registeredViews.TryGetValue(regionName, out List<Type> viewTypes))
            {
                viewTypes = new List<Type>();
                _registeredViews.Add(regionName, viewTypes);
            }

            viewTypes.Add(viewType);
            if (_regions.ContainsRegionWithName(regionName))
            {
                _regions[regionName].Add(CreateView(viewType));
            }

            return this;
        }

        public void RequestNavigate(string regionName, string source)
        {
            if (!_regions.ContainsRegionWithName(regionName))
            {
                System.Diagnostics.Trace.TraceWarning($"Navigation to '{source}' failed: there is no region named '{regionName}'.");
                return;
            }

            _regions[regionName].RequestNavigate(source);
        }

        /// <summary>
        /// Makes the view that navigation to viewName shows: the type registered under that name
        /// with RegisterTypeForNavigation, else a type of that name registered with
        /// RegisterViewWithRegion. Returns null if neither exists.
        /// </summary>
        internal object CreateNavigationTarget(string viewName)
        {
            IUnityContainer container = Container;
            if (container != null && container.IsRegistered(typeof(object), viewName))
            {
                return container.Resolve(typeof(object), viewName);
            }

            Type viewType = _registeredViews.Values
                .SelectMany(types => types)
                .FirstOrDefault(type => type.Name == viewName || type.FullName == viewName);
            return viewType == null ? null : CreateView(viewType);
        }

        private static object CreateView(Type viewType)
        {
            IUnityContainer container = Container;
            return container != null ? container.Resolve(viewType) : Activator.CreateInstance(viewType);
        }

        private static void OnRegionManagerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (_defaultRegionManager == null && e.NewValue is IRegionManager regionManager)
            {
                _defaultRegionManager = regionManager;
            }
        }

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.NewValue as string) || DesignerProperties.GetIsInDesignMode(d))
            {
                return;
            }

            IRegionManager regionManager = FindRegionManager(d);
            if (regionManager == null)
            {
                _pendingHosts.Add(new WeakReference<DependencyObject>(d));
            }
            else
            {
                CreateRegion(d, regionManager);
            }
        }

        private static IRegionManager FindRegionManager(DependencyObject host)
        {
            for (DependencyObject current = host; current != null; current = GetParent(current))
            {
                IRegionManager regionManager = GetRegionManager(current);
                if (regionManager != null)
                {
                    return regionManager;
                }
            }

            return _defaultRegionManager;
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            DependencyObject parent = LogicalTreeHelper.GetParent(element);
            if (parent == null && (element is Visual || element is System.Windows.Media.Media3D.Visual3D))
            {
                parent = VisualTreeHelper.GetParent(element);
            }

            return parent;
        }

        private static void CreateRegion(DependencyObject host, IRegionManager regionManager)
        {
            if (!(regionManager is RegionManager owner))
            {
                throw new InvalidOperationException("Regions can only be created for a Prism.Regions.RegionManager.");
            }

            owner.CreateRegionForHost(host, GetRegionName(host));
        }

        private void CreateRegionForHost(DependencyObject host, string regionName)
        {
            if (_regions.ContainsRegionWithName(regionName))
            {
                throw new InvalidOperationException($"A region named '{regionName}' already exists.");
            }

            Region region;
            if (host is ContentControl contentControl)
            {
                region = new Region(regionName, this, singleActive: true);
                region.ActiveViews.CollectionChanged += (sender, args) => contentControl.Content = region.ActiveViews.FirstOrDefault();
            }
            else if (host is ItemsControl itemsControl)
            {
                if (itemsControl.ItemsSource == null && itemsControl.Items.Count > 0)
                {
                    throw new InvalidOperationException($"The ItemsControl of region '{regionName}' already has items.");
                }

                region = new Region(regionName, this, singleActive: false);
                itemsControl.ItemsSource = region.Views;
            }
            else
            {
                throw new InvalidOperationException($"Region '{regionName}' cannot be hosted by a {host.GetType().FullName}; use a ContentControl or an ItemsControl.");
            }

            _regions.Add(region);
            if (_registeredViews.TryGetValue(regionName, out List<Type> viewTypes))
            {
                foreach (Type viewType in viewTypes.ToList())
                {
                    region.Add(CreateView(viewType));
                }
            }
        }

        private sealed class RegionCollection : IRegionCollection
        {
            private readonly List<IRegion> _regions = new List<IRegion>();

            public IRegion this[string regionName]
            {
                get
                {
                    IRegion region = _regions.FirstOrDefault(r => r.Name == regionName);
                    if (region == null)
                    {
                        throw new KeyNotFoundException($"The region manager does not contain a region named '{regionName}'.");
                    }

                    return region;
                }
            }

            public bool ContainsRegionWithName(string regionName)
            {
                return _regions.Any(r => r.Name == regionName);
            }

            public void Add(IRegion region)
            {
                if (ContainsRegionWithName(region.Name))
                {
                    throw new InvalidOperationException($"A region named '{region.Name}' already exists.");
                }

                _regions.Add(region);
            }

            public IEnumerator<IRegion> GetEnumerator()
            {
                return _regions.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
