/*
 * Shows the data disclosure agreement step and passes the navigation parameters it was opened
 * with, unchanged, to the child selection view when the user continues; the back command steps the
 * content region's journal instead.
 */
using Microsoft.Extensions.Logging;
using Prism.Commands;
using Prism.Regions;
using SupervisionApp.Core;
using SupervisionApp.Core.Mvvm;

namespace AppUI.ViewModels
{
    class DataDisclosureAgreementViewModel : RegionViewModelBase, IRegionMemberLifetime
    {
        readonly ILogger<DataDisclosureAgreementViewModel> Logger;
        readonly IApplicationCommands applicationCommands;

        /// <summary>
        /// Null until OnNavigatedTo runs; whatever arrived there is forwarded as-is by
        /// ExecuteContinueCommand.
        /// </summary>
        NavigationParameters navParams = null;
        DelegateCommand _continue;
        public DelegateCommand ContinueCommand =>
            _continue ?? (_continue = new DelegateCommand(ExecuteContinueCommand));

        /// <summary>
        /// False lets Prism discard this page when it is navigated away from.
        /// </summary>
        public bool KeepAlive { get { return false; } }

        public DelegateCommand NavigateBackCommand { get; private set; }

        public DataDisclosureAgreementViewModel(IRegionManager regionManager,
            ILogger<DataDisclosureAgreementViewModel> logger,
            IApplicationCommands applicationCommands) : base(regionManager)
        {
            Logger = logger;
            this.applicationCommands = applicationCommands;
            NavigateBackCommand = new DelegateCommand(ExecuteNavigateBackCommand);
            // Paired with the unregistration in Destroy so the shared back command stops reaching
            // this instance after teardown.
            applicationCommands.NavigateBackCommand.RegisterCommand(NavigateBackCommand);
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            navParams = navigationContext.Parameters;
        }

        void ExecuteContinueCommand()
        {
            // Forwarding the same parameter object keeps whatever the previous step supplied
            // available to the child selection view.
            RegionManager.RequestNavigate(RegionNames.ContentRegion, ViewNames.SelectChildUserView, navParams);
        }

        void ExecuteNavigateBackCommand()
        {
            RegionManager.Regions[RegionNames.ContentRegion].NavigationService.Journal.GoBack();
        }

        public override void Destroy()
        {
            applicationCommands.NavigateBackCommand.UnregisterCommand(NavigateBackCommand);
            base.Destroy();
        }
    }
}
