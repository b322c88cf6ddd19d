/*
 * Uuid, name and thumbnail of a managed user, passed in that order into ChildUser.
 */
using System.Text.Json.Serialization;

namespace SupervisionApp.Services.Api.JsonModel
{
    internal class ManagedUser
    {
        public string Uuid { get; set; }
        public string Name { get; set; }
        public string Thumbnail { get; set; }
    }
}
