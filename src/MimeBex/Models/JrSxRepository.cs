/*
 * Walks every locally stored report header and, for those in the submitted status, removes the
 * lines from each child table before the header itself, one awaited delete after another. Other
 * reports are untouched, and if a delete throws the loop stops with earlier reports already
 * removed.
 */
using System.Threading.Tasks;

namespace MimeBex.Models
{
    public static class JrSxRepository
    {
        /// <summary>
        /// Deletes every submitted job report with its rows in the six child tables.
        /// </summary>
        public static async Task RemoveSubmittedJobReports()
        {
            foreach (var jrSx in await JrSxDB.SelectJrSxAsync())
            {
                if (jrSx.LocalStatusID != JrSx.SubmittedStatusID)
                    continue;
                await JrSxDB.DeleteJrSxServiceAsync(jrSx.LocalJrID);
                await JrSxDB.DeleteJrSxSubAsync(jrSx.LocalJrID);
                await JrSxDB.DeleteJrSxTimesheetAsync(jrSx.LocalJrID);
                await JrSxDB.DeleteJrSxMaterialAsync(jrSx.LocalJrID);
                await JrSxDB.DeleteJrSxEquipmentAsync(jrSx.LocalJrID);
                await JrSxDB.DeleteJrSxMiscAsync(jrSx.LocalJrID);
                await JrSxDB.DeleteJrSxAsync(jrSx.LocalJrID);
            }
        }
    }
}
