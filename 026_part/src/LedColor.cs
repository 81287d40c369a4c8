/// <summary>Describes <see alt="LedColor" /> color constants.</summary>
public enum LedColor { Black, Red, Green, Orange, Blue }
