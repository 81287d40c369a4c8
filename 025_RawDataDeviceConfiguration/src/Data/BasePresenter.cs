using LanguageSupport;

namespace RawDataDeviceConfiguration.Data
{
    /// <summary>
    /// Base for items shown in a list or combo box; Display holds the visible text.
    /// </summary>
    public abstract class BasePresenter
    {
        public string Display { get; set; }
    }
}
