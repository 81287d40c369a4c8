/*
 * Provides WPF ValidationRule classes that bindings run on user input, plus a helper for the
 * sensor name length. Each rule turns the value into text with ToString and answers only valid or
 * invalid. The error message is always empty, so any message shown to the user must come from the
 * view.
 */
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Windows.Controls;

namespace GallaVik.Validation;

/// <summary>
/// Checks if the value is in the IP address format.
/// </summary>
public class IP_Address_Validation : ValidationRule
{
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        // IPAddress.TryParse accepts IPv6 text as well as dotted IPv4, so both pass this rule.
        // Dotted IPv4 text must have all four parts.
        string text = value.ToString();
        return IPAddress.TryParse(text, out IPAddress address) && (address.AddressFamily != AddressFamily.InterNetwork || text.Split('.').Length == 4) ? ValidationResult.ValidResult : new ValidationResult(false, string.Empty);
    }
}

/// <summary>
/// Checks if the value is in the correct range.
/// </summary>
public class MaxValueValidation : ValidationRule
{
    /// <summary>
    /// The maximum accepted value.
    /// </summary>
    public double MaxValue { get; set; } = double.MaxValue;

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        // For no inputs.
        if (value is null || string.IsNullOrWhiteSpace(value.ToString()))
        {
            return new ValidationResult(false, "");
        }

        // Parsing uses the binding's culture and NumberStyles.Float. This allows a sign, a decimal
        // separator and an exponent but no thousands separator: "1e3" reads as 1000, while "1,000"
        // fails in an English culture.
        if (!double.TryParse(value.ToString(), NumberStyles.Float, cultureInfo, out double numericalValue))
        {
            return new ValidationResult(false, "");
        }
        // The bound is inclusive: with MaxValue 100, the input 100 is valid and 100.5 is not.
        return numericalValue > MaxValue ? new ValidationResult(false, string.Empty) : ValidationResult.ValidResult;
    }
}

/// <summary>
/// Checks if the value is in the correct range.
/// </summary>
public class MinValueValidation : ValidationRule
{
    /// <summary>
    /// The minimum accepted value.
    /// </summary>
    public double MinValue { get; set; } = double.MinValue;

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        // For no inputs.
        if (value is null || string.IsNullOrWhiteSpace(value.ToString()))
        {
            return new ValidationResult(false, "");
        }

        if (!double.TryParse(value.ToString(), NumberStyles.Float, cultureInfo, out double numericalValue))
        {
            return new ValidationResult(false, "");
        }
        // The bound is inclusive here too: with MinValue 0, the input 0 passes and -0.1 fails.
        // Putting both rules on one binding forms a range.
        return numericalValue < MinValue ? new ValidationResult(false, string.Empty) : ValidationResult.ValidResult;
    }
}

/// <summary>
/// Check if the Port is in the recomended range.
/// </summary>
public class PortValidationRule : ValidationRule
{
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        int portMin = 1024;
        int portMax = 65535;

        if (int.TryParse(value.ToString(), out int port))
        {
            // Both ends are inclusive, so 1024 and 65535 pass while 80 and 65536 fail. Text that
            // is not a whole number, such as 8080.5, fails the parse.
            if (port < portMin || port > portMax)
            {
                return new ValidationResult(false, string.Empty);
            }

            return new ValidationResult(true, string.Empty);
        }
        else
        {
            return new ValidationResult(false, string.Empty);
        }
    }
}

public class TextFormatValidation : ValidationRule
{
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        // Only the space character is checked, so text that contains a tab still passes.
        if (value == null || value.ToString() == "" || value.ToString().Contains(" "))
        {
            return new ValidationResult(false, string.Empty);
        }

        return ValidationResult.ValidResult;
    }
}

public static class TextLengthFinder
{
    /// <summary>
    /// Find the maximum text length to be used in the sensor naming field,
    /// each character above 255 lowers it by one.
    /// </summary>
    public static int GetSensorNameMaxLength(string text)
    {
        // For example, a name made only of ASCII letters keeps the limit at 20, and a name with
        // three characters above code 255 gets a limit of 17.
        int baseMax = 20;
        foreach(char c in text)
        {
            if(c > 255)
            {
                baseMax--;
            }
        }
        return baseMax;
    }
}
