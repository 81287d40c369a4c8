/*
 * Holds the recorder's current and previous status, its total frame count and its current frame
 * position. It only stores these values and checks nothing.
 */
using GallaVik.Enum;

namespace GallaVik.Recorder
{
    /// <summary>
    /// This class is used tp hold info that the recorder might need.
    /// </summary>
    public class RecorderInfo
    {
        public RecorderInfo()
        {
        }

        public RecorderStatusEnum ActualStatus { get; set; }

        public RecorderStatusEnum PreviousStatus { get; set; }

        public long TotalFrame { get; set; }

        public long CurrentFramePosition { get; set; }
    }
}
