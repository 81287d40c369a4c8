/*
 * Stands in for the sensor vendor's communication exception; it is not the vendor's code. The
 * stand-in throws it when a device call is made without a connected link. TranslateCode is the
 * code the program turns into its "ERROR_BACKEND_<code>" text.
 */
using System;

namespace WToolboxException
{
    public class WCommunicationException : Exception
    {
        public WCommunicationException(string translateCode, string message)
            : base(message)
        {
            TranslateCode = translateCode;
        }

        public string TranslateCode { get; }
    }
}
