/*
 * Posts a job record and its child item lists to REST routes under one base route. SubmitJrSxAsync
 * is the only call that reads the reply. It throws when the reply is null or empty, logs the
 * reply, then deserializes it into a JrSxSubmitResonse and throws again if that yields null. Each
 * list method logs a line, posts its list to its own sub-route and discards the reply.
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
    class JrSxAPI
    {
        public static async Task<JrSxSubmitResonse> SubmitJrSxAsync(JrSx jrsx)
        {
            // The reply is handled as a string; an empty body counts as a failed submission, the
            // same as null.
            var jsonResponse = await RestService.PostByRouteREST("CIS_JrSx", jrsx);
            if (String.IsNullOrEmpty(jsonResponse))
            {
                throw new Exception("Submit Job Report did not receive expected response!!");
            }
            Logger.LogInfo("Submited Job Report Result - " + jsonResponse);


            // Json.NET returns null for the literal JSON null, so that case is caught here rather
            // than surfacing later in the caller.
            var jrRsp = JsonConvert.DeserializeObject<JrSxSubmitResonse>(jsonResponse);
            if (jrRsp == null)
            {
                throw new Exception("Could not understand Submit Job Report response!!  jrRsp is NULL");
            }

            return jrRsp;
        }

        public static async Task SubmitJrSxServiceAsync(List<JrSxService> listJrService)
        {
            Logger.LogInfo("Performing SubmitJrSxServiceAsync");
            // The reply is discarded, and unlike SubmitJrSxAsync no empty-reply check is made; the
            // other list posts below behave the same way.
            await RestService.PostByRouteREST("CIS_JrSx/Service", listJrService);
        }

        public static async Task SubmitJrSxSubAsync(List<JrSxSub> listJrSxSub)
        {
            Logger.LogInfo("Performing SubmitJrSxSubAsync (Posting sub timesheets)");
            await RestService.PostByRouteREST("CIS_JrSx/Sub", listJrSxSub);
        }

        public static async Task SubmitJrSxTimesheetAsync(List<JrSxTimesheet> listJrSxTimesheet)
        {
            Logger.LogInfo("Performing SubmitJrSxTimesheetAsync (Posting timesheets)");
            await RestService.PostByRouteREST("CIS_JrSx/Timesheet", listJrSxTimesheet);
        }

        public static async Task SubmitJrSxMaterialAsync(List<JrSxMaterial> listJrSxMaterial)
        {
            Logger.LogInfo("Performing SubmitJrSxMaterialAsync (Posting material)");
            await RestService.PostByRouteREST("CIS_JrSx/Material", listJrSxMaterial);
        }

        public static async Task SubmitJrSxEquipmentAsync(List<JrSxEquipment> listJrSxEquipment)
        {
            Logger.LogInfo("Performing SubmitJrSxEquipmentAsync (Posting equipment)");
            await RestService.PostByRouteREST("CIS_JrSx/Equipment", listJrSxEquipment);
        }

        public static async Task SubmitJrSxMiscAsync(List<JrSxMisc> listJrMisc)
        {
            Logger.LogInfo("Performing SubmitJrSxMiscAsync (Posting miscellaneous items)");
            await RestService.PostByRouteREST("CIS_JrSx/Misc", listJrMisc);
        }
    }
}
