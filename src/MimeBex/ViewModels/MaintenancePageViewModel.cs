/*
 * Backs the maintenance page, which offers a connectivity check, refreshes of subcontractors,
 * service resources and contract sites, and removal of submitted job reports. Each command can run
 * only while IsBusy is false and observes IsBusy, so Prism disables all of them while any one
 * runs. The refresh commands first call VerifyConnectivity, which by default alerts only on
 * failure. They then run the repository call inside a Logger context and show either the Completed
 * text or the formatted errors. Clearing job reports asks for confirmation first.
 */
using Prism.Commands;
using Prism;
using Prism.Navigation;
using Prism.Services;
using System;
using Cyrotor.Services;
using MimeBex.Services;

using Prism.Events;


namespace MimeBex.ViewModels {
    public class MaintenancePageViewModel : Cyrotor.ViewModels.ViewModelBase {
        string _CurrentUser;
        public string CurrentUser {
            get { return _CurrentUser; }
            set { SetProperty(ref _CurrentUser, value); }
        }

        public MaintenancePageViewModel(INavigationService navigationService, IEventAggregator eventAggregator, IPageDialogService pageDialogService) {
            _navigationService = navigationService;
            _eventAggregator = eventAggregator;
            _pageDialogService = pageDialogService;
            // Built once at construction from UserName and UserID, separated by three spaces, and
            // not refreshed afterwards.
            CurrentUser = String.Format("{0}   {1}", App.AS.UserName, App.AS.UserID);

            // ObservesProperty re-raises CanExecuteChanged whenever IsBusy changes, which makes
            // the !IsBusy check take effect.
            CheckConnectivityCommand = new DelegateCommand(DoConnectivityCheck, CanDoConnectivityCheck).ObservesProperty(() => IsBusy);
            RefreshEligibleSubcontractorsCommand = new DelegateCommand(DoRefreshEligibleSubcontractors, CanRefreshEligibleSubcontractors).ObservesProperty(() => IsBusy);
            RefreshEligibleServicesCommand = new DelegateCommand(DoRefreshEligibleServices, CanRefreshEligibleServices).ObservesProperty(() => IsBusy);
            RefreshContractSitesCommand = new DelegateCommand(DoRefreshContractSites, CanRefreshContractSites).ObservesProperty(() => IsBusy);
            ClearSubmittedJobReportsCommand = new DelegateCommand(DoClearJobReports, CanClearJobReports).ObservesProperty(() => IsBusy);
        }


        /// <summary>
        /// Nothing is reloaded on navigation, so CurrentUser keeps its value from construction.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters) {
        }

        #region SubcontractorConnectivityCommands
        public DelegateCommand CheckConnectivityCommand { get; set; }

        /// <summary>
        /// With msgOnFailOnly true, the alert appears only when the check fails; with false, it
        /// always appears. The non-short-circuit | evaluates both sides and gives the same result
        /// as ||. Example: a passing check with msgOnFailOnly false still shows the message
        /// followed by the API in use.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> VerifyConnectivity(bool msgOnFailOnly = true) {
            ConCheck cc = await ConCheck.DoFullConnectivityCheckAsync(App.AS.UserID, "");
            if (cc.result == false | msgOnFailOnly == false) {
                // Two line breaks set the API text apart from the check message.
                string verOpt = "\r\n\r\nUsing " + App.AS.API;
                await _pageDialogService.DisplayAlertAsync("Verify Connectivity", cc.msg + verOpt, st.Close);
            }
            return cc.result;
        }

        private async void DoConnectivityCheck() {
            IsBusy = true;
            // Passing false makes a manual check report success too, not only failure.
            await VerifyConnectivity(false);
            IsBusy = false;
        }

        private bool CanDoConnectivityCheck() {
            return !IsBusy;
        }

        public DelegateCommand RefreshContractSitesCommand { get; set; }

        /// <summary>
        /// IsBusy is set before the connectivity check, so every command stays disabled during it.
        /// On a failed check VerifyConnectivity has already alerted, and only the context end and
        /// IsBusy reset follow.
        /// </summary>
        private async void DoRefreshContractSites() {
            IsBusy = true;
            Logger.BeginContext(MimeBex.Services.st.MaintenancePage);
            if(await VerifyConnectivity()) {
                try {
                    await MimeBex.Models.SubContractSitesRepository.RefreshContractSitesAsync();
                    await _pageDialogService.DisplayAlertAsync("Contract Sites", st.Completed, st.Close);
                }
                catch (Exception e) {
                    Logger.LogError(e);
                    await _pageDialogService.DisplayAlertAsync(MimeBex.Services.st.Probems_were_encountered,
                        Logger.FormatContextMessages(MimeBex.Services.st.MaintenancePage)
                        , MimeBex.Services.st.Close);
                }
            }

            // Exceptions are caught above, so the context is always ended and IsBusy always
            // cleared.
            Logger.EndContext(MimeBex.Services.st.MaintenancePage);
            IsBusy = false;
        }

        private bool CanRefreshContractSites() {
            return !IsBusy;
        }

        public DelegateCommand RefreshEligibleServicesCommand { get; set; }

        private async void DoRefreshEligibleServices() {
            IsBusy = true;

            Cyrotor.Services.Logger.BeginContext(MimeBex.Services.st.MaintenancePage);
            if (await VerifyConnectivity()) {
                try {
                    await MimeBex.Models.ContractServiceResourceRepository.RefreshContractServiceResourcesForSubAsync();
                    // Unlike the other refreshes, IsBusy is cleared before the completion alert,
                    // so the commands are enabled again while the dialog is open. IsBusy is reset
                    // again at the end either way.
                    IsBusy = false;
                    await _pageDialogService.DisplayAlertAsync("Service Resources", st.Completed, st.Close);
                }
                catch (Exception e) {
                    IsBusy = false;
                    Cyrotor.Services.Logger.LogError(e);
                    await _pageDialogService.DisplayAlertAsync(MimeBex.Services.st.Probems_were_encountered,
                        Cyrotor.Services.Logger.FormatContextMessages(MimeBex.Services.st.MaintenancePage)
                        , MimeBex.Services.st.Close);
                }
            }
            Cyrotor.Services.Logger.EndContext(MimeBex.Services.st.MaintenancePage);
            IsBusy = false;
        }

        private bool CanRefreshEligibleServices() {
            return !IsBusy;
        }

        public DelegateCommand RefreshEligibleSubcontractorsCommand { get; set; }
        private async void DoRefreshEligibleSubcontractors() {
            IsBusy = true;

            Cyrotor.Services.Logger.BeginContext(MimeBex.Services.st.MaintenancePage);
            if (await VerifyConnectivity()) {
                try {
                    // Refreshes only the subcontractors tied to App.AS.UserID.
                    await MimeBex.Models.SubcontractorRepository.RefreshSnowSubcontractorsForUser(App.AS.UserID);
                    await _pageDialogService.DisplayAlertAsync("Refresh Subcontractors", st.Completed, st.Close);
                }
                catch (Exception e) {
                    Cyrotor.Services.Logger.LogError(e);
                    await _pageDialogService.DisplayAlertAsync(MimeBex.Services.st.Probems_were_encountered,
                        Cyrotor.Services.Logger.FormatContextMessages(MimeBex.Services.st.MaintenancePage)
                        , MimeBex.Services.st.Close);
                }
            }
            Cyrotor.Services.Logger.EndContext(MimeBex.Services.st.MaintenancePage);

            IsBusy = false;

        }

        private bool CanRefreshEligibleSubcontractors() {
            return !IsBusy;
        }

        public DelegateCommand ClearSubmittedJobReportsCommand { get; set; }

        /// <summary>
        /// No connectivity check is made here, and IsBusy is set only after the user confirms.
        /// </summary>
        private async void DoClearJobReports() {

            // The two-button DisplayAlertAsync returns true for the accept button (OK), so Cancel
            // leaves everything unchanged.
            if (await _pageDialogService.DisplayAlertAsync(st.Cleanup, st.Clear_Job_Reports, st.OK, st.Cancel)) {

                IsBusy = true;
                Logger.BeginContext(MimeBex.Services.st.MaintenancePage);
                try {
                    await MimeBex.Models.JrSxRepository.RemoveSubmittedJobReports();
                }
                catch (Exception e) {
                    Logger.LogError(e);
                    await _pageDialogService.DisplayAlertAsync(MimeBex.Services.st.Probems_were_encountered,
                        Logger.FormatContextMessages(MimeBex.Services.st.MaintenancePage)
                        , MimeBex.Services.st.Close);
                }
                Logger.EndContext(MimeBex.Services.st.MaintenancePage);
                IsBusy = false;
            }
        }

        private bool CanClearJobReports() {
            return !IsBusy;
        }
        #endregion

    }
}
