/*
 * A Prism region view model for the screen shown after a device setup succeeds: when navigated to,
 * it stores the "device" navigation parameter in SelectedDevice for the view to bind, and its
 * command sends the main content region back to the device list view.
 */
using Microsoft.Extensions.Logging;
using Prism.Commands;
using Prism.Regions;
using SupervisionApp.Business.IDevice;
using SupervisionApp.Core;
using SupervisionApp.Core.Mvvm;

namespace AppUI.ViewModels
{
    internal class SetupSuccessViewModel : RegionViewModelBase
    {
        readonly ILogger<SetupSuccessViewModel> Logger;

        DelegateCommand _navigateToDeviceList;
        /// <summary>
        /// Created on first access and then cached, so every binding gets the same command
        /// instance.
        /// </summary>
        public DelegateCommand NavigateToDeviceList => _navigateToDeviceList ?? (_navigateToDeviceList = new DelegateCommand(ExecuteNavigateToDeviceList));

        DeviceInfo _selectedDevice;
        public DeviceInfo SelectedDevice
        {
            get => _selectedDevice;
            set => SetProperty(ref _selectedDevice, value);
        }

        public SetupSuccessViewModel(ILogger<SetupSuccessViewModel> logger, IRegionManager regionManager) : base(regionManager)
        {
            Logger = logger;

            Logger.LogInformation("SetupSuccessViewModel::ctor()");
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            Logger.LogInformation("SetupSuccessViewModel::OnNavigatedTo()");

            // Assigning through the property raises change notification, so the view's bindings
            // pick up the device.
            SelectedDevice = navigationContext.Parameters.GetValue<DeviceInfo>("device");

            base.OnNavigatedTo(navigationContext);
        }

        void ExecuteNavigateToDeviceList()
        {
            // No parameters go with this request, so the list view does not receive the selected
            // device.
            RegionManager.RequestNavigate(RegionNames.ContentRegion, ViewNames.DeviceListView);
        }
    }
}
