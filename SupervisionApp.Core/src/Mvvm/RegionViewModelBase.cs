/*
 * Gives screen view models the region manager they navigate with. It also gives empty navigation
 * hooks that subclasses override to act when the region shows or leaves them.
 */
using Prism.Regions;

namespace SupervisionApp.Core.Mvvm
{
    public class RegionViewModelBase : ViewModelBase, INavigationAware
    {
        protected IRegionManager RegionManager { get; private set; }

        public RegionViewModelBase(IRegionManager regionManager)
        {
            RegionManager = regionManager;
        }

        public virtual void OnNavigatedTo(NavigationContext navigationContext)
        {
        }

        public virtual void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }
    }
}
