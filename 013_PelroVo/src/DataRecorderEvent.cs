using GallaVik.Recorder;
using Prism.Events;

namespace PelroVo
{
    public class DataRecorderEvent : PubSubEvent<RecorderInfo>
    {
        /// <summary>
        /// Prism event whose payload is a RecorderInfo; subscribers all receive the same instance
        /// from the publisher.
        /// </summary>
        public DataRecorderEvent() { }
    }
}
