using Prism.Mvvm;
using Prism.Navigation;

namespace SupervisionApp.Core.Mvvm
{
    public abstract class ViewModelBase : BindableBase, IDestructible
    {
        /// <summary>
        /// Called when the screen is dropped; releases what the view model holds on to.
        /// </summary>
        public virtual void Destroy()
        {
        }
    }
}
