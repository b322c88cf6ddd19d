/*
 * Deserialized wrapper that holds the JSON device list under Devices.
 */
using System.Collections.Generic;

namespace SupervisionApp.Services.Api.JsonModel
{
    internal class ListDeviceResponse
    {
        public List<Device> Devices { get; set; }
    }
}
