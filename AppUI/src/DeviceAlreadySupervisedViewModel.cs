/*
 * Presents a device that is already supervised, read from the "managed_device" navigation
 * parameter, and offers two exits: going back through the journal, or reassigning the device to a
 * child by navigating to the child selection view with the received parameters plus a
 * "reassign_child" flag.
 */
using Microsoft.Extensions.Logging;
using Prism.Commands;
using Prism.Regions;
using SupervisionApp.Business.Valtedor;
using SupervisionApp.Core;
using SupervisionApp.Core.Mvvm;

namespace AppUI.ViewModels
{
    class DeviceAlreadySupervisedViewModel : RegionViewModelBase
    {
        readonly ILogger<DeviceAlreadySupervisedViewModel> Logger;
        /// <summary>
        /// Set in OnNavigatedTo; ExecuteReassignChildCommand depends on it, so that command needs a
        /// prior navigation to this view.
        /// </summary>
        private NavigationParameters NavParams { get; set; }
        private DelegateCommand _doneCommand;
        public DelegateCommand DoneCommand =>
            _doneCommand ?? (_doneCommand = new DelegateCommand(ExecuteDoneCommand));

        private DelegateCommand _reassignChildCommand;
        public DelegateCommand ReassignChildCommand =>
            _reassignChildCommand ?? (_reassignChildCommand = new DelegateCommand(ExecuteReassignChildCommand));

        public DeviceAlreadySupervisedViewModel(IRegionManager regionManager,
            ILogger<DeviceAlreadySupervisedViewModel> logger) : base(regionManager)
        {
            Logger = logger;
        }

        Device device;
        public Device Device
        {
            get { return device; }
            set { SetProperty(ref device, value); }
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            Logger.LogInformation("DeviceAlreadySupervisedViewModel::OnNavigatedTo()");
            base.OnNavigatedTo(navigationContext);
            NavParams = navigationContext.Parameters;

            Device = NavParams.GetValue<Device>("managed_device");
        }

        private void ExecuteReassignChildCommand()
        {
            // The flag is added to the same parameter object that was received, so the next view
            // gets the device entry alongside it.
            NavParams.Add("reassign_child", true);
            RegionManager.RequestNavigate(RegionNames.ContentRegion, ViewNames.SelectChildUserView, NavParams);
        }

        private void ExecuteDoneCommand()
        {
            RegionManager.Regions[RegionNames.ContentRegion].NavigationService.Journal.GoBack();
        }
    }
}
