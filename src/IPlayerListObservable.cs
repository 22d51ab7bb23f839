/*
 * Lets player-list observers subscribe to and unsubscribe from player updates.
 */
using UnityEngine;

public interface IPlayerListObservable {
    void Register(IPlayerListObserver observer);
    void UnRegister(IPlayerListObserver observer);
}
