using UnityEngine;
using System;
using UnityEngine.Networking;
/// <summary>
/// Stores Information about local games discovered on the LAN
/// </summary>
public class LocalServer {

    string _address;
    string data;
    public DateTime lastContact;

    public LocalServer(string address, string data, DateTime contact)
    {
        _address = address;
        this.data = data;
        lastContact = contact;
    }

    public string name {
        get { return data; }
        private set { }
    }
    public string address {
        get { return _address; }
        private set { }
    }
    /// <summary>
    /// Sets equality to true if two servers are the same IP address
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override bool Equals(object obj)
    {
        // Only exact LocalServer types compare equal; subclasses and other types return false, and
        // a null obj throws.
        if (!object.ReferenceEquals(obj.GetType(), this.GetType()))
        {
            return false;
        }
        LocalServer serv = (LocalServer)obj;
        // Two entries with the same address are treated as one server, whatever name or last
        // contact time they hold.
        if (serv.address == this.address)
        {
            return true;
        }
        return false;
    }
}
