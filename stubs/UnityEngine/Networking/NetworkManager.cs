// Stand-in for UNet's NetworkManager, NetworkDiscovery and message buffers: not Unity's code.
// Joining plays the far host in this process when a game is advertised from networkAddress here.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;
        public string networkAddress = "localhost";
        public string onlineScene = string.Empty;
        public string offlineScene = string.Empty;
        public GameObject playerPrefab;

        void Awake()
        {
            if (singleton != null && singleton != this)
            {
                Destroy(gameObject);
                return;
            }
            singleton = this;
            DontDestroyOnLoad(gameObject);
        }

        public NetworkClient StartHost()
        {
            return Begin(true);
        }

        /// <summary>Connects when a game is advertised from networkAddress in this process; otherwise the
        /// connection fails on the next frame (OnClientDisconnect).</summary>
        public NetworkClient StartClient()
        {
            if (!NetworkDiscovery.IsAdvertised(networkAddress))
            {
                NetworkRuntime.localConnection = new NetworkConnection { address = networkAddress };
                NetworkRuntime.failing = this;
                return new NetworkClient();
            }
            return Begin(false);
        }

        NetworkClient Begin(bool host)
        {
            NetworkRuntime.serverActive = true;
            NetworkRuntime.localConnection = new NetworkConnection { address = host ? "localhost" : networkAddress };
            NetworkRuntime.connections.Clear();
            NetworkRuntime.connections.Add(NetworkRuntime.localConnection);
            NetworkRuntime.joining = this;
            if (host) NetworkRuntime.Call(OnStartServer);
            SceneManager.LoadScene(onlineScene);
            return new NetworkClient();
        }

        /// <summary>
        /// StopHost only stops the client here. UNet's StopHost also calls OnStopHost and stops the
        /// server, which raises OnStopServer.
        /// </summary>
        public void StopHost()
        {
            StopClient();
        }

        public void StopClient()
        {
            NetworkRuntime.Call(OnStopClient);
            NetworkRuntime.Stop();
            if (!string.IsNullOrEmpty(offlineScene)) SceneManager.LoadScene(offlineScene);
        }

        public virtual void OnStartServer() { }
        public virtual void OnStopClient() { }
        /// <summary>
        /// This is empty here. UNet's default marks the connection ready and adds a player when
        /// autoCreatePlayer is set.
        /// </summary>
        public virtual void OnClientConnect(NetworkConnection conn) { }
        public virtual void OnClientDisconnect(NetworkConnection conn) { StopClient(); }
        public virtual void OnClientError(NetworkConnection conn, int errorCode) { }
        public virtual void OnServerError(NetworkConnection conn, int errorCode) { }

        /// <summary>Spawns playerPrefab as the player of conn: the local player when conn is this device's.</summary>
        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
        {
            // The player always spawns at the origin, and playerPrefab is not checked. UNet uses a
            // registered start position when there is one, and it logs an error when the prefab is
            // unset or has no NetworkIdentity.
            GameObject player = Instantiate(playerPrefab, Vector3.zero, Quaternion.identity);
            NetworkRuntime.AddPlayer(conn, player, playerControllerId);
        }

        public virtual void OnServerRemovePlayer(NetworkConnection conn, PlayerController player)
        {
            if (player.gameObject != null) NetworkServer.Destroy(player.gameObject);
        }

        /// <summary>Another device left: its players are destroyed.</summary>
        public virtual void OnServerDisconnect(NetworkConnection conn) { NetworkRuntime.RemoveConnection(conn); }
    }

    public class NetworkDiscovery : MonoBehaviour
    {
        class Advert { public string address, data; public NetworkDiscovery source; }

        static readonly List<Advert> adverts = new List<Advert>();
        static readonly List<NetworkDiscovery> listeners = new List<NetworkDiscovery>();
        static int otherDevices = 1;

        public string broadcastData = "HELLO";
        public bool useNetworkManager;
        [NonSerialized] float nextDelivery;
        public bool isServer { get; private set; }
        public bool isClient { get; private set; }

        [NonSerialized] string payload;

        /// <summary>Takes up broadcastData as the payload that StartAsServer advertises.</summary>
        public bool Initialize() { payload = broadcastData; return true; }

        /// <summary>Advertises the payload from this device's address.</summary>
        public bool StartAsServer()
        {
            // This runs without checking that Initialize was called, unlike UNet, which returns
            // false in that case. The advert's address is always localhost.
            adverts.RemoveAll(a => a.source == this);
            adverts.Add(new Advert { address = "localhost", data = payload, source = this });
            isServer = true;
            return true;
        }

        /// <summary>Hears every game advertised in this process now and then once a second.</summary>
        public bool StartAsClient()
        {
            isClient = true;
            if (!listeners.Contains(this)) listeners.Add(this);
            nextDelivery = Time.time;
            Hear();
            return true;
        }

        public void StopBroadcast()
        {
            adverts.RemoveAll(a => a.source == this);
            listeners.Remove(this);
            isServer = isClient = false;
        }

        public virtual void OnReceivedBroadcast(string fromAddress, string data) { }

        /// <summary>The host's stand-in for another device on the network advertising a game:
        /// each gets a loopback address of its own (127.0.0.2, 127.0.0.3, ...).</summary>
        public static string AdvertiseOtherDevice(string data)
        {
            string address = "127.0.0." + (++otherDevices);
            adverts.Add(new Advert { address = address, data = data });
            return address;
        }

        /// <summary>Stops another device's advertisement, as when that device goes away.</summary>
        public static void StopOtherDevice(string address)
        {
            adverts.RemoveAll(a => a.address == address && a.source == null);
        }

        internal static bool IsAdvertised(string address)
        {
            return adverts.Exists(a => a.address == address && a.source == null);
        }

        void Hear()
        {
            nextDelivery += 1f;
            foreach (Advert a in adverts.ToArray())
            {
                NetworkRuntime.Call(() => OnReceivedBroadcast(a.address, a.data));
            }
        }

        internal static void Deliver()
        {
            foreach (NetworkDiscovery d in listeners.ToArray())
            {
                if (!d) listeners.Remove(d);
                else if (Time.time >= d.nextDelivery - 0.0001f) d.Hear();
            }
        }

        internal static void Clear()
        {
            adverts.Clear();
            listeners.Clear();
            otherDevices = 1;
        }
    }

    public class NetworkWriter
    {
        readonly List<byte> buffer = new List<byte>();

        public byte[] ToArray() { return buffer.ToArray(); }

        public void WritePackedUInt32(uint value)
        {
            if (value <= 240) { buffer.Add((byte)value); return; }
            if (value <= 2287)
            {
                buffer.Add((byte)((value - 240) / 256 + 241));
                buffer.Add((byte)((value - 240) % 256));
                return;
            }
            if (value <= 67823)
            {
                buffer.Add(249);
                buffer.Add((byte)((value - 2288) / 256));
                buffer.Add((byte)((value - 2288) % 256));
                return;
            }
            byte[] bytes = BitConverter.GetBytes(value);
            int n = value <= 0xFFFFFF ? 3 : 4;
            buffer.Add((byte)(247 + n));
            for (int i = 0; i < n; i++) buffer.Add(bytes[i]);
        }

        public void Write(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
            // No upper length limit is checked. UNet throws for an overlong string, but here a
            // length over 65535 bytes loses its high bits.
            buffer.Add((byte)(bytes.Length & 0xFF));
            buffer.Add((byte)(bytes.Length >> 8));
            buffer.AddRange(bytes);
        }
    }

    public class NetworkReader
    {
        readonly byte[] buffer;
        int position;

        public NetworkReader(NetworkWriter writer) { buffer = writer.ToArray(); }

        public uint ReadPackedUInt32()
        {
            byte a0 = buffer[position++];
            if (a0 < 241) return a0;
            if (a0 <= 248) return (uint)(240 + 256 * (a0 - 241) + buffer[position++]);
            if (a0 == 249)
            {
                uint v = (uint)(2288 + 256 * buffer[position] + buffer[position + 1]);
                position += 2;
                return v;
            }
            uint result = 0;
            for (int i = 0; i < a0 - 247; i++) result |= (uint)buffer[position++] << (8 * i);
            return result;
        }

        public string ReadString()
        {
            int length = buffer[position] | buffer[position + 1] << 8;
            position += 2;
            string s = Encoding.UTF8.GetString(buffer, position, length);
            position += length;
            return s;
        }
    }
}
