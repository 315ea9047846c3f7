/*
 * A god icon that shows a portrait, element, rarity stars and frame, level, favorite and in-use
 * marks, drop rate or drop count, and rui sprites that cycle with fades. Init first rebuilds the
 * child list from eChildOrigin order into eChild order, with five star slots all copied from one
 * star entry, and only then runs the base init. Setters keep their values in fields, and Open
 * reapplies them. Run drives the rui cycle each frame through a wait, fade-out and fade-in state
 * machine. _btnFlg collects reasons to block input, and the button is enabled only when it is 0.
 */
using UnityEngine;

public class CguiCoIcnGod : CguiAe
{
	// ボタンフラグ.
	private enum eBtnFlg
	{
		notInfo			= (1 << 0), // タップしても何も起きない.
		scroll			= (1 << 1),	// スクロール.
		btnUse			= (1 << 2),	// ボタンを使うか.
	}

	private const float c_ruiChangeTime = 0.4f; // ルイ画像の切り替え間隔
	private const float c_ruiFadeTime	= 0.2f;	// ルイ画像のフェード切り替え時間

    private enum eLayer
    {
        god,
        element,
        frame,
		rareDummy,
		lvDummy,
		txtLv,
		period,
		per,
		no,
		no_val,
		rui,
		slash,
        num,
    }

	/// <summary>
	/// Indices after Init's rebuild: 0 to 4 are the star slots, then lv (5), favorite (6), use (7),
	/// no (8), bunbo (9) and bunsi (10). beginStar and endStar alias 0 and 5, and lv shares 5 with
	/// starNum.
	/// </summary>
	private enum eChild{
		star01 = 0,
		star02,
		star03,
		star04,
		star05,
		starNum,

		beginStar = 0,
		endStar = starNum,

		lv = starNum,	
		favorite,
		use,
		no,
		bunbo,
		bunsi,
		num,
	};

	/// <summary>
	/// Order of _childInfo before Init rebuilds it; only Init reads this.
	/// </summary>
	private enum eChildOrigin{
		bunbo,
		bunsi,
		no,
		favorite,
		star,
		lv,
		use,
		num
	};

    private enum eTexture
    {
        frame01,
        frame02,
        frame03,
        num,
    }

	private int		_btnFlg;
	private int		_lv;
	private bool	_use;
	private bool	_favorite;
	/// <summary>
	/// _no and _per record whether the drop-count and rate layers should be active, and Open
	/// reapplies them.
	/// </summary>
	private bool	_no;
	private bool	_per;
	private int		_starNum;
	private bool	_dispStar;
	private bool	_costume;		// 衣装.
    private Sprite[] _ruiIcon;		// ルイアイコン.
	private float	_ruiTimer;		// アイコン切り替えようのタイマー.
	private int		_ruiCount;		// 何番目のアイコンか.
	private eRuiState	_ruiState;
	/// <summary>
	/// True while the bunbo/bunsi fraction is hidden; it starts true in Init and SetRate(int,int)
	/// sets it from a zero denominator.
	/// </summary>
	private bool	_rateHide;

	// ルイ状態.
	private enum eRuiState
	{
		wait = 0,	// 待機
		fadeOut,	// 消え中
		fadeIn,		// 出現中
	};

	/// <summary>
	/// Horizontal step between star slots: star i sits at x = 27*i, so the fifth star is at 108.
	/// </summary>
	private const float	cOfsRare = 27.0f;

	/// <summary>
	/// ボタンを使用するか設定します
	/// </summary>
	public void SetBtnUse(bool use){
		if(use == true){
			_btnFlg &= ~((int)eBtnFlg.btnUse);
		}else{
			_btnFlg |= (int)eBtnFlg.btnUse;
		}
		_buttonCtrl.SetBtnEnable(_btnFlg == 0);
	}
	/// <summary>
	/// ボタンの入力受付フラグを設定します。
	/// </summary>
	public void SetBtnEnable(bool enable){
		if(enable == true){
			_btnFlg &= ~((int)eBtnFlg.scroll);
		}else{
			_btnFlg |= (int)eBtnFlg.scroll;
			_buttonCtrl.Clear();
		}
		_buttonCtrl.SetBtnEnable(_btnFlg==0);
	}
	/// <summary>
	/// お気に入り設定
	/// </summary>
	public void SetFavorite(bool favorite){
		_favorite = favorite;
		_childInfo[(int)eChild.favorite].gui.Hide( !_favorite );
	}
	/// <summary>
	/// レア度設定.
	/// </summary>
	public void SetRare(int star, bool dispStar = true){
		_starNum = star;
		_dispStar = dispStar;
		// Slots at index star or beyond are hidden, or every slot when dispStar is false; for star
		// 3, slots 0 to 2 show at x 0, 27 and 54.
		for(int i=0; i<(int)eChild.starNum; i++){
			if( i >= star || dispStar == false){
				_childInfo[i].gui.Hide(true);
			}else{
				float ofsx = cOfsRare*i;
				_childInfo[i].gui.Hide(false);
				_childInfo[i].gui.SetPosition(new Vector3(ofsx, 0,0));
			}
		}
	
		// Frame by rarity: below 4 uses _changeSprite[0], exactly 4 uses [1], and 5 or more uses
		// [2]. The frame is set even when the stars are hidden.
		if(star < 4 ){
			_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.frame), _changeSprite[0]);
		}else if(star < 5 ){
			_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.frame), _changeSprite[1]);
		}else{
			_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.frame), _changeSprite[2]);
		}
	}
	/// <summary>
	/// レベル設定.
	/// </summary>
	public void SetLevel(int lv){
		CguiNumberBase gui = _childInfo[(int)eChild.lv].gui as CguiNumberBase;
		gui.SetValue(lv);
		_lv = lv;
		SetHideLv(_lv);
	}

	/// <summary>
	/// ハイド設定
	/// </summary>
	public void SetHideGod(bool hide){
		// notInfo blocks taps while the god is hidden.
		if(hide == false){
			_btnFlg &= ~((int)eBtnFlg.notInfo);

			Hide(hide);
		}else{
			_btnFlg |= (int)eBtnFlg.notInfo;
			Hide(hide);
		}

		_buttonCtrl.SetBtnEnable(_btnFlg==0);
	}

	/// <summary>
	/// スキンシェーダー用.
	/// </summary>
	public void SetCostume(bool costume){
		// Only stored here; SetGod reads it to choose the costume offset path.
		_costume = costume;
	}

	/// <summary>
	/// ドロップ率設定(分母,分子)
	/// </summary>
	public void SetRate(int bunbo, int bunsi){

		// 分母が０ならドロップ率は０.
		_rateHide = (bunbo == 0);

		// 分母分子のセット.		
		CguiNumberBase number = _childInfo[(int)eChild.bunbo].gui as CguiNumberBase;
		// With a denominator of 0 the fraction is hidden, but both numbers are still written.
		number.SetValue(bunbo);
		number = _childInfo[(int)eChild.bunsi].gui as CguiNumberBase;
		number.SetValue(bunsi);

		// 更新.
		UpdateRateGui(_rateHide);
	}

	/// <summary>
	/// ルイアイコンの設定.
	/// </summary>
	public void SetRuiIcon(params Sprite[] ruiIcon){

		// The array is kept by reference and read by Run every frame. Resetting the timer, index
		// and state restarts the cycle at the first sprite.
		_ruiIcon = ruiIcon;

		// リセット.
		_ruiTimer = 0.0f;
		_ruiCount = 0;
		_ruiState = eRuiState.wait;

		if(_ruiIcon != null && _ruiIcon.Length > 0){
			// ルイが1つ以上の場合.
			_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.rui), _ruiIcon[0]);
		}else{
			// ルイが0の場合.
			_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.rui), null);
		}
	}

	/// <summary>
	/// GodのSprite設定.
	/// </summary>
	public void SetGod(Sprite sp, int godID, bool sita=false, bool costume=false){
        
		// Every call refreshes the button from _btnFlg.
		_buttonCtrl.SetBtnEnable(_btnFlg==0);

		Vector2 offset = Vector2.one;
		// sita scales the portrait offset to 1.4084507 on both axes; otherwise the scale stays 1.
		if(sita == true){
			offset.x = 1.4084507f;
			offset.y = 1.4084507f;
		}
		// Either the argument or the stored _costume selects the costume offset. That path ignores
		// sita and leaves the star sprites unchanged.
		if(costume == true || _costume == true){// Shader用.
			CmenuUtility.SettingTexOffsetCostume(_ae.GetLayer(ConvLayerIdx((int)eLayer.god)), sp, godID, 1, 1);
		}else{
			CmenuUtility.SettingTexOffsetGod(_ae.GetLayer(ConvLayerIdx((int)eLayer.god)), sp, godID, offset.x, offset.y);

			// 衣装レア度表示.
			bool red = CmenuUtility.IsGodBefore(godID);
			// The bound beginStar+endStar is 0+5, which covers the five star slots. Each slot gets
			// the red star sprite when IsGodBefore is true for this ID.
			for(int i=0; i<(int)eChild.beginStar+(int)eChild.endStar; i++){
				CguiCoIcnRare rare = _childInfo[(int)eChild.beginStar+i].gui as CguiCoIcnRare;
				rare.SetStarRed(red);
			}
		}
	}
	/// <summary>
	/// elementのSprite設定.
	/// </summary>
	public void SetElement(Sprite element){
		// A null element deactivates the layer instead of assigning null to it.
		if(element == null){
			_ae.SetLayerActive(ConvLayerIdx((int)eLayer.element), false);
		}else{
			_ae.SetLayerActive(ConvLayerIdx((int)eLayer.element), true);
			_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.element), element);
		}
	}

	/// <summary>
	/// 使用/不使用設定.
	/// </summary>
	public void SetUse(bool use, float playPos = 0.0f){
		bool	hide = true;
		// With the same value, no state changes, but a shown in-use mark restarts its motion at
		// playPos. This lets it be lined up with a position read through GetUseIconPlayPos.
		if(_use == use){
			// 再生はされてないから前回の値が入っていれば.
			if(_use == true){
				_childInfo[(int)eChild.use].gui.Play(0,true, playPos);
			}
			return;
		}
		_use = use;

		if(use == true){
			hide = false;
		}
		// The use child plays even when it has just been hidden.
		_childInfo[(int)eChild.use].gui.Hide(hide);
		_childInfo[(int)eChild.use].gui.Play(0,true, playPos);
		UpdateColor();
	}

	/// <summary>
	/// カラー更新
	/// </summary>
	private void UpdateColor(){
		// Every layer from god to slash is reset to white, whatever the use state.
		Color color = Color.white;

		for(int i=0; i<(int)eLayer.num; i++){
			_ae.SetLayerColor(ConvLayerIdx(i), color);
		}
	}

	/// <summary>
	/// ドロップ率設定.
	/// </summary>
	public void SetRate(double rate){
		// The rate is a fraction scaled by 100000: 0.0123 gives 1230. Results of 10000 or more (a
		// rate of 0.1 up) are divided by 10 and move the period layer to x 17.6, and results under
		// 1 become 0.
		rate *= 100000.0;
		if(rate >= 10000.0){
			rate /= 10.0;
			_ae.SetLayerPosition(ConvLayerIdx((int)eLayer.period),new Vector3(17.6f, 0.0f));
		}else if(rate < 1.0){
			rate = 0.0;
		}

		CguiNumberBase gui = _childInfo[(int)eChild.no].gui as CguiNumberBase;
		gui.InitSetShowZero(true);
		// The cast truncates, so 1234.5 shows as 1234.
		gui.SetValue((int)rate);
		// Any positive scaled rate activates the per, period and no_val layers; 0 deactivates all
		// three and clears _per.
		if(rate > 0.0){
			_ae.SetLayerActive(ConvLayerIdx((int)eLayer.per), true);
			_ae.SetLayerActive(ConvLayerIdx((int)eLayer.period), true);
			_ae.SetLayerActive(ConvLayerIdx((int)eLayer.no_val), true);
			_per = true;
		}else if(rate <= 0.0){
			_ae.SetLayerActive(ConvLayerIdx((int)eLayer.per), false);
			_ae.SetLayerActive(ConvLayerIdx((int)eLayer.period), false);
			_ae.SetLayerActive(ConvLayerIdx((int)eLayer.no_val), false);
			_per = false;
		}
	}
	/// <summary>
	/// ドロップ数のセット
	/// </summary>
	public void SetNumber(int num){//※ドロップ数の毎回基本０は非表示
		// This shares the no child with SetRate, so whichever of the two runs last decides the
		// number shown.
		CguiNumberBase gui = _childInfo[(int)eChild.no].gui as CguiNumberBase;
		gui.SetValue(num);
		// This is the enemy icon's digit shift plus 30: for 42, x = -(1*17.6)+30 = 12.4. no_val
		// stays at x 30.
		float ofsx = ((float)(num.ToString().Length-1))*22.0f*0.8f;
		_ae.SetLayerPosition(ConvLayerIdx((int)eLayer.no), new Vector3(-ofsx+30.0f,0.0f));
		_ae.SetLayerPosition(ConvLayerIdx((int)eLayer.no_val), new Vector3(30.0f,0.0f));
		if(num > 0){
			_ae.SetLayerActive(ConvLayerIdx((int)eLayer.no), true);
			_ae.SetLayerActive(ConvLayerIdx((int)eLayer.no_val), true);
			_no = true;
		}else if(num <= 0){
			_ae.SetLayerActive(ConvLayerIdx((int)eLayer.no), false);
			_ae.SetLayerActive(ConvLayerIdx((int)eLayer.no_val), false);
			_no = false;
		}
	}
	/// <summary>
	/// カラー設定(白,グレー).
	/// </summary>
	public void SetEnableColor(bool enable){
		if(enable == true){
			// Only the master color changes; layer colors set elsewhere are left as they are.
			_ae.SetMasterColor(Color.white);
		}else{
			_ae.SetMasterColor(new Color(0.4f, 0.4f, 0.4f));
		}
	}
	/// <summary>
	/// 使用アイコンの現在の再生位置をゲット.
	/// </summary>
	public float GetUseIconPlayPos(){
		// Reads the use child's current playback position, which can be passed back into SetUse as
		// playPos.
		CguiAe ae = _childInfo[(int)eChild.use].gui as CguiAe;
		return ae.GetAe().PlaybackPos;
	}
	/// <summary>
	/// レベル表示.
	/// </summary>
	private void SetHideLv(int lv){
		bool	hide = false;

		// A level of 0 or below hides the number child and the Lv text layer.
		if(lv <= 0){
			hide = true;
		}
		_childInfo[(int)eChild.lv].gui.Hide(hide);
		_ae.SetLayerActive(ConvLayerIdx((int)eLayer.txtLv), !hide);
	}

	/// <summary>
	/// レートGUIの更新.
	/// </summary>
	private void UpdateRateGui(bool hide){
		CguiNumberBase number = _childInfo[(int)eChild.bunbo].gui as CguiNumberBase;
		number.Hide(hide);
		number = _childInfo[(int)eChild.bunsi].gui as CguiNumberBase;
		number.Hide(hide);
		_ae.SetLayerActive(ConvLayerIdx((int)eLayer.slash), !hide);

		// The level display depends on the rate display. While the fraction is hidden the stored
		// level shows, and while it shows, passing 0 hides the level.
		int lv = 0;
		if(hide == true){
			lv = _lv;
		}
		SetHideLv(lv);
	}

	/// <summary>
	/// ルイアイコンが切り替わるかどうか.
	/// </summary>
	private bool IsChangeRui(){
		bool ret = false;

		int icon = 0;
		// Non-null sprites are counted only when the array holds more than one entry. Cycling
		// needs at least two of them, so [a, null, b] cycles and [a, null] does not.
		if(_ruiIcon != null && _ruiIcon.Length > 1){
			for(int i=0; i<_ruiIcon.Length; i++){
				if(_ruiIcon[i] != null){
					icon++;	
				}
			}
		}
		if(icon > 1){
			ret = true;
		}

		return ret;
	}

	/// <summary>
	/// 次のルイアイコンを取得.
	/// </summary>
	private int	GetNextRuiCount(int nowCount){
		int cnt = nowCount;
			
		if(_ruiIcon != null){
			// An index past the end restarts the scan from 0.
			if(nowCount >= _ruiIcon.Length){
				cnt = 0;
			}
			if(_ruiIcon.Length > 1){
				int start = cnt;
				// Scans forward from the next slot, wrapping around, for the first non-null
				// sprite; in [a, null, b], index 0 gives 2 and index 2 gives 0. When the current
				// slot is the only non-null one, the last step lands back on it.
				for(int i=0; i<_ruiIcon.Length; i++){
					if(_ruiIcon[ (start+(i+1))%_ruiIcon.Length ]	!= null){
						cnt = ((start+(i+1))%_ruiIcon.Length);
						break;
					}
				}
			}
		}
		return cnt;
	}

	/// <summary>
	/// 決定.
	/// </summary>
	public override void Fix(){
		// 基底クラス.
		base.Fix();

		((CsoundManager)CsoundManagerCri.Instance).Play(97, false, 0.0f, 8, 0, 5);
	}

	/// <summary>
	/// 表示開始.
	/// </summary>
	public override void Open(float time=0.0f){
		// 基底クラス.
		base.Open(0.0f);

		// 後で再生するので消す.
		if(_use == false){
			_childInfo[(int)eChild.use].gui.Hide(true);
		}
		SetHideLv(_lv);
		_childInfo[(int)eChild.favorite].gui.Hide( !_favorite );
		if((_btnFlg & (int)eBtnFlg.notInfo) != 0){
			Hide(true);
		}

		_buttonCtrl.SetBtnEnable(_btnFlg == 0);

		// 状態反映
		_ae.SetLayerActive(ConvLayerIdx((int)eLayer.no), _no);
		// no_val is set again from _per two lines below, and that later value is the one kept.
		_ae.SetLayerActive(ConvLayerIdx((int)eLayer.no_val), _no);
		_ae.SetLayerActive(ConvLayerIdx((int)eLayer.period), _per);
		_ae.SetLayerActive(ConvLayerIdx((int)eLayer.per), _per);
		_ae.SetLayerActive(ConvLayerIdx((int)eLayer.no_val), _per);

		// レア反映.
		for(int i=0; i<(int)eChild.starNum; i++){
			// Repeats SetRare's star layout from the stored count; the frame sprite is not
			// reapplied here.
			if( i >= _starNum || _dispStar == false){
				_childInfo[i].gui.Hide(true);
			}else{
				float ofsx = cOfsRare*i;
				_childInfo[i].gui.Hide(false);
				_childInfo[i].gui.SetPosition(new Vector3(ofsx, 0,0));
			}
		}

		// レート更新.
		UpdateRateGui(_rateHide);
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void Init(){

		// 使用可能フラグ.
		CguiObject.sChild[] set = new CguiObject.sChild[(int)eChild.num];
		// All five star slots are filled from the single original star entry. SetChildInfoArray
		// then replaces _childInfo before base.Init, so every later eChild lookup uses the new
		// order.
		for(int i=0; i<(int)eChild.starNum; i++){
			set[i] = _childInfo[(int)eChildOrigin.star];
		}
		set[(int)eChild.lv] = _childInfo[(int)eChildOrigin.lv];
		set[(int)eChild.use] = _childInfo[(int)eChildOrigin.use];
		set[(int)eChild.favorite] = _childInfo[(int)eChildOrigin.favorite];
		set[(int)eChild.no] = _childInfo[(int)eChildOrigin.no];
		set[(int)eChild.bunbo] = _childInfo[(int)eChildOrigin.bunbo];
		set[(int)eChild.bunsi] = _childInfo[(int)eChildOrigin.bunsi];	
		SetChildInfoArray(set);


		// 基底クラス.
		base.Init ();

		// The level number uses offset 18, left anchor and old type 3, the same as the character
		// icon.
		CguiNumberBase gui1 = _childInfo[(int)eChild.lv].gui as CguiNumberBase;
		gui1.InitSetNumberOfs(18.0f);
		gui1.InitSetAnchor(CguiNumberBase.eAnchor.left);
		gui1.InitSetOldType(3);

		// The denominator is left-anchored and the numerator right-anchored, both with offset 22.
		CguiNumberBase gui2 = _childInfo[(int)eChild.bunbo].gui as CguiNumberBase;
		gui2.InitSetNumberOfs(22);
		gui2.InitSetAnchor(CguiNumberBase.eAnchor.left);
		gui2 = _childInfo[(int)eChild.bunsi].gui as CguiNumberBase;
		gui2.InitSetNumberOfs(22);
		gui2.InitSetAnchor(CguiNumberBase.eAnchor.right);


		// btnUse starts set, so taps stay blocked until SetBtnUse(true). _rateHide starts true, so
		// the fraction is hidden and the level can show.
		_btnFlg |= (int)eBtnFlg.btnUse;
		_rateHide = true;
	}

	/// <summary>
	/// 初期化後.
	/// </summary>
	protected override void Begin(){
		// 基底クラス.
		base.Begin();

		// The long-press threshold is set to 0.3 after the base Begin.
		_buttonCtrl.SetTimeToLongPress(0.3f);
	}

	/// <summary>
	/// 実行.
	/// </summary>
	protected override void Run(){
		// 基底クラス.
		base.Run();

		// While paused, zero time passes, which freezes the rui timer and any fade in progress.
		float deltaTime = Ctime.GetUpdate();
		if(_pause == true){
			deltaTime = 0.0f;
		}

		// ルイの更新.
		Color alpha = _ae.GetLayer(ConvLayerIdx((int)eLayer.rui)).GetComposition().color;
		// Each frame reads the rui layer's current alpha and then advances one of the three
		// states.
		switch(_ruiState){
			case eRuiState.wait:
				// 非表示なら表示させる.
				if(alpha.a < 0.99){
					// A layer left partly faded (alpha below 0.99) is reset to opaque white while
					// waiting.
					_ae.SetLayerColor(ConvLayerIdx((int)eLayer.rui), Color.white);
				}

				// 切り替え対象のアイコンが複数ある場合のみ切り替える.
				if(IsChangeRui() == true){

					// Once the accumulated time passes 0.4, the cycle moves to fade-out.
					_ruiTimer += deltaTime;
					if(_ruiTimer > c_ruiChangeTime){
						_ruiTimer = 0.0f;
						_ruiState = eRuiState.fadeOut;
					}

				}
				break;
			case eRuiState.fadeOut:				
				_ruiTimer += deltaTime;
				// Alpha comes from the elapsed time over c_ruiFadeTime. Once 0.2 has passed, the
				// sprite switches to the next non-null entry and fade-in begins.
				alpha.a = 1.0f - Clerp.LerpAdd(_ruiTimer, c_ruiFadeTime);
				_ae.SetLayerColor(ConvLayerIdx((int)eLayer.rui), alpha);
				if(_ruiTimer >= c_ruiFadeTime){
					_ruiTimer = 0.0f;
					_ruiCount = GetNextRuiCount(_ruiCount);
					// The index is checked again before the array is read.
					if(_ruiCount >= _ruiIcon.Length){
						_ruiCount = 0;
					}
					_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.rui), _ruiIcon[_ruiCount]);
					_ruiState = eRuiState.fadeIn;
				}
				break;
			case eRuiState.fadeIn:
				_ruiTimer += deltaTime;
				// Fade-in runs over the same 0.2. Returning to wait resets the timer, so the next
				// switch waits a full 0.4.
				alpha.a = Clerp.LerpSub(_ruiTimer, c_ruiFadeTime);
				_ae.SetLayerColor(ConvLayerIdx((int)eLayer.rui), alpha);
				if(_ruiTimer >= c_ruiFadeTime){
					_ruiTimer = 0.0f;
					_ruiState = eRuiState.wait;
				}
				break;
		}
	}
}
