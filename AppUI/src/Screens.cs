/*
 * Registers each screen name with a lambda that builds the screen's view model when navigation
 * asks for it, so nothing is built here. The lambdas capture the arguments. Every view model they
 * make therefore shares the one logger factory, command set, services and region manager passed
 * in, and a new logger is created each time a lambda runs.
 */
using AppUI.ViewModels;
using Microsoft.Extensions.Logging;
using Prism.Regions;
using SupervisionApp.Core;
using SupervisionApp.Services.Interfaces.Api;
using SupervisionApp.Services.Interfaces.iDevice;

namespace AppUI
{
    /// <summary>
    /// Registers the screens under their names, each with what it needs.
    /// </summary>
    static class Screens
    {
        public static void Register(RegionManager regionManager, ILoggerFactory loggerFactory, IApplicationCommands applicationCommands,
            IChildUserService childUserService, IMobileDeviceService mobileDeviceService)
        {
            // Of these screens, only AddChildViewModel gets the child-user service, and only it
            // and DataDisclosureAgreementViewModel get the application commands.
            regionManager.RegisterForNavigation(ViewNames.AddChildView, () => new AddChildViewModel(
                loggerFactory.CreateLogger<AddChildViewModel>(), childUserService, regionManager, applicationCommands));
            regionManager.RegisterForNavigation(ViewNames.DataDisclosureAgreementView, () => new DataDisclosureAgreementViewModel(
                regionManager, loggerFactory.CreateLogger<DataDisclosureAgreementViewModel>(), applicationCommands));
            regionManager.RegisterForNavigation(ViewNames.DeviceAlreadySupervisedView, () => new DeviceAlreadySupervisedViewModel(
                regionManager, loggerFactory.CreateLogger<DeviceAlreadySupervisedViewModel>()));
            // Only the disconnected-device screen is given the device service, with its single
            // live list of connected devices.
            regionManager.RegisterForNavigation(ViewNames.DeviceDisconnectedView, () => new DeviceDisconnectedViewModel(
                loggerFactory.CreateLogger<DeviceDisconnectedViewModel>(), mobileDeviceService, regionManager));
            regionManager.RegisterForNavigation(ViewNames.DeviceLimitReachedView, () => new DeviceLimitReachedViewModel(
                loggerFactory.CreateLogger<DeviceLimitReachedViewModel>(), regionManager));
            regionManager.RegisterForNavigation(ViewNames.SetupSuccessView, () => new SetupSuccessViewModel(
                loggerFactory.CreateLogger<SetupSuccessViewModel>(), regionManager));
        }
    }
}
