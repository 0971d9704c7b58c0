/*
 * Wraps SQLite access for a report table and five child tables whose rows are tied to a report by
 * LocalJrID. Each method gets the async connection from DbService and awaits one call on it.
 * Reports can be listed newest StartDate first or fetched by id. Child rows are selected,
 * bulk-inserted and deleted by LocalJrID. Each table has its own delete, so clearing a report and
 * its items takes one call per table.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Cyrotor.Services;

namespace MimeBex.Models
{
    public static class JrSxDB
    {
        #region  JrSx

        /// <summary>
        /// Returns every report row, newest StartDate first; an empty table gives an empty list.
        /// </summary>
        public static async Task<List<JrSx>> SelectJrSxAsync()
        {
            return await DbService.GetAsyncConnection()
                        .QueryAsync<JrSx>("SELECT * FROM JrSx ORDER BY StartDate Desc");
        }

        /// <summary>
        /// Overload by id. Returns the first row matching LocalJrID, or null when none matches.
        /// With no ORDER BY, which duplicate comes first is not fixed.
        /// </summary>
        public static async Task<JrSx> SelectJrSxAsync(long localJrID)
        {
            var db = DbService.GetAsyncConnection();
            var listJrSx = await db.QueryAsync<JrSx>("SELECT * FROM JrSx WHERE LocalJrID = ?", localJrID);
            if(listJrSx.Count>0)
            {
                return listJrSx[0];
            }
            return null;
        }

        /// <summary>
        /// Returns the number of rows inserted, as sqlite-net reports it.
        /// </summary>
        public static async Task<int> InsertJrSxAsync(JrSx jrSx)
        {
            var db = DbService.GetAsyncConnection();
            return await db.InsertAsync(jrSx);
        }

        /// <summary>
        /// UpdateAsync finds the row by the mapped type's primary key and writes every mapped
        /// column. It returns the rows changed, 0 when no row has that key.
        /// </summary>
        public static async Task<int> UpdateJrSxAsync(JrSx jrSx)
        {
            var db = DbService.GetAsyncConnection();
            return await db.UpdateAsync(jrSx);
        }

        /// <summary>
        /// Writes only LocalStatusID and leaves the other columns as stored. It keys on LocalJrID
        /// directly, so unsaved edits to other fields of jrSx are not written.
        /// </summary>
        public static async Task<int> UpdateJrSxLocalStatusAsync(JrSx jrSx)
        {
            var db = DbService.GetAsyncConnection();
            return await db.ExecuteAsync("UPDATE JrSx SET LocalStatusID = ?  WHERE LocalJrID = ?", jrSx.LocalStatusID, jrSx.LocalJrID);
        }

        /// <summary>
        /// Removes rows from JrSx only; child rows are deleted through the per-table methods below.
        /// </summary>
        public static async Task<int> DeleteJrSxAsync(long localJrID)
        {
            var db = DbService.GetAsyncConnection();
            return await db.ExecuteAsync("DELETE FROM JrSx WHERE LocalJrID = ?", localJrID);
        }

        #endregion


        #region  JrSxService

        /// <summary>
        /// Treats the service row as single per report: returns the first match, or null, even if
        /// several rows share LocalJrID.
        /// </summary>
        public static async Task<JrSxService> SelectJrSxServiceAsync(long localJrID)
        {
            var db = DbService.GetAsyncConnection();
            var strQuery = "SELECT * FROM JrSxService WHERE LocalJrID = ?";
            var listJrSxService = await db.QueryAsync<JrSxService>(strQuery, localJrID);
            if (listJrSxService.Count > 0)
            {
                return listJrSxService[0];
            }
            return null;
        }

        public static async Task<int> InsertJrSxServiceAsync(JrSxService jrSxService)
        {
            var db = DbService.GetAsyncConnection();
            return await db.InsertAsync(jrSxService);
        }

        public static async Task<int> UpdateJrSxServiceAsync(JrSxService jrSxService)
        {
            var db = DbService.GetAsyncConnection();
            return await db.UpdateAsync(jrSxService);
        }

        /// <summary>
        /// Returns the number of rows removed, 0 when the report has none.
        /// </summary>
        public static async Task<int> DeleteJrSxServiceAsync(long localJrID)
        {
            var db = DbService.GetAsyncConnection();
            return await db.ExecuteAsync("DELETE FROM JrSxService WHERE LocalJrID = ?", localJrID);
        }

        #endregion

        #region JrSxTimesheet

        /// <summary>
        /// Returns all timesheet rows for the report in no fixed order, or an empty list.
        /// </summary>
        public static async Task<List<JrSxTimesheet>> SelectJrSxTimesheetAsync(long localJrID)
        {
            return await DbService.GetAsyncConnection()
                        .QueryAsync<JrSxTimesheet>("SELECT * FROM JrSxTimesheet WHERE LocalJrID = ?", localJrID);
        }

        /// <summary>
        /// InsertAllAsync adds every row inside one transaction by default and returns the count
        /// inserted. An empty list inserts nothing and returns 0.
        /// </summary>
        public static async Task<int> InsertJrSxTimesheetAsync(List<JrSxTimesheet> jrSxTimesheet)
        {
            return await DbService.GetAsyncConnection()
                       .InsertAllAsync(jrSxTimesheet);
        }

        public static async Task<int> DeleteJrSxTimesheetAsync(long localJrID)
        {
            var db = DbService.GetAsyncConnection();
            return await db.ExecuteAsync("DELETE FROM JrSxTimesheet WHERE LocalJrID = ?", localJrID);
        }

        #endregion

        #region JrSxSub

        /// <summary>
        /// Same pattern as the timesheet section: all rows for the report, or an empty list.
        /// </summary>
        public static async Task<List<JrSxSub>> SelectJrSxSubAsync(long localJrID)
        {
            return await DbService.GetAsyncConnection()
                       .QueryAsync<JrSxSub>("SELECT * FROM JrSxSub WHERE LocalJrID = ?", localJrID);
        }

        public static async Task<int> InsertJrSxSubAsync(List<JrSxSub> jrSxSub)
        {
            return await DbService.GetAsyncConnection()
                       .InsertAllAsync(jrSxSub);
        }

        public static async Task<int> DeleteJrSxSubAsync(long localJrID)
        {
            var db = DbService.GetAsyncConnection();
            return await db.ExecuteAsync("DELETE FROM JrSxSub WHERE LocalJrID = ?", localJrID);
        }

        #endregion

        #region JrSxMaterial

        /// <summary>
        /// All material rows for the report, or an empty list when none exist.
        /// </summary>
        public static async Task<List<JrSxMaterial>> SelectJrSxMaterialAsync(long localJrID)
        {
            return await DbService.GetAsyncConnection()
                        .QueryAsync<JrSxMaterial>("SELECT * FROM JrSxMaterial WHERE LocalJrID = ?", localJrID);
        }

        /// <summary>
        /// Takes an ObservableCollection where the other bulk inserts take a List; both work
        /// because InsertAllAsync accepts any IEnumerable.
        /// </summary>
        public static async Task<int> InsertJrSxMaterialAsync(ObservableCollection<JrSxMaterial> jrSxMaterial)
        {
            return await DbService.GetAsyncConnection()
                       .InsertAllAsync(jrSxMaterial);
        }

        public static async Task<int> DeleteJrSxMaterialAsync(long localJrID)
        {
            var db = DbService.GetAsyncConnection();
            return await db.ExecuteAsync("DELETE FROM JrSxMaterial WHERE LocalJrID = ?", localJrID);
        }

        #endregion

        #region JrSxEquipment

        /// <summary>
        /// All equipment rows for the report, or an empty list.
        /// </summary>
        public static async Task<List<JrSxEquipment>> SelectJrSxEquipmentAsync(long localJrID)
        {
            return await DbService.GetAsyncConnection()
                       .QueryAsync<JrSxEquipment>("SELECT * FROM JrSxEquipment WHERE LocalJrID = ?", localJrID);
        }

        public static async Task<int> InsertJrSxEquipmentAsync(List<JrSxEquipment> jrSxEquipment)
        {
            return await DbService.GetAsyncConnection()
                       .InsertAllAsync(jrSxEquipment);
        }

        public static async Task<int> DeleteJrSxEquipmentAsync(long localJrID)
        {
            var db = DbService.GetAsyncConnection();
            return await db.ExecuteAsync("DELETE FROM JrSxEquipment WHERE LocalJrID = ?", localJrID);
        }

        #endregion

        #region JrSxMisc
        /// <summary>
        /// All miscellaneous rows for the report, or an empty list.
        /// </summary>
        public static async Task<List<JrSxMisc>> SelectJrSxMiscAsync(long localJrID)
        {
            return await DbService.GetAsyncConnection()
                       .QueryAsync<JrSxMisc>("SELECT * FROM JrSxMisc WHERE LocalJrID = ?", localJrID);
        }

        public static async Task<int> InsertJrSxMiscAsync(List<JrSxMisc> jrSxMisc)
        {
            return await DbService.GetAsyncConnection()
                       .InsertAllAsync(jrSxMisc);
        }

        /// <summary>
        /// Returns the rows removed; deleting twice is harmless and returns 0 the second time.
        /// </summary>
        public static async Task<int> DeleteJrSxMiscAsync(long localJrID)
        {
            var db = DbService.GetAsyncConnection();
            return await db.ExecuteAsync("DELETE FROM JrSxMisc WHERE LocalJrID = ?", localJrID);
        }

        #endregion
    }
}
