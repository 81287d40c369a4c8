/*
 * Base for the items of the anticollision screens' combo boxes; Display holds the visible text.
 */
namespace AnticollisionDataVisualization.Data
{
    public abstract class BasePresenter
    {
        public string Display { get; set; }
    }
}
