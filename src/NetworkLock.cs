using UnityEngine;
using System;
using UnityEngine.Networking;

	/// <summary>
	/// Network lock on a shared object; owner is a SyncVar, so only the server's value reaches
	/// other clients.
	/// </summary>
	public class NetworkLock : NetworkBehaviour
	{
		// Owner

		[SyncVar]
		public NetworkIdentity owner;

		// Number of Claims
		private int claims = 0;

		public NetworkIdentity myId;


    void Start()
		{
			// Assumes the local player exists before this Start runs; otherwise myId stays unset.
			myId = Player.localPlayer.gameObject.GetComponent<NetworkIdentity>();

		}

		public bool Owned()
		{
			// Return false if there is no owner and this is not null
			if (myId == null) { Debug.LogWarning("myId == null"); }
			// Compares netId rather than references, so the identity copy synced from the server
			// still matches.
			if (owner && myId != null && owner.netId == myId.netId)
			{
				
				return true;
			}

			return false;
		}

		public bool Claimable()
		{
			// Object cannot be claimed if it is currently claimed
			if (owner == null) { return true; }

			return false;
		}

		/// <summary>
		/// Succeeds when the object is free or already ours, setting owner locally at once and
		/// asking the server to confirm.
		/// </summary>
		public bool Claim()
		{
			// If something else owns this
			if (owner != null && myId != null && owner.netId != myId.netId) { return false; }
			Debug.LogWarning ("Claiming an object that " + Claimable ().ToString() + "claimable");
				claims++;
				// If I claim this the owner should be me on both network and local. 
				owner = myId;
				this.CmdLock(myId);

			return true;
		}

		public void Release()
		{
			// Prevents throwing an unclaimed object error
			if(claims != 0)
			{
				--claims;
			}

			if(!Owned())
			{
				Debug.LogWarning("Tried releasing an object that wasn't owned");
				return;
			}

			// Never negative after the decrement above, so owning always releases fully.
			if (claims >= 0)
			{
				claims = 0;
				owner = null;
				this.CmdUnLock();
				Debug.LogWarning("Releasing: After UnLock is it claimable?" + Claimable().ToString() + " Does it have an owner?" + Owned().ToString());

			}
			else
			{
				Debug.LogWarning("Tried releasing an object but it is still claimed with " + claims + " number of claims with owner being " + owner);
			}

		}


		[Command]
		public void CmdLock(NetworkIdentity owner)
		{
			// Only the sending connection's own identity may take the lock, and only while it is free
			if (owner == null || owner.connectionToClient != connectionToClient) { return; }
			// A second claimant is ignored while someone else holds the lock.
			if (this.owner != null && this.owner != owner) { return; }
			this.owner = owner;
		}

		[Command]
		public void CmdUnLock()
		{
			// Only the current holder's connection may release the lock
			if (this.owner != null && this.owner.connectionToClient != connectionToClient) { return; }
			this.owner = null;
		}
}
