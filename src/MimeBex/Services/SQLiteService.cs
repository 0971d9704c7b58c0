/*
 * Builds SQLite connections and file paths under the app's folder in local application data. Every
 * path lookup creates the folder if needed, so connections and file checks can run before anything
 * has been written there.
 */
using System;
using System.IO;
using Cyrotor.Services;
using SQLite;

namespace MimeBex.Services
{
    /// <summary>
    /// The app's files live in the MimeBex folder under the user's local application data.
    /// </summary>
    public class SQLiteService : ISQLite
    {
        public SQLiteConnection GetConnection(string dbFilename)
        {
            return new SQLiteConnection(Path.Combine(GetUserLocalStoragePath(), dbFilename));
        }

        public SQLiteAsyncConnection GetAsyncConnection(string dbFilename)
        {
            return new SQLiteAsyncConnection(Path.Combine(GetUserLocalStoragePath(), dbFilename));
        }

        public string GetUserLocalStoragePath()
        {
            // SpecialFolderOption.Create makes the base folder too, and CreateDirectory returns
            // the full path even when the folder already exists.
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "MimeBex");
            return Directory.CreateDirectory(path).FullName;
        }

        public bool TestFileExists(string filePath, string fileName)
        {
            return File.Exists(Path.Combine(filePath, fileName));
        }
    }
}
