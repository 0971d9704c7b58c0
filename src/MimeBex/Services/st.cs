/*
 * Holds the string constants shared by the app: page names used both as navigation keys and as log
 * context names, and display texts for titles, details, dialogs and buttons.
 */
namespace MimeBex.Services
{
    /// <summary>
    /// Page keys, equal to the page names, and the texts that the view models show.
    /// </summary>
    public static class st
    {
        /// <summary>
        /// Each page key is the name RegisterForNavigation maps to its page type and that
        /// NavigateAsync takes as its path segment.
        /// </summary>
        public const string MainPage = "MainPage";
        public const string MaintenancePage = "MaintenancePage";
        public const string SettingsPage = "SettingsPage";
        public const string SSListPage = "SSListPage";

        /// <summary>
        /// Also the name of the log context opened while the App constructor runs.
        /// </summary>
        public const string Application_Initialization = "Application Initialization";
        public const string Service = "Service";
        public const string Service_Details = "Contract sites of the selected subcontractor";
        public const string System_Maintenance = "System Maintenance";
        public const string Refresh_System_Information = "Refresh system information";
        public const string Settings = "Settings";
        public const string Settings_Details = "Server, user and PIN";
        public const string Probems_were_encountered = "Problems were encountered";
        public const string Completed = "Completed";
        public const string Cleanup = "Cleanup";
        public const string Clear_Job_Reports = "Clear all submitted job reports?";
        public const string Close = "Close";
        public const string OK = "OK";
        public const string Cancel = "Cancel";
    }
}
