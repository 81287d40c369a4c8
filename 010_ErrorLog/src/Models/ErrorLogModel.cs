/*
 * Holds one row of the error log table and of the saved CSV: the serial number, the error code and
 * the day it was logged, the firmware version of the sensor, and the error's name and recommended
 * fix from the code table.
 */
namespace ErrorLog.Models
{
    public class ErrorLogModel
    {
        public int Sno { get; set; }
        public string ErrorCode { get; set; }
        public string ErrorDate { get; set; }
        public string ErrorHardwareVersion { get; set; }
        public string ErrorName { get; set; }
        public string ErrorSolution { get; set; }
    }
}
