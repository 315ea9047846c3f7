/*
 * Runs a single shared pool of on-screen status widgets that follow battle objects: icon sets for
 * player gods, HP gauges for targeted enemies, and one externally supplied boss gauge.
 * AttachObject takes a free pool slot of the right kind and records which object it tracks. Run
 * then refreshes every slot each frame through UpdateStatus, which handles visibility, HP rate and
 * screen position, and releases the slot once its object has ended and the close animation has
 * finished. Debuff and icon calls find the slot by object ID. Init must run before use, and a
 * second instance stops early with a warning.
 */
using UnityEngine;
using System.Collections.Generic;

/*---------------------------------------------------------------------------------------------------------*/
//オブジェクトステータスクラス
/*---------------------------------------------------------------------------------------------------------*/
public class CobjectStatus : CguiPool
{
	/// <summary>
	/// Set by the first Init and cleared by Term only when it still points to this instance.
	/// </summary>
	private static CobjectStatus CobjStatus;		//インスタンス
	public enum eType{
		god=0,										//プレイヤー
		target=1,									//カーソルターゲット
		boss=2,										//ボス						
	}

	private struct sStatus
	{
		public eType type;		//タイプ
		public int objectID;	//オブジェクトID
	};
	/// <summary>
	/// Indexed in parallel with the pool's _gui and _obj arrays, so each entry describes the same
	/// slot.
	/// </summary>
	private sStatus[] _status;	//ステータス

	/// <summary>
	/// Shared by boss slots, which do not show their own pool widget.
	/// </summary>
	private CguiGaGauBossHp _bossStatusGui;


	/*<summary>インスタンス取得</summary>*/
	public static CobjectStatus Instance
	{
		get{
			return CobjStatus;
		}
	}
	public void SetBossStatusGui(CguiGaGauBossHp bossStatusGui)
	{
		_bossStatusGui = bossStatusGui;
	}


	/*<summary>全て閉じる</summary>*/
	public override void CloseAll()
	{
		base.CloseAll();
		for(int i = 0; i < _gui.Length; i++){
			InactiveObject(i);
		}
	}

	/*<summary>アタッチ</summary>*/
	public void AttachObject(int objectID, eType type, List<Sprite> elementIcon, Sprite kindIcon, Sprite supportIcon, CguiGaIcnSet.ePlayerType playerType)
	{
		// Gods take kind 0 widgets and both targets and bosses take kind 1. If no slot is free,
		// ActiveObject returns -1 and nothing is attached.
		int kind = ((int)type == (int)eType.god) ? 0 : 1;
		int no = ActiveObject(kind);
		if(no != -1){
			_status[no].type = type;
			_status[no].objectID = objectID;
			switch(_status[no].type){
			case eType.boss:
				if(_bossStatusGui != null){
					_bossStatusGui.ClearElement();
					if(elementIcon != null){
						for(int i = 0; i < elementIcon.Count; i++){
							_bossStatusGui.SetElement(i, elementIcon[i]);
						}
					}
					// The gauge starts full and later follows the object's HP through
					// UpdateStatus.
					_bossStatusGui.ResetRate(1);
					_bossStatusGui.SetFishIcon(kindIcon);
				}
				break;
			case eType.target:
				CguiGaGauEnemyHp kugc = _gui[no] as CguiGaGauEnemyHp;
				kugc.ResetRate(1);
				kugc.ClearElement();
				if(elementIcon != null){
					for(int i = 0; i < elementIcon.Count; i++){
						kugc.SetElement(i, elementIcon[i]);
					}
				}
				break;
			case eType.god:
				CguiGaIcnSet sets = _gui[no] as CguiGaIcnSet;
				sets.SetShotIcon(supportIcon);
				sets.HideShotIcon(true);
				sets.SetPlayerType(playerType);
				break;
			}
			// Runs one refresh immediately so visibility, rate and position are correct before the
			// next Run.
			UpdateStatus(no);
			_gui[no].UpdateTransform();
		}
	}

	/*<summary>デバフアイコンGUI取得</summary>*/
	private CguiGaDebuff GetDebuffGui(int objectID)
	{
		int no = -1;
		// Returns the first slot whose ID matches, so each tracked ID should appear in only one
		// slot.
		for(int i = 0; i < _status.Length; i++){
			if(_status[i].objectID == objectID){
				no = i;
				break;
			}
		}
		CguiGaDebuff gui = null;
		if(no != -1){
			switch(_status[no].type){
			case eType.boss:
				gui = _bossStatusGui;
				break;
			case eType.target:
				gui = _gui[no] as CguiGaDebuff;
				break;
			case eType.god:
				gui = null;
				break;
			}
		}
		return gui;
	}

	/*<summary>アイコンGUI取得</summary>*/
	private CguiGaIcnSet GetIconGui(int objectID)
	{
		int no = -1;
		for(int i = 0; i < _status.Length; i++){
			if(_status[i].objectID == objectID){
				no = i;
				break;
			}
		}
		CguiGaIcnSet gui = null;
		if(no != -1){
			if((int)_status[no].type == (int)eType.god){
				gui = _gui[no] as CguiGaIcnSet;
			}
		}
		return gui;
	}

	/*<summary>デバフ登録数取得</summary>*/
	public int GetDebuffCount(int objectID)
	{
		int no = -1;
		for(int i = 0; i < _status.Length; i++){
			if(_status[i].objectID == objectID){
				no = i;
				break;
			}
		}
		// Fixed capacities by kind; an ID not found in any slot gives 0.
		int num = 0;
		if(no != -1){
			switch(_status[no].type){
			case eType.boss:
				num = 10;		//固定値
				break;
			case eType.target:
				num = 5;		//固定値
				break;
			case eType.god:
				num = 1;		//固定値
				break;
			}
		}
		return num;
	}

	/*<summary>デバフをクリア</summary>*/
	public void ClearDebuffIcon(int objectID)
	{
		CguiGaDebuff gui = GetDebuffGui(objectID);
		if(gui != null){
			gui.ClearDebuff();
		}
		CguiGaIcnSet sets = GetIconGui(objectID);
		if(sets != null){
			// The god icon set shows a single debuff icon with a count; null and 0 clear it.
			sets.SeteDebuff(null, 0);
		}
	}

	/*<summary>デバフセット</summary>*/
	public void SetDebuff(int objectID, int debuffNo, Sprite icon, int num)
	{
		CguiGaDebuff gui = GetDebuffGui(objectID);
		if(gui != null){
			gui.SetDebuff(debuffNo, icon);
		}
		CguiGaIcnSet sets = GetIconGui(objectID);
		if(sets != null){
			sets.SeteDebuff(icon, num);
		}
	}

	/*<summary>ゲージ復帰</summary>*/
	public void ResumeGauge()
	{
		for(int i = 0; i < _gui.Length; i++){
			// Slots whose object is missing or ended are skipped and keep their current gauge.
			Cobject obj = CobjectManager.Instance.GetObject(_status[i].objectID);
			if(obj == null || obj.IsEnd() == true){
				continue;
			}
			float rate = obj.GetHpRate(0);
			switch(_status[i].type){
			case eType.boss:
				if(_bossStatusGui != null){
					_bossStatusGui.ResetRate(rate);
				}
				break;
			case eType.target:
				CguiGaGauEnemyHp kugc = _gui[i] as CguiGaGauEnemyHp;
				if(kugc != null){
					kugc.ResetRate(rate);
				}
				break;
			case eType.god:
				break;
			}
		}
	}


	/*<summary>開始演出開始</summary>*/
	public void StartAnim(bool skip=false)
	{
		for(int i = 0; i < _gui.Length; i++){
			if(_gui[i] == null){
				continue;
			}
			CguiGaGauEnemyHp enemyGui = _gui[i] as CguiGaGauEnemyHp;
			if(enemyGui != null){
				enemyGui.StartAnim(skip);
			}
		}
		if(_bossStatusGui != null){
			_bossStatusGui.StartAnim(skip);
		}
	}


	/*<summary>描画アイコンの設定</summary>*/
	public void SetDrawIcon(bool draw, int objectID)
	{
		// Every god icon set shows or hides its shot icon according to draw, except the one
		// tracking objectID, which always hides it. For example, with draw true and the object in
		// slot 2, slots 0, 1 and 3 show their icons and slot 2 hides it.
		int pairNum = -1;
		for(int i = 0; i < _status.Length; i++){
			if(_status[i].objectID == objectID){
				pairNum = i;
				break;
			}
		}
		for(int i = 0; i < _gui.Length; i++){
			if(_gui[i] == null){
				continue;
			}
			var gui = _gui[i] as CguiGaIcnSet;
			if(gui == null){
				continue;
			}
			if(pairNum != i){
				gui.HideShotIcon(!draw);
			} else {
				gui.HideShotIcon(true);
			}
		}
	}


	/*<summary>ステータス更新</summary>*/
	private void UpdateStatus(int guiNo)
	{
		// Free slots are skipped.
		if(_gui[guiNo] == null || _obj[guiNo].active == false){
			return;
		}
		Cobject obj = CobjectManager.Instance.GetObject(_status[guiNo].objectID);
		// The slot stays in use while its close animation runs and is released only once the
		// widget state reaches non.
		if(obj == null || obj.IsEnd() == true){
			// When the object is gone, the slot stays in use until its close animation ends,
			// and is released only then.
			Close(guiNo, false);
			if(_gui[guiNo].GetState() == eGuiState.non){
				InactiveObject(guiNo);
			}
			return;
		}
		// Boss slots never open their pool widget, because boss HP appears on the shared gauge.
		if(obj.IsActive() == true && obj.IsTarget() == true
		&& _status[guiNo].type != eType.boss){
			Open(guiNo, false);
		} else {
			Close(guiNo, false);
		}
		float rate = obj.GetHpRate(0);
		switch(_status[guiNo].type){
		case eType.boss:
			if(_bossStatusGui != null){
				_bossStatusGui.SetRate(rate);
			}
			break;
		case eType.target:
			CguiGaGauEnemyHp kugc = _gui[guiNo] as CguiGaGauEnemyHp;
			if(kugc != null){
				kugc.SetRate(rate);
			}
			break;
		case eType.god:
			break;
		}

		//座標更新
		Vector3 pos = obj.GetPosition();
		// Non-god widgets are offset on y by the object's first hit radius, and z is restored from
		// the slot's own depth.
		pos = CwtsCtrl.WorldToScreen(pos, (int)CwtsCtrl.eLayer.min);
		
		if(_status[guiNo].type != eType.god){
			pos.y -= obj.GetRadius(0);
		}
		pos.z = _obj[guiNo].z;
		_gui[guiNo].SetPosition(pos);
	}


	/*<summary>プールを処理前の状態に戻す</summary>*/
	protected override void Init()
	{
		if(CobjStatus != null){
			Debug.LogWarning("CobjectStatusは複数作成できません");
			return;
		}
		CobjStatus = this;

		base.Init();

		// _status is sized to the slot count the pool returns.
		int max = InitObjectPool(52,
								 -300.0f, 
								 -300.0f, 
								 false,
								 false);
		_status = new sStatus[max];

		for(int i = 0; i < _status.Length; i++){
			_status[i] = new sStatus();
			_status[i].objectID = -1;
		}
		// Slots 0 to 3 become kind 0 god icon sets and the remaining 48 become kind 1 gauges,
		// which matches the kinds AttachObject requests.
		for(int i = 0; i < 52; i++){
			if(i < 4){
				CreateObject(i, 0, 0);
			} else {
				CreateObject(i, 1, 1);
			}
		}
		
		_autoDel = false;
	}

	/*<summary>処理終了時の処理</summary>*/
	protected override void Term()
	{
		if(CobjStatus == this){
			CobjStatus = null;
		}
		_status = null;
		base.Term();
	}

	/*<summary>定期処理</summary>*/
	protected override void Run()
	{
		base.Run();
		// Refreshes every slot each frame, including releasing slots whose object has ended.
		for(int i = 0; i < _gui.Length; i++){
			UpdateStatus(i);
		}
	}
}
