/*
 * Each toggleAdvanced call flips whether advancedInfo is active.
 */
using UnityEngine;

public class AdvancedUI : MonoBehaviour {
    public GameObject advancedInfo;

    public void toggleAdvanced() {
        advancedInfo.SetActive(!advancedInfo.activeSelf);
    }
}
