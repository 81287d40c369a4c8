/*
 * Stands in for the sensor vendor's LED switches of the raw data and navigation sensors; it is not
 * the vendor's code. Two values are equal when both switches are.
 */
public class WSensorLeds
{
    public WSensorLeds()
    {
    }

    public WSensorLeds(WSensorLeds toCopy)
    {
        StatusLed = toCopy.StatusLed;
        LogoLed = toCopy.LogoLed;
    }

    public bool StatusLed { get; set; }

    public bool LogoLed { get; set; }

    public static bool operator ==(WSensorLeds pComp1, WSensorLeds pComp2)
    {
        if (ReferenceEquals(pComp1, pComp2))
        {
            return true;
        }
        if (pComp1 is null || pComp2 is null)
        {
            return false;
        }
        return pComp1.StatusLed == pComp2.StatusLed && pComp1.LogoLed == pComp2.LogoLed;
    }

    public static bool operator !=(WSensorLeds pComp1, WSensorLeds pComp2)
    {
        return !(pComp1 == pComp2);
    }

    public override bool Equals(object obj)
    {
        return obj is WSensorLeds other && this == other;
    }

    public override int GetHashCode()
    {
        return (StatusLed ? 1 : 0) | (LogoLed ? 2 : 0);
    }
}
