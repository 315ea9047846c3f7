/*========================================================================================
CinputPlayerItem.cs
プレイヤの戦闘中アイテム情報.
========================================================================================*/
using UnityEngine;

/*========================================================================================
CinputPlayerItem.cs
========================================================================================*/
[System.Serializable]
public class CitemParam
{
	/// <summary>
	/// Each property only reads or writes its backing field.
	/// </summary>
	public long uniqueID
	{
		get{return _uniqueID;}
		set{_uniqueID = value;}
	}
	public int itemID
	{
		get{return _itemID;}
		set{_itemID = value;}
	}
	public int count
	{
		get{return _count;}
		set{_count = value;}
	}

	// アイテムの有効期限
	public System.DateTime endTime
	{
		// GetPlayRestMinute compares this against the current time.
		get { return _endTime;}
		set { _endTime = value;}
	}
	
	long	_uniqueID;
	int		_itemID;
	int		_count;
	
	System.DateTime _endTime;
}

/*========================================================================================
CinputPlayerItem.cs
========================================================================================*/
public class CitemBox : CsortBox<CitemParam>
{
	/// <summary>
	/// Cast to int and passed to Cserver.GetMasterItemCategory by RequestItem; num follows the last
	/// category.
	/// </summary>
	public enum eCategory
	{
		non = 0,				// なし
		
		ticket_god,	// クジタマチケット(武器、防具）
		ticket_cos,	// コスチュームチケット
		
		play_neco,	// ねこあし切符
		play_ikesu, // いけす券
		
		ap,			// AP回復薬
		bp,			// 休憩ポイント
		
		npc,		// NPC回復アイテム
		
		consume_battle, // アイテム消費 for battle
			
		present1, // アイテムプレゼント 消化なし
		present2, // アイテムプレゼント 消化あり
		
		trade,    // 交換所用素材（ドロップしない）
		
		analyze,		// 弱点解析カード
		
		mat_mix,		// 合成用素材
		mat_limit,		// 限界突破用素材
		mat_skill,		// スキル継承用素材
		mat_virtue,		// 魚徳獲得用素材
		mat_release,	// 説得やり直し用素材
		
		evolve_element,	// 艦娘進化素材
		evolve_fish,	// 魚人進化素材
		
		key,			// 合鍵

		point,			// ポイント
		sonar,

		num
	};

	// イベント専用
	// 装備カテゴリ
	public enum eType
	{
		// チケット系
		ticket_god		= 1010,		// 武器防具ガチャ
		/// <summary>
		/// GetPlayRestMinute matches play_ikesu against the master record's type.
		/// </summary>
		ticket_godsub	= 1011,	// 防具ガチャ
		ticket_godsp	= 1020,		// 武器防具ガチャSP
		ticket_cos		= 2010,		// オマケ服ガチャ
		ticket_cossub	= 2011,		// オマケ服ガチャ
		ticket_cossp	= 2020,		// オマケ服ガチャSP		
		// プレイ券系
		play_neco	 = 3010,		// ねこあし切符
		play_ikesu	 = 4010,		// いけす券
		// 回復系
		ap			= 5010,			// AP回復素材
		bp			= 6010,			// BP回復強壮剤
		npc			= 7010,	//npc回復アイテム
		// 戦闘用消費アイテム
		consume_str 	= 8010,		// ジレンマ打破
		consume_hp		= 8020,	// 体力増進
		consume_shield	= 8030,	// 護りの時
		consume_luck	= 8050,	// 損小利大の術
		consume_guts	= 8060,	// やる気漲る昆布
		consume_can		= 8070,	// 全欠フーズ
		consume_size	= 8090,	// びっくらポン
		consume_eventpt 	= 8100,	// イベントポイントアップ
		consume_eventitem	= 8110,	// イベントアイテムアップ		

		present1	 = 9010,	// プレゼントアイテム(解析カード)
		present2	 = 10010,	// プレゼントアイテム(マドカ)

		frag_god	 = 11010,	// 装備かけら
		frag_godsp	 = 11020,	// レア装備かけら
		
		box			 = 12010,	// ボックス

		// 素材系
		mat_mix		= 13010,	// 提督力
		mat_limit	= 14010,	// 一式
		mat_skill	= 15010,	// 心得
		mat_virtue	= 16010,	// 魚徳
		mat_release	= 17010,	// 記録
		// アイテム変換系
		evolve_element = 18010,	// 艦娘究極進化
		evolve_fish = 19010,	// 魚人究極進化
		// キー系
		key	= 20010,
	};
	
	// ソートの種類
	public enum eSort
	{
		/// <summary>
		/// Only id is handled by CompareSort; other values log and compare as equal.
		/// </summary>
		non = -1,
		id = 0,
	};
	
	/*================================================================================
	CinputPlayerItem.cs
	メソッド
	================================================================================*/

	public override void Create()
	{
		base.Create();
		// Initialize calls Create, so the list exists before any other method runs.
		_itemList = new System.Collections.Generic.List<sItem>();
	}

	public override void AddParam( CitemParam param, long itemId )
	{
		// _dic, used below, is inherited; this class does not declare it.
		base.AddParam( param, itemId );
	}

	public void FullOpen()
	{
		// アイテム所持ボックス開放
	}

	/// <summary>
	/// Counts entries in _itemList with a nonzero count, so it reflects the last RequestItem.
	/// </summary>
	public int GetHaveItemCount()
	{
		int count = 0;
		for( int i=0;i<_itemList.Count;i++)
		{
			// 解放しているやつ の カウント
			if( _itemList[i].count != 0 )
			{
				count ++;
			}
		}
		return count;
	}

	public int GetItemCount()
	{
		return _itemList.Count;
	}

	public sItem GetItem(int idx)
	{
		// idx must be below GetItemCount, or the List indexer throws.
		return	_itemList[idx];
	}
		
	public int GetItemNum( int itemID )
	{
		int num = 0;
		// Scans every owned entry and keeps the last match's count; it is 0 when none match.
		foreach(System.Collections.Generic.KeyValuePair<long, CitemParam> kvp in _dic)
		{
			if(kvp.Value.itemID == itemID)
			{
				num = kvp.Value.count;
			}
		}
		return num;
	}
	
	/*======================================================================================
	CitemBox.cs
	所持しているかどうか判定
	======================================================================================*/
	public bool Contain(int itemID)
	{
		bool bRtn = false;
		// Stops at the first owned entry with this itemID.
		foreach(System.Collections.Generic.KeyValuePair<long, CitemParam> kvp in _dic)
		{
			if(kvp.Value.itemID == itemID)
			{
				bRtn = true;
				break;
			}
		}
		return bRtn;
	}
	
	/*================================================================================
	CitemBox.cs
	アイテムリスト作成
	================================================================================*/
	public int RequestItem(eCategory category)
	{
		// Rebuilds the list for one category: every master item starts with count 0, the list is
		// sorted by orderNo, and owned counts are copied over; it returns the number of master
		// entries.
		_itemList.Clear();
		
		int num = 0;
		
		System.Collections.Generic.List<elrinex.entity.ItemMasterData> dataList = Cserver.GetMasterItemCategory((int)category);
		// とりあえずナンバー順に並べる
		for( int i=0; i<dataList.Count; i++ )
		{
			sItem item;
			item = new sItem();
			item.count = 0;
			item.itemID = (int)dataList[i].id;
			item.orderNo = dataList[i].orderNo;
			_itemList.Add( item );
			num ++;
		}

		// 並び変える
		_itemList.Sort(( sItem a, sItem b) => 
		               {
			// Ascending orderNo, done by subtraction.
			return a.orderNo - b.orderNo;
		});

		// 所持できるアイテムは上書き
		foreach(System.Collections.Generic.KeyValuePair<long, CitemParam> param in _dic)
		{
			// An itemID of 0 is taken as no match; a match is changed in a local copy and stored
			// back by index.
			sItem list = _itemList.Find( (sItem i) =>{	return i.itemID == param.Value.itemID;		});
			// みつかっちゃったら上書き
			if( list.itemID != 0 )
			{
				// 今あるのと交換
				int idx = _itemList.IndexOf(list);
				list.count = param.Value.count;
				_itemList[idx] = list;
			}

		}
		return num;
	}
		
	/*================================================================================
	CitemBox.cs
	いけす券の残り時間を取得
	
	return
	 -1 : チケットを持っていない
	================================================================================*/
	public int GetPlayRestMinute( int ikesuType = 0 )
	{
		// Stays -1 when no matching ticket has time left.
		int restTime = -1;

		elrinex.entity.ItemMasterData master = null;
		foreach( long item in _dic.Keys )
		{
			// The master record is looked up by the dictionary key.
			master = Cserver.GetMasterItem( item );
			if( master != null && master.type == (int)CitemBox.eType.play_ikesu )
			{
				// An ikesuType of 0 accepts any play_ikesu ticket; otherwise value1 must match.
				if( ikesuType == 0 || master.value1 == ikesuType )
				{
					// 残り時間を分になおす
					System.TimeSpan t = _dic[item].endTime - System.DateTime.Now;
					// Accepts any positive remaining span; the first match wins, truncated to
					// whole minutes, so 90 s left gives 1 and 30 s gives 0.
					if( t.Days > 0
					   || t.Hours > 0
					   || t.Minutes > 0
					   || t.Seconds > 0 )
					{
						restTime = (int)t.TotalMinutes;
						break;
					}
				}
			}
		}
		return restTime;
	}

	/*================================================================================
	CitemBox.cs
	シングルトン
	================================================================================*/
	public static CitemBox Instance { get { return _itemBox; } }
	/// <summary>
	/// Repeated calls keep the existing instance; Terminate destroys it so a later Initialize
	/// creates a new one.
	/// </summary>
	public static void Initialize()
	{
		if( _itemBox == null )
		{
			_itemBox = new CitemBox();
			_itemBox.Create();
		}
	}

	public static void Terminate()
	{
		if( _itemBox != null )
		{
			_itemBox.Destroy();
			_itemBox = null;
		}
	}	

	// プロテクトなソートの中身
	protected override int CompareSort( CitemParam param1, CitemParam param2, int sortType )
	{
		int num = 0;
		eSort type = (eSort)sortType;
		switch( type )
		{
		case eSort.id:
			// Ascending by uniqueID.
			num = param1.uniqueID.CompareTo( param2.uniqueID );
			break;
		default:
			Debug.Log("CitemBox.CompareSort() ソートの種類が不正");
			break;
		}
		return num;
	}
	
	/*================================================================================
	CitemBox.cs
	static変数
	================================================================================*/
	// シングルトンインスタンス
	static CitemBox _itemBox = null;

	// アイテムリスト
	System.Collections.Generic.List<sItem>	_itemList;


}
