/*
 * Sends GET and JSON POST requests to routes under BaseAddress through one shared HttpClient and
 * returns the response body as a string. EnsureSuccessStatusCode throws HttpRequestException on a
 * non-success status before the body is read.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Cyrotor.Services
{
    /// <summary>
    /// JSON calls to the API server at BaseAddress; a failed status throws.
    /// </summary>
    public static class RestService
    {
        static readonly HttpClient Client = new HttpClient();

        public static string BaseAddress { get; set; }

        public static async Task<string> GetREST(string route)
        {
            return await ReadAsync(await Client.GetAsync(RouteUri(route)));
        }

        public static async Task<string> PostByRouteREST(string route, object data)
        {
            var content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
            return await ReadAsync(await Client.PostAsync(RouteUri(route), content));
        }

        static Uri RouteUri(string route)
        {
            // Trailing slashes are trimmed and exactly one added so a relative route keeps the
            // base path: base ".../api" or ".../api/" with route "X" gives ".../api/X", while
            // without the slash Uri would drop "api".
            return new Uri(new Uri((BaseAddress ?? "").TrimEnd('/') + "/"), route);
        }

        static async Task<string> ReadAsync(HttpResponseMessage response)
        {
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }
    }
}
