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

        // The steps of the connect wizards in 023: navigation, raw data, anticollision.
        NecessaryViewRequest = NecessaryView, RequireForDemo = NecessaryView, NECESSARY = NecessaryView,
        RealistaionDisplayed = VideoView, VideoProcedure = VideoView, VIDEO = VideoView,
        PerformConnection = IPPortView, IPAddressEntry = IPPortView, SENSOR_INSPECTION = IPPortView
    }
}
