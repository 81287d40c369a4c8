/*
 * Plain data holder for one row describing a connection, pairing a label and detail text with an
 * icon, a color string and a status string; OnPropertyChanged raises PropertyChanged for whatever
 * name the caller passes.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace NetworkSettings.Models
{
    public class ConnectionInfo
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public string Parameter { get; set; }
        public BitmapImage Icon { get; set; }
        public string Detail { get; set; }
        public string ConnectivityColor { get; set; }
        public string ActivityStatus { get; set; }
    }
}
