/*
 * Holds a bindable minimum and maximum of any type, notifying bound views only when an assigned
 * value differs from the stored one.
 */
using Prism.Mvvm;

namespace NavigationDeviceConfiguration.Data
{
    public class Boundary<T> : BindableBase
    {
        private T _minimum;

        public T Minimum
        {
            get => _minimum;
            set
            {
                if (_minimum.Equals(value)) return;
                _minimum = value;
                // A null property name tells bindings that every property may have changed, so
                // both bounds refresh.
                RaisePropertyChanged(null);
            }
        }

        private T _maximum;

        public T Maximum
        {
            get => _maximum;
            set
            {
                if (_maximum.Equals(value)) return;
                _maximum = value;
                RaisePropertyChanged(null);
            }
        }
    }
}
