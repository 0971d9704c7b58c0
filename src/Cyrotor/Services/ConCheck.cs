/*
 * Checks connectivity in two steps and reports the outcome as a ConCheck whose message starts with
 * the caller's prefix. The server is asked only when the registered INetworkConnection reports the
 * device connected.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Cyrotor.Services
{
    /// <summary>
    /// Checks the device network, then asks the server whether it knows the user.
    /// </summary>
    public class ConCheck
    {
        public bool result;
        public string msg;

        public static async Task<ConCheck> DoFullConnectivityCheckAsync(int userID, string msgPrefix)
        {
            var cc = new ConCheck { msg = msgPrefix };
            var network = DependencyService.Get<INetworkConnection>();
            network.CheckNetworkConnection();
            if (!network.IsConnected)
            {
                cc.msg += "Device network: not connected";
                return cc;
            }
            try
            {
                // The body is a JSON boolean; a failed status throws and lands in msg below, so
                // result stays false.
                cc.result = JsonConvert.DeserializeObject<bool>(await RestService.GetREST($"CIS_ConCheck/{userID}"));
                cc.msg += cc.result ? $"Network and server connected for user {userID}" : $"Server: user {userID} is not known";
            }
            catch (Exception e)
            {
                cc.msg += "Server: " + e.Message;
            }
            return cc;
        }
    }
}
