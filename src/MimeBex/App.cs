/*
 * Boots the app and holds its settings. The constructor registers the platform services, loads
 * AppSettings from the JSON file in local storage, points RestService at the stored API address,
 * creates the local tables and asks Prism to navigate to the main page inside a NavigationPage.
 * Settings are written back only when AppSettingsPersist is called. Failures while loading
 * settings or creating tables are logged to the initialization context instead of stopping
 * startup.
 */
using System;
using System.IO;
using Cyrotor.Services;
using MimeBex.Models;
using MimeBex.Services;
using MimeBex.Views;
using Newtonsoft.Json;
using Prism;
using SQLite;
using Xamarin.Forms;

namespace MimeBex
{
    public class AppSettings
    {
        /// <summary>
        /// Defaults to "new" until settings from the file or the settings page replace it.
        /// </summary>
        public string PIN { get; set; } = "new";
        public string AdminPIN { get; set; }
        public int UserID { get; set; }
        public string UserName { get; set; }
        public string API { get; set; }
        public int ActiveSubXoID { get; set; }
        public string ActiveSubName { get; set; }
    }

    public class App : PrismApplication
    {
        const string SettingsFileName = "AppSettings.json";

        public static AppSettings AS = new AppSettings();

        public App()
        {
            Logger.BeginContext(st.Application_Initialization);
            // Registration has to come before the Get calls below and in DbService, which resolve
            // these services.
            DependencyService.Register<ISQLite, SQLiteService>();
            DependencyService.Register<INetworkConnection, NetworkConnection>();
            try
            {
                var sqlite = DependencyService.Get<ISQLite>();
                var path = sqlite.GetUserLocalStoragePath();
                // A missing file gives fresh defaults; if reading or parsing throws, AS keeps the
                // instance it already held.
                AS = sqlite.TestFileExists(path, SettingsFileName)
                    ? JsonConvert.DeserializeObject<AppSettings>(File.ReadAllText(Path.Combine(path, SettingsFileName)))
                    : new AppSettings();
            }
            catch (Exception e)
            {
                Logger.LogError(e);
            }
            RestService.BaseAddress = AS.API;
            try
            {
                DbService.GetAsyncConnection().GetConnection().CreateTables(CreateFlags.None,
                    typeof(Subcontractor), typeof(SubContractSite), typeof(ContractServiceResource),
                    typeof(JrSx), typeof(JrSxService), typeof(JrSxSub), typeof(JrSxTimesheet),
                    typeof(JrSxMaterial), typeof(JrSxEquipment), typeof(JrSxMisc));
            }
            catch (Exception e)
            {
                Logger.LogError(e);
            }
            RegisterForNavigation<MainPage>(st.MainPage);
            RegisterForNavigation<MaintenancePage>(st.MaintenancePage);
            RegisterForNavigation<SettingsPage>(st.SettingsPage);
            RegisterForNavigation<SSListPage>(st.SSListPage);
            NavigationService.NavigateAsync("NavigationPage/" + st.MainPage);
        }

        /// <summary>
        /// Writes AS as JSON under the local storage path.
        /// </summary>
        public static void AppSettingsPersist()
        {
            var path = DependencyService.Get<ISQLite>().GetUserLocalStoragePath();
            File.WriteAllText(Path.Combine(path, SettingsFileName), JsonConvert.SerializeObject(AS));
        }
    }
}
