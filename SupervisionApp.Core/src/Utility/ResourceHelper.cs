using System.Windows;

namespace SupervisionApp.Core.Utility
{
    public static class ResourceHelper
    {
        /// <summary>
        /// Reads a resource of the running WPF application.
        /// </summary>
        public static T Get<T>(string key)
        {
            return (T)Application.Current.FindResource(key);
        }
    }
}
