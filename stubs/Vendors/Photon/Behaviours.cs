// Stand-in for Photon PUN classic's Photon.MonoBehaviour, Photon.PunBehaviour (the callbacks) and PhotonView (RPCs to the local view).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView {
			get { return GetComponent<PhotonView>(); }
		}
	}

	// Receives PhotonNetwork's callbacks while its object is active.
	public class PunBehaviour : Photon.MonoBehaviour
	{
		internal static readonly List<PunBehaviour> all = new List<PunBehaviour>();

		public PunBehaviour()
		{
			all.Add(this);
		}

		public virtual void OnConnectedToPhoton() { }
		public virtual void OnFailedToConnectToPhoton(DisconnectCause cause) { }
		public virtual void OnDisconnectedFromPhoton() { }
		public virtual void OnConnectionFail(DisconnectCause cause) { }
		public virtual void OnPhotonMaxCccuReached() { }
		public virtual void OnConnectedToMaster() { }
		public virtual void OnJoinedLobby() { }
		public virtual void OnLeftLobby() { }
		public virtual void OnReceivedRoomListUpdate() { }
		public virtual void OnCreatedRoom() { }
		public virtual void OnJoinedRoom() { }
		public virtual void OnLeftRoom() { }
		public virtual void OnPhotonCreateRoomFailed(object[] codeAndMsg) { }
		public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg) { }
		public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg) { }
		public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }
		public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) { }
		public virtual void OnMasterClientSwitched(PhotonPlayer newMasterClient) { }
		public virtual void OnPhotonCustomRoomPropertiesChanged(ExitGames.Client.Photon.Hashtable propertiesThatChanged) { }
		public virtual void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps) { }
	}
}

public class PhotonView : Photon.MonoBehaviour
{
	int _viewID;

	public int ownerId;

	// As in PUN, a view id carries its owner: ownerId = viewID / MAX_VIEW_IDS.
	public int viewID {
		get { return _viewID; }
		set {
			_viewID = value;
			ownerId = value / PhotonNetwork.MAX_VIEW_IDS;
		}
	}

	// The local player is the only one, so the request is granted at once.
	public void RequestOwnership()
	{
		ownerId = PhotonNetwork.player.ID;
	}

	// Every target includes the local player, who is alone in the room: the [PunRPC] methods of
	// this object's MonoBehaviours run at once.
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (!PhotonNetwork.connected) {
			Debug.LogError("Could not execute RPC " + methodName + ". Not connected.");
			return;
		}
		if (!PhotonNetwork.inRoom) {
			Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all.");
			return;
		}
		parameters = parameters ?? new object[0];
		bool found = false;
		foreach (UnityEngine.MonoBehaviour mb in gameObject.GetComponentsInChildren<UnityEngine.MonoBehaviour>()) {
			if (mb.gameObject != gameObject)
				continue;
			foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (m.Name != methodName || !m.IsDefined(typeof(PunRPC), true))
					continue;
				object[] args = MatchArgs(m.GetParameters(), parameters);
				if (args == null)
					continue;
				found = true;
				try {
					m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
				} catch (Exception e) {
					Debug.LogException(e);
				}
			}
		}
		if (!found)
			Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [PunRPC] attribute that takes " + parameters.Length + " argument(s).");
	}

	// The call's arguments if they fit the parameters, with a PhotonMessageInfo appended when the
	// method takes one last; otherwise null.
	static object[] MatchArgs(ParameterInfo[] ps, object[] parameters)
	{
		int n = ps.Length;
		bool info = n > 0 && ps[n - 1].ParameterType == typeof(PhotonMessageInfo);
		if (info)
			n--;
		if (n != parameters.Length)
			return null;
		for (int i = 0; i < n; i++) {
			Type t = ps[i].ParameterType;
			if (parameters[i] == null ? t.IsValueType : !t.IsInstanceOfType(parameters[i]))
				return null;
		}
		if (!info)
			return parameters;
		object[] args = new object[n + 1];
		Array.Copy(parameters, args, n);
		args[n] = new PhotonMessageInfo();
		return args;
	}
}
