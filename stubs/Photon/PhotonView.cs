// Stands in for PUN classic's PhotonView, Photon.MonoBehaviour, PunRPC, PhotonMessageInfo, PhotonStream, PhotonTargets and the GameObject extensions.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Photon
{
	/// <summary>A MonoBehaviour with a shortcut to the PhotonView on its GameObject.</summary>
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView
		{
			get { return PhotonView.Get(this); }
		}
	}
}

/// <summary>Who receives an RPC.</summary>
public enum PhotonTargets
{
	All,
	Others,
	MasterClient,
	AllBuffered,
	OthersBuffered,
	AllViaServer,
	AllBufferedViaServer
}

/// <summary>Marks a method that PhotonView.RPC may call.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

/// <summary>Who sent an RPC (or instantiated an object), when, and through which view.</summary>
public class PhotonMessageInfo { }

/// <summary>The values an observed component writes (isWriting) or reads in OnPhotonSerializeView, in order.</summary>
public class PhotonStream
{
	readonly bool write;
	readonly List<object> data;
	int currentItem;

	public PhotonStream(bool write, object[] incomingData)
	{
		this.write = write;
		data = incomingData == null ? new List<object>() : new List<object>(incomingData);
	}

	public bool isWriting { get { return write; } }

	public void SendNext(object obj)
	{
		if (!write)
		{
			Debug.LogError("Error: you cannot write/send to a stream that is in reading mode");
			return;
		}
		data.Add(obj);
	}

	public object ReceiveNext()
	{
		if (write)
		{
			Debug.LogError("Error: you cannot read this stream that you are writing!");
			return null;
		}
		if (currentItem >= data.Count) return null;
		return data[currentItem++];
	}

	public object[] ToArray()
	{
		return data.ToArray();
	}
}

/// <summary>
/// Identifies an object across the network by viewID (owner actor × 1000 + a sub id; below 1000 a scene
/// view, owned by the master client). Setting viewID registers the view; RPC calls the [PunRPC] methods on
/// the components of this GameObject.
/// </summary>
public class PhotonView : Photon.MonoBehaviour
{
	[SerializeField] int viewIdField;
	[SerializeField] int ownerIdField;
	[SerializeField] int instantiationIdField;
	object[] instantiationDataField;

	/// <summary>The component whose OnPhotonSerializeView is called when the view is synchronised.</summary>
	public Component observed;

	public int viewID
	{
		get { return viewIdField; }
		set
		{
			PhotonNetwork.UnregisterView(this);
			viewIdField = value;
			ownerIdField = value / PhotonNetwork.MAX_VIEW_IDS;
			PhotonNetwork.RegisterView(this);
		}
	}

	/// <summary>The actor that owns the view (0 for a scene view).</summary>
	public int ownerId { get { return ownerIdField; } }

	public int CreatorActorNr { get { return viewIdField / PhotonNetwork.MAX_VIEW_IDS; } }

	public bool isSceneView { get { return CreatorActorNr == 0; } }

	/// <summary>The owning player; null for a scene view or an owner not in the room.</summary>
	public PhotonPlayer owner { get { return PhotonPlayer.Find(ownerIdField); } }

	public bool isOwnerActive { get { return ownerIdField != 0 && PhotonPlayer.Find(ownerIdField) != null; } }

	/// <summary>Mine when the local player owns it, or (scene view or owner gone) when the local player is master.</summary>
	public bool isMine
	{
		get { return ownerIdField == PhotonNetwork.player.ID || (!isOwnerActive && PhotonNetwork.isMasterClient); }
	}

	/// <summary>The first viewID of the PhotonNetwork.Instantiate call that made the object; 0 when not instantiated that way.</summary>
	public int instantiationId
	{
		get { return instantiationIdField; }
		internal set { instantiationIdField = value; }
	}

	/// <summary>The data passed to PhotonNetwork.Instantiate.</summary>
	public object[] instantiationData
	{
		get { return instantiationDataField; }
		set { instantiationDataField = value; }
	}

	/// <summary>Sets the fields without registering (used on a prefab before it is copied).</summary>
	internal void SetRaw(int viewId, int instId, object[] data)
	{
		viewIdField = viewId;
		ownerIdField = viewId / PhotonNetwork.MAX_VIEW_IDS;
		instantiationIdField = instId;
		instantiationDataField = data;
	}

	void Awake()
	{
		if (viewIdField != 0) PhotonNetwork.RegisterView(this);
	}

	void OnDestroy()
	{
		PhotonNetwork.UnregisterView(this);
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonNetwork.RPC(this, methodName, target, parameters);
	}

	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		PhotonNetwork.RPC(this, methodName, targetPlayer, parameters);
	}

	public static PhotonView Get(Component component)
	{
		return component.GetComponent<PhotonView>();
	}

	public override string ToString()
	{
		return string.Format("View {0} on {1}{2}", viewIdField, this != null ? this.gameObject.name : "GO==null", isSceneView ? " (scene)" : string.Empty);
	}
}

public static class Extensions
{
	public static PhotonView GetPhotonView(this GameObject go)
	{
		return go.GetComponent<PhotonView>();
	}
}
