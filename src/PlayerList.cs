using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The players at the table, shared by every script on this device; observers hear of each join,
/// leave and change.
/// </summary>
public class PlayerList : IPlayerListObservable {
    private static PlayerList instance;
    private List<Player> players = new List<Player>();
    private List<IPlayerListObserver> observers = new List<IPlayerListObserver>();

    public static PlayerList GetInstance() {
        if (instance == null) {
            instance = new PlayerList();
        }
        return instance;
    }

    public static void Free() {
        instance = null;
    }

    public void Add(Player player) {
        // Player adds itself from both OnStartLocalPlayer and Start.
        if (players.Contains(player)) {
            return;
        }
        players.Add(player);
        foreach (IPlayerListObserver observer in observers.ToArray()) {
            observer.OnPlayerJoin(player);
        }
    }

    public void RemoveById(NetworkInstanceId id) {
        int index = players.FindIndex(p => p.GetComponent<NetworkIdentity>().netId == id);
        if (index < 0) {
            return;
        }
        Player player = players[index];
        players.RemoveAt(index);
        foreach (IPlayerListObserver observer in observers.ToArray()) {
            observer.OnPlayerLeave(player);
        }
    }

    public void PlayerNameChange(Player player) {
        foreach (IPlayerListObserver observer in observers.ToArray()) {
            observer.OnPlayerNameChange(player);
        }
    }

    public void PlayerColorChange(Player player) {
        foreach (IPlayerListObserver observer in observers.ToArray()) {
            observer.OnPlayerColorChange(player);
        }
    }

    public void PlayerHandCountChange(Player player) {
        foreach (IPlayerListObserver observer in observers.ToArray()) {
            observer.OnPlayerHandCountChange(player);
        }
    }

    public void PlayerScoreChange(Player player) {
        foreach (IPlayerListObserver observer in observers.ToArray()) {
            observer.OnPlayerScoreChange(player);
        }
    }

    /// <summary>
    /// The new observer also hears of every player already here, so a join before registering is
    /// not missed.
    /// </summary>
    public void Register(IPlayerListObserver observer) {
        if (observers.Contains(observer)) {
            return;
        }
        observers.Add(observer);
        foreach (Player player in players.ToArray()) {
            observer.OnPlayerJoin(player);
        }
    }

    public void UnRegister(IPlayerListObserver observer) {
        observers.Remove(observer);
    }
}
