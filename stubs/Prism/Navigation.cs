// Stand-in for the Prism library, which no registry here serves: only the members that MimeBex calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Prism
{
    /// <summary>
    /// Keeps the pages registered under their keys and creates each with its view model, found by
    /// name: X.Views.Page gets X.ViewModels.PageViewModel.
    /// </summary>
    public abstract class PrismApplication : Application
    {
        readonly Dictionary<string, Type> _pages = new Dictionary<string, Type>();
        readonly IEventAggregator _eventAggregator = new EventAggregator();

        protected PrismApplication()
        {
            NavigationService = new PageNavigationService(this, null);
        }

        protected INavigationService NavigationService { get; }

        protected void RegisterForNavigation<TView>(string name) where TView : Page
        {
            _pages[name] = typeof(TView);
        }

        internal Page CreatePage(string name)
        {
            var page = (Page)Activator.CreateInstance(_pages[name]);
            // Always appends ViewModel to the page's name, whereas Prism's naming convention
            // appends only Model when the view's name already ends in View.
            var viewModelType = page.GetType().Assembly.GetType(page.GetType().FullName.Replace(".Views.", ".ViewModels.") + "ViewModel");
            var constructor = viewModelType.GetConstructors()[0];
            page.BindingContext = constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType, page)).ToArray());
            return page;
        }

        /// <summary>
        /// Only these three services can be resolved here, and each page gets its own navigation
        /// and dialog service. Prism instead fills constructor parameters from its container, so
        /// any registered type works there.
        /// </summary>
        object Resolve(Type type, Page page)
        {
            if (type == typeof(INavigationService))
                return new PageNavigationService(this, page);
            if (type == typeof(IPageDialogService))
                return new PageDialogService(page);
            if (type == typeof(IEventAggregator))
                return _eventAggregator;
            throw new InvalidOperationException("Cannot resolve " + type);
        }
    }
}

namespace Prism.Navigation
{
    public class NavigationParameters : Dictionary<string, object>
    {
    }

    public interface INavigatedAware
    {
        void OnNavigatedTo(NavigationParameters parameters);
    }

    public interface INavigationService
    {
        /// <summary>
        /// "X" pushes page X; "NavigationPage/X" shows X inside a new NavigationPage.
        /// </summary>
        Task NavigateAsync(string name, NavigationParameters parameters = null, bool? useModalNavigation = null);

        /// <summary>
        /// Pops the page, or closes the modal page it is the root of.
        /// </summary>
        Task GoBackAsync();
    }

    class PageNavigationService : INavigationService
    {
        const string NavigationPrefix = "NavigationPage/";
        readonly PrismApplication _application;
        readonly Page _page;

        public PageNavigationService(PrismApplication application, Page page)
        {
            _application = application;
            _page = page;
        }

        /// <summary>
        /// Exceptions from page creation or pushing reach the caller here, whereas Prism's
        /// NavigateAsync catches them and returns them inside a navigation result.
        /// </summary>
        public async Task NavigateAsync(string name, NavigationParameters parameters = null, bool? useModalNavigation = null)
        {
            var inNavigationPage = name.StartsWith(NavigationPrefix);
            var page = _application.CreatePage(inNavigationPage ? name.Substring(NavigationPrefix.Length) : name);
            var shown = inNavigationPage ? new NavigationPage(page) : page;
            if (_page == null)
                _application.MainPage = shown;
            else if (useModalNavigation == true)
                await _page.Navigation.PushModalAsync(shown);
            else
                await _page.Navigation.PushAsync(shown);
            (page.BindingContext as INavigatedAware)?.OnNavigatedTo(parameters ?? new NavigationParameters());
        }

        public Task GoBackAsync()
        {
            return _page.Navigation.NavigationStack.Count > 1 ? _page.Navigation.PopAsync() : _page.Navigation.PopModalAsync();
        }
    }
}

namespace Prism.Services
{
    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);

        Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);
    }

    class PageDialogService : IPageDialogService
    {
        readonly Page _page;

        public PageDialogService(Page page)
        {
            _page = page;
        }

        public Task DisplayAlertAsync(string title, string message, string cancelButton)
        {
            return _page.DisplayAlert(title, message, cancelButton);
        }

        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton)
        {
            return _page.DisplayAlert(title, message, acceptButton, cancelButton);
        }
    }
}
