/*
 * Contract exposing a connectivity flag and a method that checks the connection.
 */
namespace Cyrotor.Services
{
    public interface INetworkConnection
    {
        bool IsConnected { get; }

        void CheckNetworkConnection();
    }
}
