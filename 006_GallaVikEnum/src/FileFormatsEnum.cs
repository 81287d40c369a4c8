/*
 * The file kinds offered in the open and save dialogs. FileHelper joins the descriptions with "|"
 * into the dialog filter, so each description is a "label|pattern" pair. A project is one kind
 * whichever panel saves it (003 Antico, 021 QUAVOVIK_PROJECT_FORMAT, 025 JSON), so that the
 * menu's open dialog (Project) lists every saved project.
 */
using System.ComponentModel;

namespace GallaVik.Enum
{
    public enum FileFormatsEnum
    {
        [Description("Project (*.json)|*.json")]
        Project,
        [Description("Recording (*.dat)|*.dat")]
        Dat,
        [Description("CSV (*.csv)|*.csv")]
        CSV,

        Antico = Project, JSON = Project, QUAVOVIK_PROJECT_FORMAT = Project
    }
}
