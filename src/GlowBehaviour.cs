using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The card's glow, drawn by a sprite on a child object just under the card. The hooks must set
/// their fields themselves.
/// </summary>
public class GlowBehaviour : NetworkBehaviour {
    public SpriteRenderer glow;
    [SyncVar(hook = "UpdateColor")]
    public Color color;
    [SyncVar(hook = "UpdateVisible")]
    public bool visible;

    void Start() {
        UpdateGlow();
    }

    void UpdateColor(Color value) {
        color = value;
        UpdateGlow();
    }

    void UpdateVisible(bool value) {
        visible = value;
        UpdateGlow();
    }

    private void UpdateGlow() {
        glow.color = color;
        glow.enabled = visible;
    }

    public void UpdateLayer(string sortingLayerName, int order) {
        glow.sortingLayerName = sortingLayerName;
        glow.sortingOrder = order - 1;
    }
}
