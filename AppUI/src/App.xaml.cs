/*
 * Builds every shared object by hand at startup. One ApiManager goes to every API service, and the
 * services the screens don't get are kept as properties. Screens.Register fills the RegionManager
 * before the shell is built on its ContentRegion. The first navigation comes last, once its target
 * name has been registered.
 */
using iMobileDevice.iDevice;
using Microsoft.Extensions.Logging;
using Prism.Regions;
using SupervisionApp.Core;
using SupervisionApp.Services.Api;
using SupervisionApp.Services.iDevice;
using SupervisionApp.Services.Interfaces.Api;
using System.Windows;

namespace AppUI
{
    /// <summary>
    /// The program's start: makes its classes once, registers the screens and shows the shell on
    /// the data-disclosure notice.
    /// </summary>
    public partial class App : Application
    {
        // For the screens of the larger program.
        public IAuthService AuthService { get; private set; }
        public IUserService UserService { get; private set; }
        public IDeviceService DeviceService { get; private set; }
        public ISupportService SupportService { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var loggerFactory = new LoggerFactory();
            // With one instance, all five services read and write the same SessionToken, User and
            // AccountUuid held on it.
            var apiManager = new ApiManager();
            AuthService = new AuthService(loggerFactory.CreateLogger<AuthService>(), apiManager);
            UserService = new UserService(loggerFactory.CreateLogger<UserService>(), apiManager);
            DeviceService = new DeviceService(loggerFactory.CreateLogger<DeviceService>(), apiManager);
            SupportService = new SupportService(apiManager, loggerFactory.CreateLogger<SupportService>());
            var childUserService = new ChildUserService(loggerFactory.CreateLogger<ChildUserService>(), apiManager);
            var applicationCommands = new ApplicationCommands();
            var regionManager = new RegionManager();
            // MobileDeviceService subscribes to the device library in its constructor, so tracking
            // connected devices starts here, before any screen is shown.
            Screens.Register(regionManager, loggerFactory, applicationCommands, childUserService, new MobileDeviceService(new iDeviceApi()));

            MainWindow = new MainWindow(applicationCommands, regionManager.Regions[RegionNames.ContentRegion]);
            MainWindow.Show();
            regionManager.RequestNavigate(RegionNames.ContentRegion, ViewNames.DataDisclosureAgreementView);
        }
    }
}
