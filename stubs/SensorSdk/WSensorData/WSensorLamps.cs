/*
 * Stands in for the sensor vendor's lamp state; it is not the vendor's code. Led1 to Led3 are the
 * status lamps, Led4 the logo lamp.
 */
namespace WSensorData
{
    public class WSensorLamps
    {
        internal WSensorLamps(LedColor led1, LedColor led2, LedColor led3, LedColor led4)
        {
            Led1 = led1;
            Led2 = led2;
            Led3 = led3;
            Led4 = led4;
        }

        public LedColor Led1 { get; }

        public LedColor Led2 { get; }

        public LedColor Led3 { get; }

        public LedColor Led4 { get; }
    }
}
