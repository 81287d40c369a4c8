/*
 * Stands in for the sensor vendor's network settings; it is not the vendor's code. Addresses are
 * text; a null MacAddress on a write keeps the sensor's own.
 */
public class WNetworkInformation
{
    public WNetworkInformation()
    {
    }

    public string IpAddress { get; set; }

    public string SubnetMask { get; set; }

    public string Gateway { get; set; }

    public string MacAddress { get; set; }

    public int IpPort { get; set; }
}
