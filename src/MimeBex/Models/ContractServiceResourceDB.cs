/*
 * Reads, inserts and deletes ContractServiceResource rows in the local database, each call getting
 * a fresh connection from DbService. Reads and deletes are scoped to one SubXoID, while inserts
 * take whatever rows they are given.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Cyrotor.Services;

namespace MimeBex.Models
{
    public static class ContractServiceResourceDB
    {
        public static async Task<List<ContractServiceResource>> SelectContractServiceResourcesAsync(int subXoID)
        {
            // Rows come back sorted by Resource; the ? placeholder binds subXoID.
            return await DbService.GetAsyncConnection()
                         .QueryAsync<ContractServiceResource>("SELECT * FROM ContractServiceResource WHERE SubXoID = ? ORDER BY Resource", subXoID);
        }

        public static async Task<int> InsertContractServiceResourcesAsync(List<ContractServiceResource> resources)
        {
            return await DbService.GetAsyncConnection()
                       .InsertAllAsync(resources);
        }

        public static async Task<int> DeleteContractServiceResourcesAsync(int subXoID)
        {
            return await DbService.GetAsyncConnection()
                       .ExecuteAsync("DELETE FROM ContractServiceResource WHERE SubXoID = ?", subXoID);
        }
    }
}
