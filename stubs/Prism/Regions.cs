// Stand-in for Prism's region navigation, which no registry here serves. Written from the calls
// this program makes: screens are registered by name and a region shows one at a time.
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Prism.Regions
{
    public class NavigationParameters
    {
        private readonly Dictionary<string, object?> Values = new Dictionary<string, object?>();

        /// <summary>
        /// Sets the value under the key; adding a key again replaces its value.
        /// </summary>
        public void Add(string key, object? value) => Values[key] = value;

        public T? GetValue<T>(string key) => Values.TryGetValue(key, out var value) ? (T?)value : default;
    }

    public class NavigationContext
    {
        public NavigationContext(NavigationParameters parameters)
        {
            Parameters = parameters;
        }

        public NavigationParameters Parameters { get; }
    }

    public interface INavigationAware
    {
        void OnNavigatedTo(NavigationContext navigationContext);
        void OnNavigatedFrom(NavigationContext navigationContext);
    }

    public interface IRegionMemberLifetime
    {
        bool KeepAlive { get; }
    }

    public interface IRegionNavigationJournal
    {
        void GoBack();
    }

    public interface IRegionNavigationService
    {
        IRegionNavigationJournal Journal { get; }
    }

    public interface IRegion : INotifyPropertyChanged
    {
        IRegionNavigationService NavigationService { get; }

        /// <summary>
        /// The screen the region shows now.
        /// </summary>
        object? CurrentView { get; }
    }

    public interface IRegionCollection
    {
        /// <summary>
        /// The region of that name; it is made when first asked for.
        /// </summary>
        IRegion this[string regionName] { get; }
    }

    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        void RequestNavigate(string regionName, string target);
        void RequestNavigate(string regionName, string target, NavigationParameters? navigationParameters);
    }

    public class RegionManager : IRegionManager
    {
        private readonly Dictionary<string, Func<object>> Screens = new Dictionary<string, Func<object>>();

        public RegionManager()
        {
            Regions = new RegionCollection(this);
        }

        public IRegionCollection Regions { get; }

        /// <summary>
        /// Registers a screen under its name, with what makes a new one.
        /// </summary>
        public void RegisterForNavigation(string name, Func<object> create) => Screens[name] = create;

        public void RequestNavigate(string regionName, string target) => RequestNavigate(regionName, target, null);

        public void RequestNavigate(string regionName, string target, NavigationParameters? navigationParameters)
        {
            if (Screens.ContainsKey(target))
            {
                ((Region)Regions[regionName]).Navigate(target, navigationParameters ?? new NavigationParameters(), true);
            }
        }

        private class RegionCollection : IRegionCollection
        {
            private readonly RegionManager Owner;
            private readonly Dictionary<string, IRegion> Regions = new Dictionary<string, IRegion>();

            public RegionCollection(RegionManager owner)
            {
                Owner = owner;
            }

            /// <summary>
            /// An unknown name makes a new region here. Prism's region collection throws
            /// KeyNotFoundException for a region never added to the manager.
            /// </summary>
            public IRegion this[string regionName] =>
                Regions.TryGetValue(regionName, out var region) ? region : Regions[regionName] = new Region(Owner);
        }

        private class Region : IRegion, IRegionNavigationService, IRegionNavigationJournal
        {
            private readonly RegionManager Owner;
            // The screens the region holds by name: the current one and those kept alive.
            private readonly Dictionary<string, object> Views = new Dictionary<string, object>();
            private readonly List<(string Name, NavigationParameters Parameters)> Entries = new List<(string, NavigationParameters)>();

            public Region(RegionManager owner)
            {
                Owner = owner;
            }

            public event PropertyChangedEventHandler? PropertyChanged;

            public object? CurrentView { get; private set; }

            public IRegionNavigationService NavigationService => this;

            public IRegionNavigationJournal Journal => this;

            public void GoBack()
            {
                if (Entries.Count > 1)
                {
                    Entries.RemoveAt(Entries.Count - 1);
                    Navigate(Entries[^1].Name, Entries[^1].Parameters, false);
                }
            }

            public void Navigate(string name, NavigationParameters parameters, bool record)
            {
                var context = new NavigationContext(parameters);
                if (CurrentView is INavigationAware left)
                {
                    left.OnNavigatedFrom(context);
                }
                if (CurrentView is IRegionMemberLifetime { KeepAlive: false })
                {
                    Views.Remove(Views.First(entry => entry.Value == CurrentView).Key);
                    (CurrentView as IDestructible)?.Destroy();
                }
                if (!Views.TryGetValue(name, out var view))
                {
                    Views[name] = view = Owner.Screens[name]();
                }
                if (record)
                {
                    Entries.Add((name, parameters));
                }
                CurrentView = view;
                (view as INavigationAware)?.OnNavigatedTo(context);
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CurrentView)));
            }
        }
    }
}
