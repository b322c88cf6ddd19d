/*
 * Builds the app's screens for tests. Screens.Register sets them up with a region manager, shared
 * application commands and the services. Recorder views are then registered under four names, so a
 * test can see where a navigation ended and which parameters reached that view. Navigation starts
 * on the Start recorder, which is where the back and done commands in the tests return to.
 * NavigateTo and Current read the ContentRegion view, and WaitFor polls for changes that finish
 * asynchronously.
 */
using AppUI;
using iMobileDevice.iDevice;
using Microsoft.Extensions.Logging.Abstractions;
using Prism.Regions;
using SupervisionApp.Core;
using SupervisionApp.Services.Api;
using SupervisionApp.Services.iDevice;
using System;
using System.Threading;

namespace SupervisionApp.Tests
{
    /// <summary>
    /// The screens registered as the start registers them, with recorders under the names of the
    /// larger program's screens.
    /// </summary>
    class Navigation
    {
        public const string Start = "StartView";

        public RegionManager RegionManager { get; } = new RegionManager();
        public ApplicationCommands ApplicationCommands { get; } = new ApplicationCommands();
        public iDeviceApi DeviceApi { get; } = new iDeviceApi();

        public Navigation(ApiManager? apiManager = null)
        {
            // Without an ApiManager, the child service gets one aimed at a fixed loopback address,
            // so screens can be built with no server running.
            Screens.Register(RegionManager, NullLoggerFactory.Instance, ApplicationCommands,
                new ChildUserService(NullLogger<ChildUserService>.Instance, apiManager ?? new ApiManager("http://127.0.0.1:9/")),
                new MobileDeviceService(DeviceApi));
            foreach (var name in new[] { Start, ViewNames.SelectChildUserView, ViewNames.LoginView, ViewNames.DeviceListView })
            {
                // The foreach variable is new in each pass, so each factory makes a Recorder under
                // its own name and not under the last name in the array.
                RegionManager.RegisterForNavigation(name, () => new Recorder(name));
            }
            RegionManager.RequestNavigate(RegionNames.ContentRegion, Start);
        }

        /// <summary>
        /// The view now shown in ContentRegion; the null-forgiving operator assumes some navigation
        /// has already taken place.
        /// </summary>
        public object Current => RegionManager.Regions[RegionNames.ContentRegion].CurrentView!;

        public T NavigateTo<T>(string name, NavigationParameters? parameters = null)
        {
            RegionManager.RequestNavigate(RegionNames.ContentRegion, name, parameters);
            // Current is read straight after the request, so this expects the navigation to have
            // finished by then; a view that is not a T throws InvalidCastException.
            return (T)Current;
        }

        public static void WaitFor(Func<bool> condition)
        {
            // SpinUntil polls the condition for up to ten seconds and returns false if it never
            // became true; a timeout then fails the calling test.
            if (!SpinWait.SpinUntil(condition, TimeSpan.FromSeconds(10)))
            {
                throw new TimeoutException();
            }
        }
    }

    class Recorder : INavigationAware
    {
        public string Name { get; }
        /// <summary>
        /// Parameters of the latest navigation to this view; null until the first one.
        /// </summary>
        public NavigationParameters? Parameters { get; private set; }

        public Recorder(string name)
        {
            Name = name;
        }

        public void OnNavigatedTo(NavigationContext navigationContext) => Parameters = navigationContext.Parameters;

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }
    }
}
