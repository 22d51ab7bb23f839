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
        Notify(observer => observer.OnPlayerJoin(player));
    }

    public void RemoveById(NetworkInstanceId id) {
        int index = players.FindIndex(p => p.GetComponent<NetworkIdentity>().netId == id);
        if (index < 0) {
            return;
        }
        Player player = players[index];
        players.RemoveAt(index);
        Notify(observer => observer.OnPlayerLeave(player));
    }

    public void PlayerNameChange(Player player) {
        Notify(observer => observer.OnPlayerNameChange(player));
    }

    public void PlayerColorChange(Player player) {
        Notify(observer => observer.OnPlayerColorChange(player));
    }

    public void PlayerHandCountChange(Player player) {
        Notify(observer => observer.OnPlayerHandCountChange(player));
    }

    public void PlayerScoreChange(Player player) {
        Notify(observer => observer.OnPlayerScoreChange(player));
    }

    private void Notify(System.Action<IPlayerListObserver> call) {
        foreach (IPlayerListObserver observer in observers.ToArray()) {
            call(observer);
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
