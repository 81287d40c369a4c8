/*
 * Test of the contamination window (007): once the connected sensor has scanned, the gauge shows
 * the contamination its window reports, area by area.
 */
using System.Linq;
using ContaminationWindow.ViewModels;
using GallaVik.Connection;
using GallaVik.Enum;
using GallaVik.Singletons;
using WCommunication;
using WEnumerations;
using Xunit;

namespace BrateRen.Tests.Dialogs
{
    public class ContaminationWindowTests
    {
        [Fact]
        public void TheGaugeShowsTheContaminationTheWindowGatheredWhileScanning()
        {
            WRawDataSensor sensor = RawDataSingleton.Instance.Sensor;
            sensor.Communication = new WEthernetCommunication(new WEthernetSettings("127.0.0.1", 8080, 8080));
            sensor.Initialize();
            sensor.SetAngularResolution(AngularResolution.x025);
            sensor.SendMdi();
            AppState.Instance.SelectedDevice = new ConnectionInformation { ProductType = ProjectModel.RAWDATA };
            var gauge = new ContaminationWindowViewModel(null, null);

            for (int scan = 0; scan < 70; scan++)
            {
                sensor.RetrieveRawData();
            }
            gauge.UpdateSensorData();

            using (WContaminationStatus status = sensor.GetContaminationStatus())
            {
                Assert.True(status.DataLeft > 0);
                Assert.Equal(new[] { status.DataLeft, status.DataMiddle, status.DataRight }, gauge.TxValues.Where((value, segment) => segment % 44 == 0).Select(value => (int)value));
                Assert.Equal(new[] { status.Z1, status.Z2, status.Z3, status.Z4, status.Z5, status.Z6 }, gauge.RxValues.Where((value, segment) => segment % 22 == 0).Select(value => (int)value));
            }
            sensor.Communication.Disconnect();
        }
    }
}
