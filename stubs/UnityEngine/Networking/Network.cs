// Stand-in for UNet's high-level API (UnityEngine.Networking) in one process: not Unity's code.
// One process is one device; nothing crosses a real network. Commands and ClientRpcs are plain
// calls; SyncVar hooks are called after each frame for the values that changed.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SyncVarAttribute : Attribute { public string hook; }

    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRpcAttribute : Attribute { }

    public struct NetworkInstanceId
    {
        readonly uint m_Value;
        public NetworkInstanceId(uint value) { m_Value = value; }
        public static NetworkInstanceId Invalid = new NetworkInstanceId(uint.MaxValue);
        public bool IsEmpty() { return m_Value == 0; }
        public static bool operator ==(NetworkInstanceId a, NetworkInstanceId b) { return a.m_Value == b.m_Value; }
        public static bool operator !=(NetworkInstanceId a, NetworkInstanceId b) { return a.m_Value != b.m_Value; }
        public override bool Equals(object o) { return o is NetworkInstanceId && ((NetworkInstanceId)o).m_Value == m_Value; }
        public override int GetHashCode() { return (int)m_Value; }
        public override string ToString() { return m_Value.ToString(); }
    }

    /// <summary>A device's connection to the server. The host makes one for each other device that joins.</summary>
    public class NetworkConnection
    {
        static int lastId;
        public int connectionId = ++lastId;
        public string address = "localhost";
        public readonly List<PlayerController> playerControllers = new List<PlayerController>();
        public override string ToString() { return "connectionId: " + connectionId + " address: " + address; }
    }

    public class PlayerController
    {
        public GameObject gameObject;
    }

    public class NetworkClient { }

    public sealed class NetworkIdentity : MonoBehaviour
    {
        [NonSerialized] internal NetworkInstanceId id;
        [NonSerialized] internal NetworkConnection owner, player;
        [NonSerialized] internal HashSet<NetworkConnection> observing = new HashSet<NetworkConnection>();
        [NonSerialized] bool localVisible = true;

        public NetworkInstanceId netId { get { return id; } }
        public bool isLocalPlayer { get { return player != null && player == NetworkRuntime.localConnection; } }
        public bool hasAuthority
        {
            get { return isLocalPlayer || owner != null && owner == NetworkRuntime.localConnection; }
        }
        public NetworkConnection clientAuthorityOwner { get { return owner; } }
        public NetworkConnection connectionToClient { get { return player ?? owner; } }
        public ReadOnlyCollection<NetworkConnection> observers { get { return new List<NetworkConnection>(observing).AsReadOnly(); } }

        public bool AssignClientAuthority(NetworkConnection conn)
        {
            // Unlike UNet, which also refuses when the server is not active, this stub only
            // refuses a second, different owner; assigning the same connection again succeeds.
            if (owner != null && owner != conn)
            {
                Debug.LogError("AssignClientAuthority for " + gameObject + " already has an owner. Use RemoveClientAuthority() first.");
                return false;
            }
            owner = conn;
            return true;
        }

        public bool RemoveClientAuthority(NetworkConnection conn)
        {
            if (owner == null || owner != conn)
            {
                Debug.LogError("RemoveClientAuthority for " + gameObject + " has different owner.");
                return false;
            }
            owner = null;
            return true;
        }

        /// <summary>Asks each NetworkBehaviour; when none answers, every connection observes. This
        /// device's own view follows through OnSetLocalVisibility.</summary>
        public void RebuildObservers(bool initialize)
        {
            HashSet<NetworkConnection> next = new HashSet<NetworkConnection>();
            bool answered = false;
            NetworkRuntime.Each(this, nb => answered |= nb.OnRebuildObservers(next, initialize));
            // When no behaviour answers, every connection becomes an observer, whether initialize
            // is true or false; UNet fills the set this way only when initialize is true and
            // otherwise leaves the observers as they were.
            if (!answered)
            {
                foreach (NetworkConnection conn in NetworkRuntime.connections) next.Add(conn);
            }
            observing = next;
            bool now = NetworkRuntime.localConnection == null || next.Contains(NetworkRuntime.localConnection);
            if (now == localVisible) return;
            localVisible = now;
            NetworkRuntime.Each(this, nb => nb.OnSetLocalVisibility(now));
        }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        NetworkIdentity identity { get { return GetComponent<NetworkIdentity>(); } }
        public NetworkInstanceId netId { get { return identity == null ? new NetworkInstanceId() : identity.netId; } }
        public NetworkConnection connectionToClient { get { return identity == null ? null : identity.connectionToClient; } }

        public virtual void OnStartServer() { }
        public virtual void OnStartLocalPlayer() { }
        public virtual bool OnRebuildObservers(HashSet<NetworkConnection> observers, bool initialize) { return false; }
        public virtual bool OnCheckObserver(NetworkConnection conn) { return true; }
        public virtual void OnSetLocalVisibility(bool vis) { }
        public virtual bool OnSerialize(NetworkWriter writer, bool initialState) { return false; }
        public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }
    }

    public static class NetworkServer
    {
        public static bool active { get { return NetworkRuntime.serverActive; } }
        public static ReadOnlyCollection<NetworkConnection> connections { get { return NetworkRuntime.connections.AsReadOnly(); } }

        public static void Spawn(GameObject obj) { NetworkRuntime.Spawn(obj); }

        public static void Destroy(GameObject obj) { if (obj != null) Object.Destroy(obj); }

        public static GameObject FindLocalObject(NetworkInstanceId netId) { return NetworkRuntime.Find(netId); }
    }

    public static class ClientScene
    {
        public static GameObject FindLocalObject(NetworkInstanceId netId)
        {
            return NetworkRuntime.localConnection == null ? null : NetworkRuntime.Find(netId);
        }
    }

    internal static class NetworkRuntime
    {
        internal static bool serverActive;
        internal static NetworkConnection localConnection;
        internal static readonly List<NetworkConnection> connections = new List<NetworkConnection>();
        static readonly Dictionary<NetworkInstanceId, NetworkIdentity> spawned = new Dictionary<NetworkInstanceId, NetworkIdentity>();
        static readonly Dictionary<NetworkBehaviour, object[]> seen = new Dictionary<NetworkBehaviour, object[]>();
        static readonly Dictionary<Type, FieldInfo[]> hooked = new Dictionary<Type, FieldInfo[]>();
        static uint lastId;
        internal static NetworkManager joining;
        internal static NetworkManager failing;

        internal static void Each(NetworkIdentity identity, Action<NetworkBehaviour> call)
        {
            foreach (NetworkBehaviour nb in identity.GetComponents<NetworkBehaviour>())
            {
                try { call(nb); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static GameObject Find(NetworkInstanceId id)
        {
            NetworkIdentity identity;
            return spawned.TryGetValue(id, out identity) && identity ? identity.gameObject : null;
        }

        internal static void Spawn(GameObject obj)
        {
            NetworkIdentity identity = obj.GetComponent<NetworkIdentity>();
            if (!serverActive || identity == null || !identity.id.IsEmpty())
            {
                Debug.LogError("SpawnObject for " + obj + ", NetworkServer is not active or the object has no NetworkIdentity.");
                return;
            }
            identity.id = new NetworkInstanceId(++lastId);
            spawned[identity.id] = identity;
            foreach (NetworkBehaviour nb in obj.GetComponents<NetworkBehaviour>()) seen[nb] = Values(nb);
            Each(identity, nb => nb.OnStartServer());
            identity.RebuildObservers(true);
            if (identity.isLocalPlayer) Each(identity, nb => nb.OnStartLocalPlayer());
        }

        internal static void AddPlayer(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            if (!connections.Contains(conn))
            {
                connections.Add(conn);
                foreach (NetworkIdentity identity in spawned.Values)
                {
                    bool all = true;
                    Each(identity, nb => all &= nb.OnCheckObserver(conn));
                    if (all) identity.observing.Add(conn);
                }
            }
            player.GetComponent<NetworkIdentity>().player = conn;
            conn.playerControllers.Add(new PlayerController { gameObject = player });
            Spawn(player);
        }

        internal static void RemoveConnection(NetworkConnection conn)
        {
            foreach (PlayerController pc in conn.playerControllers) NetworkServer.Destroy(pc.gameObject);
            conn.playerControllers.Clear();
            connections.Remove(conn);
            foreach (NetworkIdentity identity in spawned.Values) identity.observing.Remove(conn);
        }

        static FieldInfo[] Hooked(Type type)
        {
            FieldInfo[] fields;
            if (hooked.TryGetValue(type, out fields)) return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != typeof(NetworkBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    SyncVarAttribute sv = f.GetCustomAttribute<SyncVarAttribute>();
                    if (sv != null && !string.IsNullOrEmpty(sv.hook)) list.Add(f);
                }
            }
            return hooked[type] = list.ToArray();
        }

        static object[] Values(NetworkBehaviour nb)
        {
            FieldInfo[] fields = Hooked(nb.GetType());
            object[] values = new object[fields.Length];
            for (int i = 0; i < fields.Length; i++) values[i] = fields[i].GetValue(nb);
            return values;
        }

        internal static void AfterFrame()
        {
            foreach (KeyValuePair<NetworkBehaviour, object[]> pair in new List<KeyValuePair<NetworkBehaviour, object[]>>(seen))
            {
                NetworkBehaviour nb = pair.Key;
                if (!nb) continue;
                FieldInfo[] fields = Hooked(nb.GetType());
                for (int i = 0; i < fields.Length; i++)
                {
                    object now = fields[i].GetValue(nb);
                    if (Equals(now, pair.Value[i])) continue;
                    // During the hook the field holds the previous value and the hook gets the new
                    // one, as in UNet. UNet leaves the field unchanged unless the hook sets it.
                    // This stub writes the new value back after the hook returns, so any other
                    // value the hook stores in the field is overwritten.
                    fields[i].SetValue(nb, pair.Value[i]);
                    Engine.Send(nb, fields[i].GetCustomAttribute<SyncVarAttribute>().hook, now);
                    fields[i].SetValue(nb, now);
                    pair.Value[i] = now;
                    Engine.activity = true;
                }
            }
            if (failing != null)
            {
                NetworkManager manager = failing;
                failing = null;
                NetworkConnection conn = localConnection ?? new NetworkConnection();
                Call(() => manager.OnClientDisconnect(conn));
            }
            NetworkDiscovery.Deliver();
        }

        internal static void Call(Action call)
        {
            try { call(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void SceneLoaded()
        {
            NetworkManager manager = joining;
            if (manager == null || !serverActive) return;
            joining = null;
            foreach (GameObject go in Engine.LiveObjects())
            {
                NetworkIdentity identity = go.GetComponent<NetworkIdentity>();
                if (identity != null && identity.id.IsEmpty() && go.scene == Engine.activeScene) Spawn(go);
            }
            NetworkConnection conn = localConnection;
            Call(() => manager.OnClientConnect(conn));
            Call(() => manager.OnServerAddPlayer(conn, 0));
        }

        internal static void Destroyed(Component c)
        {
            NetworkBehaviour nb = c as NetworkBehaviour;
            if (nb != null) seen.Remove(nb);
            NetworkIdentity identity = c as NetworkIdentity;
            if (identity == null) return;
            if (spawned.ContainsKey(identity.id) && spawned[identity.id] == identity) spawned.Remove(identity.id);
            if (identity.player != null) identity.player.playerControllers.RemoveAll(pc => pc.gameObject == identity.gameObject);
        }

        internal static void Stop()
        {
            serverActive = false;
            localConnection = null;
            connections.Clear();
            joining = null;
        }

        internal static void Reset()
        {
            Stop();
            spawned.Clear();
            seen.Clear();
            failing = null;
            NetworkManager.singleton = null;
            NetworkDiscovery.Clear();
        }
    }
}
