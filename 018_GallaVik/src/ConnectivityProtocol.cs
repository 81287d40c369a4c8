/*
 * Holds the list of connection types offered to the user and the one currently chosen, and raises
 * PropertyChanged so WPF bindings refresh. The list starts with the descriptions of the EtherNet
 * and USB enum values, read through EnumDescConverter. SelectedConnectivity stays null until a
 * binding or caller sets it.
 */
using GallaVik.Converter;
using GallaVik.Enum;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace GallaVik
{
    public class ConnectivityProtocol : INotifyPropertyChanged
    {

        private static ObservableCollection<string> LoadConnectivityItems()
        {
            // Builds the display strings in a fixed order, with the EtherNet description first, so
            // index 0 of the list is the Ethernet entry.
            return new ObservableCollection<string> { EnumDescConverter.GetDescription(ImperialEnum.EtherNet), EnumDescConverter.GetDescription(ImperialEnum.USB) };
        }

        private ObservableCollection<string> _connectivityItems = LoadConnectivityItems();
        public event PropertyChangedEventHandler? PropertyChanged;

        public void OnPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public ObservableCollection<string> ConnectivityItems
        {
            get => _connectivityItems;
            set
            {
                if (_connectivityItems != value)
                {
                    _connectivityItems = value;
                    // No name is passed, so the event carries null, which WPF treats as all
                    // properties having changed.
                    OnPropertyChanged();
                }
            }
        }

        private string selectedConnectivity;
        public string SelectedConnectivity
        {
            get => selectedConnectivity;
            set
            {
                if (selectedConnectivity != value)
                {
                    selectedConnectivity = value;
                    OnPropertyChanged();
                }
            }
        }


    }
}
