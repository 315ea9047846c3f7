// Stand-in for Photon PUN classic's data types (players, rooms, options, enums, RPC attribute, stream) and ExitGames.Client.Photon.Hashtable.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
	}
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public struct PhotonMessageInfo
{
}

public enum PhotonTargets
{
	All,
	AllViaServer,
}

public enum DisconnectCause
{
}

public enum PhotonLogLevel
{
	ErrorsOnly,
}

public enum EventCaching
{
	DoNotCache,
}

public enum ReceiverGroup
{
	Others,
	All,
}

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
}

public class RoomOptions
{
	public bool IsVisible = true;
	public bool IsOpen = true;
	public byte MaxPlayers;
	public ExitGames.Client.Photon.Hashtable CustomRoomProperties;
	public string[] CustomRoomPropertiesForLobby = new string[0];
}

public class RaiseEventOptions
{
	public EventCaching CachingOption;
	public ReceiverGroup Receivers;
}

public class RoomInfo
{
	public string Name { get; internal set; }
	public int PlayerCount { get; internal set; }
	public byte MaxPlayers { get; internal set; }
	public ExitGames.Client.Photon.Hashtable CustomProperties { get; internal set; } = new ExitGames.Client.Photon.Hashtable();
}

public class Room : RoomInfo
{
	public bool IsOpen { get; set; }
	public bool IsVisible { get; set; }
}

public class PhotonPlayer
{
	public int ID { get; internal set; } = -1;
	public string NickName { get; set; } = "";
	public ExitGames.Client.Photon.Hashtable CustomProperties { get; } = new ExitGames.Client.Photon.Hashtable();

	public bool IsMasterClient {
		get { return PhotonNetwork.masterClient == this; }
	}

	// Merges into the player's properties (a null value removes its key) and raises
	// OnPhotonPlayerPropertiesChanged in a room. Only the local player exists, so it is set at once.
	public void SetCustomProperties(ExitGames.Client.Photon.Hashtable propertiesToSet, ExitGames.Client.Photon.Hashtable expectedValues = null, bool webForward = false)
	{
		if (propertiesToSet == null)
			return;
		foreach (KeyValuePair<object, object> p in propertiesToSet) {
			if (p.Value == null)
				CustomProperties.Remove(p.Key);
			else
				CustomProperties[p.Key] = p.Value;
		}
		if (PhotonNetwork.inRoom)
			PhotonNetwork.SendMonoMessage(b => b.OnPhotonPlayerPropertiesChanged(new object[] { this, propertiesToSet }));
	}
}

// Serialization stream of OnPhotonSerializeView. Views are only serialized towards other players, so
// with the local player alone nothing writes or reads one.
public class PhotonStream
{
	readonly List<object> _data = new List<object>();
	int _read;

	public bool isWriting { get; private set; }

	internal PhotonStream(bool write)
	{
		isWriting = write;
	}

	public void SendNext(object obj)
	{
		_data.Add(obj);
	}

	public object ReceiveNext()
	{
		return _data[_read++];
	}
}
