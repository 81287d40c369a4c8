/*
 * Tests that the recorder states the raw-data graph (024) publishes by casting the sensor
 * recorder's status by number are the graph's own names, which the shared enum joins to the names
 * of the menu (020) and of the raw-data panel (025, locked while RECORDING, freed on Ready).
 */
using GallaVik.Enum;
using WEnumerations;
using Xunit;

namespace BrateRen.Tests.RawData
{
    public class RecorderStatusJoinTests
    {
        // The cast of RawdataDataVisualizationViewModel.RecorderEventHandler.
        private static RecorderStatusEnum Published(RecorderStatus status) => (RecorderStatusEnum)status.GetHashCode();

        [Fact]
        public void TheRecordersStatusCastByNumberIsTheGraphsName()
        {
            Assert.Equal(RecorderStatusEnum.SUSPENDED, Published(RecorderStatus.Idle));
            Assert.Equal(RecorderStatusEnum.Ready, Published(RecorderStatus.Idle));
            Assert.Equal(RecorderStatusEnum.RECORDING, Published(RecorderStatus.Recording));
            Assert.Equal(RecorderStatusEnum.PLAYING, Published(RecorderStatus.Playing));
            Assert.NotEqual(RecorderStatusEnum.RECORDING, Published(RecorderStatus.Playing));
            Assert.Equal(RecorderStatusEnum.PAUSED, Published(RecorderStatus.Paused));
            Assert.Equal(RecorderStatusEnum.REACHED_END, Published(RecorderStatus.ReachedEnd));
        }
    }
}
