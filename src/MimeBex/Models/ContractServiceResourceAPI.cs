/*
 * Fetches one sub's contract service resources from the server route for that SubXoID and turns
 * the JSON array into model objects, logging the call as info to any open log context.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Cyrotor.Services;
using Newtonsoft.Json;

namespace MimeBex.Models
{
    public static class ContractServiceResourceAPI
    {
        public static async Task<List<ContractServiceResource>> RetrieveContractServiceResourcesForSubAsync(int subXoID)
        {
            Logger.LogInfo("Performing RetrieveContractServiceResourcesForSubAsync");
            var jsonResponse = await RestService.GetREST($"CIS_ContractServiceResource/Sub/{subXoID}");
            return JsonConvert.DeserializeObject<List<ContractServiceResource>>(jsonResponse);
        }
    }
}
