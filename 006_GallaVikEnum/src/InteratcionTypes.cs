namespace GallaVik.Enum
{
    /// <summary>
    /// Wizard views; None is the default zero value when no view is chosen.
    /// </summary>
    public enum InteratcionTypes
    {
        None,
        NecessaryView,
        VideoView,
        IPPortView,
    }
}
