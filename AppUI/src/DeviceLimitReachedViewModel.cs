/*
 * Shows a device-limit page for the device passed in navigation and offers two ways out: opening
 * the subscription-management page in the browser, or going to the login view. OnNavigatedTo runs
 * the base handler and then stores the "device" parameter in SelectedDevice for binding. Each of
 * the two lazily created commands logs and then performs its single action.
 */
using Microsoft.Extensions.Logging;
using Prism.Commands;
using Prism.Regions;
using SupervisionApp.Business.IDevice;
using SupervisionApp.Core;
using SupervisionApp.Core.Mvvm;
using SupervisionApp.Core.Utility;
using System.Windows;

namespace AppUI.ViewModels;

internal class DeviceLimitReachedViewModel : RegionViewModelBase
{
    #region Variables
    private ILogger<DeviceLimitReachedViewModel> Logger { get; set; }
    #endregion

    #region Publishers

    private DeviceInfo _selectedDevice;
    public DeviceInfo SelectedDevice
    {
        get { return _selectedDevice; }
        set { SetProperty(ref _selectedDevice, value); }
    }

    #endregion

    #region Delegates

    private DelegateCommand _manageSubscriptionCommand;
    public DelegateCommand ManageSubscriptionCommand =>_manageSubscriptionCommand ?? (_manageSubscriptionCommand = new DelegateCommand(ExecuteManageSubscriptionCommand));

    private DelegateCommand _navigateToLoginCommand;
    public DelegateCommand NavigateToLoginCommand => _navigateToLoginCommand ?? (_navigateToLoginCommand = new DelegateCommand(ExecuteNavigateToLoginCommand));

    #endregion

    #region Constructor

    public DeviceLimitReachedViewModel(ILogger<DeviceLimitReachedViewModel> logger,
        IRegionManager regionManager): base(regionManager)
    {
        Logger = logger;
        Logger.LogInformation("DeviceLimitReachedViewModel::ctor()");
    }

    #endregion

    #region Overrides

    public override void OnNavigatedTo(NavigationContext navigationContext)
    {
        base.OnNavigatedTo(navigationContext);
        Logger.LogInformation("DeviceLimitReachedViewModel::OnNavigatedTo()");
        SelectedDevice = navigationContext.Parameters.GetValue<DeviceInfo>("device");
    }
    #endregion

    #region Command Handlers

    private void ExecuteManageSubscriptionCommand()
    {
        Logger.LogInformation("DeviceLimitReachedViewModel::ExecuteManageSubscriptionCommand()");
        // The address is read from application resources under the key "ManageSubscriptionsUrl"
        // rather than written into the code.
        WindowsHelper.LaunchUrl(ResourceHelper.Get<string>("ManageSubscriptionsUrl"));
    }

    private void ExecuteNavigateToLoginCommand()
    {
        Logger.LogInformation("DeviceLimitReachedViewModel::ExecuteNavigateToLoginCommand()");
        // Navigates forward to the login view in the content region rather than going back through
        // the journal.
        RegionManager.RequestNavigate(RegionNames.ContentRegion, ViewNames.LoginView);
    }
    #endregion
}
