/*
 * Six seconds after start, shows the notification and wires its buttons: Close hides it, and Open
 * hides it and shows the pop-up.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class NotificationUI : MonoBehaviour
{
	public GameObject PopUp;
	public GameObject Notification;

	public Button Close;
	public Button Open;

	// Use this for initialization
	void Start()
	{
		StartCoroutine(ShowAfterDelay());
	}

	void CloseThis()
	{
		Notification.SetActive(false);
	}

	void OpenPopUp()
	{
		CloseThis();
		PopUp.SetActive(true);
	}

	IEnumerator ShowAfterDelay()
	{
		yield return new WaitForSeconds(6);
		Notification.SetActive(true);
		// Buttons get their listeners only once the notification is shown.
		Close.onClick.AddListener(CloseThis);
		Open.onClick.AddListener(OpenPopUp);
	}
}
