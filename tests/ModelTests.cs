/*
 * Checks three model behaviours. Clearing submitted job reports deletes a submitted report and its
 * rows in six child tables, while an open report keeps one row in each. A log entry lands in every
 * context that is open when it is written, and only errors make a context report errors. Contract
 * status IDs map to labels, and an unlisted ID gives Unknown.
 */
using Cyrotor.Services;
using MimeBex.Models;
using Xunit;

namespace MimeBex.Tests
{
    public class ModelTests
    {
        [Fact]
        public async Task ClearSubmittedJobReports_RemovesOnlySubmittedReportsWithTheirChildRows()
        {
            // The app starts in a fresh data folder, so the report tables begin empty and the
            // single report left at the end can only be the open one.
            TestApp.Start();
            var submitted = new JrSx { LocalStatusID = JrSx.SubmittedStatusID, StartDate = DateTime.Today };
            var open = new JrSx { LocalStatusID = 1, StartDate = DateTime.Today };
            foreach (var jrSx in new[] { submitted, open })
            {
                await JrSxDB.InsertJrSxAsync(jrSx);
                // Read after the insert is awaited, because the test relies on the insert having
                // set LocalJrID. Every child row below is tied to its report by that ID.
                var id = jrSx.LocalJrID;
                await JrSxDB.InsertJrSxServiceAsync(new JrSxService { LocalJrID = id });
                await JrSxDB.InsertJrSxSubAsync(new List<JrSxSub> { new JrSxSub { LocalJrID = id } });
                await JrSxDB.InsertJrSxTimesheetAsync(new List<JrSxTimesheet> { new JrSxTimesheet { LocalJrID = id } });
                await JrSxDB.InsertJrSxMaterialAsync(new([new JrSxMaterial { LocalJrID = id }]));
                await JrSxDB.InsertJrSxEquipmentAsync(new List<JrSxEquipment> { new JrSxEquipment { LocalJrID = id } });
                await JrSxDB.InsertJrSxMiscAsync(new List<JrSxMisc> { new JrSxMisc { LocalJrID = id } });
            }

            await JrSxRepository.RemoveSubmittedJobReports();

            Assert.Equal(open.LocalJrID, Assert.Single(await JrSxDB.SelectJrSxAsync()).LocalJrID);
            // Pairs each report's ID with the row count expected in every child table: 0 for the
            // submitted report, 1 for the open one.
            foreach (var (id, rows) in new[] { (submitted.LocalJrID, 0), (open.LocalJrID, 1) })
            {
                // Service is fetched as one row rather than a list, so its presence is compared
                // instead of a count: true equals true for the open report, and false equals false
                // for the submitted one.
                Assert.Equal(rows == 1, await JrSxDB.SelectJrSxServiceAsync(id) != null);
                Assert.Equal(rows, (await JrSxDB.SelectJrSxSubAsync(id)).Count);
                Assert.Equal(rows, (await JrSxDB.SelectJrSxTimesheetAsync(id)).Count);
                Assert.Equal(rows, (await JrSxDB.SelectJrSxMaterialAsync(id)).Count);
                Assert.Equal(rows, (await JrSxDB.SelectJrSxEquipmentAsync(id)).Count);
                Assert.Equal(rows, (await JrSxDB.SelectJrSxMiscAsync(id)).Count);
            }
        }

        [Fact]
        public void Logger_EntriesGoToEveryOpenContext_AndOnlyErrorsCount()
        {
            Logger.BeginContext("outer");
            Logger.LogInfo("starting");
            // Contexts nest: while inner is open, entries go to both contexts. So outer ends up
            // holding starting plus everything logged after it.
            Logger.BeginContext("inner");
            // Checked before anything is logged into inner, so a new context starts with no
            // errors.
            Assert.False(Logger.AnyErrorsInContext("inner"));
            Logger.LogError(new InvalidOperationException("broken"));
            Logger.LogInfo("going on");

            Assert.True(Logger.AnyErrorsInContext("inner"));
            // Entries are formatted as level, colon and message, joined by \n. The error entry
            // shows the exception's message.
            Assert.Equal("Error: broken\nInfo: going on", Logger.FormatContextMessages("inner"));
            Assert.Equal("Info: starting\nError: broken\nInfo: going on", Logger.FormatContextMessages("outer"));

            Logger.EndContext("inner");
            Logger.EndContext("outer");
            // Once ended, a context name reports no errors and formats to an empty string, so
            // nothing from an ended context is kept.
            Assert.False(Logger.AnyErrorsInContext("outer"));
            Assert.Equal("", Logger.FormatContextMessages("inner"));
        }

        /// <summary>
        /// 17 is 16 plus 1, yet it gives Unknown rather than T&amp;M, so the ID is matched as a
        /// whole value.
        /// </summary>
        [Theory]
        [InlineData(16, "T&M")]
        [InlineData(1024, "Will Call")]
        [InlineData(32768, "Per Inch")]
        [InlineData(17, "Unknown")]
        public void SubContractSite_ContractStatusLabels(int statusID, string label)
        {
            Assert.Equal(label, new SubContractSite { ContractStatusID = statusID }.ContractStatus);
        }
    }
}
