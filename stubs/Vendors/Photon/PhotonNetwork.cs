// Stand-in for Photon PUN classic's PhotonNetwork: offline mode works for real; online, connecting succeeds on one
// machine with no other player reachable: the lobby lists no room, a created room holds this player alone and a
// room that isn't there can't be joined.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PhotonNetwork
{
	public delegate void EventCallback(byte eventCode, object content, int senderId);

	internal const int MAX_VIEW_IDS = 1000;

	public static EventCallback OnEventCall;
	public static PhotonLogLevel logLevel;
	public static bool autoJoinLobby = true;
	public static bool automaticallySyncScene;
	public static bool autoCleanUpPlayerObjects = true;

	static bool _offlineMode;
	static bool _online;
	static bool _insideLobby;
	static Room _room;
	static readonly PhotonPlayer _player = new PhotonPlayer();
	static readonly HashSet<int> _allocatedViewIDs = new HashSet<int>();

	public static bool offlineMode {
		get { return _offlineMode; }
		set {
			if (value == _offlineMode)
				return;
			if (value) {
				_offlineMode = true;
				SendMonoMessage(b => b.OnConnectedToMaster());
			} else {
				_offlineMode = false;
				_room = null;
				_player.ID = -1;
				SendMonoMessage(b => b.OnDisconnectedFromPhoton());
			}
		}
	}

	public static bool connected {
		get { return _offlineMode || _online; }
	}

	public static bool connectedAndReady {
		get { return connected; }
	}

	public static bool insideLobby {
		get { return _insideLobby; }
	}

	public static bool inRoom {
		get { return _room != null; }
	}

	public static Room room {
		get { return _room; }
	}

	public static PhotonPlayer player {
		get { return _player; }
	}

	public static string playerName {
		get { return _player.NickName; }
		set { _player.NickName = value; }
	}

	// The local player is master of the room it is alone in.
	public static PhotonPlayer masterClient {
		get { return _room != null ? _player : null; }
	}

	public static PhotonPlayer[] playerList {
		get { return _room != null ? new PhotonPlayer[] { _player } : new PhotonPlayer[0]; }
	}

	// Starts connecting; it connects on a later frame (OnConnectedToPhoton, then OnConnectedToMaster).
	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (_offlineMode) {
			offlineMode = false;
			Debug.LogWarning("ConnectUsingSettings() disabled the offline mode. No longer offline.");
		}
		PhotonHandler.Later(() => {
			_online = true;
			SendMonoMessage(b => b.OnConnectedToPhoton());
			SendMonoMessage(b => b.OnConnectedToMaster());
		});
		return true;
	}

	public static void Disconnect()
	{
		if (!connected)
			return;
		if (_room != null)
			LeaveRoom();
		if (_offlineMode) {
			offlineMode = false;
			return;
		}
		_online = false;
		_insideLobby = false;
		SendMonoMessage(b => b.OnDisconnectedFromPhoton());
	}

	// Joins the lobby on a later frame; offline mode has none.
	public static bool JoinLobby()
	{
		if (!_online || _room != null) {
			Debug.LogError("JoinLobby failed. Client is not on Master Server or not yet ready to call operations.");
			return false;
		}
		PhotonHandler.Later(() => {
			_insideLobby = true;
			SendMonoMessage(b => b.OnJoinedLobby());
			SendMonoMessage(b => b.OnReceivedRoomListUpdate());
		});
		return true;
	}

	public static bool LeaveLobby()
	{
		if (!_insideLobby)
			return false;
		_insideLobby = false;
		SendMonoMessage(b => b.OnLeftLobby());
		return true;
	}

	// No other player is reachable, so no room is listed.
	public static RoomInfo[] GetRoomList()
	{
		return new RoomInfo[0];
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!CanEnterRoom("CreateRoom"))
			return false;
		EnterRoom(roomName, roomOptions, true);
		return true;
	}

	// Online no other player's room is reachable and a room this player left is gone: the join fails on a later
	// frame with Photon's GameDoesNotExist code (NoRandomMatchFound for a random join).
	public static bool JoinRoom(string roomName)
	{
		if (!CanEnterRoom("JoinRoom"))
			return false;
		if (_offlineMode)
			EnterRoom(roomName, null, false);
		else
			PhotonHandler.Later(() => SendMonoMessage(b => b.OnPhotonJoinRoomFailed(new object[] { ErrorCodeGameDoesNotExist, "Game does not exist" })));
		return true;
	}

	public static bool JoinRandomRoom()
	{
		if (!CanEnterRoom("JoinRandomRoom"))
			return false;
		if (_offlineMode)
			EnterRoom("offline room", null, false);
		else
			PhotonHandler.Later(() => SendMonoMessage(b => b.OnPhotonRandomJoinFailed(new object[] { ErrorCodeNoRandomMatchFound, "No match found" })));
		return true;
	}

	const short ErrorCodeGameDoesNotExist = 32758;
	const short ErrorCodeNoRandomMatchFound = 32760;

	public static bool LeaveRoom()
	{
		if (_room == null) {
			Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one.");
			return false;
		}
		_room = null;
		_player.ID = -1;
		SendMonoMessage(b => b.OnLeftRoom());
		return true;
	}

	static bool CanEnterRoom(string op)
	{
		if (!connected) {
			Debug.LogError(op + " failed. Client is not on Master Server or not yet ready to call operations.");
			return false;
		}
		if (_room != null) {
			Debug.LogError(op + " failed. You still have to leave a room to enter another.");
			return false;
		}
		return true;
	}

	// The local room: the local player (ID 1) is its only member and its master client. Entering it leaves the lobby.
	static void EnterRoom(string roomName, RoomOptions options, bool created)
	{
		_insideLobby = false;
		options = options ?? new RoomOptions();
		_room = new Room {
			Name = roomName ?? Guid.NewGuid().ToString(),
			PlayerCount = 1,
			MaxPlayers = options.MaxPlayers,
			IsOpen = options.IsOpen,
			IsVisible = options.IsVisible,
		};
		if (options.CustomRoomProperties != null) {
			foreach (KeyValuePair<object, object> p in options.CustomRoomProperties)
				_room.CustomProperties[p.Key] = p.Value;
		}
		_player.ID = 1;
		if (created)
			SendMonoMessage(b => b.OnCreatedRoom());
		SendMonoMessage(b => b.OnJoinedRoom());
	}

	// Instantiates Resources.Load(prefabName) and gives each of its PhotonViews a new view id of the local player.
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
	{
		if (!connected || _room == null) {
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room.");
			return null;
		}
		GameObject prefab = Resources.Load(prefabName) as GameObject;
		if (prefab == null) {
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
			return null;
		}
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
		PhotonView[] views = go.GetComponentsInChildren<PhotonView>();
		if (views.Length == 0) {
			// A blank prefab that doesn't ship gets the view a network prefab has.
			PhotonView v = go.GetComponent<PhotonView>();
			views = v != null ? new PhotonView[] { v } : views;
		}
		foreach (PhotonView v in views) {
			v.viewID = AllocateViewID();
		}
		return go;
	}

	public static int AllocateViewID()
	{
		int owner = _player.ID < 0 ? 0 : _player.ID;
		for (int sub = 1; sub < MAX_VIEW_IDS; sub++) {
			int id = owner * MAX_VIEW_IDS + sub;
			if (_allocatedViewIDs.Add(id))
				return id;
		}
		throw new Exception("AllocateViewID() failed. User " + owner + " is out of subIds, as all viewIDs are used.");
	}

	public static void UnAllocateViewID(int viewID)
	{
		_allocatedViewIDs.Remove(viewID);
	}

	// In the local room the local player is everyone: an event for all (or the master client) comes back at once.
	public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
	{
		if (_room == null || eventCode >= 200) {
			Debug.LogWarning("RaiseEvent() failed. Your event is not being sent! Check if your are in a Room and the eventCode must be less than 200 (0..199).");
			return false;
		}
		if (options != null && options.Receivers == ReceiverGroup.All && OnEventCall != null)
			OnEventCall(eventCode, eventContent, _player.ID);
		return true;
	}

	// Calls a callback on every PunBehaviour whose object is active; an exception is logged and the rest still run.
	internal static void SendMonoMessage(Action<Photon.PunBehaviour> callback)
	{
		Photon.PunBehaviour.all.RemoveAll(b => b == null);
		foreach (Photon.PunBehaviour b in Photon.PunBehaviour.all.ToArray()) {
			if (b.gameObject == null || !b.gameObject.activeInHierarchy)
				continue;
			try {
				callback(b);
			} catch (Exception e) {
				Debug.LogException(e);
			}
		}
	}
}

// Runs PhotonNetwork's deferred callbacks on a later frame, from a hidden object's Update.
internal class PhotonHandler : MonoBehaviour
{
	static PhotonHandler _instance;
	readonly List<Action> _queue = new List<Action>();

	internal static void Later(Action action)
	{
		if (_instance == null) {
			GameObject go = new GameObject("PhotonMono");
			UnityEngine.Object.DontDestroyOnLoad(go);
			_instance = go.AddComponent<PhotonHandler>();
		}
		_instance._queue.Add(action);
	}

	void Update()
	{
		Action[] actions = _queue.ToArray();
		_queue.Clear();
		foreach (Action a in actions) {
			a();
		}
	}
}
