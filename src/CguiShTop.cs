/*
 * Places up to four shop buttons on an ellipse as a rotating carousel under a banner. _x is the
 * scroll position, 100 per button, wrapped to [0, _btnNum*100). StartAnim picks a target and a
 * duration, and Run eases _x toward it with Clerp.LerpSub. Each frame, Run then positions, scales,
 * tints and depth-orders every button by its angle from the front. SetBtnNum must come before the
 * per-button setters and getters, which index _btnTop.
 */
using UnityEngine;

public class CguiShTop : CguiCoMnButton {
  enum eChild {
    banner,

    shop_begin,
    shop_end = shop_begin + 4
  }
  enum eBtnLayer {
    icon,
    update,
  }

  struct sBtnTop {
    public long  id;
    public int type;
    public bool lockk;
  }
  sBtnTop[] _btnTop; 

  const int cBtnMax = 4;
  int _btnNum;
  float _x;
  float _xStart;
  float _anim;
  float _animTime;
  float _time;
  bool _startAnim;
  bool _btn;
  bool _hideBanner;     //  バナーを隠しておくかどうか

  /// <summary>
  /// Each button step is 100 in _x, and the ellipse has half-widths 215 by 130 and sits 60 up.
  /// </summary>
  const float  cMoveX    = 100;
  const float  cPosX     = 215;
  const float  cPosY     = 130;
  const float  cOfsY     = 60;
  const float cAnimTime  = 0.4f;

  public float X { get { return _x; } }

  public void SetActiveUpdateIcn(int type, bool active) {
    // Types above NEWS_TYPE.MENU are ignored, and only the first button with the type changes.
    if(type > (int)CcmnMenuBanner.NEWS_TYPE.MENU)
      return;

    for (int i = 0; i < _btnNum; ++i) {
      if(_btnTop[i].type == type) {
        CguiChangeSprite cg = _childInfo[(int)eChild.shop_begin + i].gui as CguiChangeSprite;
        cg.SetLayerActive((int)eBtnLayer.update, active);
        break;
      }
    }
  }

  protected override void Begin() {
    base.Begin();
  }

  public void SetBtnEnabled(bool enabled) {
    CguiIkMnBanner header = _childInfo[(int)eChild.banner].gui as CguiIkMnBanner;
    header.GetMenuCtrl().SetBtnEnableAll(enabled);

    for(int i = 0; i < cBtnMax; ++i) {
      CguiChangeSprite cg = _childInfo[(int)eChild.shop_begin + i].gui as CguiChangeSprite;
      cg.GetButtonCtrl().SetBtnEnable(enabled);
    }
    
  }

  public void SetText(string str1, string str2) {
    CguiIkMnBanner banner = _childInfo[(int)eChild.banner].gui as CguiIkMnBanner;
    banner.SetText(str1, str2);
  }

  public int GetPushBanner() {
    CguiIkMnBanner banner = _childInfo[(int)eChild.banner].gui as CguiIkMnBanner;
    return banner.GetPushBtn();
  }

  public long GetCosmosID(int btn) { return _btnTop[btn].id; }
  public int GetType(int btn) { return _btnTop[btn].type; }
  public bool GetLock(int btn) { return _btnTop[btn].lockk; }

  public void PlayFix(int btn) {
    CguiShBtn cg = _childInfo[(int)eChild.shop_begin + btn].gui as CguiShBtn;
    cg.PlayFix();
  }

  // バナー設定
  public void SetBanner( Sprite banner ){
    CguiIkMnBanner banner1 = _childInfo[(int)eChild.banner].gui as CguiIkMnBanner;
    banner1.SetBanner( banner );
  }

  // 新バナー設定
  public void SetBanner( Sprite banner1, Sprite banner2 ){
    CguiIkMnBanner banner01 = _childInfo[(int)eChild.banner].gui as CguiIkMnBanner;
    banner01.SetBanner( banner1,banner2 );
  }

  // バナーを非表示にする
  public void HideBanner( bool hide ){
    _childInfo[(int)eChild.banner].gui.Hide( hide );
    // Revealing a banner that was hidden replays its open animation.
    if( !hide && _hideBanner ){
      _childInfo[(int)eChild.banner].gui.Open( 0 );
    }
    _hideBanner = hide;
  }
  
  // アイコンのタイプを設定
  public void SetIconType(int idx, int type) {
    _btnTop[idx].type = type;
    CguiChangeSprite gui = _childInfo[idx + (int)eChild.shop_begin].gui as CguiChangeSprite;
    gui.SetSprite(0, type);
  }

  // ボタン数を設定
  public void SetBtnNum( int btnNum ) {
    _btnNum = btnNum;
    _btnTop = new sBtnTop[btnNum];
  }

  public void SetPositionX( float x ){
    _x = x;
  }

  public bool IsEnd(){
    return !_startAnim;
  }

  public void StartAnim( int current ){
    _startAnim = true;
    _time = 0;
    // The target angle current*360/_btnNum is folded into (-180, 180] and turned back into _x.
    // With 4 buttons, current 1 gives -100 and current 3 gives 100.
    float _cur = current * cMoveX / (cMoveX * _btnNum) * 360;
    if( _cur > 180 ) { _cur -= 360; }
    _anim = -_cur * (cMoveX * _btnNum / 360);

    _xStart = _x;
    float rsl = _anim - _xStart;
    // Past the limit (300 for 4 buttons), the move goes the other way round by adding a full turn;
    // from 350 to -100, -450 becomes -50, which takes 0.2 s.
    if( Mathf.Abs(rsl) >= cMoveX * _btnNum - Mathf.Ceil( (_btnNum - 2) * 0.5f ) * cMoveX ){
      rsl += cMoveX * _btnNum;
    }
    // Each button step takes 0.4 s.
    _animTime = (Mathf.Abs(rsl) / cMoveX) * cAnimTime;

    _btn = true;
  }
  public void StartAnim( float x ){
    _startAnim = true;
    _time = 0;
    _anim = x;

    _xStart = _x;
    float rsl = _anim - _xStart;
    _animTime = (Mathf.Abs(rsl) / cMoveX) * cAnimTime;

    _btn = false;
  }
  /// <summary>
  /// Stops at the current _x without jumping to the target.
  /// </summary>
  public void SkipAnim(){
    _startAnim = false;
    _time      = 0;
  }

  public override void Open( float time = 0 ){
    base.Open( time );
    // アイコン回転位置
    for( int i = 0; i < cBtnMax; ++i ){
      float _cur = _x / cMoveX * _btnNum * 360;
      float _rot = (360.0f / _btnNum * i - 90 + _cur) * Mathf.Deg2Rad;
      float _px  = cPosX * Mathf.Cos(_rot);
      float _y   = cPosY * Mathf.Sin(_rot) + cOfsY;
      // ボタンの数にあわせて表示、非表示
      if( i >= _btnNum) {
        _childInfo[(int)eChild.shop_begin + i].gui.Hide( true );
      } else {
        _childInfo[(int)eChild.shop_begin + i].gui.SetPositionXY(new Vector3(_px, _y));
      }
    }
    //ボタンの有効化、無効化
    for( int i = 0; i < cBtnMax; ++i) {
      // Menu buttons past the used slots are disabled, with the menu index offset by one from the
      // slot.
      if( _btnNum <= i){
        _menuCtrl.SetBtnEnable( i + 1, false );
      }
    }

    //バナー表示非表示設定
    HideBanner( _hideBanner );
  }

  protected override void Init() {
    _startAnim = false;
    _time = 0;
    _animTime = 0;
    base.Init();
  }

  protected override void Run() {
    base.Run();
    
    if( _startAnim ){
      // 時間を動かす
      float fall = Ctime.GetUpdate() * _animSpeed;
      _time += fall;

      // A zero duration means there is no distance to travel, so _x stays at the start.
      if( _animTime == 0){
        _x = _xStart;
      } else {
        // アニメーション移動
        float rsl = _anim - _xStart;
        // Uses the same wrap test as StartAnim(int), and only the button-driven start applies it.
        if( Mathf.Abs(rsl) >= cMoveX * _btnNum - Mathf.Ceil( (_btnNum - 2) * 0.5f ) * cMoveX && _btn ){
          _x = _xStart + Clerp.LerpSub( _time, _animTime ) * (cMoveX * _btnNum + rsl);
        } else {
          _x = _xStart + Clerp.LerpSub( _time, _animTime ) * rsl;
        }
      }
      // One wrap per frame keeps _x within a turn, even for negative targets.
      if( _x >= _btnNum * cMoveX ) {
        _x -= _btnNum * cMoveX;
      } else if( _x < 0 ) {
        _x += _btnNum * cMoveX;
      }

      if( _time >= _animTime ){
        _startAnim = false;
      }
    }

    // アイコン回転
    {
      for( int i = 0; i < _btnNum; ++i ){
        float _cur = _x / (cMoveX * _btnNum) * 360;
        // Button 0 at _x = 0 sits at -90 degrees, giving x 0 and y -70, the front.
        float _rot = (360.0f / _btnNum * i - 90 + _cur) * Mathf.Deg2Rad;
        float _px  = cPosX * Mathf.Cos(_rot);
        float _y   = cPosY * Mathf.Sin(_rot) + cOfsY;
        
        // 手前になるように
        float _dam = 360.0f / _btnNum * i;
        if( _dam > 180 ) { _dam -= 360; }
        // _cur becomes the button's angle from the front, folded into (-180, 180].
        _cur += _dam;
        if( _cur > 180 ) { _cur -= 360; }
        
        // 大きさ
        float _rou = 1.3f - Clerp.LerpSub( Mathf.Abs(_cur), 180 ) * 0.6f;
        // Scale runs from 1.3 at the front down to 0.7 where LerpSub reaches 1 at 180 degrees
        // away.
        _childInfo[(int)eChild.shop_begin + i].gui.SetScaleXY(new Vector3(_rou, _rou));
        
        // 色
        float _scl = 1 - Mathf.Abs(_cur) / 180 * 0.6f;
        // Brightness falls linearly from 1 at the front to 0.4 at the back.
        Color _col = new Color( _scl, _scl, _scl, 1.0f );
        _childInfo[(int)eChild.shop_begin + i].gui.SetMasterColor(_col);

        // 重なり
        float _swp = -_rou * 50;
        // Sets z to -50 times the scale, so depth order follows size.
        _childInfo[(int)eChild.shop_begin + i].gui.SetPosition(new Vector3(_px, _y, _swp));
      }
    }
  }
}
