/*
 * Returns subcontractors for a user, preferring the local table and falling back to the API when
 * it is empty. A refresh wipes the table, fetches from the API, stores a non-empty result and
 * returns the fetched list. The cached read ignores the id, so a stored list is returned even for
 * a different user.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MimeBex.Models
{
    public class SubcontractorRepository
    {
        public static async Task<List<Subcontractor>> GetSnowSubcontractors()
        {
            return await GetSnowSubcontractorsForUser(App.AS.UserID);
        }

        public static async Task<List<Subcontractor>> GetSnowSubcontractorsForUser(int id)
        {
            var list = await SubcontractorDB.SelectSubcontractorsAsync();
            if (list.Count == 0)
            {
                // An empty table, including one left by a refresh that fetched nothing, sends
                // every call back to the API.
                list = await RefreshSnowSubcontractorsForUser(id);
            }
            return list;
        }


        public static async Task<List<Subcontractor>> RefreshSnowSubcontractorsForUser(int id)
        {
            await SubcontractorDB.DeleteSubcontractorsAsync();
            var list = await SubcontractorAPI.RetrieveSubcontractorsForUserAsync(id);
            // An empty fetch skips the insert and still returns the empty list to the caller.
            if (list.Count > 0)
            {
                await SubcontractorDB.InsertlistSubcontractorsAsync(list);
            }
            return list;
        }

    }
}
