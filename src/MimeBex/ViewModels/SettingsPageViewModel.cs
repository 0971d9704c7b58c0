/*
 * Edits the server address, user and PIN on the settings page. The fields start as copies of
 * App.AS taken when the view model is built, and SaveCommand writes them back, saves the settings
 * file, repoints RestService and returns to the previous page; leaving without saving discards the
 * edits.
 */
using Prism.Commands;
using Prism.Navigation;
using Cyrotor.Services;

namespace MimeBex.ViewModels {
    public class SettingsPageViewModel : Cyrotor.ViewModels.ViewModelBase {
        string _API = App.AS.API;
        public string API {
            get { return _API; }
            set { SetProperty(ref _API, value); }
        }

        int _UserID = App.AS.UserID;
        public int UserID {
            get { return _UserID; }
            set { SetProperty(ref _UserID, value); }
        }

        string _UserName = App.AS.UserName;
        public string UserName {
            get { return _UserName; }
            set { SetProperty(ref _UserName, value); }
        }

        string _PIN = App.AS.PIN;
        public string PIN {
            get { return _PIN; }
            set { SetProperty(ref _PIN, value); }
        }

        public DelegateCommand SaveCommand { get; set; }

        public SettingsPageViewModel(INavigationService navigationService) {
            _navigationService = navigationService;
            SaveCommand = new DelegateCommand(ExecuteSave);
        }

        // On first run the PIN typed at login arrives as the "PIN" parameter.
        public override void OnNavigatedTo(NavigationParameters parameters) {
            if (parameters.ContainsKey("PIN")) {
                // The parameter replaces only the PIN; the other fields keep their loaded values.
                PIN = (string)parameters["PIN"];
            }
        }

        private async void ExecuteSave() {
            App.AS.API = API;
            App.AS.UserID = UserID;
            App.AS.UserName = UserName;
            App.AS.PIN = PIN;
            App.AppSettingsPersist();
            // Without this, requests would keep using the old address until the next start.
            RestService.BaseAddress = App.AS.API;
            await _navigationService.GoBackAsync();
        }
    }
}
