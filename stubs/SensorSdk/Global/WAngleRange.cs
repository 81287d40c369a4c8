/*
 * Stands in for the sensor vendor's scanning angle range; it is not the vendor's code. Start and
 * Stop are in hundredths of a degree. Two ranges are equal when both bounds are.
 */
public class WAngleRange
{
    public WAngleRange()
    {
    }

    public WAngleRange(WAngleRange toCopy)
    {
        Start = toCopy.Start;
        Stop = toCopy.Stop;
    }

    public int Start { get; set; }

    public int Stop { get; set; }

    public static bool operator ==(WAngleRange pComp1, WAngleRange pComp2)
    {
        if (ReferenceEquals(pComp1, pComp2))
        {
            return true;
        }
        if (pComp1 is null || pComp2 is null)
        {
            return false;
        }
        return pComp1.Start == pComp2.Start && pComp1.Stop == pComp2.Stop;
    }

    public static bool operator !=(WAngleRange pComp1, WAngleRange pComp2)
    {
        return !(pComp1 == pComp2);
    }

    public override bool Equals(object obj)
    {
        return obj is WAngleRange other && this == other;
    }

    public override int GetHashCode()
    {
        return (Start * 397) ^ Stop;
    }
}
