/*
 * How a dialog was closed. The connect wizards of 023 close with their own names: without a
 * connection (raw data Connect, navigation APPLIED, anticollision OK) or after one (raw data Yes,
 * navigation OPENED).
 */
namespace GallaVik.Enum
{
    public enum DialogResult
    {
        None,
        Connect,
        Yes,

        APPLIED = Connect, OK = Connect,
        OPENED = Yes
    }
}
