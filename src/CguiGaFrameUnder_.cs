/*
 * Drives the lower battle frame. Per-character calls are forwarded to four CguiGaSubTurn_ children
 * in slots 0 to 3, and other children show current HP, max HP and an HP gauge. It also keeps a
 * fixed 12-slot debuff list, packed at the front of _debuffs, which UpdateDebuff redraws onto
 * consecutive layers after each SetDebuff, RemoveDebuff and Open. Init allocates that list and
 * starts the handle counter, so it must run before any debuff call. LateRun copies the latest
 * vector and bun animation positions to all four characters every frame.
 */
using UnityEngine;

/// <summary>
/// Gui・ガチャバトル下部フレームテスト
/// </summary>
public class CguiGaFrameUnder_ : CguiAe
{
	//================================================================
	// 定数定義
	//================================================================
	/// <summary>
	/// 構造体
	/// </summary>
    protected struct sDebuff
    {
        /// <summary>
        /// -1 marks an empty slot; any other value indexes _changeSprite in UpdateDebuff.
        /// </summary>
        public int          debuff;	// デバフID
        /// <summary>
        /// Handle returned by SetDebuff and matched by RemoveDebuff. Empty slots hold 0.
        /// </summary>
        public uint         id;     // 個別ID
    }

    protected sDebuff[] _debuffs;

	/// <summary>
	/// Next handle to issue. It starts at 1 in Init and wraps back to 1 after passing 4294000000,
	/// so 0 is never issued.
	/// </summary>
	protected uint		_count;

	/// <summary>
	/// GUI子関係
	/// </summary>
	private enum eChild
	{
		charaStart = 0,			// キャラ開始
		/// <summary>
		/// leader shares value 0 with charaStart. sub01 to sub03 are 1 to 3 and charaEnd is 4, so
		/// charaNum is 4.
		/// </summary>
		leader = charaStart,	// リーダー
		sub01,					// サブ1
		sub02,					// サブ2
		sub03,					// サブ3
		charaEnd,				// キャラ終わり

		charaNum = charaEnd - charaStart,	// キャラ数

		/// <summary>
		/// hp_now reuses value 4, so the child indices are 0 to 3 for the characters, then 4
		/// hp_now, 5 hp_max and 6 gauge.
		/// </summary>
		hp_now = charaEnd,		// 現在の体力
		hp_max,					// 最大体力
		gauge,					// ゲージマテリアル制御
		num,					// 最大数
	}

	/// <summary>
	/// レイヤー
	/// </summary>
	private enum eLayer
	{
		waveTxt = 0,		// 制限ウェーブ文言
		/// <summary>
		/// First of cDebuffNum consecutive layers: slot i of _debuffs maps to layer 1 + i before
		/// ConvLayerIdx.
		/// </summary>
		debuff,				// デバフ
		num,
	}

	/// <summary>
	/// テクスチャー
	/// </summary>
	private enum eTexture
	{
		debuff = 0,
	}

    private const float c_numOfs = 17.0f;
    private const float c_ofsY = 33.0f;


    private const int cDebuffNum = 12;

	/// <summary>
	/// Shared across characters: LateRun stores the value from the last animating slot and
	/// broadcasts it to all four.
	/// </summary>
	private float		_bunAnimPos;
	private float		_vecAnimPos;

	//================================================================
	// 関数
	//================================================================

	/// <summary>
	/// 選択時間の設定
	/// timeに応じて、ゲージの減りを速くする
	/// </summary>
	/// <param name="time">選択制限時間</param>
	public void SetTimeCancel(float time)
	{
        // Applies the same cancel time to all four character slots.
        for (int i = 0; i < (int)eChild.charaNum; ++i)
        {
            var child = _childInfo[i].gui as CguiGaSubTurn_;
            child.SetTImeCancel(time);
        }
	}

	/// <summary>
	/// 制限ウェーブ表示切替
	/// </summary>
	public void SetNowWave( int wave )
	{
	}

	/// <summary>
	/// 制限ウェーブ表示切替
	/// </summary>
	public void SetMaxWave( int wave )
	{
	}

	/// <summary>
	/// 体力表示設定
	/// </summary>
	public void SetMaxHp( int hp )
	{
		CguiNumberBase numBase = _childInfo[(int)eChild.hp_max].gui as CguiNumberBase;
		numBase.SetValue( hp, 0.0f );
	}

	/// <summary>
	/// 体力表示設定
	/// </summary>
	public void SetNowHp( int hp )
	{
		CguiNumberBase numBase = _childInfo[(int)eChild.hp_now].gui as CguiNumberBase;
		numBase.SetValue( hp, 0.0f );
	}

	/// <summary>
	/// 体力割合設定
	/// </summary>
	public void SetRate( float rate )
	{
		CguiGaGauAnim gauge = _childInfo[(int)eChild.gauge].gui as CguiGaGauAnim;
		gauge.SetRate( rate );
	}

	/// <summary>
	/// 差分表示スタート
	/// </summary>
	/// <param name="skip">即時発動スキップ</param>
	public void StartAnim( bool skip = false )
	{
		CguiGaGauAnim gauge = _childInfo[(int)eChild.gauge].gui as CguiGaGauAnim;
		gauge.StartAnim( skip );
	}

	/// <summary>
	/// 体力ゲージリセット
	/// </summary>
	/// <param name="rate">リセット割合</param>
	public void ResetRate( float rate )
	{
		CguiGaGauAnim gauge = _childInfo[(int)eChild.gauge].gui as CguiGaGauAnim;
		gauge.ResetRate( rate );
	}

	/// <summary>
	/// キャラスプライト設定
	/// </summary>
    public void SetSpriteGod(int index, Sprite sp)
	{
        // Indices outside 0 to 3, and children that are not CguiGaSubTurn_, are ignored.
        if (index < 0 || index >= (int)eChild.charaNum)
			return;

        var child = _childInfo[index].gui as CguiGaSubTurn_;

        if (child != null)
        {
            child.SetSpriteGod(sp);
        }
	}

	/// <summary>
	/// キャラスプライト設定
	/// </summary>
    public void SetSpriteChara(int index, Sprite face, Sprite damage)
	{
		if( index < 0 || index >= (int)eChild.charaNum )
			return;

        var child = _childInfo[index].gui as CguiGaSubTurn_;

		if( child != null ){
			child.SetSpriteChara( face, damage );
		}
	}

    /// <summary>
    /// リーダーセット
    /// </summary>
    public void SetLeader(int index)
    {
    }

	/// <summary>
	/// 属性設定
	/// </summary>
	public void SetElement(int index, int element)
	{
	}

	/// <summary>
	/// 属性設定
	/// </summary>
    public void SetElement(int index, Sprite sp)
	{
		if( index < 0 || index >= (int)eChild.charaNum )
			return;

        var child = _childInfo[index].gui as CguiGaSubTurn_;

        if (child != null)
        {
            child.SetElement(sp);
        }
	}

	/// <summary>
	/// 表情設定
	/// </summary>
	public void SetFace( int index, eFace face )
	{
		if( index < 0 || index >= (int)eChild.charaNum )
			return;

		CguiGaSubTurn_ child = _childInfo[index].gui as CguiGaSubTurn_;

		if( child != null ){
			child.SetFace( face );
		}
	}

	/// <summary>
	/// MP割合設定
	/// </summary>
	public void SetMpRate( int index, float rate, int val, bool draw )
	{
		if( index < 0 || index >= (int)eChild.charaNum )
			return;

		CguiGaSubTurn_ child = _childInfo[index].gui as CguiGaSubTurn_;

		child.SetMpRate( rate, val, draw );

	}

	/// <summary>
	/// オーバーフロー割合設定
	/// </summary>
	public void SetEnergyRate( int index, float rate, bool draw )
	{
		if( index < 0 || index >= (int)eChild.charaNum )
			return;

		CguiGaSubTurn_ child = _childInfo[index].gui as CguiGaSubTurn_;

		child.SetEnergyRate( rate, draw );
	}

	/// <summary>
	/// 武器使用可能設定
	/// </summary>
	public void SetCan( int index, int can )
	{
	}

	/// <summary>
	/// レア度設定
	/// </summary>
	/// <param name="index">UIでのナンバー</param>
	/// <param name="rare">レアリティ（通常1、上級２、超級３、稀級４）</param>
	public void SetRare( int index, int rare )
	{
	}

	/// <summary>
	/// フレンド関係値設定
	/// </summary>
	public void SetFriend( int index, bool visible, CguiGaBtnChara_.eTex tex = CguiGaBtnChara_.eTex.leader )
	{
		if( index < 0 || index >= (int)eChild.charaNum )
			return;

		CguiGaSubTurn_ child = _childInfo[index].gui as CguiGaSubTurn_;

		child.SetFriend( visible, tex );
	}

	/// <summary>
	/// ターン制御
	/// </summary>
	/// <param name="index">0:リーダー、1-3:サブ、-1:ゲージ描画なし</param>
	public void SetTurn( int index )
	{
		// -1 clears every turn flag; any other index outside 0 to 3 leaves them unchanged.
		if( index < -1 || index >= (int)eChild.charaNum )
			return;

		// When index is 0 to 3, exactly that slot gets true and the other three get false.
		for( int i=0;i<(int)eChild.charaNum;++i ){
			CguiGaSubTurn_ child = _childInfo[i].gui as CguiGaSubTurn_;
			if( index == i ){
				child.SetTurn( true );
			}else{
				child.SetTurn( false );
			}
		}
	}

	/// <summary>
	/// キャラ番号表示設定
	/// </summary>
	/// <param name="index">キャラのインデックス</param>
	/// <param name="num">キャラに対する番号</param>
	public void SetPlayerNum( int index, int num )
	{
		if( index < 0 || index >= (int)eChild.charaNum )
			return;

		CguiGaSubTurn_ child = _childInfo[index].gui as CguiGaSubTurn_;

		child.SetPlayerNum( num );
	}

	public int GetCharaID( int index )
	{
		// Stays -1 for an out-of-range index or a child that is not CguiGaSubTurn_.
		int out_ = -1;

		if( index < 0 || index >= (int)eChild.charaNum )
			return out_;

		CguiGaSubTurn_ child = _childInfo[index].gui as CguiGaSubTurn_;

		if( child != null ){
			out_ = child.CharaID;
		}

		return out_;
	}

	public Vector3 GetCharaPosition( int index )
	{
		Vector3 out_ = Vector3.zero;

		if( index < 0 || index >= (int)eChild.charaNum )
			return out_;

		// Sum of this frame's position and the child's. For example, a frame at (0,-400) and a
		// child at (120,30) give (120,-370).
		out_ = GetPosition() + _childInfo[index].gui.GetPosition();

		return out_;
	}

	public Vector3 GetTalkPosition( int index )
	{
		// Always returns Vector3.zero; index is not used.
		Vector3 out_ = Vector3.zero;

		return out_;
	}

	public prironor.ae.CmtAELayer GetTalkLayer( int index )
	{
		if( index < 0 || index >= (int)eChild.charaNum )
			return null;

		prironor.ae.CmtAELayer out_ = null;

		CguiGaSubTurn_ child = _childInfo[index].gui as CguiGaSubTurn_;

		if( child != null ){
			out_ = child.GetTalkLayer();
		}
		return out_;
	}
	public bool IsDown( int index )
	{
		bool out_ = false;

		if( index < 0 || index >= (int)eChild.charaNum )
			return out_;

		CguiGaSubTurn_ child = _childInfo[index].gui as CguiGaSubTurn_;

		if( child != null ){
			out_ = child.IsDown();
		}

		return out_;
	}

	public bool IsFlick( int index )
	{
		bool out_ = false;

		if( index < 0 || index >= (int)eChild.charaNum )
			return out_;

		CguiGaSubTurn_ child = _childInfo[index].gui as CguiGaSubTurn_;

		if( child != null ){
			out_ = child.IsFlick();
		}

		return out_;
	}

	public CguiGaSubTurn_ GetCharaGui( int index )
	{
		if( index < 0 || index >= (int)eChild.charaNum )
			return	null;

		return	_childInfo[index].gui as CguiGaSubTurn_;
	}

    public uint SetDebuff(int debuff)
    {
        // Returns the handle the new entry receives. If all 12 slots are full, nothing is stored
        // and _count does not advance, so the returned value matches no slot.
        uint    ret = _count;

        for (int i = 0; i < cDebuffNum; i++)
        {
            // Takes the first empty slot, which keeps occupied entries packed at the front.
            if (_debuffs[i].debuff == -1)
            {
                _debuffs[i].debuff = debuff;
                _debuffs[i].id = _count;

                _count++;
                // After 4294000000 the counter restarts at 1, skipping 0, which is the value empty
                // slots hold.
                if (_count > 4294000000)
                {
                    _count = 1;
                }

                break;
            }
        }

        UpdateDebuff();

        return ret;
    }

    public void RemoveDebuff(uint id)
    {
        // pos becomes the slot whose id matches. Every later slot is then shifted down by one, and
        // cnt counts those shifts.
        int pos = -1;
        int i = 0;
        int cnt = 0;

        for (i = 0; i < cDebuffNum; i++)
        {
            if (id == _debuffs[i].id)
            {
                pos = i;
            }

            // Example: removing B from [A,B,C,empty,...] sets pos to 1. At i=2, C moves to slot 1;
            // the shifts continue through i=11, ending with cnt=10.
            if (pos != -1 && pos < i)
            {
                _debuffs[i - 1].debuff = _debuffs[i].debuff;
                _debuffs[i - 1].id = _debuffs[i].id;
                cnt++;
            }
        }

        if (pos != -1)
        {
            // pos+cnt is always 11 once a match is found, because the shift runs to the end of the
            // array. The last slot is therefore the one cleared.
            _debuffs[pos + cnt].debuff = -1;
            _debuffs[pos + cnt].id = 0;
        }

        UpdateDebuff();
    }

    virtual protected void UpdateDebuff()
    {
        int i = 0;

        // Empty slots hide their layer. Filled slots show it with sprite _changeSprite[debuff].
        for (i = 0; i < cDebuffNum; i++)
        {
            if (_debuffs[i].debuff == -1)
            {
                _ae.SetLayerActive(ConvLayerIdx(((int)eLayer.debuff + i)), false);
            }
            else
            {
                _ae.SetLayerActive(ConvLayerIdx(((int)eLayer.debuff + i)), true);
                _ae.SetLayerSprite(ConvLayerIdx(((int)eLayer.debuff + i)), _changeSprite[_debuffs[i].debuff]);
            }
        }
    }

    override public void Open(float time = 0.0f)
    {
        base.Open(time);
        // Redraws the debuff icons after base Open, then marks slot sub03 with the friend texture.
        UpdateDebuff();
        SetFriend((int)eChild.sub03, true, CguiGaBtnChara_.eTex.friend);
    }

	protected override void Init()
	{
		base.Init();

        // SetDebuff, RemoveDebuff and UpdateDebuff all index this array. Every slot starts empty.
        _debuffs = new sDebuff[cDebuffNum];

        for (int i = 0; i < cDebuffNum; i++)
        {
            _debuffs[i].debuff = -1;
            _debuffs[i].id = 0;
        }
        _count = 1;
	}

	protected override void Begin()
	{
		base.Begin();

        // HP
        CguiNumberBase numHpMax = _childInfo[(int)eChild.hp_max].gui as CguiNumberBase;
		CguiNumberBase numHpNow = _childInfo[(int)eChild.hp_now].gui as CguiNumberBase;
		numHpMax.InitSetNumberOfs( c_numOfs );
		numHpNow.InitSetNumberOfs( c_numOfs );
		// Max HP is left-anchored and current HP right-anchored; only max HP is reset to 0 here.
		numHpMax.InitSetAnchor( CguiNumberBase.eAnchor.left );
		numHpNow.InitSetAnchor( CguiNumberBase.eAnchor.right );
		numHpMax.SetValue( 0, 0.0f );


		if( _menuCtrl != null ){
			// Registers one button per character slot, 0 to 3.
			_menuCtrl.InitSetBtnNum( (int)eChild.charaNum );
			for(int i = 0; i < (int)eChild.charaNum; ++i ){
				_menuCtrl.SetBtnInfo( i, _childInfo[i].gui.GetButtonCtrl(), i );
			}
		}

		//set gauge
		CguiGaGauAnim gauge = _childInfo[(int)eChild.gauge].gui as CguiGaGauAnim;
		// Sets the gauge's x = (-ofs + gap) * rate + ofs. With these values, rate 1 gives -13.5
		// and rate 0 gives -511.
		gauge.SetOffset( -511.0f );
		gauge.SetGap( -13.5f );

	}

	protected override void LateRun()
	{
		//Loop base
		base.LateRun();

		// First pass: reads positions from animating characters, so if several animate the highest
		// slot wins. If none animate, the previous values are kept.
		for( int n=0;n<(int)eChild.charaNum;++n ){
			CguiGaSubTurn_ child = _childInfo[n].gui as CguiGaSubTurn_;

			if( child.IsVecAnim() ){
				float pos = child.GetVecAnimPos();
				_vecAnimPos = pos;
			}
			if( child.IsBunAnim() ){
				float pos = child.GetBunAnimPos();
				_bunAnimPos = pos;
			}
		}
		
		// Second pass: pushes the shared positions to every character so all four move together.
		for( int n=0;n<(int)eChild.charaNum;++n ){
			CguiGaSubTurn_ child = _childInfo[n].gui as CguiGaSubTurn_;

			child.SetVectorAnimPos( _vecAnimPos );
			child.SetBunAnimPos( _bunAnimPos );
		}

	}

}
