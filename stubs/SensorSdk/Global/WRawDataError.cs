/*
 * Stands in for one entry of the sensor vendor's error log; it is not the vendor's code.
 * ErrorDate is the day of the sensor's running time the error happened on.
 */
public class WRawDataError
{
    internal WRawDataError(uint errorCode, int errorDate)
    {
        ErrorCode = errorCode;
        ErrorDate = errorDate;
    }

    public uint ErrorCode { get; }

    public int ErrorDate { get; }
}
