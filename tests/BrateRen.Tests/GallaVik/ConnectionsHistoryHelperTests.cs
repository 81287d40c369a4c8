/*
 * Tests of GallaVik.Wizard.ConnectionsHistoryHelper on a history file in a temporary folder, also
 * with the connection details the panels store in it.
 */
using System;
using System.IO;
using GallaVik.Connection;
using GallaVik.Enum;
using GallaVik.Wizard;
using Xunit;

namespace BrateRen.Tests.GallaVik
{
    public class ConnectionsHistoryHelperTests : IDisposable
    {
        public class Entry : IComparable<Entry>
        {
            public string Ip { get; set; }
            public string Name { get; set; }
            public int CompareTo(Entry other) => string.Compare(Ip, other.Ip, StringComparison.Ordinal);
        }

        public class Sensor : IComparable<Sensor>
        {
            public int SensorIdentifier { get; set; }
            public ConnectionInformation ConnectionInformation { get; set; } = new ConnectionInformation();
            public ProjectModel SensorModel { get; set; }
            public int CompareTo(Sensor other) => SensorIdentifier.CompareTo(other.SensorIdentifier);
        }

        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public ConnectionsHistoryHelperTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void MissingFileGivesAnEmptyListAndNoUpdate()
        {
            var helper = new ConnectionsHistoryHelper<Entry>(_folder);
            Assert.Empty(helper.HistoryList());
            Assert.Null(helper.GetItemByIdentifier(new Entry { Ip = "a" }));

            helper.UpdateHistoryItem(new Entry { Ip = "a" });
            Assert.False(File.Exists(_folder + "history.hst"));
        }

        [Fact]
        public void ConnectionDetailsAndProductReadBackUnderEveryPartsNames()
        {
            var helper = new ConnectionsHistoryHelper<Sensor>(_folder);
            var sensor = new Sensor { SensorIdentifier = 7, SensorModel = ProjectModel.Rod300 };
            sensor.ConnectionInformation.ProductType = ProjectModel.Rod300;
            sensor.ConnectionInformation.ConnectionType = ProjectConnectionType.TcpIp;
            sensor.ConnectionInformation.Status = ConnectionStatus.Success;
            sensor.ConnectionInformation.EthernetConnectionInfo.Ip = "192.168.1.2";
            sensor.ConnectionInformation.EthernetConnectionInfo.Port = 3050;
            sensor.ConnectionInformation.UsbConnectionInfo.VendorId = 6525;
            sensor.ConnectionInformation.UsbConnectionInfo.ProductId = 1028;
            helper.AddToHistory(sensor);

            var read = helper.GetItemByIdentifier(new Sensor { SensorIdentifier = 7 });
            Assert.Equal(ProjectModel.ROD300, read.SensorModel);
            Assert.Equal(ProjectModel.ROD300, read.ConnectionInformation.ProductType);
            Assert.Equal(ProjectConnectionType.ETHERNET, read.ConnectionInformation.ConnectionType);
            Assert.Equal(ConnectionStatus.Connected, read.ConnectionInformation.Status);
            Assert.Equal("192.168.1.2", read.ConnectionInformation.EthernetConnectionInfo.Ip);
            Assert.Equal(3050, read.ConnectionInformation.EthernetConnectionInfo.Port);
            Assert.Equal(6525u, read.ConnectionInformation.UsbConnectionInfo.VendorId);
            Assert.Equal(1028u, read.ConnectionInformation.UsbConnectionInfo.ProductId);
        }

        [Fact]
        public void AddUpdateGetAndDeleteWorkOnTheFile()
        {
            var helper = new ConnectionsHistoryHelper<Entry>(_folder);
            helper.AddToHistory(new Entry { Ip = "a", Name = "one" });
            helper.AddToHistory(new Entry { Ip = "b", Name = "two" });
            helper.AddToHistory(new Entry { Ip = "a", Name = "three" });
            Assert.True(File.Exists(_folder + "history.hst"));
            Assert.Equal(3, helper.HistoryList().Count);

            helper.UpdateHistoryItem(new Entry { Ip = "a", Name = "new" });
            Assert.All(helper.HistoryList().FindAll(e => e.Ip == "a"), e => Assert.Equal("new", e.Name));
            Assert.Equal("two", helper.GetItemByIdentifier(new Entry { Ip = "b" }).Name);

            helper.DeleteItemByIdentifier(new Entry { Ip = "a" });
            var left = helper.HistoryList();
            Assert.Equal(2, left.Count);
            Assert.Equal("b", left[0].Ip);
            Assert.Equal("a", left[1].Ip);
        }
    }
}
