using System.ComponentModel;

namespace GallaVik.Enum
{
    /// <summary>
    /// Dirty flag for a project; Description gives the text that is shown.
    /// </summary>
    public enum ProjectChange
    {
        [Description("Project hasn't changed")]
        HAS_NOT_CHANGED,
        [Description("Project has changed")]
        HAS_CHANGED
    }
}
