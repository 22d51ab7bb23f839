using UnityEngine;

/// <summary>
/// The player's choices for the next game, kept on the NetworkManager object.
/// </summary>
public class GameSettings : MonoBehaviour {
    public Color _color;
    public string _username;
    public string serverName;
    // Empty until a server is chosen.
    public string address = string.Empty;

    public string username {
        get { return _username; }
    }
}
