/*
 * Extension methods that turn JSON-model devices and managed users into business-model objects,
 * copying most fields across unchanged.
 */
using System.Linq;
using BusinessModel = SupervisionApp.Business.Valtedor;

namespace SupervisionApp.Services.Api.JsonModel
{
    internal static class JsonModelExtensions
    {
        public static BusinessModel.Device ToBusinessModel(this Device device)
        {
            return new BusinessModel.Device
            {
                Uuid = device.Uuid,
                UDID = device.Udid,
                Name = device.Name,
                ProfileHash = device.ProfileHash,
                MDMStatus = device.MDMStatus,
                AccountUuid = device.AccountUuid,
                Status = device.Status,
                IsSupervised = device.IsSupervised != 0,
                ActiveUserUuid = device.ActiveUsers.FirstOrDefault()?.Uuid,
                ActiveUserName = device.ActiveUsers.FirstOrDefault()?.Name
            };
        }
        public static BusinessModel.ChildUser ToBusinessModel(this ManagedUser managedUser)
        {
            return new BusinessModel.ChildUser(
                managedUser.Uuid,
                managedUser.Name,
                managedUser.Thumbnail);
        }
    }
}
