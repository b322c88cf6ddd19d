using System.Diagnostics;

namespace SupervisionApp.Core.Utility
{
    public static class WindowsHelper
    {
        /// <summary>
        /// Opens the address in the default browser.
        /// </summary>
        public static void LaunchUrl(string url)
        {
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
    }
}
