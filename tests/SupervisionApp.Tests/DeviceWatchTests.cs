/*
 * Checks that the device list from MobileDeviceService follows the iDeviceApi events: after two
 * connects and one disconnect only udid-2 is left, and the list reports each change.
 */
using iMobileDevice.iDevice;
using SupervisionApp.Services.iDevice;
using System.Linq;
using Xunit;

namespace SupervisionApp.Tests
{
    public class DeviceWatchTests
    {
        [Fact]
        public void ListHoldsTheDevicesStillConnected()
        {
            var deviceApi = new iDeviceApi();
            var deviceList = new MobileDeviceService(deviceApi).GetObservableDeviceList();
            var changes = 0;
            deviceList.CollectionChanged += (sender, e) => changes++;

            deviceApi.Connect("udid-1");
            deviceApi.Connect("udid-2");
            deviceApi.Disconnect("udid-1");

            Assert.Equal(new[] { "udid-2" }, deviceList.Select(device => device.UniqueDeviceID));
            // One change per event: two adds and one remove make 3.
            Assert.Equal(3, changes);
        }
    }
}
