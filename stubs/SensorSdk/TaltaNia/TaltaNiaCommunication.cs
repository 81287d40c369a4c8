/*
 * Stands in for the sensor vendor's link to a sensor; it is not the vendor's code. Opening it
 * (through a sensor's Initialize) binds it to that sensor's in-process stand-in device; the link
 * itself is checked by the subclass (an address must parse, a USB device must be listed). While
 * open it reports Connected through CommunicationEvent right away and then every half second, with
 * one channel per transport; Disconnect reports Disconnected once. Events come from a worker
 * thread, one at a time; an exception in a handler does not reach the link.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using WEnumerations;
using WUtils;

namespace TaltaNia
{
    public abstract unsafe class TaltaNiaCommunication
    {
        private const int ReportMilliseconds = 500;

        private readonly object _sync = new object();
        private readonly object _raiseSync = new object();
        private readonly BaseCommunication* _native;
        private Timer _timer;
        private SimulatedDevice _device;
        private bool _connected;

        internal TaltaNiaCommunication()
        {
            _native = (BaseCommunication*)Module1.@new((ulong)sizeof(BaseCommunication));
        }

        ~TaltaNiaCommunication()
        {
            Module1.delete(_native, (ulong)sizeof(BaseCommunication));
        }

        public event CommunicationEventHandler CommunicationEvent;

        /// <summary>The native link object, as the first commit's WAgvSensor hands it to the native sensor.</summary>
        public BaseCommunication* __n8f2a9749a834322b4fcb0db0
        {
            get
            {
                return _native;
            }
        }

        public bool IsConnected()
        {
            lock (_sync)
            {
                return _connected;
            }
        }

        public void Disconnect()
        {
            SimulatedDevice device;
            lock (_sync)
            {
                if (!_connected)
                {
                    return;
                }
                _connected = false;
                _timer?.Dispose();
                _timer = null;
                device = _device;
                _device = null;
                _native->Status = (int)ConnectionStatusEnum.Disconnected;
            }
            lock (device.Sync)
            {
                device.MdiSending = false;
            }
            ThreadPool.QueueUserWorkItem(_ => Raise(new WCommunicationStatus(ConnectionStatusEnum.Disconnected, Channels(null))));
        }

        /// <summary>Null when the link can be opened, otherwise why not.</summary>
        internal abstract string CheckLink();

        /// <summary>Called once the link is open, so the device learns how it was reached.</summary>
        internal virtual void Reached(SimulatedDevice device)
        {
        }

        /// <summary>Whether this link is open to the given device.</summary>
        internal bool IsConnectedTo(SimulatedDevice device)
        {
            lock (_sync)
            {
                return _connected && _device == device;
            }
        }

        internal WCommunicationStatus Open(SimulatedDevice device)
        {
            string problem = CheckLink();
            if (problem != null)
            {
                var failed = new WCommunicationStatus(ConnectionStatusEnum.Error, Channels(null));
                lock (_sync)
                {
                    _native->Status = (int)ConnectionStatusEnum.Error;
                }
                ThreadPool.QueueUserWorkItem(_ => Raise(failed));
                return failed;
            }

            lock (device.Sync)
            {
                Reached(device);
            }
            lock (_sync)
            {
                _device = device;
                _connected = true;
                _native->Status = (int)ConnectionStatusEnum.Connected;
                _timer?.Dispose();
                _timer = new Timer(_ => Report(), null, 0, ReportMilliseconds);
            }
            return new WCommunicationStatus(ConnectionStatusEnum.Connected, Channels(device));
        }

        private void Report()
        {
            lock (_raiseSync)
            {
                SimulatedDevice device;
                lock (_sync)
                {
                    if (!_connected)
                    {
                        return;
                    }
                    device = _device;
                }
                RaiseLocked(new WCommunicationStatus(ConnectionStatusEnum.Connected, Channels(device)));
            }
        }

        private void Raise(WCommunicationStatus status)
        {
            lock (_raiseSync)
            {
                RaiseLocked(status);
            }
        }

        private void RaiseLocked(WCommunicationStatus status)
        {
            CommunicationEventHandler handlers = CommunicationEvent;
            if (handlers == null)
            {
                return;
            }
            foreach (CommunicationEventHandler handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(this, status);
                }
                catch (Exception)
                {
                    // A failing subscriber must not stop the link or the other subscribers.
                }
            }
        }

        /// <summary>A TCP and a UDP channel; data flows on both while the device sends measurements.</summary>
        private static List<WChannelStatus> Channels(SimulatedDevice device)
        {
            DataAvailabilityEnum availability = DataAvailabilityEnum.NoDataAvailable;
            if (device != null)
            {
                lock (device.Sync)
                {
                    availability = device.MdiSending ? DataAvailabilityEnum.DataAvailable : DataAvailabilityEnum.NoDataAvailable;
                }
            }
            return new List<WChannelStatus>
            {
                new WChannelStatus(ChannelTypeEnum.Tcp, availability),
                new WChannelStatus(ChannelTypeEnum.Udp, availability)
            };
        }
    }
}
