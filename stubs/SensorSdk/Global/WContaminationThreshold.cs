/*
 * Stands in for the sensor vendor's window contamination thresholds; it is not the vendor's code.
 * Warning and Error are percentages. Two thresholds are equal when both values are.
 */
public class WContaminationThreshold
{
    public WContaminationThreshold()
    {
    }

    public WContaminationThreshold(WContaminationThreshold toCopy)
    {
        Error = toCopy.Error;
        Warning = toCopy.Warning;
    }

    public int Error { get; set; }

    public int Warning { get; set; }

    public static bool operator ==(WContaminationThreshold pComp1, WContaminationThreshold pComp2)
    {
        if (ReferenceEquals(pComp1, pComp2))
        {
            return true;
        }
        if (pComp1 is null || pComp2 is null)
        {
            return false;
        }
        return pComp1.Error == pComp2.Error && pComp1.Warning == pComp2.Warning;
    }

    public static bool operator !=(WContaminationThreshold pComp1, WContaminationThreshold pComp2)
    {
        return !(pComp1 == pComp2);
    }

    public override bool Equals(object obj)
    {
        return obj is WContaminationThreshold other && this == other;
    }

    public override int GetHashCode()
    {
        return (Error * 397) ^ Warning;
    }
}
