namespace AntiCollision.Enum
{
    /// <summary>
    /// Defines the possible modes for the anti-collision screen.
    /// </summary>
    public enum AntiCollisionScreenMode
    {
        DeviceConfiguration = 0,
        OutputSettings = 1,
        FieldDrawing = 2,
        Monitoring = 3,
        Learning = 4,
        /// <summary>
        /// Sits apart from the ordered values 0 to 4 so it cannot collide with a new mode added
        /// after them.
        /// </summary>
        All = 99,

        // 003 names the screens DeviceSetting/OutputSetting/FieldSetting/Monitoring/TeachIn and
        // uses Unknown and FullApply for all of them; 002 tests Basic/OutputSettings/Monitoring,
        // each with a catch-all name (FalseScreenMode, NotSet, Default), resets with Basic,
        // OutputSettings and Reset from the monitoring screen, and the field editor's
        // DeviceEditor toggles the field drawing's Apply.
        DeviceSetting = DeviceConfiguration, Basic = DeviceConfiguration,
        OutputSetting = OutputSettings,
        FieldSetting = FieldDrawing, DeviceEditor = FieldDrawing,
        Reset = Monitoring,
        TeachIn = Learning,
        Unknown = All, FullApply = All, FalseScreenMode = All, NotSet = All, Default = All
    }
}
