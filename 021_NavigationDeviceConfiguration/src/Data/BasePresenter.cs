/*
 * Base for presenter objects that expose a settable display string.
 */
namespace NavigationDeviceConfiguration.Data
{
    public abstract class BasePresenter
    {
        public string Display { get; set; }
    }
}
