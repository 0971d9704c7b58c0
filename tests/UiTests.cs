using MimeBex.Host;
using MimeBex.Models;
using Xunit;

namespace MimeBex.Tests
{
    /// <summary>
    /// The screen jobs, through App as the phone stand-in starts it and a user's typed commands.
    /// </summary>
    public class UiTests
    {
        [Fact]
        public void FirstRun_TakesThePinToSettings_ThenLogsInWithItAndNotAWrongOne()
        {
            var app = TestApp.Start();
            app.Do("type 2 2468");
            // With no settings file, the PIN typed on the first screen carries over to Settings.
            // There it shows masked, while the other fields are empty or 0.
            var screen = app.Do("tap 3");
            Assert.Contains("== Settings ==\n[1] Entry (API): \n[2] Entry (User ID): 0\n[3] Entry (User name): \n[4] Entry (PIN): ****", screen);
            app.Do($"type 1 {TestApp.Api}");
            app.Do("type 2 7");
            // Entries 1 and 2 are API and User ID, and tap 5 leads back to the login screen.
            screen = app.Do("tap 5");
            Assert.Contains("== MimeBex ==\n[1] Log in with the PIN you saved.", screen);

            app.Do("type 2 1111");
            screen = app.Do("tap 3");
            // A wrong PIN leaves the login screen showing.
            Assert.Contains("[1] Entry (PIN): ****\n[2] Button:", screen);
            app.Do("type 1 2468");
            screen = app.Do("tap 2");
            // The saved PIN opens the main page. Its picker lists user 7's subs and ends with a
            // Please Select item, which is also the value shown.
            Assert.Contains("[1] Picker (Subcontractor): Please Select\n      0) North Plowing\n      1) East Salt Co\n      2) Please Select", screen);
        }

        [Fact]
        public void ChosenSubcontractor_IsPersistedAndRestoredAtTheNextStart()
        {
            var app = TestApp.LogIn();
            app.Do("pick 1 1");
            // Item 1 of picker 1 sets both the active sub's ID and its name.
            Assert.Equal((102, "East Salt Co"), (App.AS.ActiveSubXoID, App.AS.ActiveSubName));

            // A second host started without UseNewDataFolder keeps the same data folder, so the
            // saved choice comes back after the PIN is entered.
            var restarted = new PhoneHost();
            restarted.Start();
            restarted.Do("type 1 4321");
            Assert.Contains("Picker (Subcontractor): East Salt Co", restarted.Do("tap 2"));
        }

        [Fact]
        public void Menu_ServiceNeedsASubcontractor_ThenListsItsSitesBySearch()
        {
            var app = TestApp.LogIn();
            // With no sub chosen, item 0 of the menu picker raises an alert instead of opening the
            // sites page, and cancel dismisses it.
            Assert.Contains("** Subcontactor Service Performance\n   Please Select Subcontractor", app.Do("pick 2 0"));
            app.Do("cancel");
            app.Do("pick 1 0");
            var screen = app.Do("pick 2 0");
            // Each row shows the site, contract number, status label and address.
            Assert.Contains("== Contract Sites ==\n[1] Entry (Search): \n[2] List\n      0) Elm Clinic | Contract # 5002 | Will Call | 3 Elm St\n      1) Maple Mall | Contract # 5001 | T&M | 12 Maple Rd\n", screen);
            // Typing into the search entry filters at once, and MAPLE matches Maple Mall despite
            // the different case.
            screen = app.Do("type 1 MAPLE");
            Assert.Contains("[2] List\n      0) Maple Mall", screen);
            Assert.DoesNotContain("Elm Clinic", screen);

            // back returns to the menu, so the picker can be used again for items 1 and 2.
            app.Do("back");
            Assert.Contains("== System Maintenance ==", app.Do("pick 2 1"));
            app.Do("back");
            Assert.Contains("== Settings ==", app.Do("pick 2 2"));
        }

        [Fact]
        public void StartUpProblems_AreShownInAnAlert()
        {
            TestApp.UseNewDataFolder("{broken");
            // Malformed settings JSON is reported in an alert on the first screen rather than
            // thrown out of Start.
            Assert.Contains("** Problems were encountered\n   Error: ", new PhoneHost().Start());
        }

        [Fact]
        public async Task Maintenance_RefreshesFromTheServer_AndClearsSubmittedReportsOnlyAfterOK()
        {
            var app = TestApp.LogIn();
            app.Do("pick 1 0");
            Assert.Contains("[1] Pat   7", app.Do("pick 2 1"));
            // tap 2 runs the connectivity check and shows the API in use.
            Assert.Contains($"Network and server connected for user 7\r\n   \r\n   Using {TestApp.Api}", app.Do("tap 2"));
            app.Do("cancel");
            foreach (var (button, title) in new[] { (3, "Refresh Subcontractors"), (4, "Service Resources"), (5, "Contract Sites") })
            {
                // Each refresh shows a Completed alert, which must be cancelled before the next
                // tap.
                Assert.Contains($"** {title}\n   Completed", app.Do($"tap {button}"));
                app.Do("cancel");
            }
            Assert.Equal(2, (await SubcontractorDB.SelectSubcontractorsAsync()).Count);
            Assert.Equal(2, (await ContractServiceResourceDB.SelectContractServiceResourcesAsync(101)).Count);
            // The refreshes store rows for all of user 7's subs, not only the active sub 101: sub
            // 102's site is stored too.
            Assert.Single(await SubContractSiteDB.SelectSubContractSitesAsync(102));

            await JrSxDB.InsertJrSxAsync(new JrSx { LocalStatusID = JrSx.SubmittedStatusID });
            Assert.Contains("** Cleanup\n   Clear all submitted job reports?\n   [accept: OK] [cancel: Cancel]", app.Do("tap 6"));
            app.Do("cancel");
            // Cancel on the confirmation leaves the submitted report in place, and only accept
            // removes it.
            Assert.Single(await JrSxDB.SelectJrSxAsync());
            app.Do("tap 6");
            app.Do("accept");
            Assert.Empty(await JrSxDB.SelectJrSxAsync());
        }

        [Fact]
        public void FailedConnectivityCheck_SkipsTheRefresh_AndLeavesTheCommandsEnabled()
        {
            // The API points at a free port with nothing listening.
            var app = TestApp.LogIn($"http://127.0.0.1:{TestApp.FreePort()}/");
            app.Do("cancel");
            app.Do("pick 2 1");
            Assert.Contains("** Verify Connectivity\n   Server: Connection refused", app.Do("tap 4"));
            var screen = app.Do("cancel");
            // After the failed check the alert is dismissed, and the refresh buttons show with no
            // disabled mark.
            Assert.Contains("[5] Button: Refresh Contract Sites\n", screen);
            Assert.DoesNotContain("(disabled)", screen);
        }
    }
}
