/*
 * Callbacks for a player joining or leaving, or changing name, colour, hand count or score.
 */
using UnityEngine;

public interface IPlayerListObserver {
    void OnPlayerJoin(Player player);
    void OnPlayerNameChange(Player player);
    void OnPlayerColorChange(Player player);
    void OnPlayerLeave(Player player);
    void OnPlayerHandCountChange(Player player);
    void OnPlayerScoreChange(Player player);
}
