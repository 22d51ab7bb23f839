/*
 * Callback that receives each new GameNetworkManager state from a connection observable.
 */
using UnityEngine;

public interface IConnectObserver {
    void OnConnectionStateChange(GameNetworkManager.States state);
}
