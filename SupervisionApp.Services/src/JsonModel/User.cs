/*
 * Public, unlike the other JSON types here; holds a user uuid and name.
 */
namespace SupervisionApp.Services.Api.JsonModel
{
    public class User
    {
        public string Uuid { get; set; }
        public string Name { get; set; }
    }
}
