using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using MimeBex.Host;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace MimeBex.Tests
{
    /// <summary>
    /// Starts the server stand-in once, on a free loopback port, and the app in a folder of its own.
    /// </summary>
    static class TestApp
    {
        public static readonly string Api = StartServer();

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        static string StartServer()
        {
            var tests = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../.."));
            var dll = Path.Combine(tests, "..", "stubs", "Server", Path.GetRelativePath(tests, AppContext.BaseDirectory), "Server.dll");
            var api = $"http://127.0.0.1:{FreePort()}/";
            var start = new ProcessStartInfo("dotnet", $"\"{dll}\" --urls {api}");
            start.Environment["Logging__LogLevel__Default"] = "Warning";
            var server = Process.Start(start)!;
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => server.Kill();
            using var client = new HttpClient();
            for (var i = 0; i < 150; i++)
            {
                try { client.GetStringAsync(api + "CIS_ConCheck/0").Wait(); return api; }
                catch (AggregateException) { Thread.Sleep(200); }
            }
            throw new TimeoutException("server stand-in did not start");
        }

        /// <summary>
        /// Points the app at a fresh data folder holding the given settings.
        /// </summary>
        public static void UseNewDataFolder(string settingsJson = null)
        {
            var data = Directory.CreateTempSubdirectory().FullName;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
            if (settingsJson != null)
                File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(data, "MimeBex")).FullName, "AppSettings.json"), settingsJson);
        }

        /// <summary>
        /// Starts the app as the phone does, in a fresh data folder.
        /// </summary>
        public static PhoneHost Start(string settingsJson = null)
        {
            UseNewDataFolder(settingsJson);
            var host = new PhoneHost();
            host.Start();
            return host;
        }

        /// <summary>
        /// Starts the app with the settings of user 7 and logs in.
        /// </summary>
        public static PhoneHost LogIn(string api = null)
        {
            var host = Start(Settings(api));
            host.Do("type 1 4321");
            host.Do("tap 2");
            return host;
        }

        public static string Settings(string api = null) => $"{{\"PIN\":\"4321\",\"UserID\":7,\"UserName\":\"Pat\",\"API\":\"{api ?? Api}\"}}";
    }
}
