/*
 * Keeps an in-memory list of contract sites for the active sub, backed by the SQLite cache and the
 * REST API. The first request while the list is empty runs a full refresh. The table is wiped and
 * refilled from the API for the user, then the active sub's rows are read into memory. Because
 * emptiness is the cache test, a sub with no sites refetches on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MimeBex.Models
{
    public static class SubContractSitesRepository
    {
        /// <summary>
        /// Shared by all callers. SetupContractSitesForActiveSub clears this object before
        /// replacing it, so a list handed out earlier ends up empty.
        /// </summary>
        static List<SubContractSite> ListContractSite = new List<SubContractSite>();

        public static async Task<List<SubContractSite>> GetContractSitesAsync()
        {
            if (ListContractSite.Count == 0)
            {
                await RefreshContractSitesAsync();
                // Must follow the refresh so it reads the rows just inserted.
                await SetupContractSitesForActiveSub();
            }
            return ListContractSite;
        }

        //refresh from the API
        public static async Task RefreshContractSitesAsync()
        {
            // The table is wiped before the fetch, so if the fetch throws or returns nothing the
            // cache is left empty.
            await SubContractSiteDB.DeleteSubContractSitesAsync();
            var list = await SubContractSiteAPI.RetrieveSubContractSiteForAllSubAsync(App.AS.UserID);
            if (list.Count > 0)
            {
                await SubContractSiteDB.InsertSubContractSitesAsync(list);
            }
        }

        //sets up snow contract sites for the active sub
        public static async Task SetupContractSitesForActiveSub()
        {
            ListContractSite.Clear();
            ListContractSite = await SubContractSiteDB.SelectSubContractSitesAsync(App.AS.ActiveSubXoID);
        }
    }
}
