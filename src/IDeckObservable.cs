/*
 * Lets deck observers subscribe to and unsubscribe from card spawn notifications.
 */
using UnityEngine;

public interface IDeckObservable {
    void Register(IDeckObserver observer);
    void UnRegister(IDeckObserver observer);
}
