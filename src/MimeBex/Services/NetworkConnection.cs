/*
 * Reports whether any network interface is up; IsConnected stays false until
 * CheckNetworkConnection is called.
 */
using System.Net.NetworkInformation;
using Cyrotor.Services;

namespace MimeBex.Services
{
    public class NetworkConnection : INetworkConnection
    {
        public bool IsConnected { get; private set; }

        public void CheckNetworkConnection()
        {
            IsConnected = NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
