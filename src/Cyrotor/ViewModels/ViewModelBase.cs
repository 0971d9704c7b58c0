/*
 * Supplies the shared pieces of the app's view models: an IsBusy flag that raises change
 * notification, fields for the Prism services that subclasses set in their constructors, and an
 * empty OnNavigatedTo to override.
 */
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;

namespace Cyrotor.ViewModels
{
    public abstract class ViewModelBase : BindableBase, INavigatedAware
    {
        protected INavigationService _navigationService;
        protected IEventAggregator _eventAggregator;
        protected IPageDialogService _pageDialogService;

        bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }

        public virtual void OnNavigatedTo(NavigationParameters parameters)
        {
        }
    }
}
