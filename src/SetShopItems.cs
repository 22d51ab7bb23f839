using UnityEngine;

public class SetShopItems : MonoBehaviour {
	public void SetCardBack()
	{
		GameObject parent = transform.parent.gameObject;
		string cardBackName = parent.transform.parent.gameObject.name;
		PlayerPrefs.SetString("cardback", cardBackName);
	}
}
