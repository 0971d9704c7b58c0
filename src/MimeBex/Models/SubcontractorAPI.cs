/*
 * Fetches the subcontractors linked to a user id from a REST route. It logs the call and turns the
 * JSON body into a list; the literal null gives a null list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Cyrotor;
using Cyrotor.Models;
using Cyrotor.Services;
using Cyrotor.Interfaces;
using Newtonsoft.Json;

namespace MimeBex.Models
{
    class SubcontractorAPI
    {
        public static async Task<List<Subcontractor>> RetrieveSubcontractorsForUserAsync(int userID)
        {
            Logger.LogInfo("Performing RetrieveSubcontractorsForUserAsync");
            var jsonResponse = await RestService.GetREST($"CIS_Subcontractor/Snow/{userID}");
            return JsonConvert.DeserializeObject<List<Subcontractor>>(jsonResponse);
        }
    }
}
