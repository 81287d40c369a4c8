/// <summary>Describes <see alt="LedColor" /> color constants.</summary>
public enum LedColor { Black, Red, Green, Orange, Blue, NOCOLOR = Black, RED = Red, GREEN = Green, ORANGE = Orange, BLUE = Blue }
