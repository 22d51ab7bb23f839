/// <summary>
/// Subject side of the observer pattern for connection-state notifications.
/// </summary>
public interface IConnectObservable {
    void Register(IConnectObserver observer);
    void Unregister(IConnectObserver observer);
}
