/*
 * Wraps the Photon networking client in one persistent Unity singleton that connects, manages
 * lobbies and rooms, and exposes room and player data by index with fallback values. Initialize
 * builds it from a prefab, Awake configures networking and creates the shared state, and later
 * calls go through Instance. Room data comes from a snapshot taken by UpdateRoomList, while player
 * data is read live from the room's player list; both read custom properties under three-letter
 * keys written by CreateRoom and SetPlayerCustomProperty. Three raised event codes carry a
 * two-slot sync barrier, a broadcast message and a per-player integer, all decoded in
 * OnRaiseEvent. Failure callbacks store a code in errorCode, which the connect, lobby and room
 * requests reset to 0 before acting.
 */
using System.Collections.Generic;
using UnityEngine;

public class CphotonManager : Photon.PunBehaviour
{
  /// <summary>
  /// Record of a player who left the room, filled from the leaving player in
  /// OnPhotonPlayerDisconnected.
  /// </summary>
  public class CdisconnectPlayer
  {
    string _nickName;
    int _ID;

    public CdisconnectPlayer()
    {
    }

    public string nickName
    {
      get
      {
        return this._nickName;
      }
      set
      {
        this._nickName = value;
      }
    }

    public int ID
    {
      get
      {
        return this._ID;
      }
      set
      {
        this._ID = value;
      }
    }
  }

  /// <summary>
  /// Single instance set by Initialize; stays null until an instantiated prefab yields this
  /// component.
  /// </summary>
  static CphotonManager _photonMgr = (CphotonManager) null;

  public static CphotonManager Instance
  {
    get
    {
      return CphotonManager._photonMgr;
    }
  }

  /// <summary>
  /// Loads the prefab at a Resources path, instantiates it and keeps its CphotonManager; once an
  /// instance exists, repeat calls do nothing. If the prefab lacks the component, the field stays
  /// null and a later call tries again.
  /// </summary>
  public static void Initialize(string path)
  {
    if (!((UnityEngine.Object) CphotonManager._photonMgr == (UnityEngine.Object) null))
      return;
    GameObject target = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(path)) as GameObject;
    if ((UnityEngine.Object) target != (UnityEngine.Object) null)
    {
      target.name = "photonMgr";
      CphotonManager._photonMgr = target.GetComponent<CphotonManager>();
    }
  }

  /// <summary>
  /// The values double as the event codes 0, 1 and 2 sent by Sync, Message and Value and decoded by
  /// OnRaiseEvent.
  /// </summary>
  public enum eEvent
  {
    sync,
    message,
    value,
  }

  /// <summary>
  /// Snapshot of the lobby room list, replaced only by UpdateRoomList; the GetRoom* accessors index
  /// into it.
  /// </summary>
  RoomInfo[] _roomlist;
  /// <summary>
  /// Last create or join failure code, 0 when none has been reported since the last request.
  /// </summary>
  int _errorCode;
  /// <summary>
  /// Players who left, appended by OnPhotonPlayerDisconnected; the disconnectPlayer property
  /// returns this live list, so callers can read or clear it.
  /// </summary>
  List<CdisconnectPlayer> _disconnectPlayer;
  bool _masterClientSwitched;
  /// <summary>
  /// Two sync slots, each mapping player ID to arrival; _syncCount picks the current slot and is -1
  /// before the first Sync.
  /// </summary>
  Dictionary<int, bool>[] _sync;
  int _syncCount;
  string _message;
  /// <summary>
  /// Latest nonzero integer per player ID, written by Value or OnRaiseEvent.
  /// </summary>
  Dictionary<int, int> _value;
  /// <summary>
  /// Shared event options from Awake: events are not cached and go to all players, the sender
  /// included.
  /// </summary>
  RaiseEventOptions _option;
  /// <summary>
  /// View IDs queued by UnAllocateViewID and released in LateUpdate.
  /// </summary>
  List<int> _removeViewID;

  /// <summary>
  /// connect, joinLobby and joinRoom read the live network state rather than anything cached here.
  /// </summary>
  public bool connect
  {
    get
    {
      return PhotonNetwork.connectedAndReady;
    }
  }

  public bool joinLobby
  {
    get
    {
      return PhotonNetwork.insideLobby;
    }
  }

  public bool joinRoom
  {
    get
    {
      return PhotonNetwork.inRoom;
    }
  }

  public int errorCode
  {
    get
    {
      return this._errorCode;
    }
  }

  public bool offline
  {
    get
    {
      return PhotonNetwork.offlineMode;
    }
    set
    {
      PhotonNetwork.offlineMode = value;
    }
  }

  public bool masterClient
  {
    get
    {
      return PhotonNetwork.player.IsMasterClient;
    }
  }

  /// <summary>
  /// Each GetLocalRoom* returns a fallback (null or 0) when not in a room, so callers need not
  /// check joinRoom first.
  /// </summary>
  public string GetLocalRoomName()
  {
    string str = (string) null;
    if (PhotonNetwork.room != null)
      str = PhotonNetwork.room.Name;
    return str;
  }

  public int GetLocalRoomPlayerCount()
  {
    int num = 0;
    if (PhotonNetwork.room != null)
      num = PhotonNetwork.room.PlayerCount;
    return num;
  }

  public int GetLocalRoomPlayerMax()
  {
    int num = 0;
    if (PhotonNetwork.room != null)
      num = PhotonNetwork.room.MaxPlayers;
    return num;
  }

  /// <summary>
  /// Open and visible changes apply only while in a room; outside one they are ignored without
  /// error.
  /// </summary>
  public void SetLocalRoomOpen(bool open)
  {
    if (PhotonNetwork.room == null)
      return;
    PhotonNetwork.room.IsOpen = open;
  }

  public void SetLocalRoomVisible(bool visible)
  {
    if (PhotonNetwork.room == null)
      return;
    PhotonNetwork.room.IsVisible = visible;
  }

  /// <summary>
  /// Takes the room list at call time; the GetRoom* accessors see later lobby changes only after
  /// this runs again.
  /// </summary>
  public void UpdateRoomList()
  {
    this._roomlist = PhotonNetwork.GetRoomList();
  }

  /// <summary>
  /// 0 before the first UpdateRoomList.
  /// </summary>
  public int GetRoomCount()
  {
    int num = 0;
    if (this._roomlist != null)
      num = this._roomlist.Length;
    return num;
  }

  /// <summary>
  /// A missing list or out-of-range index gives null here and 0 in the numeric accessors, so
  /// iterating 0 to GetRoomCount()-1 never fails on the index.
  /// </summary>
  public string GetRoomName(int roomNo)
  {
    string str = (string) null;
    if (this._roomlist != null && roomNo >= 0 && roomNo < this._roomlist.Length)
      str = this._roomlist[roomNo].Name;
    return str;
  }

  public int GetRoomPlayerCount(int roomNo)
  {
    int num = 0;
    if (this._roomlist != null && roomNo >= 0 && roomNo < this._roomlist.Length)
      num = this._roomlist[roomNo].PlayerCount;
    return num;
  }

  public int GetRoomPlayerMax(int roomNo)
  {
    int num = 0;
    if (this._roomlist != null && roomNo >= 0 && roomNo < this._roomlist.Length)
      num = this._roomlist[roomNo].MaxPlayers;
    return num;
  }

  /// <summary>
  /// Each custom-property getter looks up a key written by CreateRoom and published to the lobby
  /// through CustomRoomPropertiesForLobby; the unboxing cast needs the stored value to be exactly
  /// the boxed type, long here, or it throws InvalidCastException.
  /// </summary>
  public long GetRoomCustomPropertyRoomID(int roomNo)
  {
    long num = 0L;
    object obj = (object) null;
    if (this._roomlist != null && roomNo >= 0 && (roomNo < this._roomlist.Length && ((Dictionary<object, object>) this._roomlist[roomNo].CustomProperties).TryGetValue((object) "RID", out obj)))
      num = (long) obj;
    return num;
  }

  public string GetRoomCustomPropertyUserName(int roomNo)
  {
    string str = (string) null;
    object obj = (object) null;
    if (this._roomlist != null && roomNo >= 0 && (roomNo < this._roomlist.Length && ((Dictionary<object, object>) this._roomlist[roomNo].CustomProperties).TryGetValue((object) "USR", out obj)))
      str = (string) obj;
    return str;
  }

  /// <summary>
  /// ULV holds userData.rank, so the int unbox succeeds only if rank was stored as an int.
  /// </summary>
  public int GetRoomCustomPropertyUserLv(int roomNo)
  {
    int num = 0;
    object obj = (object) null;
    if (this._roomlist != null && roomNo >= 0 && (roomNo < this._roomlist.Length && ((Dictionary<object, object>) this._roomlist[roomNo].CustomProperties).TryGetValue((object) "ULV", out obj)))
      num = (int) obj;
    return num;
  }

  public string GetRoomCustomPropertyUserMessage(int roomNo)
  {
    string str = (string) null;
    object obj = (object) null;
    if (this._roomlist != null && roomNo >= 0 && (roomNo < this._roomlist.Length && ((Dictionary<object, object>) this._roomlist[roomNo].CustomProperties).TryGetValue((object) "COM", out obj)))
      str = (string) obj;
    return str;
  }

  public int GetRoomCustomPropertyIkesuID(int roomNo)
  {
    int num = 0;
    object obj = (object) null;
    if (this._roomlist != null && roomNo >= 0 && (roomNo < this._roomlist.Length && ((Dictionary<object, object>) this._roomlist[roomNo].CustomProperties).TryGetValue((object) "IKE", out obj)))
      num = (int) obj;
    return num;
  }

  public int GetRoomCustomPropertyGateID(int roomNo)
  {
    int num = 0;
    object obj = (object) null;
    if (this._roomlist != null && roomNo >= 0 && (roomNo < this._roomlist.Length && ((Dictionary<object, object>) this._roomlist[roomNo].CustomProperties).TryGetValue((object) "GAT", out obj)))
      num = (int) obj;
    return num;
  }

  public int GetRoomCustomPropertyCharaID(int roomNo)
  {
    int num = 0;
    object obj = (object) null;
    if (this._roomlist != null && roomNo >= 0 && (roomNo < this._roomlist.Length && ((Dictionary<object, object>) this._roomlist[roomNo].CustomProperties).TryGetValue((object) "CHR", out obj)))
      num = (int) obj;
    return num;
  }

  public int GetRoomCustomPropertyCharaLv(int roomNo)
  {
    int num = 0;
    object obj = (object) null;
    if (this._roomlist != null && roomNo >= 0 && (roomNo < this._roomlist.Length && ((Dictionary<object, object>) this._roomlist[roomNo].CustomProperties).TryGetValue((object) "CLV", out obj)))
      num = (int) obj;
    return num;
  }

  public int GetRoomCustomPropertyGodID(int roomNo)
  {
    int num = 0;
    object obj = (object) null;
    if (this._roomlist != null && roomNo >= 0 && (roomNo < this._roomlist.Length && ((Dictionary<object, object>) this._roomlist[roomNo].CustomProperties).TryGetValue((object) "GOD", out obj)))
      num = (int) obj;
    return num;
  }

  public int GetRoomCustomPropertyGodLv(int roomNo)
  {
    int num = 0;
    object obj = (object) null;
    if (this._roomlist != null && roomNo >= 0 && (roomNo < this._roomlist.Length && ((Dictionary<object, object>) this._roomlist[roomNo].CustomProperties).TryGetValue((object) "GLV", out obj)))
      num = (int) obj;
    return num;
  }

  /// <summary>
  /// CreateRoom stores -1 under PAS when the creator passes no password, while 0 here means a
  /// missing list, index or key.
  /// </summary>
  public int GetRoomCustomPropertyPassword(int roomNo)
  {
    int num = 0;
    object obj = (object) null;
    if (this._roomlist != null && roomNo >= 0 && (roomNo < this._roomlist.Length && ((Dictionary<object, object>) this._roomlist[roomNo].CustomProperties).TryGetValue((object) "PAS", out obj)))
      num = (int) obj;
    return num;
  }

  public long GetRoomCustomPropertyTitleID(int roomNo)
  {
    long num = 0L;
    object obj = (object) null;
    if (this._roomlist != null && roomNo >= 0 && (roomNo < this._roomlist.Length && ((Dictionary<object, object>) this._roomlist[roomNo].CustomProperties).TryGetValue((object) "TID", out obj)))
      num = (long) obj;
    return num;
  }

  /// <summary>
  /// DNO is stored as an int, so it is unboxed as int and only widened to long on return.
  /// </summary>
  public long GetRoomCustomPropertyDeckNo(int roomNo)
  {
    int num = 0;
    object obj = (object) null;
    if (this._roomlist != null && roomNo >= 0 && (roomNo < this._roomlist.Length && ((Dictionary<object, object>) this._roomlist[roomNo].CustomProperties).TryGetValue((object) "DNO", out obj)))
      num = (int) obj;
    return (long) num;
  }

  /// <summary>
  /// Network-assigned ID of the local player, the same kind of ID used as the key in the sync and
  /// value tables.
  /// </summary>
  public int GetLocalPlayerID()
  {
    return PhotonNetwork.player.ID;
  }

  /// <summary>
  /// Player getters read PhotonNetwork.playerList at call time, so an index stays meaningful only
  /// until the player list changes.
  /// </summary>
  public int GetPlayerCount()
  {
    int num = 0;
    if (PhotonNetwork.inRoom && PhotonNetwork.playerList != null)
      num = PhotonNetwork.playerList.Length;
    return num;
  }

  public string GetPlayerName(int playerNo)
  {
    string str = (string) null;
    if (PhotonNetwork.inRoom && PhotonNetwork.playerList != null && (playerNo >= 0 && playerNo < PhotonNetwork.playerList.Length))
      str = PhotonNetwork.playerList[playerNo].NickName;
    return str;
  }

  /// <summary>
  /// Returns -1 for an invalid index, unlike the 0 fallback of the counts; IsSync and GetValueCount
  /// take their player IDs from here.
  /// </summary>
  public int GetPlayerID(int playerNo)
  {
    int num = -1;
    if (PhotonNetwork.inRoom && PhotonNetwork.playerList != null && (playerNo >= 0 && playerNo < PhotonNetwork.playerList.Length))
      num = PhotonNetwork.playerList[playerNo].ID;
    return num;
  }

  /// <summary>
  /// Reads the USR key that SetPlayerCustomProperty sets on each player; the same fallback and
  /// unboxing rules as the room getters apply.
  /// </summary>
  public string GetPlayerCustomPropertyUserName(int playerNo)
  {
    string str = (string) null;
    object obj = (object) null;
    if (PhotonNetwork.inRoom && PhotonNetwork.playerList != null && (playerNo >= 0 && playerNo < PhotonNetwork.playerList.Length && ((Dictionary<object, object>) PhotonNetwork.playerList[playerNo].CustomProperties).TryGetValue((object) "USR", out obj)))
      str = (string) obj;
    return str;
  }

  public int GetPlayerCustomPropertyUserLv(int playerNo)
  {
    int num = 0;
    object obj = (object) null;
    if (PhotonNetwork.inRoom && PhotonNetwork.playerList != null && (playerNo >= 0 && playerNo < PhotonNetwork.playerList.Length && ((Dictionary<object, object>) PhotonNetwork.playerList[playerNo].CustomProperties).TryGetValue((object) "ULV", out obj)))
      num = (int) obj;
    return num;
  }

  public string GetPlayerCustomPropertyUserMessage(int playerNo)
  {
    string str = (string) null;
    object obj = (object) null;
    if (PhotonNetwork.inRoom && PhotonNetwork.playerList != null && (playerNo >= 0 && playerNo < PhotonNetwork.playerList.Length && ((Dictionary<object, object>) PhotonNetwork.playerList[playerNo].CustomProperties).TryGetValue((object) "COM", out obj)))
      str = (string) obj;
    return str;
  }

  /// <summary>
  /// UID is unboxed as long, so userData.userID has to be stored as a long for this to succeed.
  /// </summary>
  public long GetPlayerCustomPropertyUserID(int playerNo)
  {
    long num = 0L;
    object obj = (object) null;
    if (PhotonNetwork.inRoom && PhotonNetwork.playerList != null && (playerNo >= 0 && playerNo < PhotonNetwork.playerList.Length && ((Dictionary<object, object>) PhotonNetwork.playerList[playerNo].CustomProperties).TryGetValue((object) "UID", out obj)))
      num = (long) obj;
    return num;
  }

  public long GetPlayerCustomPropertyTitleID(int playerNo)
  {
    long num = 0L;
    object obj = (object) null;
    if (PhotonNetwork.inRoom && PhotonNetwork.playerList != null && (playerNo >= 0 && playerNo < PhotonNetwork.playerList.Length && ((Dictionary<object, object>) PhotonNetwork.playerList[playerNo].CustomProperties).TryGetValue((object) "TID", out obj)))
      num = (long) obj;
    return num;
  }

  public int GetPlayerCustomPropertyDeckNo(int playerNo)
  {
    int num = 0;
    object obj = (object) null;
    if (PhotonNetwork.inRoom && PhotonNetwork.playerList != null && (playerNo >= 0 && playerNo < PhotonNetwork.playerList.Length && ((Dictionary<object, object>) PhotonNetwork.playerList[playerNo].CustomProperties).TryGetValue((object) "DNO", out obj)))
      num = (int) obj;
    return num;
  }

  /// <summary>
  /// Linear search of the current player list for a network player ID; false when not in a room.
  /// </summary>
  public bool IsExistPlayer(int playerID)
  {
    bool flag = false;
    if (PhotonNetwork.inRoom && PhotonNetwork.playerList != null)
    {
      int index = 0;
      while (index < PhotonNetwork.playerList.Length)
      {
        if (playerID == PhotonNetwork.playerList[index].ID)
        {
          flag = true;
          break;
        }
        ++index;
      }
    }
    return flag;
  }

  /// <summary>
  /// Does nothing while already connected. The game version sent is "1" plus a suffix chosen by the
  /// connect type, so DEV_03 gives "1DEV03"; Photon only matches clients with the same game
  /// version, so each environment gets its own player pool. A type not listed keeps plain "1".
  /// </summary>
  public void Connect()
  {
    if (!PhotonNetwork.connected)
    {
      this._errorCode = 0;
      string version = "1";
      switch (LorvariaHttp.GetConnectType())
      {
        case eHttpConnectType.EVA:
          version += "EVA";
          break;
        case eHttpConnectType.QA:
          version += "QA";
          break;
        case eHttpConnectType.ADV:
          version += "ADV";
          break;
        case eHttpConnectType.DEV_01:
          version += "DEV01";
          break;
        case eHttpConnectType.DEV_02:
          version += "DEV02";
          break;
        case eHttpConnectType.DEV_03:
          version += "DEV03";
          break;
        case eHttpConnectType.DEV_04:
          version += "DEV04";
          break;
        case eHttpConnectType.DEV_05:
          version += "DEV05";
          break;
        case eHttpConnectType.DEV_06:
          version += "DEV06";
          break;
        case eHttpConnectType.DEV_07:
          version += "DEV07";
          break;
        case eHttpConnectType.DEV_08:
          version += "DEV08";
          break;
        case eHttpConnectType.DEV_09:
          version += "DEV09";
          break;
        case eHttpConnectType.DEV_10:
          version += "DEV10";
          break;
      }
      PhotonNetwork.ConnectUsingSettings(version);
    }
  }

  /// <summary>
  /// Clears errorCode even when already disconnected.
  /// </summary>
  public void Disconnect()
  {
    this._errorCode = 0;
    if (!PhotonNetwork.connected)
      return;
    PhotonNetwork.Disconnect();
  }

  public void SetPlayerName(string playerName)
  {
    PhotonNetwork.playerName = playerName;
  }

  /// <summary>
  /// Publishes the local player's profile under USR, ULV, COM, UID, TID and DNO, the keys the
  /// GetPlayerCustomProperty* getters read back. The null expected-values argument makes the update
  /// unconditional.
  /// </summary>
  public void SetPlayerCustomProperty(CuserData userData, int deckNo = 0)
  {
    ExitGames.Client.Photon.Hashtable hashtable = new ExitGames.Client.Photon.Hashtable();
    ((Dictionary<object, object>) hashtable).Add((object) "USR", (object) userData.name);
    ((Dictionary<object, object>) hashtable).Add((object) "ULV", (object) userData.rank);
    ((Dictionary<object, object>) hashtable).Add((object) "COM", (object) userData.message);
    ((Dictionary<object, object>) hashtable).Add((object) "UID", (object) userData.userID);
    ((Dictionary<object, object>) hashtable).Add((object) "TID", (object) userData.titleId);
    ((Dictionary<object, object>) hashtable).Add((object) "DNO", (object) deckNo);
    PhotonNetwork.player.SetCustomProperties(hashtable, (ExitGames.Client.Photon.Hashtable) null, false);
  }

  public void JoinLobby()
  {
    this._errorCode = 0;
    PhotonNetwork.JoinLobby();
  }

  public void LeaveLobby()
  {
    this._errorCode = 0;
    PhotonNetwork.LeaveLobby();
  }

  /// <summary>
  /// Creates a visible, open room in the default lobby with thirteen custom properties; listing all
  /// thirteen keys in CustomRoomPropertiesForLobby is what puts them in room lists, where the
  /// GetRoomCustomProperty* getters read them.
  /// </summary>
  public void CreateRoom(string roomName, long roomID, byte maxPlayers, CuserData userData, int ikesuID, int gateID, CcharaParam cp, CgodParam gp, int password = -1, int deckNo = 0)
  {
    TypedLobby typedLobby = TypedLobby.Default;
    RoomOptions roomOptions = new RoomOptions();
    roomOptions.MaxPlayers = maxPlayers;
    roomOptions.CustomRoomProperties = new ExitGames.Client.Photon.Hashtable();
    ((Dictionary<object, object>) roomOptions.CustomRoomProperties).Add((object) "RID", (object) roomID);
    ((Dictionary<object, object>) roomOptions.CustomRoomProperties).Add((object) "USR", (object) userData.name);
    ((Dictionary<object, object>) roomOptions.CustomRoomProperties).Add((object) "ULV", (object) userData.rank);
    ((Dictionary<object, object>) roomOptions.CustomRoomProperties).Add((object) "COM", (object) userData.message);
    ((Dictionary<object, object>) roomOptions.CustomRoomProperties).Add((object) "IKE", (object) ikesuID);
    ((Dictionary<object, object>) roomOptions.CustomRoomProperties).Add((object) "GAT", (object) gateID);
    ((Dictionary<object, object>) roomOptions.CustomRoomProperties).Add((object) "CHR", (object) cp.charaID);
    ((Dictionary<object, object>) roomOptions.CustomRoomProperties).Add((object) "CLV", (object) cp.lv);
    ((Dictionary<object, object>) roomOptions.CustomRoomProperties).Add((object) "GOD", (object) gp.godID);
    ((Dictionary<object, object>) roomOptions.CustomRoomProperties).Add((object) "GLV", (object) gp.lv);
    ((Dictionary<object, object>) roomOptions.CustomRoomProperties).Add((object) "PAS", (object) password);
    ((Dictionary<object, object>) roomOptions.CustomRoomProperties).Add((object) "TID", (object) userData.titleId);
    ((Dictionary<object, object>) roomOptions.CustomRoomProperties).Add((object) "DNO", (object) deckNo);
    // Has to stay in step with the keys added above; a key left out here is stored on the room but
    // absent from lobby listings.
    roomOptions.CustomRoomPropertiesForLobby = new string[13]
    {
      "RID",
      "USR",
      "ULV",
      "COM",
      "IKE",
      "GAT",
      "CHR",
      "CLV",
      "GOD",
      "GLV",
      "PAS",
      "TID",
      "DNO"
    };
    roomOptions.IsVisible = true;
    roomOptions.IsOpen = true;
    this._errorCode = 0;
    PhotonNetwork.CreateRoom(roomName, roomOptions, typedLobby);
  }

  /// <summary>
  /// Minimal room with no custom properties and no lobby given, holding one player by default.
  /// </summary>
  public void CreateRoom(string roomName, byte maxPlayers = 1)
  {
    this._errorCode = 0;
    RoomOptions options = new RoomOptions();
    options.MaxPlayers = maxPlayers;
    PhotonNetwork.CreateRoom(roomName, options, (TypedLobby) null);
  }

  public void JoinRoom(string roomName)
  {
    this._errorCode = 0;
    PhotonNetwork.JoinRoom(roomName);
  }

  public void LeaveRoom()
  {
    this._errorCode = 0;
    PhotonNetwork.LeaveRoom();
  }

  public void JoinRandomRoom()
  {
    this._errorCode = 0;
    PhotonNetwork.JoinRandomRoom();
  }

  public override void OnConnectedToPhoton()
  {
  }

  public override void OnFailedToConnectToPhoton(DisconnectCause cause)
  {
  }

  public override void OnDisconnectedFromPhoton()
  {
  }

  public override void OnPhotonMaxCccuReached()
  {
  }

  public override void OnConnectionFail(DisconnectCause cause)
  {
  }

  public override void OnConnectedToMaster()
  {
  }

  public override void OnJoinedLobby()
  {
  }

  public override void OnReceivedRoomListUpdate()
  {
  }

  public override void OnLeftLobby()
  {
  }

  public override void OnCreatedRoom()
  {
  }

  public override void OnPhotonCustomRoomPropertiesChanged(ExitGames.Client.Photon.Hashtable propertiesThatChanged)
  {
  }

  public override void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
  {
  }

  /// <summary>
  /// codeAndMsg[0] is a boxed short, so it is unboxed as short and then widened; the two join
  /// failure handlers below do the same.
  /// </summary>
  public override void OnPhotonCreateRoomFailed(object[] codeAndMsg)
  {
    this._errorCode = (int) (short) codeAndMsg[0];
  }

  /// <summary>
  /// Entering a room clears both sync slots and sets _syncCount to 0, so the first Sync in the room
  /// moves to slot 1.
  /// </summary>
  public override void OnJoinedRoom()
  {
    for (int index = 0; index < this._sync.Length; ++index)
      this._sync[index].Clear();
    this._syncCount = 0;
  }

  public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
  {
    this._errorCode = (int) (short) codeAndMsg[0];
  }

  public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
  {
    this._errorCode = (int) (short) codeAndMsg[0];
  }

  public override void OnLeftRoom()
  {
  }

  public override void OnPhotonPlayerConnected(PhotonPlayer other)
  {
  }

  public List<CdisconnectPlayer> disconnectPlayer
  {
    get
    {
      return this._disconnectPlayer;
    }
  }

  /// <summary>
  /// Records name and ID of each leaving player; entries stay in the list until a caller removes
  /// them.
  /// </summary>
  public override void OnPhotonPlayerDisconnected(PhotonPlayer other)
  {
    CphotonManager.CdisconnectPlayer cdisconnectPlayer = new CphotonManager.CdisconnectPlayer();
    cdisconnectPlayer.nickName = other.NickName;
    cdisconnectPlayer.ID = other.ID;
    this._disconnectPlayer.Add(cdisconnectPlayer);
  }

  public bool masterClientSwitched
  {
    get
    {
      return this._masterClientSwitched;
    }
    set
    {
      this._masterClientSwitched = value;
    }
  }

  /// <summary>
  /// Only sets the flag; callers reset it through the setter once they have handled the switch.
  /// </summary>
  public override void OnMasterClientSwitched(PhotonPlayer newMasterClient)
  {
    this._masterClientSwitched = true;
  }

  /// <summary>
  /// Clears the current slot only; before the first Sync, while _syncCount is -1, there is no slot
  /// and it returns.
  /// </summary>
  public void ClearSync()
  {
    if (this._syncCount == -1)
      return;
    this._sync[this._syncCount].Clear();
  }

  /// <summary>
  /// Starts a new barrier round: moves to the other slot and announces that slot number as event 0
  /// to all players, the sender included; offline, the local ID is written straight into the slot.
  /// From slot 1, (1+1)%2 gives slot 0. The slot moved into is not cleared here, so marks left from
  /// two rounds earlier still count unless ClearSync ran.
  /// </summary>
  public void Sync()
  {
    if (!PhotonNetwork.inRoom)
      return;
    ++this._syncCount;
    this._syncCount %= this._sync.Length;
    if (PhotonNetwork.offlineMode)
    {
      this._sync[this._syncCount].Add(PhotonNetwork.player.ID, true);
    }
    else
    {
      PhotonNetwork.RaiseEvent((byte) 0, (object) this._syncCount, true, this._option);
    }
  }

  /// <summary>
  /// True once every player now in the room has a true entry in the current slot; marks in the
  /// other slot do not count. With no players the loop never runs and the result is true.
  /// </summary>
  public bool IsSync()
  {
    bool flag = true;
    int playerCount = this.GetPlayerCount();
    for (int playerNo = 0; playerNo < playerCount; ++playerNo)
    {
      int playerID = this.GetPlayerID(playerNo);
      if (!this._sync[this._syncCount].ContainsKey(playerID) || !this._sync[this._syncCount][playerID])
      {
        flag = false;
        break;
      }
    }
    return flag;
  }

  public void ClearMessage()
  {
    this._message = (string) null;
  }

  /// <summary>
  /// With masterClient true, the default, only the master client may broadcast and others return
  /// silently. Offline the text is stored locally; online it goes out as event 1 and reaches every
  /// client, the sender included, through OnRaiseEvent.
  /// </summary>
  public void Message(string message, bool masterClient = true)
  {
    if (!PhotonNetwork.inRoom)
      return;
    if (masterClient && !this.masterClient)
      return;
    if (PhotonNetwork.offlineMode)
      this._message = message;
    else
      PhotonNetwork.RaiseEvent((byte) 1, (object) message, true, this._option);
  }

  /// <summary>
  /// Returns the last message received, or null after ClearMessage; a new message overwrites one
  /// not yet read.
  /// </summary>
  public string GetMessage()
  {
    return this._message;
  }

  public void ClearValue()
  {
    this._value.Clear();
  }

  /// <summary>
  /// Drops one player's value, so GetValue reports -1 for that player afterwards.
  /// </summary>
  public void ClearValue(int playerID)
  {
    if (!this._value.ContainsKey(playerID))
      return;
    this._value.Remove(playerID);
  }

  /// <summary>
  /// A value of 0 is dropped, so a player never registers 0. Online it goes out as event 2 and
  /// OnRaiseEvent stores it under the sender's ID, replacing any earlier value.
  /// </summary>
  public void Value(int value)
  {
    if (value == 0)
      return;
    if (!PhotonNetwork.inRoom)
      return;
    if (PhotonNetwork.offlineMode)
    {
      this._value.Add(PhotonNetwork.player.ID, value);
    }
    else
    {
      PhotonNetwork.RaiseEvent((byte) 2, (object) value, true, this._option);
    }
  }

  /// <summary>
  /// Counts players now in the room whose stored value equals value; stored {A:2, B:2, C:5} gives 2
  /// for value 2. Values of players who left are skipped because the loop walks the live player
  /// list.
  /// </summary>
  public int GetValueCount(int value)
  {
    int num = 0;
    int playerCount = this.GetPlayerCount();
    for (int playerNo = 0; playerNo < playerCount; ++playerNo)
    {
      int playerId = this.GetPlayerID(playerNo);
      if (this._value.ContainsKey(playerId) && this._value[playerId] == value)
        ++num;
    }
    return num;
  }

  /// <summary>
  /// -1 when the player has no stored value.
  /// </summary>
  public int GetValue(int playerID)
  {
    int num = -1;
    if (this._value.ContainsKey(playerID))
      num = this._value[playerID];
    return num;
  }

  /// <summary>
  /// Handler registered in Awake for incoming custom events; each branch checks the content's type
  /// before storing, codes outside 0 to 2 match no case, and the sync branch also bounds-checks the
  /// slot index. senderID is the player ID that IsSync and GetValueCount look up.
  /// </summary>
  private void OnRaiseEvent(byte eventCode, object content, int senderID)
  {
    switch ((CphotonManager.eEvent) eventCode)
    {
      case CphotonManager.eEvent.sync:
        if (content is int)
        {
          int syncIndex = (int) content;
          if (syncIndex >= 0 && syncIndex < this._sync.Length)
            this._sync[syncIndex][senderID] = true;
        }
        break;
      case CphotonManager.eEvent.message:
        // A null message is accepted and clears _message on the receivers.
        if (content == null || content is string)
          this._message = (string) content;
        break;
      case CphotonManager.eEvent.value:
        if (content is int)
          this._value[senderID] = (int) content;
        break;
    }
  }

  /// <summary>
  /// Returns a fresh view ID from the network client.
  /// </summary>
  public int AllocateViewID()
  {
    return PhotonNetwork.AllocateViewID();
  }

  /// <summary>
  /// Only queues the ID; it is released in the next LateUpdate.
  /// </summary>
  public void UnAllocateViewID(int viewID)
  {
    this._removeViewID.Add(viewID);
  }

  /// <summary>
  /// Keeps the object across scene loads and sets global network options: error-only logging, no
  /// automatic lobby join or scene sync, and objects a player instantiated are not destroyed when
  /// that player leaves. All shared state is created here, so this has to run before the other
  /// methods are used.
  /// </summary>
  private void Awake()
  {
    UnityEngine.Object.DontDestroyOnLoad((UnityEngine.Object) this.gameObject);
    PhotonNetwork.logLevel = PhotonLogLevel.ErrorsOnly;
    PhotonNetwork.autoJoinLobby = false;
    PhotonNetwork.automaticallySyncScene = false;
    PhotonNetwork.autoCleanUpPlayerObjects = false;
    this._errorCode = 0;
    // Subscribing to OnEventCall routes incoming custom events to OnRaiseEvent.
    PhotonNetwork.OnEventCall += new PhotonNetwork.EventCallback(this.OnRaiseEvent);
    this._sync = new Dictionary<int, bool>[2];
    for (int index = 0; index < this._sync.Length; ++index)
      this._sync[index] = new Dictionary<int, bool>();
    // -1 marks that no sync round has started; Sync's increment makes the first slot 0.
    this._syncCount = -1;
    this._message = (string) null;
    this._value = new Dictionary<int, int>();
    this._option = new RaiseEventOptions();
    this._option.CachingOption = EventCaching.DoNotCache;
    this._option.Receivers = ReceiverGroup.All;
    this._removeViewID = new List<int>();
    this._disconnectPlayer = new List<CphotonManager.CdisconnectPlayer>();
  }

  private void Start()
  {
  }

  private void Update()
  {
  }

  /// <summary>
  /// Walks the queue backward so RemoveAt never shifts an entry not yet visited, releasing every
  /// queued view ID once per frame.
  /// </summary>
  private void LateUpdate()
  {
    for (int index = this._removeViewID.Count - 1; index >= 0; --index)
    {
      PhotonNetwork.UnAllocateViewID(this._removeViewID[index]);
      this._removeViewID.RemoveAt(index);
    }
  }
}
