/*
 * Backs the subcontract site list page with a search box. On each navigation to the page it loads
 * all sites from SubContractSitesRepository into a private list, then rebuilds the visible Sites
 * collection from it whenever the search text changes. Load failures are logged in the page's own
 * log context and shown in an alert with that context's messages.
 */
using Prism.Navigation;
using Prism.Services;
using Cyrotor.Services;
using MimeBex.Models;
using MimeBex.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace MimeBex.ViewModels {
    public class SSListPageViewModel : Cyrotor.ViewModels.ViewModelBase {
        List<SubContractSite> _allSites = new List<SubContractSite>();

        ObservableCollection<SubContractSite> _Sites = new ObservableCollection<SubContractSite>();
        public ObservableCollection<SubContractSite> Sites {
            get { return _Sites; }
            set { SetProperty(ref _Sites, value); }
        }

        string _SearchText = "";
        public string SearchText {
            get { return _SearchText; }
            set { SetProperty(ref _SearchText, value, ApplySearch); }
        }

        public SSListPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService) {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
        }

        public async override void OnNavigatedTo(NavigationParameters parameters) {
            IsBusy = true;
            Logger.BeginContext(st.SSListPage);
            try {
                _allSites = await SubContractSitesRepository.GetContractSitesAsync();
                ApplySearch();
            }
            catch (Exception e) {
                Logger.LogError(e);
                IsBusy = false;
                await _pageDialogService.DisplayAlertAsync(st.Probems_were_encountered,
                    Logger.FormatContextMessages(st.SSListPage), st.Close);
            }
            // Reached after the catch as well, so the context is closed and IsBusy cleared either
            // way.
            IsBusy = false;
            Logger.EndContext(st.SSListPage);
        }

        // Keeps the sites whose SearchTag holds the search text, ignoring case.
        private void ApplySearch() {
            // For example "north" keeps a site tagged "North Yard", and empty text keeps every
            // site.
            Sites = new ObservableCollection<SubContractSite>(
                _allSites.Where(s => s.SearchTag.IndexOf(SearchText ?? "", StringComparison.OrdinalIgnoreCase) >= 0));
        }
    }
}
