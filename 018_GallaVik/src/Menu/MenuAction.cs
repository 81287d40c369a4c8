using GallaVik.Enum;

namespace GallaVik.Menu
{
    /// <summary>
    /// Class to use to perform an action on a normal menu.(used by the wizard exit buttons and the wizard create button)
    /// </summary>
    public class MenuAction
    {
        /// <summary>
        /// The action to perform on the menu. <see cref="MenuActionsEnum"/>
        /// </summary>
        public MenuActionsEnum Action { get; set; }

        /// <summary>
        /// The value to be used when performing the action
        /// </summary>
        public object Value { get; set; }
    }
}
