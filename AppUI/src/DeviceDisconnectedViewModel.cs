/*
 * Tracks whether the device passed in by navigation is still in the mobile device service's
 * observable list, and lets the user go back to the previous page. The constructor subscribes to
 * the list's change event. OnNavigatedTo reads the "device" parameter and sets the first
 * IsConnected value. Every later change to the list recomputes that value by matching
 * UniqueDeviceID. Destroy removes the subscription so the shared list stops calling into this view
 * model.
 */
using Microsoft.Extensions.Logging;
using Prism.Commands;
using Prism.Regions;
using SupervisionApp.Business.IDevice;
using SupervisionApp.Core;
using SupervisionApp.Core.Mvvm;
using SupervisionApp.Core.Utility;
using SupervisionApp.Services.Interfaces.iDevice;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

namespace AppUI.ViewModels;

internal class DeviceDisconnectedViewModel : RegionViewModelBase
{
    private readonly ILogger<DeviceDisconnectedViewModel> Logger;
    private readonly IMobileDeviceService MobileDeviceService;
    
    private NavigationParameters navParams;

    #region Publisher Properties

    private DeviceInfo _selectedDevice;
    public DeviceInfo SelectedDevice
    {
        get { return _selectedDevice; }
        set { SetProperty(ref _selectedDevice, value); }
    }

    private bool _isConnected;
    public bool IsConnected
    {
        get { return _isConnected; }
        set { SetProperty(ref _isConnected, value); }
    }

    #endregion

    #region DelegateCommands

    private DelegateCommand _continueCommand;
    /// <summary>
    /// Created on first access and reused afterwards, so bindings always receive the same command
    /// instance.
    /// </summary>
    public DelegateCommand ContinueCommand => _continueCommand ?? (_continueCommand = new DelegateCommand(ExecuteContinueCommand));

    #endregion

    #region Constructor / Destructor

    public DeviceDisconnectedViewModel(ILogger<DeviceDisconnectedViewModel> logger, 
        IMobileDeviceService mobileDeviceService,
        IRegionManager regionManager) : base(regionManager)
    {
        Logger = logger;
        MobileDeviceService = mobileDeviceService;
        Logger.LogInformation("DeviceDisconnectedViewModel::ctor()");

        // Subscribed before any navigation, so the handler keeps running on each list change until
        // Destroy detaches it.
        MobileDeviceService.GetObservableDeviceList().CollectionChanged += DeviceDisconnectedViewModelCollectionChanged;
    }

    #endregion
    
    #region Helpers

    private void DeviceDisconnectedViewModelCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        Logger.LogInformation("DeviceDisconnectedViewModel::DeviceDisconnectedViewModelCollectionChanged()");
        // Searches the whole current list instead of the event's changed items, so adds, removes
        // and resets all give the same answer.
        var device = MobileDeviceService.GetObservableDeviceList().FirstOrDefault(device => device.UniqueDeviceID == SelectedDevice.UniqueDeviceID);
        IsConnected = device != null;
    }
   
    #endregion

    #region Overrides

    public override void OnNavigatedTo(NavigationContext navigationContext)
    {
        navParams = navigationContext.Parameters;
        SelectedDevice = navigationContext.Parameters.GetValue<DeviceInfo>("device");
        // Uses the same UniqueDeviceID match as the change handler; if the device is already
        // listed when the page opens, IsConnected starts true without waiting for an event.
        IsConnected = MobileDeviceService.GetObservableDeviceList().FirstOrDefault(device => device.UniqueDeviceID == SelectedDevice.UniqueDeviceID) != null;
    }

    public override void Destroy()
    {
        Logger.LogInformation("DeviceDisconnectedViewModel::Destroy()");
        MobileDeviceService.GetObservableDeviceList().CollectionChanged -= DeviceDisconnectedViewModelCollectionChanged;
    }

    #endregion

    #region Command Handlers

    private void ExecuteContinueCommand()
    {
        Logger.LogInformation("DeviceDisconnectedViewModel::ExecuteContinueCommand()");
        // Goes back through the content region's journal instead of to a fixed view, returning to
        // whichever page navigated here.
        RegionManager.Regions[RegionNames.ContentRegion].NavigationService.Journal.GoBack();
    }

    #endregion
}
