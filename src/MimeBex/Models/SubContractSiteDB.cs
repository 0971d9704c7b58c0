/*
 * SQLite access for cached contract sites. It reads one sub's sites sorted by Site, bulk-inserts a
 * list and wipes the whole table, which lets a refresh replace the cache in full.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Cyrotor;
using Cyrotor.Services;

namespace MimeBex.Models
{
    public static class SubContractSiteDB
    {
        public static async Task<List<SubContractSite>> SelectSubContractSitesAsync(int subXoID)
        {
            // Filters on SubXoID because the table holds the sites of every sub fetched for the
            // user.
            return await DbService.GetAsyncConnection()
                         .QueryAsync<SubContractSite>("SELECT * FROM SubContractSite WHERE SubXoID = ? ORDER BY Site ", subXoID);
        }

        public static async Task<int> InsertSubContractSitesAsync(List<SubContractSite> contractSites)
        {
            return await DbService.GetAsyncConnection()
                       .InsertAllAsync(contractSites);
        }

        /// <summary>
        /// Deletes every row regardless of sub and returns the count removed.
        /// </summary>
        public static async Task<int> DeleteSubContractSitesAsync()
        {
            var db = DbService.GetAsyncConnection();
            return await db.ExecuteAsync("DELETE FROM SubContractSite");
        }
    }
}
