namespace GallaVik.Enum
{
    /// <summary>
    /// Explicit values start at one, so zero (default) matches no member.
    /// </summary>
    public enum Types
    {
        Rawdata = 1,
        Navigation = 2,
        Anticollision = 3
    }
}
