/*
 * Drives the screens' view models through Navigation. Each test opens a screen with NavigateTo,
 * sets its fields or passes parameters, and runs a command. It then checks the screen's state,
 * which view ContentRegion ended on and, for Recorder views, which parameters arrived. One
 * add-child test runs against ApiServer and reads the saved child from the server state.
 */
using AppUI;
using AppUI.ViewModels;
using Prism.Regions;
using SupervisionApp.Business.IDevice;
using SupervisionApp.Business.Valtedor;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace SupervisionApp.Tests
{
    public class ScreenTests
    {
        [Fact]
        public void AddChildWithoutANameAddsNothingAndKeepsTheError()
        {
            var navigation = new Navigation();
            var addChild = navigation.NavigateTo<AddChildViewModel>(ViewNames.AddChildView);

            // ChildName is left unset, so the command runs with no name.
            addChild.AddChildCommand.Execute();

            Assert.True(addChild.HasErrors);
            // The validation error is filed under the ChildName property.
            Assert.NotEmpty(addChild.GetErrors(nameof(AddChildViewModel.ChildName)).Cast<string>());
            // The screen is still current, so no navigation took place.
            Assert.Same(addChild, navigation.Current);
        }

        [Fact]
        public async Task AddChildAddsTheChildAndGoesBack()
        {
            using var server = ServiceStandIn.Start();
            // The screen's child service must use a signed-in manager so that the add reaches the
            // server.
            var navigation = new Navigation(await ServiceStandIn.SignIn(server));
            var addChild = navigation.NavigateTo<AddChildViewModel>(ViewNames.AddChildView);
            addChild.ChildName = "Robin";
            addChild.SelectedDay = "5";
            addChild.SelectedMonth = "Mar";
            addChild.MonitorOnly = true;

            addChild.AddChildCommand.Execute();

            // The command completes asynchronously; the add-child view model is not a Recorder, so
            // this becomes true once navigation leaves the screen.
            Navigation.WaitFor(() => navigation.Current is Recorder);
            Assert.Equal(Navigation.Start, ((Recorder)navigation.Current).Name);
            // The newest entry in managed_users of the first account is the child just added.
            var added = server.State["accounts"]![0]!["managed_users"]!.AsArray().Last()!;
            Assert.Equal("Robin", (string)added["name"]!);
            // Day "5" and "Mar" give "0305", so with a SelectedYear of "2015" the stored birthdate
            // is "20150305".
            Assert.Equal(addChild.SelectedYear + "0305", (string)added["birthdate"]!);
        }

        [Fact]
        public void AddChildOnADayTheMonthLacksShowsTheError()
        {
            var navigation = new Navigation();
            var addChild = navigation.NavigateTo<AddChildViewModel>(ViewNames.AddChildView);
            addChild.ChildName = "Robin";
            // February has no 31st, so this date cannot be built.
            addChild.SelectedDay = "31";
            addChild.SelectedMonth = "Feb";

            addChild.AddChildCommand.Execute();

            // The error is read only after ApiInProgress has dropped, so the command has finished
            // by then.
            Navigation.WaitFor(() => !addChild.ApiInProgress);
            Assert.False(string.IsNullOrEmpty(addChild.ErrorMessage));
            Assert.Same(addChild, navigation.Current);
        }

        [Fact]
        public void DataDisclosureContinuePassesItsParametersOn()
        {
            var navigation = new Navigation();
            var parameters = new NavigationParameters();
            // The "device" parameter handed to this screen should reach the next one unchanged.
            parameters.Add("device", new DeviceInfo { UniqueDeviceID = "udid-1" });
            var dataDisclosure = navigation.NavigateTo<DataDisclosureAgreementViewModel>(ViewNames.DataDisclosureAgreementView, parameters);

            dataDisclosure.ContinueCommand.Execute();

            var selectChild = Assert.IsType<Recorder>(navigation.Current);
            Assert.Equal(ViewNames.SelectChildUserView, selectChild.Name);
            // The same DeviceInfo arrives under the same key on the SelectChildUserView recorder.
            Assert.Equal("udid-1", selectChild.Parameters!.GetValue<DeviceInfo>("device")!.UniqueDeviceID);
        }

        [Fact]
        public void SharedBackReachesTheCurrentScreenUntilItIsDestroyed()
        {
            var navigation = new Navigation();
            navigation.NavigateTo<DataDisclosureAgreementViewModel>(ViewNames.DataDisclosureAgreementView);
            // While this screen is current, the shared back command can run.
            Assert.True(navigation.ApplicationCommands.NavigateBackCommand.CanExecute());

            navigation.ApplicationCommands.NavigateBackCommand.Execute();

            Assert.Equal(Navigation.Start, Assert.IsType<Recorder>(navigation.Current).Name);
            // Once the screen is gone, the shared command no longer runs, so it does not act for a
            // screen that has been left.
            Assert.False(navigation.ApplicationCommands.NavigateBackCommand.CanExecute());
        }

        [Fact]
        public void DeviceAlreadySupervisedShowsTheDeviceAndReassignsOrGoesBack()
        {
            var navigation = new Navigation();
            var parameters = new NavigationParameters();
            // The screen shows the device passed under "managed_device".
            parameters.Add("managed_device", new Device { Name = "Sam's iPhone" });
            var screen = navigation.NavigateTo<DeviceAlreadySupervisedViewModel>(ViewNames.DeviceAlreadySupervisedView, parameters);
            Assert.Equal("Sam's iPhone", screen.Device.Name);

            screen.ReassignChildCommand.Execute();
            var selectChild = Assert.IsType<Recorder>(navigation.Current);
            Assert.Equal("Sam's iPhone", selectChild.Parameters!.GetValue<Device>("managed_device")!.Name);
            // Reassigning passes the device on and sets reassign_child to true.
            Assert.True(selectChild.Parameters.GetValue<bool>("reassign_child"));

            navigation.RegionManager.Regions["ContentRegion"].NavigationService.Journal.GoBack();
            // Going back through the journal returns the same view model instance, so the screen
            // is kept and not rebuilt.
            Assert.Same(screen, navigation.Current);
            // The screen's command still works after it has been returned to.
            screen.ReassignChildCommand.Execute();
            navigation.RegionManager.Regions["ContentRegion"].NavigationService.Journal.GoBack();
            // Done leaves the screen for the Start recorder.
            screen.DoneCommand.Execute();
            Assert.Equal(Navigation.Start, Assert.IsType<Recorder>(navigation.Current).Name);
        }

        [Fact]
        public void DeviceDisconnectedFollowsTheDeviceAndGoesBack()
        {
            var navigation = new Navigation();
            // A different device is connected first, so IsConnected must not be set by just any
            // device.
            navigation.DeviceApi.Connect("udid-other");
            var parameters = new NavigationParameters();
            parameters.Add("device", new DeviceInfo { UniqueDeviceID = "udid-1" });
            var screen = navigation.NavigateTo<DeviceDisconnectedViewModel>(ViewNames.DeviceDisconnectedView, parameters);
            // udid-1 is not connected yet, so the screen starts out disconnected.
            Assert.False(screen.IsConnected);

            navigation.DeviceApi.Connect("udid-1");
            // The screen follows connect and disconnect events for its own udid only.
            Assert.True(screen.IsConnected);
            navigation.DeviceApi.Disconnect("udid-1");
            Assert.False(screen.IsConnected);

            screen.ContinueCommand.Execute();
            Assert.Equal(Navigation.Start, Assert.IsType<Recorder>(navigation.Current).Name);
        }

        [Fact]
        public void DeviceLimitReachedGoesToLogin()
        {
            var navigation = new Navigation();
            var screen = navigation.NavigateTo<DeviceLimitReachedViewModel>(ViewNames.DeviceLimitReachedView);

            screen.NavigateToLoginCommand.Execute();

            // The login view is reached through the Recorder registered under LoginView.
            Assert.Equal(ViewNames.LoginView, Assert.IsType<Recorder>(navigation.Current).Name);
        }

        [Fact]
        public void ScreenTextsComeFromTheStringsResource()
        {
            // Texts come from the Strings resource; Back is checked by its exact value.
            Assert.Equal("Back", SupervisionApp.Core.Resources.Strings.Strings.Back);
            Assert.NotEmpty(SupervisionApp.Core.Resources.Strings.Strings.AddChild_Title);
        }

        [Fact]
        public void SetupSuccessGoesToTheDeviceList()
        {
            var navigation = new Navigation();
            var screen = navigation.NavigateTo<SetupSuccessViewModel>(ViewNames.SetupSuccessView);

            // This command is a property named without the Command suffix.
            screen.NavigateToDeviceList.Execute();

            Assert.Equal(ViewNames.DeviceListView, Assert.IsType<Recorder>(navigation.Current).Name);
        }
    }
}
