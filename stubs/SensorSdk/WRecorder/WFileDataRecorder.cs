/*
 * Stands in for the sensor vendor's file data recorder; it is not the vendor's code. Attached to
 * a sensor as its DataRecorder, it writes every frame the sensor delivers to its file while
 * recording, hands the file's frames back one per RetrieveRawData call while playing, and exports
 * them as CSV. The file is the stand-in's own binary format: a header, then per frame the point
 * count and per point index, angle, distance, intensity and timestamp.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using WEnumerations;
using WSensorData;
using WUtils;

namespace WRecorder
{
    public class WFileDataRecorder
    {
        private const int Magic = 0x52445353;
        private const int FormatVersion = 1;
        private const int PointBytes = sizeof(int) + 4 * sizeof(double);

        private readonly object _sync = new object();
        private readonly string _filePath;
        private BinaryWriter _writer;
        private BinaryReader _reader;
        private RecorderStatus _status = RecorderStatus.Idle;
        private ulong _totalFrame;
        private ulong _currentFramePosition;

        public WFileDataRecorder(string filePath)
        {
            _filePath = filePath;
            _totalFrame = CountFrames();
        }

        public RecorderStatus Status
        {
            get
            {
                lock (_sync)
                {
                    return _status;
                }
            }
        }

        public ulong TotalFrame
        {
            get
            {
                lock (_sync)
                {
                    return _totalFrame;
                }
            }
        }

        public ulong CurrentFramePosition
        {
            get
            {
                lock (_sync)
                {
                    return _currentFramePosition;
                }
            }
        }

        /// <summary>Starts a new recording in the file, replacing what it held.</summary>
        public void Record()
        {
            lock (_sync)
            {
                CloseFile();
                _writer = new BinaryWriter(new FileStream(_filePath, FileMode.Create, FileAccess.Write, FileShare.Read));
                _writer.Write(Magic);
                _writer.Write(FormatVersion);
                _totalFrame = 0;
                _currentFramePosition = 0;
                _status = RecorderStatus.Recording;
            }
        }

        /// <summary>Plays from the start, or goes on after a pause.</summary>
        public void Play()
        {
            lock (_sync)
            {
                if (_status == RecorderStatus.Paused && _reader != null)
                {
                    _status = RecorderStatus.Playing;
                    return;
                }
                if (_status == RecorderStatus.Recording)
                {
                    return;
                }
                CloseFile();
                _reader = OpenForReading();
                _currentFramePosition = 0;
                _status = _reader == null ? RecorderStatus.Idle : RecorderStatus.Playing;
            }
        }

        public void Pause()
        {
            lock (_sync)
            {
                if (_status == RecorderStatus.Playing)
                {
                    _status = RecorderStatus.Paused;
                }
            }
        }

        /// <summary>Ends recording or playing and closes the file.</summary>
        public void Stop()
        {
            lock (_sync)
            {
                CloseFile();
                _status = RecorderStatus.Idle;
            }
        }

        /// <summary>One line per point; distances in mm, or in inches for the imperial unit.</summary>
        public void ExportToCsv(string csvPath, MeasurmentUnit unit)
        {
            lock (_sync)
            {
                bool inches = unit == MeasurmentUnit.Imperial;
                using (BinaryReader reader = OpenForReading())
                using (var csv = new StreamWriter(csvPath, false, Encoding.UTF8))
                {
                    csv.WriteLine("Frame,Index,Angle,Distance" + (inches ? " (in)" : " (mm)") + ",Intensity,Timestamp");
                    long frame = 0;
                    WRawData data;
                    while (reader != null && (data = ReadFrame(reader)) != null)
                    {
                        frame++;
                        for (int i = 0; i < data.Distances.Count; i++)
                        {
                            double distance = inches ? data.Distances[i] / 25.4 : data.Distances[i];
                            csv.WriteLine(string.Join(",",
                                frame.ToString(CultureInfo.InvariantCulture),
                                data.Indexes[i].ToString(CultureInfo.InvariantCulture),
                                data.Angles[i].ToString(CultureInfo.InvariantCulture),
                                distance.ToString(CultureInfo.InvariantCulture),
                                data.Intensities[i].ToString(CultureInfo.InvariantCulture),
                                data.Timestamps[i].ToString(CultureInfo.InvariantCulture)));
                        }
                    }
                }
            }
        }

        /// <summary>Whether the sensor's frames come from this recorder rather than the device.</summary>
        internal bool IsReplaying()
        {
            RecorderStatus status = Status;
            return status == RecorderStatus.Playing || status == RecorderStatus.Paused || status == RecorderStatus.ReachedEnd;
        }

        /// <summary>Writes a frame the sensor delivered, while recording.</summary>
        internal void Append(WRawData data)
        {
            lock (_sync)
            {
                if (_status != RecorderStatus.Recording)
                {
                    return;
                }
                _writer.Write(data.Distances.Count);
                for (int i = 0; i < data.Distances.Count; i++)
                {
                    _writer.Write(data.Indexes[i]);
                    _writer.Write(data.Angles[i]);
                    _writer.Write(data.Distances[i]);
                    _writer.Write(data.Intensities[i]);
                    _writer.Write(data.Timestamps[i]);
                }
                _writer.Flush();
                _totalFrame++;
                _currentFramePosition = _totalFrame;
            }
        }

        /// <summary>
        /// The next recorded frame while playing; an empty frame when paused or at the end, where
        /// the recorder goes idle, so the sensor's own frames come back and Play starts over.
        /// </summary>
        internal WRawData NextFrame()
        {
            lock (_sync)
            {
                if (_status != RecorderStatus.Playing)
                {
                    return new WRawData();
                }
                WRawData data = ReadFrame(_reader);
                if (data == null)
                {
                    CloseFile();
                    _status = RecorderStatus.Idle;
                    return new WRawData();
                }
                _currentFramePosition++;
                return data;
            }
        }

        private BinaryReader OpenForReading()
        {
            if (string.IsNullOrEmpty(_filePath) || !File.Exists(_filePath))
            {
                return null;
            }
            var reader = new BinaryReader(new FileStream(_filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            if (reader.BaseStream.Length < 2 * sizeof(int) || reader.ReadInt32() != Magic || reader.ReadInt32() != FormatVersion)
            {
                reader.Dispose();
                return null;
            }
            return reader;
        }

        private static WRawData ReadFrame(BinaryReader reader)
        {
            Stream stream = reader.BaseStream;
            if (stream.Length - stream.Position < sizeof(int))
            {
                return null;
            }
            int count = reader.ReadInt32();
            if (count < 0 || stream.Length - stream.Position < (long)count * PointBytes)
            {
                return null;
            }
            var indexes = new List<int>(count);
            var angles = new List<double>(count);
            var distances = new List<double>(count);
            var intensities = new List<double>(count);
            var timestamps = new List<double>(count);
            for (int i = 0; i < count; i++)
            {
                indexes.Add(reader.ReadInt32());
                angles.Add(reader.ReadDouble());
                distances.Add(reader.ReadDouble());
                intensities.Add(reader.ReadDouble());
                timestamps.Add(reader.ReadDouble());
            }
            return new WRawData(distances, angles, intensities, timestamps, indexes);
        }

        private ulong CountFrames()
        {
            ulong frames = 0;
            using (BinaryReader reader = OpenForReading())
            {
                if (reader == null)
                {
                    return 0;
                }
                Stream stream = reader.BaseStream;
                while (stream.Length - stream.Position >= sizeof(int))
                {
                    int count = reader.ReadInt32();
                    long bytes = (long)count * PointBytes;
                    if (count < 0 || stream.Length - stream.Position < bytes)
                    {
                        break;
                    }
                    stream.Seek(bytes, SeekOrigin.Current);
                    frames++;
                }
            }
            return frames;
        }

        private void CloseFile()
        {
            _writer?.Dispose();
            _writer = null;
            _reader?.Dispose();
            _reader = null;
        }
    }
}
