/*
 * Saves the name of this object's grandparent as the chosen card back preference.
 */
using UnityEngine;

public class SetShopItems : MonoBehaviour {
	public void SetCardBack()
	{
		string cardBackName = transform.parent.parent.gameObject.name;
		PlayerPrefs.SetString("cardback", cardBackName);
	}
}
