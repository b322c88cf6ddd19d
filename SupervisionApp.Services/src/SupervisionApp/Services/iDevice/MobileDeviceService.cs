/*
 * Mirrors the connected devices into one observable collection that lives as long as the service.
 * The constructor subscribes to the device library, and each add or remove event updates the list.
 * Callers of GetObservableDeviceList always get that same collection, so bindings follow changes
 * without asking again.
 */
using iMobileDevice.iDevice;
using SupervisionApp.Business.IDevice;
using SupervisionApp.Services.Interfaces.iDevice;
using System.Collections.ObjectModel;
using System.Linq;

namespace SupervisionApp.Services.iDevice
{
    /// <summary>
    /// Keeps the list of connected devices up to date from the device library's events.
    /// </summary>
    public class MobileDeviceService : IMobileDeviceService
    {
        private readonly ObservableCollection<DeviceInfo> Devices = new ObservableCollection<DeviceInfo>();

        public MobileDeviceService(iDeviceApi deviceApi)
        {
            deviceApi.Subscribe(OnDeviceEvent);
        }

        public ObservableCollection<DeviceInfo> GetObservableDeviceList()
        {
            return Devices;
        }

        private void OnDeviceEvent(iDeviceEvent deviceEvent)
        {
            // Matching by UDID makes a repeated add, or a remove of an unlisted device, do
            // nothing. Two adds of one UDID leave one entry, and event types other than add and
            // remove are ignored.
            var device = Devices.FirstOrDefault(device => device.UniqueDeviceID == deviceEvent.Udid);
            if (deviceEvent.Type == iDeviceEventType.DeviceAdd && device == null)
            {
                Devices.Add(new DeviceInfo { UniqueDeviceID = deviceEvent.Udid });
            }
            else if (deviceEvent.Type == iDeviceEventType.DeviceRemove && device != null)
            {
                Devices.Remove(device);
            }
        }
    }
}
