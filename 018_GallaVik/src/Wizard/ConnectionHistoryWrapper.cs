/*
 * Describes one remembered sensor connection: its name, identifier, connection details, model,
 * picture and the time of its last connection. Entries are compared only by SensorIdentifier.
 * ConnectionsHistoryHelper uses that comparison to find, replace and delete entries, so two
 * wrappers with equal identifiers count as the same sensor even when every other field differs.
 */
using GallaVik.Connection;
using GallaVik.Enum;
using System;
using Newtonsoft.Json;
using System.Windows.Media.Imaging;

namespace GallaVik.Wizard
{
    /// <summary>
    /// wrapper class that holds all the  information needed when displaying a connection in the history
    /// </summary>
    public class ConnectionHistoryWrapper : IComparable<ConnectionHistoryWrapper>
    {

        public string SensorName { get; set; }


        /// <summary>
        /// sensor identifier (os dependent) based on serial number or mac adress
        /// </summary>
        public int SensorIdentifier { get; set; } = -1;

        /// <summary>
        /// sensor connection information <see cref="ConnectionInformation"/>
        /// </summary>
        public ConnectionInformation ConnectionInformation { get; set; } = new ConnectionInformation();

        /// <summary>
        /// sesnor image
        /// </summary>
        [JsonIgnore]
        public BitmapImage Image { get; set; }

        /// <summary>
        /// sensore model <see cref="ProjectModel"/>
        /// </summary>
        public ProjectModel SensorModel { get; set; }

        /// <summary>
        /// the date of the last connection
        /// </summary>
        public DateTime LastConnectionDate { get; set; }

        /// <summary>
        /// The comparison is made using the identifier
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(ConnectionHistoryWrapper other)
        {
            // Ordering follows the integer identifier, so an entry left at its initial -1 sorts
            // before any entry whose identifier is zero or more.
            return SensorIdentifier.CompareTo(other.SensorIdentifier);
        }
    }
}
