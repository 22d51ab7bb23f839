/*
 * Listens as a LAN discovery client and turns each received broadcast into a LocalServer entry.
 * Once per second, a coroutine prunes entries that have not broadcast recently. GetLocalServers
 * hands out an array copy of the list, and ToString builds the text shown to players. OnDestroy
 * nulls the list and stops broadcasting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using System;

public class FindGames : NetworkDiscovery {

    private List<LocalServer> servers = new List<LocalServer>();
    private bool displayDots = true;

    [SerializeField]
    private float refreshRate = 0.1f;

    public LocalServer[] GetLocalServers() {
        if (servers != null) {
            return servers.ToArray();
        }
        return new LocalServer[0];
    }

    void OnDestroy() {
        servers = null;
        StopCoroutine("UpdateList");
        if (isClient) {
            StopBroadcast();
        }
    }

	void Start () {
        Initialize();
        StartAsClient();
        StartCoroutine("UpdateList");
	}

    /// <summary>
    /// Relies on LocalServer equality, so a repeat broadcast from a known server refreshes its
    /// contact time instead of adding a duplicate.
    /// </summary>
    void Add(LocalServer server) {
        int index = servers.IndexOf(server);

        if (index == -1) {
            servers.Add(server);
        } else {
            server = servers[index];
            server .lastContact = DateTime.Now;
        }
    }

    public override void OnReceivedBroadcast(string address, string data) {
        Add(new LocalServer(address, data, DateTime.Now));
    }

    private void RemoveOldServers() {
        DateTime now = DateTime.Now;

        // Walks backward so RemoveAt does not shift entries that are still to be checked.
        for (int i = servers.Count - 1; i >= 0; i--) {
            if (now.Subtract(servers[i].lastContact).Minutes > 1) {
                servers.RemoveAt(i);
            }
        }
    }

    public override string ToString() {
        string str = string.Empty;
        if (servers.Count == 0 && displayDots) {
            str = "  Looking for games...";
        }
        else if (servers.Count == 0 && !displayDots) {
            str = "  Looking for games..";
        }
        else {
            for (int i = 0; i < servers.Count; i++) {
                str += ("  " + servers[i].name);
            }
        }
        // Flipped on every call, so repeated polling alternates between three and two dots.
        displayDots = !displayDots;
        return str;
    }

    IEnumerator UpdateList() {
        while (true) {
            RemoveOldServers();
            Debug.Log(servers.Count);
            yield return new WaitForSeconds(1f);
        }
    }
}
