/*
 * Carries two flags that tell the settings menu whether undo and redo can be offered.
 */
namespace GallaVik.Settings;

public class SettingsMenuFeedback
{
    public bool CanDisplayUndo { get; set; }

 
    public bool CanDisplayRedo { get; set; }

  
}
