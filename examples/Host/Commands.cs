// The engine's part of the game at run time: input from commands, one a line, the screen printed
// by `show`, and the other devices on the network that the commands stand for.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Commands
{
    readonly TextWriter output;
    readonly Dictionary<string, NetworkConnection> devices = new Dictionary<string, NetworkConnection>();

    public Commands(TextWriter output) { this.output = output; }

    /// <summary>Registers the scenes and prefabs and loads the first scene, as the player starts.</summary>
    public static void Boot()
    {
        Scenes.Register();
        SceneManager.LoadScene("Scenes/Init");
        Engine.RunUntilIdle();
    }

    /// <summary>Runs one command, then frames until the game is idle.</summary>
    public void Run(string line)
    {
        Execute(line.Trim());
        Engine.RunUntilIdle();
    }

    void Execute(string line)
    {
        if (line.Length == 0) return;
        int space = line.IndexOf(' ');
        string verb = space < 0 ? line : line.Substring(0, space);
        string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
        string[] words = rest.Split(' ');
        int n = words.Length;
        switch (verb)
        {
            case "tap": Tap(Target(rest)); break;
            case "drag": Drag(Target(string.Join(" ", words, 0, n - 2)), Number(words[n - 2]), Number(words[n - 1])); break;
            case "rotate": Rotate(Target(string.Join(" ", words, 0, n - 1)), Number(words[n - 1])); break;
            case "type": Type(Target(words[0]), rest.Substring(words[0].Length).Trim()); break;
            case "wait": Engine.RunFor(Number(rest)); break;
            case "show": Show(); break;
            case "pause": Engine.SetPaused(true); break;
            case "resume": Engine.SetPaused(false); break;
            case "scene": SceneManager.LoadScene(rest); break;
            case "lan": NetworkDiscovery.AdvertiseOtherDevice(rest); break;
            case "player":
                if (n >= 3 && words[n - 2] == "hand") TakeIntoHand(string.Join(" ", words, 0, n - 2), words[n - 1]);
                else if (n >= 2 && words[n - 1] == "leave") Leave(string.Join(" ", words, 0, n - 1));
                else JoinAsPlayer(rest);
                break;
            default: output.WriteLine("unknown command: " + verb); break;
        }
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>Active objects in screen order: roots as created, each followed by its children.</summary>
    public static IEnumerable<GameObject> Screen()
    {
        foreach (GameObject root in Engine.LiveObjects())
        {
            if (root.transform.parent != null) continue;
            foreach (GameObject go in Tree(root)) yield return go;
        }
    }

    static IEnumerable<GameObject> Tree(GameObject go)
    {
        if (!go.activeInHierarchy) yield break;
        yield return go;
        foreach (Transform child in go.transform)
        {
            foreach (GameObject g in Tree(child.gameObject)) yield return g;
        }
    }

    public static string Code(GameCard card) { return card.card == null ? card.name : card.card.suit + card.card.faceValue; }

    /// <summary>An active object by name, else a card by its code (suit then face value).</summary>
    public static GameObject Find(string name)
    {
        foreach (GameObject go in Screen())
        {
            if (go.name == name) return go;
        }
        foreach (GameObject go in Screen())
        {
            GameCard card = go.GetComponent<GameCard>();
            if (card != null && Code(card) == name) return go;
        }
        return null;
    }

    GameObject Target(string name)
    {
        GameObject go = Find(name);
        if (go == null) output.WriteLine("nothing named " + name);
        // Layer 2 ignores raycasts: the pointer passes through.
        return go != null && go.layer != 2 ? go : null;
    }

    static PointerEventData Pointer(Vector3 at, bool dragging)
    {
        return new PointerEventData { position = at, dragging = dragging };
    }

    static void Down(GameObject go, Vector3 at)
    {
        foreach (InputField field in Object.FindObjectsOfType<InputField>())
        {
            if (field.isFocused && field.gameObject != go) field.DeactivateInputField();
        }
        Input.Set(at, at);
        ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(go, Pointer(at, false), (h, d) => h.OnPointerDown((PointerEventData)d));
        Engine.Frame();
    }

    static void Tap(GameObject go)
    {
        if (go == null) return;
        Vector3 at = go.transform.position;
        Down(go, at);
        ExecuteEvents.ExecuteHierarchy<IPointerUpHandler>(go, Pointer(at, false), (h, d) => h.OnPointerUp((PointerEventData)d));
        ExecuteEvents.ExecuteHierarchy<IPointerClickHandler>(go, Pointer(at, false), (h, d) => h.OnPointerClick((PointerEventData)d));
        Input.Set(at);
    }

    /// <summary>Presses on go, moves the fingers through the given positions, then lets go.</summary>
    static void Gesture(GameObject go, Vector3 end, params Vector2[][] fingers)
    {
        Vector3 at = go.transform.position;
        Down(go, at);
        GameObject dragged = go;
        while (dragged.GetComponent<IDragHandler>() == null && dragged.transform.parent != null) dragged = dragged.transform.parent.gameObject;
        ExecuteEvents.ExecuteHierarchy<IBeginDragHandler>(dragged, Pointer(at, true), (h, d) => h.OnBeginDrag((PointerEventData)d));
        foreach (Vector2[] step in fingers)
        {
            Input.Set(step[0], step);
            ExecuteEvents.ExecuteHierarchy<IDragHandler>(dragged, Pointer(step[0], true), (h, d) => h.OnDrag((PointerEventData)d));
            Engine.Frame();
        }
        ExecuteEvents.ExecuteHierarchy<IPointerUpHandler>(go, Pointer(end, true), (h, d) => h.OnPointerUp((PointerEventData)d));
        ExecuteEvents.ExecuteHierarchy<IEndDragHandler>(dragged, Pointer(end, true), (h, d) => h.OnEndDrag((PointerEventData)d));
        Input.Set(end);
    }

    static void Drag(GameObject go, float x, float y)
    {
        if (go == null) return;
        Vector3 start = go.transform.position, end = new Vector3(x, y, 0);
        Vector2[][] steps = new Vector2[10][];
        for (int i = 0; i < steps.Length; i++) steps[i] = new Vector2[] { start + (end - start) * ((i + 1) / 10f) };
        Gesture(go, end, steps);
    }

    /// <summary>Two fingers half a unit either side of the object, turned by degrees between two moves.</summary>
    static void Rotate(GameObject go, float degrees)
    {
        if (go == null) return;
        Vector3 at = go.transform.position;
        Vector2[][] steps = new Vector2[2][];
        for (int i = 0; i < 2; i++)
        {
            float a = Mathf.Deg2Rad * degrees * i;
            Vector3 arm = new Vector3(Mathf.Cos(a), Mathf.Sin(a), 0) * 0.5f;
            steps[i] = new Vector2[] { at + arm, at - arm };
        }
        Gesture(go, at, steps);
    }

    static void Type(GameObject go, string text)
    {
        if (go == null) return;
        Tap(go);
        Engine.RunUntilIdle();
        InputField field = go.GetComponent<InputField>();
        field.text = text;
        field.DeactivateInputField();
    }

    public void Show()
    {
        foreach (GameObject go in Screen())
        {
            string line = Describe(go);
            if (line != null) output.WriteLine(line);
        }
    }

    static string F(float f) { return f.ToString("F2", CultureInfo.InvariantCulture); }

    static string Describe(GameObject go)
    {
        Vector3 p = go.transform.position;
        string at = " at (" + F(p.x) + ", " + F(p.y) + ")";
        GameCard card = go.GetComponent<GameCard>();
        if (card != null)
        {
            if (!card.renderer.enabled) return null;
            GlowBehaviour glow = go.GetComponent<GlowBehaviour>();
            return Code(card) + ": card " + (card.shown ? "up" : "down") + at
                + " rot " + go.transform.eulerAngles.z.ToString("F1", CultureInfo.InvariantCulture)
                + " layer " + card.renderer.sortingLayerName + " order " + card.renderer.sortingOrder
                + (glow != null && glow.glow.enabled ? " glow " + glow.glow.color : string.Empty);
        }
        if (go.transform.parent != null && go.transform.parent.GetComponent<GameCard>() != null) return null;
        List<string> parts = new List<string>();
        Text text = go.GetComponent<Text>();
        if (text != null && text.enabled) parts.Add("text \"" + text.text.Replace("\n", "\\n") + "\"");
        InputField input = go.GetComponent<InputField>();
        if (input != null) parts.Add("input \"" + input.text + "\"" + (input.isFocused ? " focused" : string.Empty));
        if (go.GetComponent<Button>() != null) parts.Add("button");
        Image image = go.GetComponent<Image>();
        if (image != null && image.enabled && image.color.a > 0 && image.color != Color.white) parts.Add("image " + image.color);
        SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
        if (sprite != null && sprite.enabled && sprite.sprite != null)
        {
            parts.Add("sprite " + sprite.sprite.name + " layer " + sprite.sortingLayerName + " order " + sprite.sortingOrder);
        }
        return parts.Count == 0 ? null : go.name + ": " + string.Join(" ", parts) + at;
    }

    static Player PlayerOf(NetworkConnection conn)
    {
        return conn.playerControllers.Count == 0 ? null : conn.playerControllers[0].gameObject.GetComponent<Player>();
    }

    /// <summary>Another device joins the game hosted here and names itself, as its own Player would.</summary>
    void JoinAsPlayer(string name)
    {
        if (!NetworkServer.active)
        {
            output.WriteLine("no game is hosted here");
            return;
        }
        NetworkConnection conn = new NetworkConnection { address = "127.0.0." + (devices.Count + 2) };
        devices[name] = conn;
        NetworkManager.singleton.OnServerAddPlayer(conn, 0);
        Player player = PlayerOf(conn);
        player.CmdSetName(name);
        player.CmdSetColor(Scenes.Colours[(devices.Count + 1) % Scenes.Colours.Length]);
    }

    Player Device(string name)
    {
        NetworkConnection conn;
        Player player = devices.TryGetValue(name, out conn) ? PlayerOf(conn) : null;
        if (player == null) output.WriteLine("no player " + name);
        return player;
    }

    /// <summary>That device takes the card into its hand, with the commands its Hand sends.</summary>
    void TakeIntoHand(string name, string code)
    {
        Player player = Device(name);
        GameObject card = Find(code);
        if (player == null || card == null || card.GetComponent<GameCard>() == null)
        {
            if (player != null) output.WriteLine("no card " + code);
            return;
        }
        NetworkIdentity id = player.GetComponent<NetworkIdentity>();
        NetworkInstanceId cardId = card.GetComponent<NetworkIdentity>().netId;
        player.CmdAddCardToHand(id, cardId);
        player.CmdClaimAuthority(cardId, id);
        player.CmdUpdateHandCount(id.netId, player.handCount + 1);
        player.CmdUpdateLayer(cardId, (int)GameCard.Layers.Hand);
        player.CmdForcePosition(cardId, new Vector3(0, -4.2f, 0));
    }

    void Leave(string name)
    {
        NetworkConnection conn;
        if (!devices.TryGetValue(name, out conn))
        {
            output.WriteLine("no player " + name);
            return;
        }
        devices.Remove(name);
        NetworkManager.singleton.OnServerDisconnect(conn);
    }
}
