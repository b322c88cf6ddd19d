// Stand-in for the imobiledevice-net device library, which no registry here serves, and for the
// device itself, which these machines lack. It holds only what the device watch calls; a device
// connects or goes only when its caller says so.
using System;
using System.Collections.Generic;

namespace iMobileDevice.iDevice
{
    public enum iDeviceEventType
    {
        DeviceAdd,
        DeviceRemove
    }

    public record iDeviceEvent(iDeviceEventType Type, string Udid);

    public class iDeviceApi
    {
        private readonly HashSet<string> Connected = new HashSet<string>();
        private event Action<iDeviceEvent>? DeviceEvent;

        /// <summary>
        /// The callback hears of every device connected now, then of each that comes or goes.
        /// </summary>
        public void Subscribe(Action<iDeviceEvent> callback)
        {
            DeviceEvent += callback;
            foreach (var udid in Connected)
            {
                callback(new iDeviceEvent(iDeviceEventType.DeviceAdd, udid));
            }
        }

        public void Connect(string udid)
        {
            if (Connected.Add(udid))
            {
                DeviceEvent?.Invoke(new iDeviceEvent(iDeviceEventType.DeviceAdd, udid));
            }
        }

        public void Disconnect(string udid)
        {
            if (Connected.Remove(udid))
            {
                DeviceEvent?.Invoke(new iDeviceEvent(iDeviceEventType.DeviceRemove, udid));
            }
        }
    }
}
