/*
 * Stands in for part of Prism 6.3 (WPF, Unity); this is not Prism's code. A region keeps its views
 * and the active ones. A single-active region (ContentControl host) shows one view at a time and
 * activates the first view added; in an all-active region (ItemsControl host) every view added is
 * active. Navigation reuses a view of the target's type name, or makes one through the region
 * manager.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;

namespace Prism.Regions
{
    internal sealed class ViewsCollection : ObservableCollection<object>, IViewsCollection
    {
    }

    internal sealed class Region : IRegion
    {
        private readonly ViewsCollection _views = new ViewsCollection();
        private readonly ViewsCollection _activeViews = new ViewsCollection();
        private readonly bool _singleActive;
        private readonly RegionManager _regionManager;

        public Region(string name, RegionManager regionManager, bool singleActive)
        {
            Name = name;
            _regionManager = regionManager;
            _singleActive = singleActive;
        }

        public string Name { get; }

        public IViewsCollection Views => _views;

        public IViewsCollection ActiveViews => _activeViews;

        public IRegionManager RegionManager => _regionManager;

        public IRegionManager Add(object view)
        {
            if (view == null)
            {
                throw new ArgumentNullException(nameof(view));
            }

            if (_views.Contains(view))
            {
                throw new InvalidOperationException($"The view is already in region '{Name}'.");
            }

            _views.Add(view);
            if (!_singleActive || _activeViews.Count == 0)
            {
                Activate(view);
            }

            return _regionManager;
        }

        public void Remove(object view)
        {
            if (!_views.Contains(view))
            {
                throw new ArgumentException($"The view is not in region '{Name}'.", nameof(view));
            }

            _activeViews.Remove(view);
            _views.Remove(view);
            if (_singleActive && _activeViews.Count == 0 && _views.Count > 0)
            {
                Activate(_views[0]);
            }
        }

        public void Activate(object view)
        {
            if (!_views.Contains(view))
            {
                throw new ArgumentException($"The view is not in region '{Name}'.", nameof(view));
            }

            if (_activeViews.Contains(view))
            {
                return;
            }

            if (_singleActive)
            {
                _activeViews.Clear();
            }

            _activeViews.Add(view);
        }

        public void Deactivate(object view)
        {
            _activeViews.Remove(view);
        }

        public void RequestNavigate(string target)
        {
            RequestNavigate(new Uri(target, UriKind.RelativeOrAbsolute));
        }

        public void RequestNavigate(Uri target)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            string viewName = GetViewName(target);
            object view = _views.FirstOrDefault(v => v.GetType().Name == viewName || v.GetType().FullName == viewName);
            if (view == null)
            {
                view = _regionManager.CreateNavigationTarget(viewName);
                if (view == null)
                {
                    Trace.TraceWarning($"Navigation of region '{Name}' to '{viewName}' failed: no view is registered under that name.");
                    return;
                }

                Add(view);
            }

            Activate(view);
        }

        private static string GetViewName(Uri target)
        {
            string text = target.IsAbsoluteUri ? target.AbsolutePath : target.OriginalString;
            int queryStart = text.IndexOf('?');
            if (queryStart >= 0)
            {
                text = text.Substring(0, queryStart);
            }

            return text.Trim('/');
        }
    }
}
