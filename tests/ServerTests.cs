using Cyrotor.Services;
using MimeBex.Models;
using Xunit;

namespace MimeBex.Tests
{
    public class ServerTests
    {
        static void Start(int activeSub = 0)
        {
            TestApp.Start(TestApp.Settings());
            // Set after the app has started, so the site and resource calls below work on this
            // sub.
            App.AS.ActiveSubXoID = activeSub;
        }

        [Fact]
        public async Task Subcontractors_ComeFromTheLocalTableFirst_AndRefreshReplacesIt()
        {
            Start();
            // Both names are already there before any refresh, in this order.
            var subs = await SubcontractorRepository.GetSnowSubcontractors();
            Assert.Equal(new[] { "North Plowing", "East Salt Co" }, subs.Select(s => s.SubName));

            await SubcontractorRepository.RefreshSnowSubcontractorsForUser(8);
            // After refreshing for user 8, the read returns one sub, West Grounds, so the refresh
            // replaced the table rather than adding to it.
            Assert.Equal("West Grounds", Assert.Single(await SubcontractorRepository.GetSnowSubcontractorsForUser(7)).SubName);
        }

        [Fact]
        public async Task ContractSites_AreTheActiveSubs()
        {
            Start(101);
            await SubContractSitesRepository.SetupContractSitesForActiveSub();
            var sites = await SubContractSitesRepository.GetContractSitesAsync();
            Assert.Equal(new[] { "Elm Clinic", "Maple Mall" }, sites.Select(s => s.Site));
            Assert.All(sites, s => Assert.Equal("North Plowing", s.Sub));
        }

        [Fact]
        public async Task ServiceResources_AreTheActiveSubs()
        {
            Start(102);
            await ContractServiceResourceRepository.RefreshContractServiceResourcesForSubAsync();
            await ContractServiceResourceRepository.SetupContractServiceResourcesForActiveSub();
            var resource = Assert.Single(await ContractServiceResourceRepository.GetContractServiceResourcesAsync());
            // The row carries sub 102, the sub set by Start(102).
            Assert.Equal((102, 6001, "Skid steer"), (resource.SubXoID, resource.ContractID, resource.Resource));
        }

        [Fact]
        public async Task ConnectivityCheck_PassesOnlyForAKnownUserOnARunningServer()
        {
            Start();
            var cc = await ConCheck.DoFullConnectivityCheckAsync(7, "");
            // msg is passed as the failure message, so a failing check shows the reason.
            Assert.True(cc.result, cc.msg);

            // The server's check answers false for user 9, since 9 is not among its users, and the
            // message names that user.
            cc = await ConCheck.DoFullConnectivityCheckAsync(9, "");
            Assert.False(cc.result);
            Assert.Contains("user 9 is not known", cc.msg);

            // FreePort returns a port it has just released, so nothing listens there. The request
            // fails at the network level, and the message then starts with Server: .
            RestService.BaseAddress = $"http://127.0.0.1:{TestApp.FreePort()}/";
            cc = await ConCheck.DoFullConnectivityCheckAsync(7, "");
            Assert.False(cc.result);
            Assert.StartsWith("Server: ", cc.msg);
        }

        [Fact]
        public async Task SubmitJobReport_GetsTheServersAnswer()
        {
            Start();
            var first = await JrSxAPI.SubmitJrSxAsync(new JrSx { LocalJrID = 5 });
            var second = await JrSxAPI.SubmitJrSxAsync(new JrSx { LocalJrID = 6 });
            Assert.Equal("Received", first.Status);
            Assert.Equal($"JR{first.JrID}-L5", first.SubmissionKey);
            // The server numbers reports with one shared counter, so consecutive submissions get
            // consecutive IDs. The key joins that ID with the local ID, for example JR{n}-L5.
            Assert.Equal(first.JrID + 1, second.JrID);
            // Passes as long as the post completes without throwing.
            await JrSxAPI.SubmitJrSxMiscAsync(new List<JrSxMisc> { new JrSxMisc { LocalJrID = 5 } });
        }

        [Fact]
        public async Task FailedRequest_ReachesTheCallerAsAnException()
        {
            Start();
            // CIS_JrSx binds a JSON object, so an array body makes the server reject the request,
            // and the caller sees this as an HttpRequestException.
            await Assert.ThrowsAsync<HttpRequestException>(() => RestService.PostByRouteREST("CIS_JrSx", new[] { 1 }));
        }
    }
}
