/*
 * Fetches contract sites for all subs of a user id from a REST route and turns the JSON body into
 * a list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Cyrotor;
using Cyrotor.Models;
using Cyrotor.Services;
using Newtonsoft.Json;

namespace MimeBex.Models
{
    public static class SubContractSiteAPI
    {
        public static async Task<List<SubContractSite>> RetrieveSubContractSiteForAllSubAsync(int id)
        {
            Logger.LogInfo("Performing RetrieveContractSiteForAllSubAsync");
            var jsonResponse = await RestService.GetREST($"CIS_SubContractSite/AllSub/{id}");
            // Json.NET maps the literal JSON null to null rather than an empty list, and callers
            // reading Count get no guard here.
            return JsonConvert.DeserializeObject<List<SubContractSite>>(jsonResponse);
        }
    }
}
