/*
 * Keeps the active sub's resources in a static list filled from the local table. A request that
 * finds the list empty replaces the sub's local rows with the server's and then reloads the list
 * from the table; later requests return the cached list until
 * SetupContractServiceResourcesForActiveSub reloads it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MimeBex.Models
{
    /// <summary>
    /// Caches the active sub's service resources in memory.
    /// </summary>
    public static class ContractServiceResourceRepository
    {
        static List<ContractServiceResource> ListContractServiceResource = new List<ContractServiceResource>();

        public static async Task<List<ContractServiceResource>> GetContractServiceResourcesAsync()
        {
            // An empty list also counts as not loaded, so a sub with no resources goes to the
            // server on every call.
            if (ListContractServiceResource.Count == 0)
            {
                await RefreshContractServiceResourcesForSubAsync();
                await SetupContractServiceResourcesForActiveSub();
            }
            return ListContractServiceResource;
        }

        //refresh the active sub's rows from the API
        public static async Task RefreshContractServiceResourcesForSubAsync()
        {
            await ContractServiceResourceDB.DeleteContractServiceResourcesAsync(App.AS.ActiveSubXoID);
            var list = await ContractServiceResourceAPI.RetrieveContractServiceResourcesForSubAsync(App.AS.ActiveSubXoID);
            if (list.Count > 0)
            {
                await ContractServiceResourceDB.InsertContractServiceResourcesAsync(list);
            }
        }

        public static async Task SetupContractServiceResourcesForActiveSub()
        {
            ListContractServiceResource = await ContractServiceResourceDB.SelectContractServiceResourcesAsync(App.AS.ActiveSubXoID);
        }
    }
}
