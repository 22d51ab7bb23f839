/*
 * Holds a static handle to the scene's field and a synced counter. Each read of fieldSortingOrder
 * calls Player.IncrementSortingOrder and advances the counter by two.
 */
using UnityEngine;
using UnityEngine.Networking;

public class FieldSort : NetworkBehaviour {

    public static FieldSort field;

    [SyncVar]
    public int currFieldSortingOrder = 0;
    public int fieldSortingOrder {
        get { IncrementSortingOrder(); return currFieldSortingOrder += 2; }
        set { currFieldSortingOrder = value; }
    }
    
    // Use this for initialization
    void Start () {
        field = this;
	}

    public static void IncrementSortingOrder() {
        Player.IncrementSortingOrder();
    }
}
