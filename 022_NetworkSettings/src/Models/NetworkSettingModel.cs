/*
 * One editable row of the settings grid. The Detail setter runs the row's ValidationRule, stores
 * only accepted text, and sets IsValid and the text brush to match. A rejected value throws
 * ArgumentException, which the grid's ValidatesOnExceptions binding shows as a validation error
 * while the previous text stays stored.
 */
using LanguageSupport.Properties;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NetworkSettings.Models
{
    public class NetworkSettingModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public string Parameter { get; set; }
        private string _detail;

        /// <summary>
        /// IsValid is reset to true first, so only the current value decides it; with no rule,
        /// every value is stored unchecked.
        /// </summary>
        public string Detail
        {
            get => _detail;
            set
            {
                IsValid = true;
                if (Validation != null)
                {
                    var valRes = Validation.Validate(value, Resources.Culture);
                    if (valRes.IsValid)
                    {
                        _detail = value;
                        ForegroundColor = (SolidColorBrush)Application.Current.Resources["PrimaryTextColor"];

                    }
                    else
                    {
                        IsValid = false;
                        ForegroundColor = Brushes.Red;

                        // Throwing keeps _detail at its last accepted value, while IsValid and the
                        // red brush still record the rejection.
                        throw new ArgumentException();
                    }

                }
                else
                {
                    _detail = value;
                }
            }
        }
        public ValidationRule Validation { get; set; }
        public bool IsValid { get; set; }

        private Brush _foregroundColor;
        public Brush ForegroundColor
        {
            get => _foregroundColor;
            set
            {
                if (_foregroundColor == value)
                    return;

                _foregroundColor = value;
                OnPropertyChanged(null);
            }
        }

        public bool IsReadOnly { get; set; }
    }
}
