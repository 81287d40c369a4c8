/*
 * Stands in for part of Prism 6.3 (WPF, Unity); this is not Prism's code. RegisterTypeForNavigation
 * registers a view type under a name (its class name by default), so that RequestNavigate to that
 * name makes the view through the container.
 */
using Microsoft.Practices.Unity;

namespace Prism.Unity
{
    public static class UnityExtensions
    {
        /// <summary>
        /// Registers T as the object named name (default: T's class name) for navigation.
        /// </summary>
        public static IUnityContainer RegisterTypeForNavigation<T>(this IUnityContainer container, string name = null)
        {
            return container.RegisterType(typeof(object), typeof(T), name ?? typeof(T).Name);
        }
    }
}
