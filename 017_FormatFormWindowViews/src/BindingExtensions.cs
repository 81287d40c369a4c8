using System.Windows.Data;

namespace FormatFormWindow.Views
{
    public static class BindingExtensions
    {
        /// <summary>
        /// Builds a new binding from the listed properties only. ValidationRules, ElementName and
        /// RelativeSource are not copied, so a clone starts without validation rules.
        /// </summary>
        public static Binding Clone(this Binding binding)
        {
            return new Binding
            {
                Path = binding.Path,
                Source = binding.Source,
                Mode = binding.Mode,
                UpdateSourceTrigger = binding.UpdateSourceTrigger,
                Converter = binding.Converter,
                ConverterParameter = binding.ConverterParameter,
                ConverterCulture = binding.ConverterCulture,
                StringFormat = binding.StringFormat,
                ValidatesOnDataErrors = binding.ValidatesOnDataErrors,
                ValidatesOnExceptions = binding.ValidatesOnExceptions,
                NotifyOnValidationError = binding.NotifyOnValidationError,
                NotifyOnSourceUpdated = binding.NotifyOnSourceUpdated,
                NotifyOnTargetUpdated = binding.NotifyOnTargetUpdated,
                FallbackValue = binding.FallbackValue,
                TargetNullValue = binding.TargetNullValue
            };
        }
    }
}
