/*
 * Adds a constant connect-popup count of three to the singleton network manager.
 */
using UnityEngine;
using System.Net.Sockets;

public partial class NetworkManager : SingletonBehaviour<NetworkManager> {
    const int	c_nConnectPopupCount = 3;
}
