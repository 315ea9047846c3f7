/*
 * Floats a number beside game objects, showing either an attack cost or a gimmick's remaining
 * turns, using a pool of 32 widgets. AttackCost and GimmickCost take a free slot, record which
 * object (and attack occurrence) it follows, and refresh it at once. Run then refreshes every slot
 * each frame. Each refresh opens or closes the number according to the target's state, moves it to
 * the target's screen position, and releases the slot once the target is gone or ended.
 */
using UnityEngine;

public class CcostManager : CguiPool {
	private enum eType {
		attack,
		gimmick,
	}

	private struct sCost {
		public eType	type;
		public int		objectID;
		public int		attackNo;
		public int		occurNo;
	}

	private static CcostManager	_costMgr;
	/// <summary>
	/// Runs parallel to _gui and _obj: entry i says what widget i is tracking.
	/// </summary>
	private sCost[]				_cost;

	public static CcostManager Instance{ get{ return _costMgr; } }

	public override void CloseAll() {
		base.CloseAll();
		for( int i=0; i<_gui.Length; i++ ) {
			InactiveObject( i );
		}
	}

	// 攻撃コストの更新
	public void AttackCost( int objectID, int attackNo, int occurNo ) {
		int idx = ActiveObject( 0 );
		// A result of -1 means no free slot of kind 0, and the request is dropped without showing
		// anything.
		if( idx != -1 ) {
			_cost[ idx ].type = eType.attack;
			_cost[ idx ].objectID = objectID;
			_cost[ idx ].attackNo = attackNo;
			_cost[ idx ].occurNo = occurNo;
			UpdateCost( idx );
			_gui[ idx ].UpdateTransform();
		}
	}

	// ギミックのターンの更新
	public void GimmickCost( int objectID ) {
		int idx = ActiveObject( 0 );
		if( idx != -1 ) {
			_cost[ idx ].type = eType.gimmick;
			_cost[ idx ].objectID = objectID;
			UpdateCost( idx );
			_gui[ idx ].UpdateTransform();
		}
	}

	public void StartAnim() {
		for( int i=0; i<_gui.Length; i++ ) {
			if( _gui[ i ] == null ) continue;
			CguiGaNumTurn gui = _gui[ i ] as CguiGaNumTurn;
			if( gui != null && gui.GetNow() == 0 ) gui.StartAnim();
		}
	}

	private void UpdateCost( int guiNo ) {
		// Missing or inactive slots return early, so Run can sweep the whole pool.
		if( _gui[ guiNo ] == null || !_obj[ guiNo ].active ) return;

		// 敵の情報を取得
		Cobject target = CobjectManager.Instance.GetObject( _cost[ guiNo ].objectID );
		if( target == null || target.IsEnd() ) {
			Close( guiNo, false );
			// The slot is released only if the widget is already in the non state; otherwise a
			// later Run repeats this check.
			if( _gui[ guiNo ].GetState() == eGuiState.non ) InactiveObject( guiNo );
			return;
		}

		// コストに反映
		bool active = target.IsActive();
		int cost = 0;
		if( _cost[ guiNo ].type == eType.attack ) {
			// An attack cost shows only while the object is active and targeted, has that attack,
			// and passes IsMinimumRegionNo for that occurrence.
			active = active && target.IsTarget() && target.IsAttack( _cost[ guiNo ].attackNo ) && target.IsMinimumRegionNo( _cost[ guiNo ].attackNo, _cost[ guiNo ].occurNo );
			cost = target.GetAttackCost( _cost[ guiNo ].attackNo );
		}
		else {
			Cgimmick gimmick = target as Cgimmick;
			if( gimmick != null ) cost = gimmick.GetTurn();
			active = active && cost > 0 && target.IsExist();
		}
		if( active ) Open( guiNo, false );
		else Close( guiNo, false );

		// 座標の更新
		Vector3 pos = target.GetPosition() ;
		// Attack costs sit at the occurrence offset, while gimmick turns sit one radius to the
		// right of the object.
		if( _cost[ guiNo ].type == eType.attack ) pos += target.GetOccurPos( _cost[ guiNo ].attackNo, _cost[ guiNo ].occurNo );
		else pos.x += target.GetRadius();
		pos = CwtsCtrl.WorldToScreen( pos, 1);
		// The projected z is replaced by the pool's depth for this slot.
		pos.z = _obj[ guiNo ].z;

		CguiNumberBase gui = _gui[ guiNo ] as CguiNumberBase;
		gui.SetPosition( pos );
		// Capped for display, so a cost of 150 shows as 99.
		if( cost > 99 ) cost = 99;
		gui.SetValue( cost, 0.0f );
	}

	protected override void Init() {
		if( _costMgr != null ) {
			Debug.LogWarning( "CcostManagerは複数作成できません" );
			// A second instance stops here, before base.Init, and builds no pool.
			return;
		}
		_costMgr = this;

		base.Init();

		// リソースの作成
		int max = InitObjectPool( 32, -380, -380 );

		// sCost初期化
		_cost = new sCost[ max ];
		for( int i=0; i<_cost.Length; i++ ) {
			_cost[ i ] = new sCost();
			// Starts at -1 until AttackCost or GimmickCost assigns an object.
			_cost[ i ].objectID = -1;
		}

		// GUIの作成
		for( int i=0; i<32; i++ ) {
			// Every widget is created with kind 0, the kind AttackCost and GimmickCost request.
			CreateObject( i, 0, 0 );
		}

		// 削除
		_autoDel = false;
	}

	protected override void Term () {
		if( _costMgr == this ) _costMgr = null;
		_cost = null;

		base.Term();
	}

	protected override void Run () {
		base.Run();

		for( int i=0; i<_gui.Length; i++ ) {
			UpdateCost( i );
		}
	}
}
