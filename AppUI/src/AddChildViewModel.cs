/*
 * Backs the form for creating a managed child account from a name, a day/month/year birth date
 * picked from fixed lists, an optional picture file and a monitor-only flag. AddChildCommand
 * validates the name, turns the picker strings into a DateTime, reads the picture as base64 and
 * passes everything to IChildUserService.AddManagedUser, then steps the content region's journal
 * back on success. Failures surface in ErrorMessage. The back command is joined to the shared
 * composite command in the constructor and detached in Destroy.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using Prism.Commands;
using Prism.Regions;
using SupervisionApp.Core;
using SupervisionApp.Core.Mvvm;
using SupervisionApp.Services.Interfaces.Api;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;

namespace AppUI.ViewModels
{
    class AddChildViewModel : InputValidationRegionViewModelBase, IRegionMemberLifetime
    {
        readonly ILogger<AddChildViewModel> Logger;
        readonly IChildUserService ChildUserService;
        readonly IApplicationCommands ApplicationCommands;

        private DelegateCommand _addChildCommand;
        public DelegateCommand AddChildCommand =>
            _addChildCommand ?? (_addChildCommand = new DelegateCommand(ExecuteAddChildCommand));

        private DelegateCommand _selectUserImageCommand;
        public DelegateCommand SelectUserImageCommand =>
            _selectUserImageCommand ?? (_selectUserImageCommand = new DelegateCommand(ExecuteSelectUserImageCommand));

        /// <summary>
        /// Set for the duration of an add request; ExecuteAddChildCommand returns early while it is
        /// true, so repeated clicks during the await do not send a second request.
        /// </summary>
        bool _apiInProgress;
        public bool ApiInProgress
        {
            get { return _apiInProgress; }
            set { SetProperty(ref _apiInProgress, value); }
        }

        bool _monitorOnly;
        public bool MonitorOnly
        {
            get { return _monitorOnly; }
            set { SetProperty(ref _monitorOnly, value); }
        }

        BitmapImage _userImage;
        public BitmapImage UserImage
        {
            get { return _userImage; }
            set { SetProperty(ref _userImage, value); }
        }

        string _userImageFileName;
        public string UserImageFileName
        {
            get { return _userImageFileName; }
            set
            {
                // The preview is built before the name is stored, so a value the Uri constructor
                // rejects, such as null or a relative path, throws and leaves the stored name
                // unchanged.
                UserImage = new BitmapImage(new Uri(value));
                SetProperty(ref _userImageFileName, value);
            }
        }

        string _errorMessage;
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { SetProperty(ref _errorMessage, value); }
        }

        string _childName;
        [Required]
        public string ChildName
        {
            get { return _childName; }
            set { SetProperty(ref _childName, value); }
        }

        public IEnumerable<string> Days { get; }

        string _selectedDay;
        public string SelectedDay
        {
            get { return _selectedDay; }
            set { SetProperty(ref _selectedDay, value); }
        }

        /// <summary>
        /// Keys 1 to 12 map to three-letter labels that match the MMM pattern under the invariant
        /// culture, which is what lets ExecuteAddChildCommand parse the selected month back.
        /// </summary>
        Dictionary<int, string> MonthValueMap;
        public IEnumerable<string> Months { get; }
        string _selectedMonth;
        public string SelectedMonth
        {
            get { return _selectedMonth; }
            set { SetProperty(ref _selectedMonth, value); }
        }

        public IEnumerable<string> Years { get; }
        string _selectedYear;
        public string SelectedYear
        {
            get { return _selectedYear; }
            set { SetProperty(ref _selectedYear, value); }
        }

        /// <summary>
        /// False tells Prism to remove this view from the region once it is navigated away from, so
        /// each visit starts with a fresh form.
        /// </summary>
        public bool KeepAlive { get { return false; } }
        public DelegateCommand NavigateBackCommand { get; private set; }
        public AddChildViewModel(ILogger<AddChildViewModel> logger,
            IChildUserService childUserService,
            IRegionManager regionManager,
            IApplicationCommands applicationCommands) : base(regionManager)
        {
            Logger = logger;
            Logger.LogInformation("AddChildViewModel::ctor()");
            ChildUserService = childUserService;
            MonitorOnly = false;
            ApplicationCommands = applicationCommands;
            NavigateBackCommand = new DelegateCommand(ExecuteNavigateBackCommand);
            // Registration ties this page's back handler to the application-wide back command;
            // Destroy unregisters it so the composite no longer holds this instance.
            ApplicationCommands.NavigateBackCommand.RegisterCommand(NavigateBackCommand);

            // Always 1 to 31 whatever month is chosen; an impossible combination is caught only
            // when the date is parsed.
            Days = Enumerable.Range(1, 31).Select(e => e.ToString());
            SelectedDay = DateTime.Today.Day.ToString();

            MonthValueMap = new Dictionary<int, string>();
            MonthValueMap[1] = "Jan";
            MonthValueMap[2] = "Feb";
            MonthValueMap[3] = "Mar";
            MonthValueMap[4] = "Apr";
            MonthValueMap[5] = "May";
            MonthValueMap[6] = "Jun";
            MonthValueMap[7] = "Jul";
            MonthValueMap[8] = "Aug";
            MonthValueMap[9] = "Sep";
            MonthValueMap[10] = "Oct";
            MonthValueMap[11] = "Nov";
            MonthValueMap[12] = "Dec";
            Months = MonthValueMap.Values;
            SelectedMonth = MonthValueMap[DateTime.Today.Month];

            // Range starts twenty years before the current year and yields twenty values, so for
            // current year Y the list runs from Y-1 down to Y-20 and Y itself is not offered;
            // SelectedYear defaults to Y-1.
            Years = Enumerable.Range(DateTime.Now.Year - 20, 20).Reverse()
                .Select((year) => year.ToString());

            SelectedYear = Years.First();
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
        }

        void ExecuteNavigateBackCommand()
        {
            RegionManager.Regions[RegionNames.ContentRegion].NavigationService.Journal.GoBack();
        }

        async void ExecuteAddChildCommand()
        {
            ErrorMessage = string.Empty;
            // Only ChildName is checked here, against its Required attribute through the base
            // class; a failure returns before any request is made.
            if (!Validate(nameof(ChildName), ChildName))
            {
                return;
            }
            if (ApiInProgress)
                return;

            Logger.LogInformation("AddChildViewModel::ExecuteAddChildCommand() MonitorOnly:" + MonitorOnly.ToString());
            try
            {
                ApiInProgress = true;
                string base64UserImage = null;
                if (UserImageFileName != null)
                    base64UserImage = Convert.ToBase64String(File.ReadAllBytes(UserImageFileName));

                // Day "7", month "Mar" and a year string combine as "7 Mar " plus the year; a pair
                // such as 31 with Feb is not a real date, so ParseExact throws and the catch
                // reports it.
                var birthDay = DateTime.ParseExact(SelectedDay + " " + SelectedMonth + " " + SelectedYear,
                    "d MMM yyyy", CultureInfo.InvariantCulture);

                Logger.LogInformation("BirthDay:"+ birthDay.ToString());
                await ChildUserService.AddManagedUser(ChildName, birthDay, MonitorOnly, base64UserImage);

                // Leaving only after the await succeeds keeps the form and its input in place when
                // the service call fails.
                RegionManager.Regions[RegionNames.ContentRegion].NavigationService.Journal.GoBack();
            }
            catch (Exception e)
            {
                // Any exception from reading the file, parsing the date or the service call ends
                // here with its message shown to the user.
                ErrorMessage = e.Message;
                Logger.LogError("AddChildViewModel::ExecuteAddChildCommand() Message:" + e.Message);
            }
            // Reset after both paths so the command accepts a new attempt.
            ApiInProgress = false;
        }

        void ExecuteSelectUserImageCommand()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "Select a Picture";
            openFileDialog.Multiselect = false;
            openFileDialog.Filter = "All supported graphics|*.jpg;*.jpeg;*.png|" +
                                    "JPEG (*.jpg;*.jpeg)|*.jpg;*.jpeg|" +
                                    "Portable Network Graphic (*.png)|*.png";

            // ShowDialog returns a nullable bool; only an explicit true, meaning a file was
            // confirmed, updates the picture.
            if (openFileDialog.ShowDialog() == true)
            {
                UserImageFileName = openFileDialog.FileName;
            }
        }

        public override void Destroy()
        {
            ApplicationCommands.NavigateBackCommand.UnregisterCommand(NavigateBackCommand);
            base.Destroy();
        }
    }
}
