/*
 * Callback invoked with the GameObject of each newly spawned card.
 */
using UnityEngine;

public interface IDeckObserver {
    void OnCardSpawn(GameObject card);
}
