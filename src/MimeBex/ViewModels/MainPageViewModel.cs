/*
 * Backs the main page, which handles PIN login, the first PIN setup and the choice of the active
 * subcontractor. It also offers a three-entry menu for navigation. The constructor builds the menu
 * and sets InitialSetup when the stored PIN is "new". ExecuteLogin checks the entered PIN, and a
 * successful login calls LoginComplete. LoginComplete fills SubList once and assigns SelectedSub.
 * That assignment runs RaiseSelectedSubChanged, which stores and persists the choice in App.AS and
 * loads sites and service resources for it. Menu navigation to the service list is refused until
 * App.AS.ActiveSubXoID is at least 1.
 */
using Prism.Commands;
using Prism;
using Prism.Navigation;
using Prism.Services;
using Cyrotor.Services;
using MimeBex.Models;
using MimeBex.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace MimeBex.ViewModels {
    public class MainPageViewModel : Cyrotor.ViewModels.ViewModelBase {
        ObservableCollection<MenuItem> _appMenuItems = new ObservableCollection<MenuItem>();
        public ObservableCollection<MenuItem> AppMenuItems {
            get { return _appMenuItems; }
            set {
                SetProperty(ref _appMenuItems, value);
            }
        }

        string _title = "MimeBex";
        public string Title {
            get { return _title; }
            set {
                SetProperty(ref _title, value);
            }
        }

        bool _isloggedIn = false;
        public bool IsloggedIn {
            get { return _isloggedIn; }
            set {
                SetProperty(ref _isloggedIn, value);
            }
        }

        bool _loginRequired = true;
        public bool LoginRequired {
            get { return _loginRequired; }
            set {
                SetProperty(ref _loginRequired, value);
            }
        }

        string _pin = "";
        public string PIN {
            get { return _pin; }
            set {
                SetProperty(ref _pin, value);
            }
        }

        string _LoginPrompt = "\uF00C Continue";
        public string LoginPrompt {
            get { return _LoginPrompt; }
            set {
                SetProperty(ref _LoginPrompt, value);
            }
        }

        bool _InitialSetup = false;
        public bool InitialSetup {
            get { return _InitialSetup; }
            set {
                SetProperty(ref _InitialSetup, value);
            }
        }


        bool _InitialSetupStep2 = false;
        public bool InitialSetupStep2 {
            get { return _InitialSetupStep2; }
            set {
                SetProperty(ref _InitialSetupStep2, value);
            }
        }

        ObservableCollection<Subcontractor> _SubList = new ObservableCollection<Subcontractor>();
        public ObservableCollection<Subcontractor> SubList {
            get { return _SubList; }
            set {
                SetProperty(ref _SubList, value);
            }
        }

        Subcontractor _SelectedSub = null;
        public Subcontractor SelectedSub {
            get { return _SelectedSub; }
            set {
                // Prism's SetProperty calls RaiseSelectedSubChanged only when the new value
                // differs from the current one, so assigning the same subcontractor again does no
                // reload.
                SetProperty(ref _SelectedSub, value, RaiseSelectedSubChanged);
            }
        }

        public MainPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService) {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;

            MenuItemSelectedCommand = new DelegateCommand<MenuItem>(ExecuteMenuItemSelected);
            LoginCommand = new DelegateCommand(ExecuteLogin);

            ObservableCollection<MenuItem> appMenus = new ObservableCollection<MenuItem>();
            appMenus.Add(new MenuItem {
                Title = MimeBex.Services.st.Service,
                FontImage = "\uf041",
                Details = MimeBex.Services.st.Service_Details,
                NavigationKey = MimeBex.Services.st.SSListPage
            });
            appMenus.Add(new MenuItem {
                Title = MimeBex.Services.st.System_Maintenance,
                FontImage = "\uf0ed",
                Details = MimeBex.Services.st.Refresh_System_Information,
                NavigationKey = MimeBex.Services.st.MaintenancePage
            });
            appMenus.Add(new MenuItem {
                Title = MimeBex.Services.st.Settings,
                FontImage = "\uf013",
                Details = MimeBex.Services.st.Settings_Details,
                NavigationKey = MimeBex.Services.st.SettingsPage
            });

            // Replacing the whole collection raises one PropertyChanged for AppMenuItems, instead
            // of one collection change per added item.
            AppMenuItems = appMenus;

            // While this is true, ExecuteLogin sends any PIN other than the built-in or admin PIN
            // to the settings page instead of comparing it with the stored PIN.
            InitialSetup = (App.AS.PIN == "new");  //sets boot page to be redirected to manage PIN
        }

        /// <summary>
        /// Errors logged under the Application_Initialization context are shown here. The message
        /// is formatted now, and the alert is posted to the main thread two seconds later.
        /// </summary>
        public async override void OnNavigatedTo(NavigationParameters parameters) {
            if (Logger.AnyErrorsInContext(MimeBex.Services.st.Application_Initialization)) {
                string msg = Logger.FormatContextMessages(MimeBex.Services.st.Application_Initialization);
                Device.StartTimer(new TimeSpan(0, 0, 2), () => {
                    Device.BeginInvokeOnMainThread(async () => {
                        if (msg.Length > 0) {
                            await _pageDialogService.DisplayAlertAsync(MimeBex.Services.st.Probems_were_encountered,
                            msg, MimeBex.Services.st.Close);
                        }
                    });

                    // Returning false from the Device.StartTimer callback stops the timer, so the
                    // alert is shown at most once.
                    return false;
                });
            }
            // The context is ended whether or not errors were found, so later navigations to this
            // page show nothing more.
            Logger.EndContext(MimeBex.Services.st.Application_Initialization);

        }
        #region Login
        public DelegateCommand LoginCommand { get; set; }
        /// <summary>
        /// Checks run in this order: an empty PIN is ignored; the built-in or admin PIN logs in
        /// even during initial setup; then the setup branch; and last the comparison with the
        /// stored PIN. A wrong PIN changes nothing and shows no message. Example: with InitialSetup
        /// true and PIN "1234" (not admin), the code opens Settings with "PIN"="1234", then clears
        /// PIN and moves to step 2.
        /// </summary>
        private async void ExecuteLogin() {
            if (!string.IsNullOrEmpty(PIN)) {
                if (PIN == "MASTER_PIN_PLACEHOLDER" || PIN == App.AS.AdminPIN) {
                    IsloggedIn = true;
                    LoginRequired = false;
                    InitialSetupStep2 = false;
                    await LoginComplete();
                }
                else if (InitialSetup) {     
                    //Go to Settings Page to set PIN                   
                    NavigationParameters parms = new NavigationParameters();
                    parms.Add("PIN", PIN); //Store the data xfer object to the nav parms so we can pull it off at destination
                    await _navigationService.NavigateAsync("NavigationPage/" + st.SettingsPage, parms, useModalNavigation: true);
                    // This runs after the modal navigation is awaited, so the entered PIN travels
                    // only in the parameters.
                    PIN = "";
                    InitialSetup = false;
                    InitialSetupStep2 = true;
                }
                else {
                    // Step 2 is cleared on any ordinary attempt, including one with a wrong PIN.
                    InitialSetupStep2 = false;
                    if (PIN == App.AS.PIN) {
                        IsloggedIn = true;
                        LoginRequired = false;
                        await LoginComplete();
                    }
                }
            }
        }
        #endregion

        public DelegateCommand<MenuItem> MenuItemSelectedCommand { get; set; }
        
        /// <summary>
        /// IsBusy brackets the navigation. Settings opens modally inside its own NavigationPage,
        /// while other keys navigate directly.
        /// </summary>
        private async void ExecuteMenuItemSelected(MenuItem mi) {
            IsBusy = true;

            if (mi.NavigationKey == st.SettingsPage) {
                await _navigationService.NavigateAsync("NavigationPage/" + st.SettingsPage, useModalNavigation: true);
            }
            else if (App.AS.ActiveSubXoID < 1 && mi.NavigationKey == st.SSListPage) {
                await _pageDialogService.DisplayAlertAsync("Subcontactor Service Performance", "Please Select Subcontractor", st.Close);
            }
            else {
                await _navigationService.NavigateAsync(mi.NavigationKey);
            }
            IsBusy = false;
        }

        /// <summary>
        /// The active id and name are reset first, so a null selection leaves no active
        /// subcontractor. The placeholder added by LoginComplete is not null, so selecting it
        /// stores id 0 and its name and still runs the setup calls.
        /// </summary>
        private async void RaiseSelectedSubChanged() {
            
            App.AS.ActiveSubXoID = 0;
            App.AS.ActiveSubName = "";
            
            //Was this load or boot-up where selected show is applied and no further action required?
            if (SelectedSub != null) {  //No the subcontractor was selected by picker
                App.AS.ActiveSubXoID = SelectedSub.SubXoID;  //store 'introduced' active sub
                App.AS.ActiveSubName = SelectedSub.SubName;
                // The selection is persisted before the setup calls, so it is kept even if they
                // throw.
                App.AppSettingsPersist(); //persist selection - applies to context

                //Now do worthwhile items for subcontractor
                IsBusy = true;
                // Errors logged inside this context are what FormatContextMessages later puts into
                // the alert.
                Logger.BeginContext(MimeBex.Services.st.MainPage);
                try {
                    // Sites are set up before service resources. If the first call throws, the
                    // second is skipped.
                    await MimeBex.Models.SubContractSitesRepository.SetupContractSitesForActiveSub();
                    await MimeBex.Models.ContractServiceResourceRepository.SetupContractServiceResourcesForActiveSub();
                    
                }
                catch (Exception e) {
                    Logger.LogError(e);
                    IsBusy = false;
                    // IsBusy is cleared before the alert is awaited, and it is cleared again after
                    // the catch either way.
                    await _pageDialogService.DisplayAlertAsync(MimeBex.Services.st.Probems_were_encountered,
                        Logger.FormatContextMessages(MimeBex.Services.st.MainPage)
                        , MimeBex.Services.st.Close);
                }
                IsBusy = false;
                Logger.EndContext(MimeBex.Services.st.MainPage);
            }
        }
        
        /// <summary>
        /// Runs only while SubList is empty, so later logins reuse the list already loaded. It
        /// loads the subcontractors and then reselects the one whose SubXoID matches the persisted
        /// App.AS.ActiveSubXoID. Example: a persisted id of 42 that is in the list selects that
        /// entry. The same id missing from the list resets the stored id to 0 and selects a
        /// placeholder.
        /// </summary>
        private async System.Threading.Tasks.Task LoginComplete() {
            if(SubList.Count == 0) {
                IsBusy = true;
                Cyrotor.Services.Logger.BeginContext(MimeBex.Services.st.MainPage);
                // Starting with an empty list means a failed load still reaches the loop and ends
                // with only the placeholder.
                List<Subcontractor> scl = new List<Subcontractor>(); 
                try {
                    scl = await MimeBex.Models.SubcontractorRepository.GetSnowSubcontractors();
                }
                catch (Exception e) {
                    Cyrotor.Services.Logger.LogError(e);
                    IsBusy = false;
                    await _pageDialogService.DisplayAlertAsync(MimeBex.Services.st.Probems_were_encountered,
                        Cyrotor.Services.Logger.FormatContextMessages(MimeBex.Services.st.MainPage)
                        , MimeBex.Services.st.Close);
                }
                IsBusy = false;
                Cyrotor.Services.Logger.EndContext(MimeBex.Services.st.MainPage);
                
                foreach (Subcontractor sc in scl) {
                    SubList.Add(sc);
                }
                
                Subcontractor subExecuting = null;
                // Ids of 0 or below are not searched, because 0 marks no active subcontractor.
                if (App.AS.ActiveSubXoID > 0 ) {
                    subExecuting = SubList.Where(sc => sc.SubXoID == App.AS.ActiveSubXoID).FirstOrDefault();
                }

                if(subExecuting == null) {
                    App.AS.ActiveSubXoID = 0;
                    App.AS.ActiveSubName = "";
                    subExecuting = new Subcontractor { SubXoID = 0, SubName = "Please Select" }; //in case list oesn;t already include generic subclist.item
                    // The placeholder is appended after any loaded entries.
                    SubList.Add(subExecuting);
                }
                // _SelectedSub starts null, so this assignment is a change and triggers
                // RaiseSelectedSubChanged.
                SelectedSub = subExecuting;
            }
        }        
    }
}
