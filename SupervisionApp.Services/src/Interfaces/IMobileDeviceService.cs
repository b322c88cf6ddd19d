using SupervisionApp.Business.IDevice;
using System.Collections.ObjectModel;

namespace SupervisionApp.Services.Interfaces.iDevice
{
    public interface IMobileDeviceService
    {
        /// <summary>
        /// The devices connected now; one collection for the program's life.
        /// </summary>
        ObservableCollection<DeviceInfo> GetObservableDeviceList();
    }
}
