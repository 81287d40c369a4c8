/*
 * Stands in for the sensor vendor's result of a setting; it is not the vendor's code. Result is
 * true when the sensor accepted the value.
 */
public class WConfigurationResult
{
    public WConfigurationResult()
    {
    }

    internal WConfigurationResult(bool result)
    {
        Result = result;
    }

    public bool Result { get; set; }
}
