/*
 * Runs the battle's item rules as a single pooled GUI manager. It keeps weighted item boxes that
 * are drawn by lottery and then consumed. It also keeps consumable use items loaded from master
 * data, whose multipliers and remaining counts are summed per type, plus gift multipliers and
 * per-object multiplier lists. Init registers the instance, allocates every list and creates 12
 * effect GUIs; Term releases the lists. LotItemBox picks a box index, and Consume spends it and
 * moves the turn index that selects the next draw's chance. Each frame, Run steps every effect GUI
 * through UpdateUseEff, which follows its bound object and opens the GUI after a delay.
 */
using UnityEngine;
using System.Collections.Generic;
using elrinex.entity;

/// <summary>
/// バトルアイテム
/// </summary>
public class CbattleItemManager : CguiPool
{
	////////////////////////////////////////////////////////////////
	// 定義
	////////////////////////////////////////////////////////////////

	/// <summary>
	/// 種類
	/// </summary>
	public enum eType {
		energy,			// エネルギーボール獲得量増加
		hp,				// 体力増加
		mp,				// 気力増加
		str,			// 攻撃力増加
		speed,			// 移動速度増加
		clap,			// おひねり増加
	}

	/// <summary>
	/// One multiplier entry attached to an object slot in _itemParam; GetTypeMulti adds up all
	/// entries of the same type.
	/// </summary>
	private struct sItemParam
	{
		public eType	type;
		public float	multi;
	}

	/// <summary>
	/// Value type, so changing an entry in _box means copying it out, editing it and writing it
	/// back, as SetBoxRemainCount and Consume do.
	/// </summary>
	private struct Cbox
	{
		public eType			type;
		/// <summary>
		/// An itemID of 0 marks a blank entry: Consume and CreateUnconsume return 0 for it, and
		/// LotItemBoxUnconsume skips it.
		/// </summary>
		public int				itemID;
		/// <summary>
		/// Remaining count; LotItemBox also uses it as the draw weight, so an entry at 0 can no
		/// longer be drawn.
		/// </summary>
		public int				count;
		/// <summary>
		/// Count at creation, never decremented; it gives LotItemBoxUnconsume weights that stay the
		/// same while items are consumed.
		/// </summary>
		public int				firstCount;
		public CgameObjectRes	res;
	}

	[System.Serializable]
	public	class	CitemUse
	{
		public	CitemBox.eType	type;
		public	int				itemID;
		public	float			multi;
		/// <summary>
		/// -1 means unlimited (master value2 of 0). 0 means used up and excluded from
		/// GetTypeUseMulti, IsInvalid and UseItemEff(eEffType). Positive values are decremented by
		/// AdvanceItemCount.
		/// </summary>
		public	int				count;
		/// <summary>
		/// Set when the master value1 divided by 1000 equals exactly -1.
		/// </summary>
		public	bool			invalid;
		/// <summary>
		/// Index into _itemRes; it is the item's position in the itemID array passed to SetUseItem.
		/// </summary>
		public int				iconNo;	// アイコン/エフェクト一致用
	}

	/// <summary>
	/// A gift's type and its multiplier, already divided by 1000.
	/// </summary>
	private class Cgift
	{
		public CgiftBox.eType type;
		public int giftID;
		public float multi;
	}

	/// <summary>
	/// 使用エフェクト
	/// </summary>
	private struct sUseEff
	{
		/// <summary>
		/// Seconds left before the GUI is opened; UpdateUseEff lowers it each frame and clamps it
		/// at 0.
		/// </summary>
		public float	delay;
		/// <summary>
		/// Object ID looked up in CobjectManager for following; -1 marks a slot that is not bound.
		/// </summary>
		public int		objectID;
	}

	////////////////////////////////////////////////////////////////
	// メンバ変数
	////////////////////////////////////////////////////////////////

	// アイテムマネージャ
	private static CbattleItemManager			_itemMgr = null;					// アイテムマネージャ
	// バトルアイテム
	private List<Cbox>							_box;								// アイテムボックス
	/// <summary>
	/// Index into the constant table's bitRate. Consume advances it modulo the table length and
	/// resets it to 0 when a real item comes out.
	/// </summary>
	private int									_turnCount;							// ターン経過数
	// 使用系アイテム
	private List<sItemParam>[]					_itemParam;							// アイテムパラメータ
	[SerializeField] private List<CitemUse>		_itemUse;							// アイテム使用
	/// <summary>
	/// Resources indexed by CitemUse.iconNo; while null, no use effects are played.
	/// </summary>
	private CgameItemRes[]						_itemRes;
	private List<Cgift>							_gift;								// プレイヤーの贈り物
	// 演出
	private CbattleItemManager.sUseEff[]		_useEff;							// 使用エフェクト

	////////////////////////////////////////////////////////////////
	// メンバ関数：マネージャ関連
	////////////////////////////////////////////////////////////////

	/// <summary>
	/// 取得：インスタンス
	/// </summary>
	/// <returns></returns>
	public static CbattleItemManager	Instance
	{
		get
		{
			return _itemMgr;
		}
	}

	/// <summary>
	/// 取得：ボックス数
	/// </summary>
	/// <returns></returns>
	public int	GetBoxCount()
	{
		return _box.Count;
	}

	/// <summary>
	/// 取得：残り使用可能回数
	/// </summary>
	/// <param name="boxNo"></param>
	/// <returns></returns>
	public int	GetBoxRemainCount(int boxNo)
	{
		// boxNo must be a valid index into _box; it is not range-checked here.
		return _box[ boxNo ].count;
	}

	/// <summary>
	/// 設定：残り使用回数
	/// </summary>
	/// <param name="boxNo"></param>
	/// <param name="count"></param>
	/// <returns></returns>
	public void	SetBoxRemainCount(int boxNo, int count)
	{
		// Copy, edit and write back, because Cbox is a struct and the list indexer returns a copy.
		Cbox	box = _box[ boxNo ];

		box.count = count;
		_box[ boxNo ] = box;
	}
	
	/// <summary>
	/// 設定・取得：ターン経過数
	/// </summary>
	/// <value></value>
	public int				turnCount
	{
		get { return _turnCount; }
		set { _turnCount = value; }
	}

	/// <summary>
	/// 設定・取得：使用アイテム
	/// </summary>
	/// <value></value>
	public List<CbattleItemManager.CitemUse>	itemUse
	{
		get { return _itemUse; }
		set { _itemUse = value; }
	}

	/// <summary>
	/// 贈り物の設定
	/// </summary>
	public void SetGift(long[] giftID)
	{
		// Gifts are appended, so calling this twice keeps the first set too.
		if(giftID == null)
		{
			return;
		}

		for(int i = 0; i < giftID.Length; ++i)
		{
			// IDs without a master entry are skipped silently.
			elrinex.entity.GiftEffectMasterData master = Cserver.GetMasterGiftEffect(giftID[i]);
			if(master != null)
			{
				// value1 is stored in thousandths, so 250 becomes a multiplier of 0.25.
				float value = master.value1 / 1000.0f;
				
				Cgift gift = new Cgift();
				gift.type = (CgiftBox.eType)(master.type);
				gift.giftID = (int)(master.id);
				gift.multi = value;
				_gift.Add(gift);
			}
		}
	}

	/// <summary>
	/// 対象タイプのおくりもの倍率取得
	/// </summary>
	public float GetTypeGiftMulti(CgiftBox.eType type)
	{
		// Multipliers of the same type add up: gifts of 0.2 and 0.3 give 0.5. With no matching
		// gift the result is 0.
		if(_gift == null)
		{
			return 0.0f;
		}

		float result = 0.0f;

		for (int i = 0; i < _gift.Count; ++i )
		{
			if( _gift[i].type != type )
			{
				continue;
			}
			result += _gift[i].multi;
		}
		return result;
	}

	/// <summary>
	/// 使用する消費アイテムを設定
	/// </summary>
	/// <param name="itemID">アイテムID配列</param>
	/// <param name="itemNum">アイテムID配列と同一番目の使用個数</param>
	public void SetUseItem(long[] itemID, int[] itemNum, CgameItemRes[] itemRes = null)
	{
		// itemNum must be at least as long as itemID. Entries are appended, so ClearUseItem is
		// needed before loading another set.
		if(itemID == null || itemNum == null)
		{
			return;
		}

		// Replaced on every call, even with null, which turns effects off for all entries.
		_itemRes = itemRes;

		for(int i = 0; i < itemID.Length; ++i)
		{
			elrinex.entity.ItemMasterData master = Cserver.GetMasterItem((int)(itemID[i]));
			if(master != null)
			{
				// value1 of 1500 gives 1.5; value1 of -1000 gives -1.0, which marks the entry as
				// invalid instead of as a multiplier.
				float value = (float)(master.value1 / 1000.0);
				bool invalid = (value == -1.0f);
				// value2 of 0 maps to -1, the unlimited marker.
				int count = (master.value2 != 0) ? (int)(master.value2) : -1;

				// itemNum[i] of 3 adds three separate entries, and each is counted down on its
				// own.
				for(int j = 0; j < itemNum[i]; ++j)
				{
					CitemUse item = new CitemUse();
					item.type		= (CitemBox.eType)(master.type);
					item.itemID		= (int)(master.id);
					item.multi		= value;
					item.count		= count;
					item.invalid	= invalid;
					item.iconNo		= i;

					_itemUse.Add(item);
				}
			}
		}
	}

	/// <summary>
	/// ゲーム終了時の使用アイテムを解除
	/// </summary>
	public void ClearUseItem()
	{
		_itemUse.Clear();
	}
	
	/// <summary>
	/// 使用アイテムを消化
	/// </summary>
	public void AdvanceItemCount(CitemBox.eType type)
	{
		// Decrements each matching entry with a positive count by one; unlimited (-1) and used-up
		// (0) entries stay unchanged. Effects are staggered by 0.5 s, so two effect-type-5 items
		// play at delays 0 and 0.5.
		float	delay = 0.0f;

		for(int i = 0; i < _itemUse.Count; ++i)
		{
			if(_itemUse[ i ].count > 0 && _itemUse[ i ].type == type)
			{
				_itemUse[ i ].count--;

				// Effects play only when SetUseItem was given icon resources.
				if(_itemRes != null && _itemRes[_itemUse[i].iconNo].effType == 5)
				{
					// Calls the overload that picks a sprite for the type and places it on up to
					// four objects.
					UseItemEff(_itemUse[ i ].type, delay);
					delay += 0.5f;
				}
			}
		}
	}

	/// <summary>
	/// タイプ毎の使用アイテム係数を取得する
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public float	GetTypeUseMulti(CitemBox.eType type)
	{
		// Sums multi over entries of the type whose count is not 0, so unlimited entries (-1) are
		// included.
		if(_itemUse == null)
		{
			return 0.0f;
		}
		float result = 0.0f;

		for(int i = 0; i < _itemUse.Count; ++i)
		{
			if(_itemUse[ i ].type != type){ continue; }
			if(_itemUse[ i ].count == 0)  { continue; }

			result += _itemUse[ i ].multi;
		}
		return result;
	}

	/// <summary>
	/// タイプ毎の使用アイテム使用回数(4枚以下限定)
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public float GetTypeUseCount(CitemBox.eType type)
	{
		// Adds up remaining counts, but any unlimited entry makes the result 1 and stops the loop.
		// Counts 2 and 3 give 5; counts 2 then -1 give 1.
		if(_itemUse == null)
		{
			return 0.0f;
		}

		int result = 0;

		for(int i = 0; i < _itemUse.Count; ++i)
		{
			if(_itemUse[i].type != type) { continue; }

			if(_itemUse[i].count == -1)
			{
				result = 1;
				break;
			}
			result += _itemUse[i].count;
		}
		return result;
	}

	/// <summary>
	/// ゲーム内で指定タイプの無効化アイテム使用中か取得する
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public bool	IsInvalid(CitemBox.eType type)
	{
		// True as soon as one live entry of the type carries the invalid flag.
		if(_itemUse == null)
		{
			return false;
		}

		bool result = false;

		for(int i = 0; i < _itemUse.Count; ++i)
		{
			if(_itemUse[ i ].type != type){ continue; }
			if(_itemUse[ i ].count == 0)  { continue; }

			if(_itemUse[ i ].invalid)
			{
				result = true;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// 各オブジェクトへアイテム倍率を設定する
	/// </summary>
	/// <param name="objectID"></param>
	/// <param name="type"></param>
	/// <param name="multi"></param>
	public void	AddObject(int objectID, eType type, float multi)
	{
		// IDs outside 0..131 (the array size set in Init) are ignored without error.
		if((_itemParam == null) || (objectID < 0 || objectID >= _itemParam.Length || _itemParam[ objectID ] == null))
		{
			return;
		}
		sItemParam	param = new sItemParam();

		param.type		= type;
		param.multi		= multi;
		_itemParam[ objectID ].Add(param);
	}

	/// <summary>
	/// 全てのオブジェクトへ各アイテムパラメータ情報を消去する
	/// </summary>
	public void	ClearAll()
	{
		// Empties each list but keeps the arrays; it needs Init to have run, because Term sets
		// _itemParam to null.
		for(int i = 0; i < _itemParam.Length; i++){ _itemParam[ i ].Clear(); }
	}

	/// <summary>
	/// オブジェクトタイプ指定でアイテム倍率を取得する
	/// </summary>
	/// <param name="type"></param>
	/// <param name="objectID"></param>
	/// <returns></returns>
	public float	GetTypeMulti(eType type, int objectID)
	{
		// Sums every multiplier of the type stored for the object; an unknown ID gives 0.
		if((_itemParam == null) || (objectID < 0 || objectID >= _itemParam.Length || _itemParam[ objectID ] == null))
		{
			return 0.0f;
		}
		float	result = 0.0f;

		for(int i = 0; i < _itemParam[ objectID ].Count; ++i)
		{
			sItemParam	param = _itemParam[ objectID ][i];

			if(param.type != type){ continue; }
			result += param.multi;
		}
		return result;
	}

	/////////////////////////////////////////////////////////////////////////////
	// バトルアイテム関連
	/////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// ボックスをクリア
	/// </summary>
	public void	ClearItemBox()
	{
		_box.Clear();
	}

	/// <summary>
	/// アイテムを設定
	/// </summary>
	public void	SetItemBox(int itemID, int count, CgameObjectRes res)
	{
		// The new box starts with equal count and firstCount.
		Cbox	box = new Cbox();

		box.itemID			= itemID;
		box.count			= count;
		box.firstCount		= count;
		box.res				= res;
		_box.Add(box);
	}

	/// <summary>
	/// ボックスの中から一つのアイテムを抽選
	/// 当選したアイテムは排出後に存在を消去する
	/// </summary>
	public int	LotItemBox()
	{
		// Two-stage draw that does not decrement anything; Consume spends the result. It returns
		// -1 when the first roll fails or every count is 0.
		int				result	= -1;
		int				total	= 0;
		ZDS_TConstant	master = CdataTable.Instance.GetConstant();	// マスターデータテーブル

		// Integer Random.Range excludes the upper bound, so rate is 0..99 and a bitRate of 30
		// means a 30% chance.
		int rate = Random.Range(0, 100);
		// _turnCount must stay below bitRate.Length; Consume keeps it there with a modulo.
		if(rate < master.bitRate[_turnCount])
		{
			// まずはアイテムが出現するか総数での判定
			for(int i = 0; i < _box.Count; ++i)
			{
				if(_box[i].count == 0){continue;}
				total += _box[i].count;
			}

			if(total != 0)
			{
				// 総数からランダムで確定想定
				rate = Random.Range(0, total);
				for(int i = 0; i < _box.Count; ++i)
				{
					if(_box[i].count == 0){continue;}
					if(rate < _box[i].count)
					{
						result = i;
						break;
					}
					rate -= _box[i].count;
				}
			}
		}

		return result;
	}

	/// <summary>
	/// ボックスの中から一つのアイテムを抽選
	/// 当選したアイテムは排出後に存在を消去する
	/// </summary>
	public int	LotItemBoxUnconsume()
	{
		// Same weighted pick but on firstCount, with no turn roll and with blanks excluded, so the
		// odds stay fixed as boxes are consumed.
		int				result	= -1;
		int				total	= 0;

		// 総数での判定
		for(int i = 0; i < _box.Count; ++i)
		{
			if(_box[i].firstCount == 0){continue;}
			if(_box[i].itemID == 0)  { continue; }	// はずれアイテム除外
			
			total += _box[i].firstCount;
		}
		
		if(total != 0)
		{
			// 総数からランダムで確定想定
			int rate = Random.Range(0, total);
			for(int i = 0; i < _box.Count; ++i)
			{
				if(_box[i].firstCount == 0){continue;}
				if(_box[i].itemID == 0)  { continue; }	// はずれアイテム除外
				if(rate < _box[i].firstCount)
				{
					result = i;
					break;
				}
				rate -= _box[i].firstCount;
			}
		}

		return result;
	}



	/// <summary>
	/// First box whose itemID matches, or -1 when none does.
	/// </summary>
	public int GetBoxNo(int battleItemID)
	{
		int result = -1;
		for(int i = 0; i < _box.Count; ++i)
		{
			if(_box[i].itemID == battleItemID)
			{
				result = i;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// 生成
	/// </summary>
	public int	Consume(int boxNo)
	{
		// The turn index advances before the -1 check, so a missed draw or a blank also raises the
		// next chance step. With a table length of 4, turn 3 wraps to 0.
		ZDS_TConstant	master = CdataTable.Instance.GetConstant();	// マスターデータテーブル

		// ターン経過数をとったボール数値設定と同じ所で更新
		_turnCount++;
		_turnCount	%= master.bitRate.Length;

		if(boxNo == -1)
		{
			Debug.Log("CbattleItemManager.Create():抽選にもれた");
			return 0;
		}
		Cbox	box = _box[boxNo];

		// まずは数を減らす
		box.count--;
		// Keeps count at 0 or above, so a spent box stays excluded from LotItemBox.
		if(box.count < 0)
		{
			box.count = 0;
		}
		_box[ boxNo ] = box;

		// Blanks are spent like items, but they return 0 and leave the turn index advanced.
		if(box.itemID == 0)
		{
			Debug.Log("CbattleItemManager.Create():はずれを引いた");
			return 0;
		}
		// A real item resets the draw chance back to the first table entry.
		_turnCount = 0;

		return box.itemID;
	}

	/// <summary>
	/// Returns the box's itemID without touching counts or the turn index, for use with
	/// LotItemBoxUnconsume.
	/// </summary>
	public int CreateUnconsume(int boxNo)
	{
		if(boxNo == -1)
		{
			Debug.Log("CbattleItemManager.CreateUnconsume():抽選にもれた");
			return 0;
		}
		Cbox	box = _box[boxNo];

		if(box.itemID == 0)
		{
			Debug.Log("CbattleItemManager.CreateUnconsume():はずれを引いた");
			return 0;
		}
		return box.itemID;
	}

	/// <summary>
	/// バトルアイテムで使用されるResを取得する
	/// </summary>
	/// <param name="boxNo"></param>
	/// <returns></returns>
	public CgameObjectRes	GetBattleItemRes(int boxNo)
	{
		return _box[ boxNo ].res;
	}

	/////////////////////////////////////////////////////////////////////////////
	//  演出：アイテム使用
	/////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// 指定エフェクトを再生
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public float	UseItemEff(CgameItemRes.eEffType type, float delay = 0.0f)
	{
		// Plays the effect for every live use item whose resource effType matches, 0.5 s apart. It
		// returns the next free delay so callers can queue more after it.
		for(int i = 0; i < _itemUse.Count; ++i)
		{
			if(_itemUse[ i ].count == 0){ continue; }

			if(_itemRes != null && _itemRes[_itemUse[i].iconNo].effType == (int)type)
			{
				UseItemEff(_itemUse[ i ].type, delay);
				delay += 0.5f;
			}
		}

		return delay;
	}

	/// <summary>
	/// アイテム使用
	/// </summary>
	/// <param name="type"></param>
	/// <param name="delay"></param>
	public void		UseItemEff(CitemBox.eType type, float delay)
	{
			
		// Without resources there is no sprite to show.
		if(_itemRes == null)
		{
			return;
		}

		Sprite	sprite = null;

		// Takes the sprite of the first entry of the type, whatever its count.
		for(int i = 0; i < _itemUse.Count; ++i)
		{
			if(_itemUse[ i ].type == type)
			{
				sprite = _itemRes[ _itemUse[ i ].iconNo ].sprite[ 0 ];
				break;
			}
		}

		if(sprite != null)
		{
			for(int i = 0; i < 4; ++i)
			{
				// Claims up to four pool GUIs, one for each object ID 0..3; when the pool is full
				// ActiveObject gives -1 and that object is skipped.
				int	objectNo = ActiveObject(0);
				if(objectNo != -1)
				{
					_useEff[ objectNo ].objectID = i;
					_useEff[ objectNo ].delay = delay;

					CguiChangeSprite	gui = _gui[ objectNo ] as CguiChangeSprite;
					gui.SetSprite(0, sprite);
				}
			}
		}
	}

	/// <summary>
	/// アイテム使用
	/// </summary>
	/// <param name="guiNo"></param>
	/// <param name="update"></param>
	private void	UpdateUseEff(int guiNo, float update)
	{
		// Slots that are not active are skipped. Active ones copy the bound object's position
		// every frame before their state is handled.
		if(_gui[ guiNo ] == null || ! _obj[ guiNo ].active)
		{
			return;
		}

		Cobject	obj = CobjectManager.Instance.GetObject(_useEff[ guiNo ].objectID);
		if(obj != null)
		{
			_gui[ guiNo ].SetPositionXY(obj.GetPosition());
			_gui[ guiNo ].UpdateTransform();
		}

		eGuiState	state = _gui[ guiNo ].GetState();
		if(state == eGuiState.open)
		{
			// A bound GUI in the open state is opened once its delay reaches 0; one that has lost
			// its binding is returned to the pool.
			if(_useEff[ guiNo ].objectID != -1)
			{
				// An exact zero test works because the delay is clamped to 0 below.
				if(_useEff[ guiNo ].delay == 0.0f)
				{
					Open(guiNo, false);
				}
			}
			else
			{
				InactiveObject(guiNo);
			}
		}
		else if(state == eGuiState.idle)
		{
			// On reaching idle the binding is dropped, so the open state that follows returns the
			// slot to the pool.
			_useEff[ guiNo ].objectID = -1;
			Close(guiNo, false);
		}
		// Decremented after the state check, so an effect with zero delay opens on its first
		// frame.
		_useEff[ guiNo ].delay -= update;
		if (_useEff[ guiNo ].delay < 0.0f) _useEff[ guiNo ].delay = 0.0f;
	}

	////////////////////////////////////////////////////////////////
	// メンバ関数
	////////////////////////////////////////////////////////////////

	/// <summary>
	/// 初期設定
	/// </summary>
	protected override void	Init()
	{
		// 作成済みの場合
		if(_itemMgr != null)
		{
			// A second instance returns here before allocating, so its lists stay null.
			Debug.LogWarning("CbattleItemManagerは複数作成できません");
			return;
		}
		_itemMgr		= this;

		// アイテムマネージャで作成するGUIは作成数の上限をStart()を実行する順番によって安定しないので
		// 上限を超えた場合GUIマネージャを拡張するように変更
		_box			= new List<Cbox>();
		
		// 以下外部データ取得によりリストに変更
		_itemUse		= new List<CitemUse>();
		_gift			= new List<Cgift>();
		// 132 slots, which sets the valid object ID range 0..131 for AddObject and GetTypeMulti.
		_itemParam		= new List<sItemParam>[132];			// 必要サイズの倍程度（エレメントは32程度なので）
		
		for(int i = 0; i < _itemParam.Length; i++)
		{
			_itemParam[ i ] = new List<sItemParam>();
		}

		// 親クラス
		base.Init();

		// 演出用GUI用
		int			num	= 12;
		// The pool size can differ from num, so _useEff is sized from the returned count.
		int			poolNum = InitObjectPool(num, -200.0f, -200.0f, false, false);

		// 使用エフェクト初期化
		_useEff			= new sUseEff[ poolNum ];
		
		for(int i = 0; i < _useEff.Length; i++)
		{
			_useEff[ i ]			= new sUseEff();
			_useEff[ i ].objectID	= -1;
		}

		for(int i = 0; i < num; i++)
		{
			// All 12 entries are created with resource type 0, the one ActiveObject(0) claims in
			// UseItemEff.
			CreateObject(i, 0, 0);
		}
		_autoDel = false;
	}

	/// <summary>
	/// 終端処理
	/// </summary>
	protected override void	Term()
	{
		// インスタンスを解放
		if(_itemMgr == this) _itemMgr = null;

		// After this, any method that reaches these lists without a null guard throws.
		_box		= null;
		_itemUse	= null;
		_gift		= null;
		_itemParam	= null;

		// 親クラス
		base.Term();
	}

	/// <summary>
	/// 更新
	/// </summary>
	protected override void	Run()
	{
		// 親クラス
		base.Run();

		// Scaled by _speed and zero while paused, so effect delays hold during a pause.
		float		update = Ctime.GetUpdate() * _speed;

		if(_pause){ update = 0.0f; }

		for(int i = 0; i < _gui.Length; i++)
		{
			UpdateUseEff(i, update);
		}

	}
}
