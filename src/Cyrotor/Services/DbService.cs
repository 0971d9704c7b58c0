using SQLite;
using Xamarin.Forms;

namespace Cyrotor.Services
{
    public static class DbService
    {
        public const string DbFileName = "LocalData.db3";

        /// <summary>
        /// Through the ISQLite implementation that the app registers.
        /// </summary>
        public static SQLiteAsyncConnection GetAsyncConnection()
        {
            return DependencyService.Get<ISQLite>().GetAsyncConnection(DbFileName);
        }
    }
}
