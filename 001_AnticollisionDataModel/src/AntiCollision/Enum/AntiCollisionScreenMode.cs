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
        All = 99
    }
}
