/*
 * Contract that opens sync or async SQLite connections by file name, gives the storage path and
 * tests whether a file exists.
 */
using System;

namespace Cyrotor.Services
{
    public interface ISQLite
    {
        SQLite.SQLiteConnection GetConnection(String dbFilename);

        SQLite.SQLiteAsyncConnection GetAsyncConnection(String dbFilename);

        String GetUserLocalStoragePath();

        Boolean TestFileExists(String filePath, String fileName);
    }
}
