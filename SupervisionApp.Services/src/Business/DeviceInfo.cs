namespace SupervisionApp.Business.IDevice
{
    /// <summary>
    /// A device connected to this computer.
    /// </summary>
    public class DeviceInfo
    {
        public string? UniqueDeviceID { get; set; }
    }
}
