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
        HAS_CHANGED,

        // Published with ProjectEvent by 003, 021 and 025.
        Unchanged = HAS_NOT_CHANGED, NonModifiedChange = HAS_NOT_CHANGED, ProjectNoChange = HAS_NOT_CHANGED,
        Changed = HAS_CHANGED, ModifiedChange = HAS_CHANGED, ProjectSaveChanges = HAS_CHANGED
    }
}
