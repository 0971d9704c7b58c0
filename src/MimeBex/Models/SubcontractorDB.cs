/*
 * SQLite access for the cached subcontractor table: read all rows sorted by name, bulk-insert a
 * list and delete all rows. No query filters by user, so the table holds whichever list was last
 * stored.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Cyrotor;
using Cyrotor.Services;
using Cyrotor.Interfaces;

namespace MimeBex.Models
{
    class SubcontractorDB
    {
        public static async Task<List<Subcontractor>> SelectSubcontractorsAsync()
        {
            var db = DbService.GetAsyncConnection();
            return await db.QueryAsync<Subcontractor>("SELECT * FROM Subcontractor ORDER BY SubName");
        }

        public static async Task<int> InsertlistSubcontractorsAsync(List<Subcontractor> listSubcontractor)
        {
            var db = DbService.GetAsyncConnection();

            // Returns the number of rows inserted, 0 for an empty list.
            return await db.InsertAllAsync(listSubcontractor);
        }

        public static async Task<int> DeleteSubcontractorsAsync()
        {
            var db = DbService.GetAsyncConnection();
            // Clears the whole table and returns the number of rows removed.
            return await db.ExecuteAsync("DELETE FROM Subcontractor");
        }
    }
}
