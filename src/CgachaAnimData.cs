/*
 * Holds the data for a gacha presentation: animation timing and playback entries, sound cues, and
 * the rewards to show. The first three classes only store values through plain get/set properties,
 * so every meaning comes from the code that reads them. CgachaRewardData.Convert fills a reward
 * from a GachaAppearData record. It checks the reward's id fields in a fixed order and takes the
 * first one that is set, then looks up master data through Cserver for the icon file and rarity.
 * Last, it copies the new and over flags.
 */
using System;
using System.Runtime;
using UnityEngine;

/// <summary>
/// Timing values (startTime, endTime, trigger), a command string, the play, end and endActive flags
/// and playIdx. It has no behaviour, so a new instance starts with zeros, false and a null command.
/// </summary>
public class CgachaAnimAeData
{
    private int _startTime;
    public int startTime
    {
        get { return _startTime; }
        set { _startTime = value; }
    }

    private int _endTime;
    public int endTime
    {
        get { return _endTime; }
        set { _endTime = value; }
    }

    private int _trigger;
    public int trigger
    {
        get { return _trigger; }
        set { _trigger = value; }
    }

    private string _command;
    public string command
    {
        get { return _command; }
        set { _command = value; }
    }
    private bool _play;
    public bool play
    {
        get { return _play; }
        set { _play = value; }
    }
    private bool _end;
    public bool end
    {
        get { return _end; }
        set { _end = value; }
    }
    private bool _endActive;
    public bool endActive
    {
        get { return _endActive; }
        set { _endActive = value; }
    }
    private int _playIdx;
    public int playIdx
    {
        get { return _playIdx; }
        set { _playIdx = value; }
    }

}

/// <summary>
/// Has the same timing, command and flag fields as CgachaAnimAeData, plus a GameObject, an
/// animation name and transform values. The Vector3 fields default to (0,0,0) until they are set,
/// so baseScale and scale stay zero unless a caller assigns them.
/// </summary>
public class CgachaAnimData
{
    private int _startTime;
    public int startTime
    {
        get { return _startTime; }
        set { _startTime = value; }
    }

    private int _endTime;
    public int endTime
    {
        get { return _endTime; }
        set { _endTime = value; }
    }

    private int _trigger;
    public int trigger
    {
        get { return _trigger; }
        set { _trigger = value; }
    }

    private Canimator _anim;
    public Canimator anim
    {
        get { return _anim; }
        set { _anim = value; }
    }

    private UnityEngine.GameObject _obj;
    public UnityEngine.GameObject obj
    {
        get { return _obj; }
        set { _obj = value; }
    }
    private string _animName;
    public string animName
    {
        get { return _animName; }
        set { _animName = value; }
    }

    private string _command;
    public string command
    {
        get { return _command; }
        set { _command = value; }
    }
    private bool _play;
    public bool play
    {
        get { return _play; }
        set { _play = value; }
    }
    private bool _end;
    public bool end
    {
        get { return _end; }
        set { _end = value; }
    }
    private bool _endActive;
    public bool endActive
    {
        get { return _endActive; }
        set { _endActive = value; }
    }
    private int _rotZ;
    public int rotZ
    {
        get { return _rotZ; }
        set { _rotZ = value; }
    }
    private Vector3 _baseScale;
    public Vector3 baseScale
    {
        get { return _baseScale; }
        set { _baseScale = value; }
    }

    private int _live2dIdx;
    public int live2dIdx
    {
        get { return _live2dIdx; }
        set { _live2dIdx = value; }
    }
    private Vector3 _offset;
    public Vector3 offset
    {
        get { return _offset; }
        set { _offset = value; }
    }

    private Vector3 _scale;
    public Vector3 scale
    {
        get { return _scale; }
        set { _scale = value; }
    }

    private int _motionIdx;
    public int motionIdx
    {
        get { return _motionIdx; }
        set { _motionIdx = value; }
    }
    private bool _loop;
    public bool loop
    {
        get { return _loop; }
        set { _loop = value; }
    }
}

/// <summary>
/// Sound cue entry with a soundIdx, timing, loop and play/end flags, and playID and layer integers.
/// No logic is attached, and every field defaults to zero or false.
/// </summary>
public class CgachaSoundData
{

    private int _soundIdx;
    public int soundIdx
    {
        get { return _soundIdx; }
        set { _soundIdx = value; }
    }

    private int _startTime;
    public int startTime
    {
        get { return _startTime; }
        set { _startTime = value; }
    }

    private int _endTime;
    public int endTime
    {
        get { return _endTime; }
        set { _endTime = value; }
    }

    private int _trigger;
    public int trigger
    {
        get { return _trigger; }
        set { _trigger = value; }
    }
    private bool _loop;
    public bool loop
    {
        get { return _loop; }
        set { _loop = value; }
    }
    private bool _play;
    public bool play
    {
        get { return _play; }
        set { _play = value; }
    }
    private bool _end;
    public bool end
    {
        get { return _end; }
        set { _end = value; }
    }
    private int _playID;
    public int playID
    {
        get { return _playID; }
        set { _playID = value; }
    }
    private int _layer;
    public int layer
    {
        get { return _layer; }
        set { _layer = value; }
    }


}

public class CgachaRewardData
{
	//報酬タイプ
	public enum eRewType
	{
		/// <summary>
		/// God is the first member, so it has the value 0 and is the default. A new instance
		/// reports type god until Convert or a caller sets it.
		/// </summary>
		god,	    //神
		item,     //アイテム
		money,    //金
		orb,		//オーブ
		gift,		//贈答品
		cos,	  	//衣装
		other,		//その他
	}


	private long _rewID;
	public long rewID
	{
		get { return _rewID; }
		set { _rewID = value; }
	}

	private eRewType _type;
	public eRewType type
	{
		get { return _type; }
		set { _type = value; }
	}

	private int _fileId;
	public int fileId
	{
		get { return _fileId; }
		set { _fileId = value; }
	}

	private int _rare;
	public int rare
	{
		get { return _rare; }
		set { _rare = value; }
	}

	private bool _newFlg;
	public bool newFlg
	{
		get { return _newFlg; }
		set { _newFlg = value; }
	}

	private bool _overFlg;
	public bool overFlg
	{
		get { return _overFlg; }
		set { _overFlg = value; }
	}
	/// <summary>
	/// Convert only ever sets this to true, and otherwise leaves whatever value was already there.
	/// </summary>
	private bool _crystal;
	//シリアルコードかどうか
	public bool crystal
	{
		get { return _crystal; }
		set { _crystal = value; }
	}

	private int _quantity;
	public int quantity
	{
		get { return _quantity; }
		set { _quantity = value; }
	}

	//ローカルのSpriteを指定できるように
	private Sprite _localSpr;
	public Sprite localSpr
	{
		get { return _localSpr; }
		set { _localSpr = value; }
	}

	//-------------------------------------------------
	//APPDATAから転写
	//API更新されたら変換必要ないのにできる処理なので
	//-------------------------------------------------
	public void Convert(elrinex.entity.GachaAppearData data)
	{
		// The branches are tested in order and only the first non-zero id is used. For example,
		// godId 5 with itemId 3 produces a god reward and ignores the item. The god and money
		// branches leave quantity unchanged. The money and other branches leave rewID and fileId
		// unchanged.
		if (data.rewardData.godId != 0)
		{
			this.rewID = data.rewardData.godId;
			this.type = eRewType.god;
			elrinex.entity.GodMasterData godMaster = Cserver.GetMasterGod(data.rewardData.godId);
			// Rarity is found in two steps, god master to its rarityId and then to the rarity
			// master, and rare takes that entry's starNum.
			elrinex.entity.RarityMasterData rarityMaster = Cserver.GetMasterRarity(godMaster.rarityId);
			this.rare = rarityMaster.starNum;
			this.fileId = (int)godMaster.menuResourceId;
		}
		else if (data.rewardData.itemId != 0)
		{
			this.rewID = data.rewardData.itemId;
			elrinex.entity.ItemMasterData itemMaster = Cserver.GetMasterItem(this.rewID);
			this.fileId = (int)itemMaster.iconFileId;
			this.type = eRewType.item;
			this.rare = 0;
			this.quantity = data.rewardData.itemQuantity;
		}
		else if (data.rewardData.orbId != 0)
		{
			this.rewID = data.rewardData.orbId;
			elrinex.entity.OrbMasterData orbMaster = Cserver.GetMasterOrb(this.rewID);
			// Orbs and gifts use the first entry of their iconFileId arrays.
			this.fileId = (int)orbMaster.iconFileId[0];
			this.type = eRewType.orb;
			this.rare = 0;
			this.quantity = data.rewardData.orbQuantity;
		}
		else if(data.rewardData.giftId != 0)
		{
			this.rewID = data.rewardData.giftId;
			elrinex.entity.GiftMasterData giftMaster = Cserver.GetMasterGift(this.rewID);
			this.fileId = (int)giftMaster.iconFileId[0];
			this.type = eRewType.gift;
			this.rare = 0;
			this.quantity = data.rewardData.giftQuantity;
		}
		else if(data.rewardData.costumeId != 0)
		{
			this.rewID = data.rewardData.costumeId;
			elrinex.entity.CostumeMasterData costumeMaster = Cserver.GetMasterCostume(this.rewID);
			// The costume's icon is the third resourceId entry. With fewer than three entries,
			// fileId keeps its previous value.
			if(costumeMaster.resourceId.Length >= 3)
			{
				this.fileId = (int)costumeMaster.resourceId[2];
			}
			this.type = eRewType.cos;
			this.rare = 0;
			this.quantity = data.rewardData.costumeQuantity;
		}
		//お金
		else if (data.rewardData.yen > 0)
		{
			this.type = eRewType.money;
			this.rare = 0;
		}
		else
		{
			this.rare = 0;
			this.type = eRewType.other;
			// Assigns the backing field directly, which has the same effect as the localSpr
			// setter. The icon and the count both come from CmenuUtility helpers that receive the
			// whole rewardData.
			this._localSpr = CmenuUtility.GetRewardDataIcon(data.rewardData, true);
			this.quantity = CmenuUtility.GetRewardDataNum(data.rewardData);
		}
		// The flags are copied no matter which branch ran.
		this.newFlg = data.firstGetFlag;
		this.overFlg = data.overFlag;
		// The null check comes first so that Length is only read when the array exists. Any
		// non-empty itemId array marks the reward as crystal.
		if (data.itemId != null && data.itemId.Length > 0)
		{
			this.crystal = true;
		}
	}
}
