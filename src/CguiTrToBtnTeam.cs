/*
 * Team menu button that can bob up and down. Both icon layers show the same sprite, child 0 is an
 * update badge shown according to _update (applied again on Open), and child 1 carries the
 * campaign notice. Begin gives each button a random speed and starting phase. While _moveAnim is
 * set, Run moves the button along a sine wave around the first position it recorded.
 */
using UnityEngine;

public class CguiTrToBtnTeam : CguiAe
{

    /// <summary>
    /// Bobbing amplitude in position units.
    /// </summary>
    private const float c_moveY = 5.0f;

    private bool _update =false;
    private bool _moveAnim = false;
    private float _randSpeed = 1.0f;
    private float _timer = 0.0f;
    private Vector3 _initPos;

    // レイヤーの定義
    private enum eLayer
    {
        icon01 =0,
        icon02,
        num
    };

    private enum eChild
    {
        updateIcn = 0,
        campain,
        num
    }

    // テクスチャの定義
    public enum eSprite
    {
        edit = 0,
        menu,
        /// <summary>
        /// beginMenuSpr and strong share 2, and menuSpr 6 counts strong through offering (2 to 7);
        /// endMenuSpr and god_list share 8.
        /// </summary>
        beginMenuSpr,
        strong = 2, // menu の前半
        evolve,     // menu
        limit,      // menu
        skill,      // menu
        virtue,     // menu
        offering,   // menu
        endMenuSpr, // menu の後半
        menuSpr = 6,
        god_list = 8,
        num
    };

    public CguiTrToBtnTeam() { ; }

    public void SetMoveAnim(bool enable) { _moveAnim = enable; }

    public void SetUpdateIcn(bool update) 
    { 
        _update = update;
        // The badge is hidden whenever _update is false.
        _childInfo[0].gui.Hide(!_update);
    }

    public void SetCampainFlag(int flag)
    {
        CguiTrCmnTxtCamp campain = _childInfo[(int)eChild.campain].gui as CguiTrCmnTxtCamp;

        campain.SetCampainFlg(flag);
    }

    // テクスチャの設定
    public void SetSpriteType(eSprite type)
    {
        _ae.SetLayerSprite(ConvLayerIdx((int)eLayer.icon01), _changeSprite[(int)type]);
        _ae.SetLayerSprite(ConvLayerIdx((int)eLayer.icon02), _changeSprite[(int)type]);
    }
    public override void Wait()
    {
        if (_guiState == eGuiState.idle)
        {
            Play(0, 0);
        }
    }

    // open
    public override void Open(float time = 0.0f)
    {
        base.Open(time);
        _childInfo[0].gui.Hide(!_update);
    }

    // 開始
    protected override void Begin()
    {
        base.Begin();

        // The speed factor (0.7 to 1.2) and phase (0 to 1) differ per button, so several buttons
        // bob out of step.
        this._randSpeed = Random.Range(0.7f, 1.2f);
        this._timer = Random.Range(0.0f, 1.0f);
    }

    // 稼働処理
    protected override void Run()
    {
        base.Run();

        float deltaTime = Ctime.GetUpdate();
        // Pausing stops the timer, so the button holds its current offset.
        if (_pause) { deltaTime = 0.0f; }

        // 動かすフラグが立った時のみ
        if (_moveAnim)
        {
            // The rest position is captured on the first moving frame, while _initPos is still
            // zero.
            if (_initPos == Vector3.zero) { _initPos = GetPosition(); }

            _timer += deltaTime * _randSpeed;     // 周期を調整するように
            // The offset is sin(timer) times 5: at timer π/2 the button sits 5 units above its
            // rest position, and at 3π/2 it sits 5 units below.
            float y = Mathf.Sin(_timer) * c_moveY;

            SetPositionXY(new Vector3(0, y, 0) + _initPos);

        }
    }
}
