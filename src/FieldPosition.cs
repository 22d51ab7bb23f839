/*
 * Maps a synced slot index cycling 0 to 3 to a float offset; the last started instance is kept
 * static.
 */
using UnityEngine.Networking;
using UnityEngine;

public class FieldPosition : NetworkBehaviour {
	[SyncVar] private int _position;
	public static FieldPosition instance;
	private int maxPosition = 4;

	void Start () {
		instance = this;
	}

	public float offset
	{
		get {
			// Uses the next slot, then restores the index: slot 3 wraps to 0, giving 2.3.
			int savedPosition = _position;
			NextPosition();

			float x = 2.3f;
			float y = x + (_position * 1.5f);
			_position = savedPosition;
			IncrementFieldPosition();
			return y;
		}
		set {}
	}

	void IncrementFieldPosition(){
		Player.IncrementFieldPosition ();
	}

	public void NextPosition()
	{
		_position = (_position + 1)%maxPosition;
	}
}
