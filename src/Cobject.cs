/*
 * Base behaviour for the battle objects: one bit-flag word, a state machine, HP, MP, durability
 * and energy gauges, five attack slots, route and lerp movement, a pendulum spin gauge by which a
 * leader swings up to three linked partners, and hit tests against circles or polygon hit data.
 * Init must run first because it allocates the arrays every other member indexes into; InitParam,
 * InitModel, InitHit and the other Init* calls then fill them from resources. Each frame Run
 * handles circle gestures, lerp or route motion, per-state updates, free movement, screen and area
 * flags, GUI animation and gauge smoothing, and LateRun applies depth. CommonSerializeView mirrors
 * flags, gauges, movement and pendulum data across the network.
 */
using UnityEngine;
using ResourceRepository;

using elrinex.entity;

// オブジェクトの処理
public class Cobject : Ctransform
{
    // 共通フラグ
    public enum eCmnFlg
    {
        /// <summary>
        /// The flags start at bit 9, so the lower nine bits of _flg have no meaning in this enum.
        /// Each value is a single bit, set with | and cleared with &amp; ~ on _flg.
        /// </summary>
        born                    = (1<<9),   // 出現中
        invincible              = (1<<10),  // 無敵
        noAttack                = (1<<11),  // 攻撃しない
        noLock                  = (1<<12),  // ロックオン対象にしない
        noHit                   = (1<<13),  // あたり判定しない
        heavy                   = (1<<14),  // 重量級
        call                    = (1<<15),  // 呼び出し
        /// <summary>
        /// TestCycle sets or clears this from the sign of the last turn when a finger circle
        /// succeeds. While it is set, Run turns the pendulum the other way.
        /// </summary>
        minus                   = (1<<16),  // マイナスに移動中
        grabEnable              = (1<<17),  // 掴める状態
        /// <summary>
        /// In Run this is set only on the controlling client, when a touch goes down on a
        /// grabEnable object in the wait state. Run clears it on release, which fires
        /// ReleaseTrigger.
        /// </summary>
        grab                    = (1<<18),  // 掴んだ
        /// <summary>
        /// SetImpact can set this directly, and TestCycle sets it on each partner while the
        /// leader's circle test is in success. Together with connect it makes IsPendulum true. In
        /// Run it switches a partner from being pulled toward the leader to riding the spinning
        /// pendulum.
        /// </summary>
        impact                  = (1<<19),  // 弱点にあたった
        connect                 = (1<<20),  // つながっている
        /// <summary>
        /// Run clears this in any frame that ends with _move.speed at zero or below.
        /// </summary>
        throww                  = (1<<21),  // 投げ飛ばされた
        repel                   = (1<<22),  // 反発する
        /// <summary>
        /// InitAe sets this so that Term destroys the GUI that InitAe instantiated. A GUI assigned
        /// in the inspector without InitAe is left alone.
        /// </summary>
        delGui                  = (1<<23),  // guiを破棄する
        /// <summary>
        /// Run clears this at the start of each frame, so it only holds if something sets it again
        /// during that frame.
        /// </summary>
        hitStop                 = (1<<24),  // ヒットストップ
        skill                   = (1<<25),  // スキル攻撃
        shot                    = (1<<26),  // 飛び道具攻撃
        /// <summary>
        /// While this is set, Run does not decelerate free movement, even after uniformTime has run
        /// out.
        /// </summary>
        uniform                 = (1<<27),  // 等速移動
        leader                  = (1<<28),  // 末端をまとめるリーダー
        /// <summary>
        /// Run recomputes this each frame from the world camera using the body radius. HitCircle
        /// and HitData return false while it is clear.
        /// </summary>
        onScreen                = (1<<29),  // 画面上にいる
        /// <summary>
        /// 1&lt;&lt;30 is the highest bit that keeps an int positive, so a further flag at
        /// 1&lt;&lt;31 would make the value negative.
        /// </summary>
        onArea                  = (1<<30),  // エリア内にいる
    }

    // 状態
    protected enum eState
    {
        /// <summary>
        /// Init starts here. IsExist is false only in this state, and IsTarget also excludes it.
        /// </summary>
        non = -1,       // 無し
        born,           // 出現
        /// <summary>
        /// Run dispatches this state to UpdateAppear, which does nothing in this class.
        /// </summary>
        appear,         // 引き伸ばしながら出現
        link,           // つながる
        /// <summary>
        /// Grabbing, pendulum spinning and following the leader are handled only in this state,
        /// inside Run.
        /// </summary>
        wait,           // 待機
        death,          // 死亡
        escape,         // 逃げる
        sink,           // 沈む
        rise,           // 浮上
        /// <summary>
        /// IsTarget is false for death and end, so objects in these states are skipped by partner
        /// counts, throws and hit tests.
        /// </summary>
        end,            // おしまい
    }

    // アニメタイプ
    public enum eAnim
    {
        /// <summary>
        /// Animation has no case for this value, so the GUI model stays where the last animation
        /// left it.
        /// </summary>
        non = -1,   // なし
        wait,       // アイドル
        /// <summary>
        /// Animation plays a 0.5 s decaying vertical bounce for this value and then returns to
        /// wait.
        /// </summary>
        damage,     // ダメージ
        ready,      // 攻撃予告
        /// <summary>
        /// Damage picks this for negative damage. It is a slower, 1.5-cycle pulse in scale rather
        /// than in position.
        /// </summary>
        heal,       // 回復
    }

    // つなぐ情報
    private enum ePacket
    {
        /// <summary>
        /// These bits form the mask that CommonSerializeView writes before its optional blocks. The
        /// reader uses the same bits to know which blocks follow, so reads must come in exactly the
        /// order of the writes.
        /// </summary>
        pos     = (1<<0),   // 座標
        move    = (1<<1),   // 移動
        lerp    = (1<<2),   // 補間
        pendulum= (1<<3),   // 振り子
        /// <summary>
        /// Equals 15. The writer starts from this value and clears the bits that do not apply to
        /// the current frame.
        /// </summary>
        all     = pos | move | lerp | pendulum 
    }

    // 待機の情報
    protected struct sWait
    {
        /// <summary>
        /// Period in seconds of the idle bob. InitParam picks it at random between 1 and 5, so
        /// objects bob out of step with each other.
        /// </summary>
        public float cycle;     // 更新の間隔
        /// <summary>
        /// Amplitude of the idle bob, picked at random between 2 and 3 by InitParam.
        /// </summary>
        public float height;    // 真ん中からの高さ
    }

    // アニメの情報
    protected struct sAnim
    {
        public eAnim anim;  // 現在行っているアニム
        public float time;  // 時間カウンタ
        public sWait wait;
    }

    // 移動の情報
    protected struct sMove
    {
        /// <summary>
        /// Move stores this with z at 0 and normalized, and UpdateMoveParam also stores a
        /// normalized vector. CalcRoute stores the raw per-frame displacement instead.
        /// </summary>
        public Vector3 dir;     // 方向
        public float speed;     // 移動速度
        /// <summary>
        /// Seconds left at constant speed. Run counts it down each frame and does not decelerate
        /// while it is above zero.
        /// </summary>
        public float uniformTime;   // 予約された等速の時間
        /// <summary>
        /// Speed lost per second once the uniform time has run out.
        /// </summary>
        public float subSpeed;  // 減速する速さ
    }

    // ルートの情報
    protected struct sRoute
    {
        /// <summary>
        /// -1 means no route is playing. PlayRoute wraps the value by the number of routes.
        /// </summary>
        public int index;   // 何番目にあるルートを使うか
        public int count;   // 何個目のルートか
        /// <summary>
        /// Offset added to every sample of the curve, so the route starts at the object's position
        /// at the time of PlayRoute rather than at the curve's own origin.
        /// </summary>
        public Vector3 start;   // ルートの開始位置
        public float time;  // 移動時間(現在)
        public float timeMax;   // 移動時間(最大値)
        /// <summary>
        /// Seconds of _lr.time that pass before the curve starts to advance.
        /// </summary>
        public float delay; // 移動前の待機時間
        public bool loop;   // ループするかどうか
        public bool pause;  // 一時停止しているかどうか
        public bool reverseX;   // x座標を反転させるかどうか
        public bool reverseY;   // y座標を反転させるかどうか
    }

    // テストの状態
    protected enum eTest
    {
        non = -1,   // 無し
        /// <summary>
        /// Grabbed and tracking how the finger turns. It becomes success after 234 degrees of
        /// turning in one direction.
        /// </summary>
        cycle,      // サークル
        /// <summary>
        /// Lasts until the grab ends or the test is dropped. It gates pendulum growth in Run and
        /// the impact flag of the partners.
        /// </summary>
        success,    // 成功
    }

    // テストの情報
    protected struct sTest
    {
        public eTest test;  // テスト状態
        /// <summary>
        /// Touch position at the last frame in which the finger moved.
        /// </summary>
        public Vector3 pos;     // ひとつ前の座標
        /// <summary>
        /// Last non-zero finger displacement. Its length also sets the gauge speed and counts
        /// toward the step-up distance.
        /// </summary>
        public Vector3 dir;     // 角度を検出するためのベクトル
        /// <summary>
        /// Signed turn of the previous step. If the new step turns the opposite way, the circle
        /// attempt is cancelled.
        /// </summary>
        public float radian;    // 角度(ラジアン)、サークルの方向判断用
        /// <summary>
        /// Running sum of the signed turns since the test was armed.
        /// </summary>
        public float radianAll; // 角度(ラジアン)、ぐるぐるするやつ用
    }
    
    // 発生の情報
    protected struct sOccur
    {
        public Vector3 pos;     // 発生位置
        /// <summary>
        /// -1, set in Init, means the occurrence is not tied to a breakable part.
        /// </summary>
        public int regionNo;    // 部位番号
        public bool drawCount;  // 描画数として数えるかどうか
    }

    // 攻撃の情報
    protected struct sAttackInfo
    {
        /// <summary>
        /// Init allocates 10 entries. InitModel fills them in order, using occurCount as the next
        /// write index.
        /// </summary>
        public sOccur[] occur;  // 発生情報
        public byte occurCount; // 発生数
        /// <summary>
        /// Number of occurrences tied to a part. IsAttack compares the number of broken parts
        /// against this.
        /// </summary>
        public byte regionCount;    // 部位付きで発生する数
        /// <summary>
        /// Per-slot counter. InitParam seeds it from _param.turn, ResetAttackCost resets it from
        /// _param.interval, and AddAttackCost shifts it.
        /// </summary>
        public int cost;    // 行動コスト
        /// <summary>
        /// Longest occurrence time that InitModel found for the slot.
        /// </summary>
        public float timeMax;   // 終了する時間
        public int routeNo; // どこを通るか
        public float routeTime; // 調整時間
        public int attackType;  // 攻撃タイプ
        /// <summary>
        /// Set when any occurrence of the slot has no part, so breaking parts never disables the
        /// attack.
        /// </summary>
        public bool always; // ずっと発生させておくかどうか
        public bool ban;    // 攻撃禁止
    }

    // 振り子の情報
    protected struct sPendulum
    {
        /// <summary>
        /// Current spin angle, wrapped each frame to stay within plus or minus 360. Partners sit at
        /// this angle plus an even spacing.
        /// </summary>
        public float degree;    // 角度
        public float time;  // 振り子の時間
        /// <summary>
        /// Ranges from 0 to 1. It scales the spin speed and how far partners swing out from the
        /// leader.
        /// </summary>
        public float rate;  // 振り子の倍率
        /// <summary>
        /// Fill from 0 to 1, derived from time. ThrowPartner adds step to it, so any step above 0
        /// also counts as a full gauge for a burst.
        /// </summary>
        public float gauge; // 振り子のゲージ
        /// <summary>
        /// Gauge growth rate. TestCycle sets it each frame from the length of the finger's
        /// movement.
        /// </summary>
        public float multi; // ゲージの速さ
        /// <summary>
        /// Largest _move.speed seen while the object follows the leader. ThrowOnNetwork uses it as
        /// the throw speed.
        /// </summary>
        public float speed; // 分身玉と合流するときの速さ
        public int step;    // 段階
        /// <summary>
        /// Highest step currently allowed. It is raised by one when the gauge crosses a whole
        /// number, and reset to 0 on release.
        /// </summary>
        public int stepNext;    // 段階(次の値)
        public int stepMax; // 段階(最大値)
        /// <summary>
        /// -1, from ClearPendulum, means growth is limited by stepMax. A value of 0 or more also
        /// lets a grab continue after the finger lifts, until the step reaches it with a full
        /// gauge.
        /// </summary>
        public int stepLimit;   // 段階(上限値)
        /// <summary>
        /// Finger travel accumulated while the gauge is full. It is compared against
        /// stepUpDistance.
        /// </summary>
        public float distance;  // 動かす距離
        public float stepUpDistance;    // ステップアップに必要な距離
    }

    /// <summary>
    /// Bit set of eCmnFlg values. CommonSerializeView syncs it, except for the bits in its mask
    /// argument.
    /// </summary>
    protected int _flg;     // 各種フラグ
    /// <summary>
    /// The ePacket blocks that the last serialize call wrote or read.
    /// </summary>
    private int _packet;

    protected eState _state;    // 状態
    /// <summary>
    /// Seconds spent in the current state. SetState zeroes it and Run adds the scaled frame time.
    /// </summary>
    protected float _time;  // 更新時間
    protected bool _pause;  // ポーズ
    /// <summary>
    /// While set, this blocks new grabs and freezes the growth of pendulum time, but movement
    /// continues.
    /// </summary>
    protected bool _ctrlPause;  // コントロールのポーズ
    /// <summary>
    /// Time scale that Run applies to Ctime.GetUpdate. SetSpeed halves it under the slow debuff.
    /// </summary>
    protected float _speed; // 進行速度
    /// <summary>
    /// When false, gauge smoothing gets zero time and ReleaseTrigger sends no throw.
    /// </summary>
    protected bool _active; // アクティブかどうか

    /// <summary>
    /// Init creates six gauges. Index 0 is the body and index n+1 is model part n, matching
    /// GetRegionPos and the hit result slots.
    /// </summary>
    protected Cvalue[] _hp; // HP
    protected Cvalue _mp;   // MP
    protected Cvalue _durable;  // 耐久値
    protected Cvalue _energy;   // エネルギー
    /// <summary>
    /// When above 0, Damage never lowers HP below this value.
    /// </summary>
    protected int _hpMin;   // HP最小値

    protected eEnemyType _enemyType;    // 敵種別
    protected int _objectID;    // オブジェクトID
    /// <summary>
    /// Term returns this ID to the network manager.
    /// </summary>
    protected int _viewID;  // ビューID

    protected CobjectParam _param;
    protected int _debuffLevel; // デバフを受けた時のレベル
    protected float _scale; // スケール
    protected float _scaleBase; // 元のスケール
    /// <summary>
    /// 1 at depth 0, falling toward 0 as depth grows, as computed by CalcDepth. It multiplies radii
    /// and radius offsets.
    /// </summary>
    protected float _depthScale;    // 奥行きスケール
    protected float _degree;    // 向き
    protected int _waveCount;   // WAVEの数

    [SerializeField]
    protected CguiObject _modelGui; // オブジェクトのGUI
    protected CmodelCtrl _modelCtrl;    // オブジェクトの3Dコントローラ
    protected Vector3 _bornPos; // 出現座標
    /// <summary>
    /// Per-object copies made by InitEmitter. Entries may be null.
    /// </summary>
    protected CshotEmitter[] _emitter;  // 飛び道具
    protected GameObject[] _effect; // エフェクト
    protected ChitRes _hitRes;  // 当たり判定
    /// <summary>
    /// Pendulum gauge plus step, set when the object is thrown. IsBurst is true at 1 or more.
    /// </summary>
    protected float _burst; // バーストする
    protected sAnim _anim;  // アニメ

    protected Ccollision.Csegment _seg1;    // 当たり判定用
    protected Ccollision.Csegment _seg2;    // 当たり判定用
    /// <summary>
    /// One byte per target object ID. Bit 0 marks the body as already hit and bit n+1 marks part n,
    /// so a test without always skips anything already marked. Init sizes it to 132, so object IDs
    /// must stay below that.
    /// </summary>
    protected byte[] _hit;  // 当たり判定結果
    /// <summary>
    /// Slot 0 holds the body result and slot n+1 holds the result for part n.
    /// </summary>
    protected CgameUtility.sColl[] _coll;   // 当たり判定

    protected Cbezier[] _routes;    // 移動ルート

    protected CsoundResourcesCri _se;   // 効果音

    /// <summary>
    /// The active route. _sr holds a route interrupted by PlayRoute with swap set, and CalcRoute
    /// resumes it when _lr ends.
    /// </summary>
    protected sRoute _lr;   // 線形補間ルート
    protected sRoute _sr;   // 線形補間ルート

    /// <summary>
    /// The active lerp. _sp holds a lerp interrupted by Move with swap set, and Run resumes it when
    /// _lp finishes.
    /// </summary>
    protected sLerp<Vector3> _lp;   // 線形補間
    protected sLerp<Vector3> _sp;   // 線形補間
    protected sMove _move;  // 移動

    protected sPendulum _pendulum;  // 振り子

    /// <summary>
    /// Three slots, where null means empty. ClearPartner and ClearPartnerAll empty slots, but
    /// _partnerOld keeps the last object registered in each.
    /// </summary>
    protected Cobject[] _partner;   // 連結情報
    protected Cobject[] _partnerOld;    // 連結情報(退避用)
    protected int _partnerNo;   // 連結番号
    /// <summary>
    /// Angle to the first partner in the previous frame. A change of sign during success plays the
    /// separation cue.
    /// </summary>
    protected float _partnerDegree;

    protected sTest _test;  // テストモード用

    /// <summary>
    /// Kept exactly as passed to SetAttackBan, and returned by GetBan.
    /// </summary>
    protected int[] _ban;
    /// <summary>
    /// Depth lerp driven by Sink and Rise.
    /// </summary>
    protected sLerp<float> _ld; // 深さ用の線形補間
    protected float _depth; // 深さ
    protected sAttackInfo[] _attackInfo;    // 発生情報

    [SerializeField]
    protected PhotonView _photonView;

    [SerializeField]
    protected CbuttonCtrl _buttonCtrl;

    // フラグ
    public int flg
    {
        get { return _flg; }
        set { _flg = value; }
    }

    // 当たり判定結果
    public byte[] hit
    {
        get { return _hit; }
    }

    // 当たり判定
    public CgameUtility.sColl[] coll
    {
        get { return _coll; }
    }

    // ボタンコントローラ
    public CbuttonCtrl buttonCtrl
    {
        get { return _buttonCtrl; }
    }

    // 無敵フラグをセットする
    public void SetInvincible(bool invincible)
    {
        // Every Set* flag method here follows this pattern: | sets the single bit, and & with its
        // complement clears it, leaving all other flags as they are.
        if (invincible)
        {
            _flg |= (int)eCmnFlg.invincible;
        }
        else
        {
            _flg &= ~(int)eCmnFlg.invincible;
        }
    }

    // 無敵フラグを得る
    public bool IsInvincible()
    {
        return ((_flg & (int)eCmnFlg.invincible) != 0);
    }

    // 攻撃しないフラグをセットする
    public void SetNoAttack(bool noAttack)
    {
        if (noAttack)
        {
            _flg |= (int)eCmnFlg.noAttack;
        }
        else
        {
            _flg &= ~(int)eCmnFlg.noAttack;
        }
    }

    // 攻撃しないフラグを得る
    public bool IsNoAttack()
    {
        return ((_flg & (int)eCmnFlg.noAttack) != 0);
    }

    // ロックオン対象にしないフラグをセットする
    public void SetNoLock(bool noLock)
    {
        if (noLock)
        {
            _flg |= (int)eCmnFlg.noLock;
        }
        else
        {
            _flg &= ~(int)eCmnFlg.noLock;
        }
    }

    // ロックオン対象にしないフラグを得る
    public bool IsNoLock()
    {
        return ((_flg & (int)eCmnFlg.noLock) != 0);
    }

    // あたり判定しないフラグをセットする
    public void SetNoHit(bool noHit)
    {
        if (noHit)
        {
            _flg |= (int)eCmnFlg.noHit;
        }
        else
        {
            _flg &= ~(int)eCmnFlg.noHit;
        }
    }

    // あたり判定しないフラグを得る
    public bool IsNoHit()
    {
        return ((_flg & (int)eCmnFlg.noHit) != 0);
    }

    // 重量級フラグをセットする
    public void SetHeavy(bool heavy)
    {
        if (heavy)
        {
            _flg |= (int)eCmnFlg.heavy;
        }
        else
        {
            _flg &= ~(int)eCmnFlg.heavy;
        }
    }

    // 重量級フラグを得る
    public bool IsHeavy()
    {
        return ((_flg & (int)eCmnFlg.heavy) != 0);
    }

    // 末端をまとめるリーダーフラグをセットする
    public void SetLeader(bool leader)
    {
        if (leader)
        {
            _flg |= (int)eCmnFlg.leader;
        }
        else
        {
            _flg &= ~(int)eCmnFlg.leader;
        }
    }

    // 末端をまとめるリーダーフラグを得る
    public bool IsLeader()
    {
        return ((_flg & (int)eCmnFlg.leader) != 0);
    }

    // 敵の種別をセットする
    public void SetEnemyType(eEnemyType enemyType)
    {
        _enemyType = enemyType;
    }

    // 敵かどうかを判断する
    public bool IsEnemy()
    {
        // Any type other than non counts, bosses included.
        return _enemyType != eEnemyType.non;
    }

    // ボスかどうかを判断する
    public bool IsBoss()
    {
        // target and rare count as bosses here. HitCircle, HitData and IsDrawWeak still allow weak
        // points only for the boss type itself.
        return (_enemyType == eEnemyType.target) || (_enemyType == eEnemyType.rare) || (_enemyType == eEnemyType.boss);
    }

    // 敵の種別を得る
    public eEnemyType GetEnemyType()
    {
        return _enemyType;
    }

    // 画面内にいるかどうかを判断する
    public bool IsOnScreen()
    {
        return (_flg & (int)eCmnFlg.onScreen) != 0;
    }

    // エリア内にいるかどうかを判断する
    public bool IsOnArea()
    {
        return (_flg & (int)eCmnFlg.onArea) != 0;
    }

    // HPの最小値をセットする
    public void SetHpMin(int hpMin)
    {
        _hpMin = hpMin;
    }

    // ダメージ
    public virtual int Damage(int hpNo, int damage, int objectID, eAttackType attackType)
    {
        // 各部位のHPが0だったら、HPを加算しない
        if (_hp[hpNo].GetRate() > 0f)
        {
            // HPの最小値が指定されている場合は
            if (_hpMin > 0)
            {
                // ダメージを与えた後のHPが最小値以下だったら
                if (_hp[hpNo].GetNow() - damage <= _hpMin)
                {
                    // 最小値にHPを変化させる
                    _hp[hpNo].Add(_hpMin - _hp[hpNo].GetNow(), 0f);
                }
                else
                {
                    // With _hpMin set and the result staying above it, the full damage applies.
                    // For example, HP 50, minimum 10 and damage 30 gives 20. Damage 45 takes the
                    // other branch and adds 10 - 50, leaving HP at exactly 10.
                    _hp[hpNo].Add(-damage, 0f);     // 回復させるものでHPがMAXの時はダメージにならなかったので回復効果を取る
                }
            }
            else
            {
                // Negative damage passes through this same Add as a positive amount, so a heal
                // uses this path.
                _hp[hpNo].Add(-damage, 0f);     // 回復させるものでHPがMAXの時はダメージにならなかったので回復効果を取る
            }
        }

        // This branch also runs when the part's HP was already at zero and left unchanged, so a
        // destroyed part still plays the hit or heal reaction.
        if (damage < 0)
        {
            (CsoundManagerCri.Instance as CsoundManager).Play(85, false);

            // The animation clock restarts only when the kind of animation changes, so repeated
            // heals during an ongoing pulse do not restart it.
            if (_anim.anim != eAnim.heal)
            {
                _anim.anim = eAnim.heal;
                _anim.time = 0f;
            }
        }
        else
        {
            // Repeated hits during a damage bounce keep the current bounce running instead of
            // restarting it.
            if (_anim.anim != eAnim.damage)
            {
                _anim.anim = eAnim.damage;
                _anim.time = 0f;
            }
        }

        // Returns the damage as it was passed in, not the HP actually removed after the minimum
        // clamp or the zero-HP skip.
        return damage;
    }

    // 部位の座標を得る
    public Vector3 GetRegionPos(int hpNo)
    {
        Vector3 regionPos = Vector3.zero;

        // hpNo 0 is the body and uses the object's position. hpNo n reads part n-1 from the model,
        // matching the layout of _hp.
        if (_modelCtrl == null || hpNo == 0)
        {
            regionPos = GetPosition();
        }
        else
        {
            int regionNo = hpNo - 1;
            regionPos = _modelCtrl.GetRegionPos(regionNo);
        }

        return regionPos;
    }

    // ボーンの座標を得る
    public Vector3 GetBonePos(int boneID)
    {
        Vector3 bonePos = Vector3.zero;

        // Without a model this returns the world origin, not the object's position.
        if (_modelCtrl != null)
        {
            bonePos = _modelCtrl.GetBonePos(boneID);
        }

        return bonePos;
    }

    // 耐久値回復
    public void RecoveryDurable(float rate = 1.0f)
    {
        // Adds rate times the maximum, truncated to int, and caps the result at the maximum. For
        // example, max 100, current 30 and rate 0.25 gives 55.
        int max = _durable.GetMax();
        int durable = _durable.GetNow()+ (int)((float)max * rate);

        if (durable > max)
        {
            durable = max;
        }

        _durable.SetNow(durable);
    }

    // エネルギー回復
    public void RecoveryEnergy(float rate)
    {
        // Same arithmetic as RecoveryDurable, applied to energy. For example, max 200, current 190
        // and rate 0.1 gives 210, which is capped to 200.
        int max = _energy.GetMax();
        int energy = _energy.GetNow()+ (int)((float)max * rate);

        if (energy > max)
        {
            energy = max;
        }

        _energy.SetNow(energy);
    }

    // HP回復
    public void RecoveryHp(float rate = 1.0f)
    {
        // Only the body gauge at index 0 recovers. Part gauges are not touched.
        int max = _hp[0].GetMax();
        int hp = _hp[0].GetNow() + (int)((float)max * rate);

        if (hp > max)
        {
            hp = max;
        }

        _hp[0].SetNow(hp);
    }

    // MP回復
    public void RecoveryMp(float rate)
    {
        // Same arithmetic as the other Recovery methods, applied to MP.
        int max = _mp.GetMax();
        int mp = _mp.GetNow() + (int)((float)max * rate);

        if (mp > max)
        {
            mp = max;
        }

        _mp.SetNow(mp);
    }

    // マスターIDを得る
    public int GetMasterID()
    {
        return _param.masterID;
    }

    // レベルを得る
    public int GetLevel()
    {
        return _param.level;
    }
    
    // オブジェクトIDをセットする
    public void SetObjectID(int objectID)
    {
        _objectID = objectID;
    }

    // オブジェクトIDを得る
    public int GetObjectID()
    {
        return _objectID;
    }

    // ビューIDをセットする
    public void SetViewID(int viewID)
    {
        _viewID = viewID;
    }

    // ビューIDを得る
    public int GetViewID()
    {
        return _viewID;
    }

    // 向きを得る
    public float GetDegree()
    {
        return _degree;
    }

    // 攻撃力を得る
    public virtual int GetStrength(int strNo)
    {
        // Returns 0 when the parameter has no strength table. strNo must be a valid index into the
        // table when one exists.
        int str = 0;

        if (_param.str != null)
        {
            str = _param.str[strNo];
        }

        return str;
    }

    // クリティカル率を得る
    public int GetCritical(int strNo)
    {
        int crit = 0;

        if (_param.critical != null)
        {
            crit = _param.critical[strNo];
        }

        return crit;
    }

    // クリティカル率の分母を得る
    public int GetCriticalDeno(int strNo)
    {
        int crit = 0;

        if (_param.criticalDeno != null)
        {
            crit = _param.criticalDeno[strNo];
        }

        return crit;
    }

    // ヒット数を得る
    public int GetHitCount(int strNo)
    {
        // Falls back to one hit when the table is missing, the index is out of range or the entry
        // is 0.
        int hitCount = 1;

        if (_param.hitCount != null && strNo >= 0 && strNo < _param.hitCount.Length && _param.hitCount[strNo] != 0)
        {
            hitCount = _param.hitCount[strNo];
        }

        return hitCount;
    }

    // 防御力を得る
    public virtual int GetDefence()
    {
        return _param.def;
    }

    // 魚の種別番号を得る
    public int GetFishType()
    {
        return _param.type;
    }

    // 属性を得る
    public virtual int[] GetElement()
    {
        return _param.element;
    }

    // 特技を得る
    public virtual int[] GetAbilityID()
    {
        return _param.abilityID;
    }

    // 振り子を初期化する
    public void ClearPendulum()
    {
        _pendulum.degree = 0f;
        _pendulum.time = 0f;
        _pendulum.rate = 0f;
        _pendulum.gauge = 0f;
        _pendulum.multi = 0f;
        _pendulum.speed = 0f;
        _pendulum.step = 0;
        _pendulum.stepNext = 0;
        _pendulum.stepMax = 0;
        // -1 makes step growth follow the stepMax rule and removes the hold-after-release period
        // in Run.
        _pendulum.stepLimit = -1;
        _pendulum.distance = 0f;
        _pendulum.stepUpDistance = 0f;
    }

    // 振り子の距離を得る
    public float GetPendulumLength()
    {
        // Run grows a partner's orbit radius from twice the partner's own radius at rate 0 up to
        // this length at rate 1.
        return 200f;    // ペラの直径
    }

    // 振り子の倍率を得る
    public float GetPendulumRate()
    {
        return _pendulum.rate;
    }

    // 振り子のゲージを得る
    public float GetPendulumGauge()
    {
        return _pendulum.gauge;
    }

    // 振り子のスピードを得る
    public float GetPendulumSpeed()
    {
        return _pendulum.speed;
    }

    // 振り子のステップを得る
    public int GetPendulumStep()
    {
        return _pendulum.step;
    }

    // ステップの最大値をセットする
    public void SetPendulumStepMax(int step)
    {
        _pendulum.stepMax = step;
    }

    // ステップの上限値をセットする
    public void SetPendulumStepLimit(int step)
    {
        _pendulum.stepLimit = step;
    }

    // 弱点属性を得る
    public int[] GetWeakElement()
    {
        return _param.weakElementID;
    }

    // 体当たりダメージを得る
    public int GetTouchDamage()
    {
        return _param.touchDamage;
    }

    // 体当たりスピードを得る
    public float GetTouchSpeed()
    {
        return _param.touchSpeed;
    }

    // 連結番号をセットする
    public void SetPartnerNo(int partnerNo)
    {
        _partnerNo = partnerNo;
    }

    // 連結パートナーをセットする
    public int SetPartner(Cobject partner)
    {
        int i;
        // Returns the slot index used, or -1 when the object is already a partner or all three
        // slots are full. Registering also records the object in _partnerOld.
        int ret = -1;
        bool duplex = false;

        // すでに存在するかチェックする
        for (i = 0; i < _partner.Length; i++)
        {
            // Passing null matches any empty slot as a duplicate, so nothing is registered and -1
            // is returned.
            if (_partner[i] == partner)
            {
                duplex = true;
                break;
            }
        }

        // 存在しなかった場合は、登録する
        if (!duplex)
        {
            for (i = 0; i < _partner.Length; i++)
            {
                if (_partner[i] == null)
                {
                    _partner[i] = partner;
                    _partnerOld[i] = partner;
                    ret = i;
                    break;
                }
            }
        }

        return ret;
    }

    // 連結パートナー(退避用)を得る
    public Cobject[] GetPartnersOld()
    {
        return _partnerOld;
    }

    // 連結パートナーをクリアする
    public void ClearPartner(Cobject partner)
    {
        // Clears only the first matching slot and leaves _partnerOld as it was.
        for (int i = 0; i < _partner.Length; i++)
        {
            if (_partner[i] == partner)
            {
                _partner[i] = null;
                break;
            }
        }
    }

    // 連結パートナーをすべてクリアする
    public void ClearPartnerAll()
    {
        // _partnerOld is kept, so GetPartnersOld still lists the previous partners.
        for (int i = 0; i < _partner.Length; i++)
        {
            _partner[i] = null;
        }
    }

    // 連結パートナーの数を得る
    public int GetPartnerCount()
    {
        // Only partners that IsTarget accepts are counted, so dead partners drop out of the
        // spacing in GetPendulumDegree.
        int i;
        int count = 0;

        for (i = 0; i < _partner.Length; i++)
        {
            if (_partner[i] != null && _partner[i].IsTarget())
            {
                count++;
            }
        }

        return count;
    }

    // 衝撃フラグをセットする
    public void SetImpact(bool impact)
    {
        if (impact)
        {
            _flg |= (int)eCmnFlg.impact;
        }
        else
        {
            _flg &= ~(int)eCmnFlg.impact;
        }
    }

    // 連結フラグをセットする
    public void SetConnect(bool connect)
    {
        if (connect)
        {
            _flg |= (int)eCmnFlg.connect;
        }
        else
        {
            _flg &= ~(int)eCmnFlg.connect;
        }
    }

    // 連結フラグを得る
    public bool IsConnect()
    {
        return ((_flg & (int)eCmnFlg.connect) != 0);
    }

    // 投げ飛ばされるフラグをセットする
    public void SetThrow(bool throww)
    {
        if (throww)
        {
            _flg |= (int)eCmnFlg.throww;
        }
        else
        {
            _flg &= ~(int)eCmnFlg.throww;
        }
    }

    // 振り子の角度を得る
    public float GetPendulumDegree(int partnerNo)
    {
        // Partners are spread evenly around the leader. With 3 live partners and a base angle of
        // 10, partner 2 gets 10 + 120 × 2 - 90 = 160. With one partner or none, partnerNo is
        // ignored.
        float degree = _pendulum.degree;
        int partnerCount = GetPartnerCount();

        if (partnerCount > 1)
        {
            float spaceDeg = 360f / (float)partnerCount;
            degree += spaceDeg * partnerNo;
        }

        degree -= 90f;  // 上が-90度になっているため

        return degree;
    }

    // 等速の設定フラグをセットする
    public void SetUniform(bool uniform)
    {
        if (uniform)
        {
            _flg |= (int)eCmnFlg.uniform;
        }
        else
        {
            _flg &= ~(int)eCmnFlg.uniform;
        }
    }

    // バーストするかセットする
    public virtual void SetBurst(float burst)
    {
        // ThrowPartner passes the pendulum gauge plus step here, so a burst partner carries a
        // value of 1 or more.
        _burst = burst;
    }

    // バーストビームかどうか判定する
    public bool IsBurst()
    {
        // A full gauge or at least one step at throw time makes this true.
        return (_burst >= 1f);
    }

    // 攻撃フラグをセットする
    public void SetShot(bool shot, bool skill = false)
    {
        // 飛び道具攻撃フラグ
        if (shot)
        {
            // Both flags are written on every call, so SetShot(true) with the default also clears
            // the skill flag.
            _flg |= (int)eCmnFlg.shot;
        }
        else
        {
            _flg &= ~(int)eCmnFlg.shot;
        }

        // スキル攻撃フラグ
        if (skill)
        {
            _flg |= (int)eCmnFlg.skill;
        }
        else
        {
            _flg &= ~(int)eCmnFlg.skill;
        }
    }

    // ヒットストップフラグをセットする
    public void SetHitStop(bool hitStop)
    {
        if (hitStop)
        {
            _flg |= (int)eCmnFlg.hitStop;
        }
        else
        {
            _flg &= ~(int)eCmnFlg.hitStop;
        }
    }

    // ヒットストップフラグを得る
    public bool IsHitStop()
    {
        return (_flg & (int)eCmnFlg.hitStop) != 0;
    }

    // 反発フラグをセットする
    public void SetRepel(bool repel)
    {
        if (repel)
        {
            _flg |= (int)eCmnFlg.repel;
        }
        else
        {
            _flg &= ~(int)eCmnFlg.repel;
        }
    }

    // 反発フラグを得る
    public bool IsRepel()
    {
        return ((_flg & (int)eCmnFlg.repel) != 0);
    }

    // 出現座標をセットする
    public void SetBornPos(Vector3 bornPos)
    {
        _bornPos = bornPos;
    }

    // 出現座標を得る
    protected Vector3 GetBornPosition()
    {
        return _bornPos;
    }

    // スケールをセットする
    public void SetScale(float scale)
    {
        // The raw value stays in _scaleBase for the hit data. _scale, used by radii, the GUI and
        // GetObjScale, is 0.66 of it; for example, 1.5 gives 0.99.
        _scaleBase = scale;
        _scale = _scaleBase * 0.66f;    // 300px基準で300pxの画像に対して180pxだったので1.0だった表示を0.66に変更

        if (_hitRes != null)
        {
            // The hit data is scaled relative to the scale it was authored at. A base of 2 on hit
            // data authored at 0.5 gives a local scale of 4. Calls made before InitHit skip this,
            // and InitHit applies the same formula itself.
            scale = _scaleBase / _hitRes.scale;
            _hitRes.gameObject.transform.localScale = new Vector3(scale, scale, scale);
        }
    }

    // 元のスケールを得る
    public float GetBaseScale()
    {
        return _scaleBase;
    }

    // 深さをセットする
    public void SetDepth(float depth)
    {
        _depth = depth;
    }

    // アニメをセットする
    public void SetAnim(eAnim anim)
    {
        // Restarts the clock even when the same animation is already playing, unlike Damage.
        _anim.anim = anim;
        _anim.time = 0f;
    }

    // デバフレベルをセットする
    public void SetDebuffLevel(int debuffLevel)
    {
        _debuffLevel = debuffLevel;
        // Maps level 1 to 100 onto a growth of 0 to 1: level 1 gives 0, 50 gives 49/99 ≈ 0.49 and
        // 100 gives 1. Levels below 1 clamp to 0. It writes into _param, so InitParam must come
        // first.
        _param.debuffGrowth = (float)(_debuffLevel - 1) / 99f;

        if (_param.debuffGrowth < 0f)
        {
            _param.debuffGrowth = 0f;
        }
    }
    
    // デバフレベルを得る
    public int GetDebuffLevel()
    {
        return _debuffLevel;
    }

    // デバフの成長値を得る
    public float GetDebuffGrowth()
    {
        return _param.debuffGrowth;
    }

    // ボディスプライトを初期化する
    public virtual void InitBodySprite(Sprite sprite)
    {
    }

    // AEの初期化をおこなう
    public virtual void InitAe(CgameObjectRes res)
    {
        // The copy is parented under this object without keeping world position, and the delGui
        // flag makes Term destroy it later.
        _modelGui = Instantiate(res.ae);
        _modelGui.transform.SetParent(gameObject.transform, false);
        _flg |= (int)eCmnFlg.delGui;
    }

    // 3Dの初期化をおこなう
    public virtual void InitModel(CgameObjectRes res)
    {
        // Builds the 3D model and derives, for each attack slot, the occurrence positions, part
        // links and duration from the action sequence. Actions that reference an emitter read its
        // shot time, so InitEmitter must come before this. Enemy type and scale should also be set
        // first, because offsets use GetObjScale.
        _modelCtrl = Instantiate(res.model);
        _modelCtrl.SetModelNo(0);
        _modelCtrl.SetAnimController(res.motion);

        if (res.material != null)
        {
            _modelCtrl.SetMaterial(res.material);
        }

        _modelCtrl.transform.SetParent(gameObject.transform, false);

        int i;

        // res.attack is indexed by slot number, so when present it needs at least five entries.
        for (i = 0; i < _attackInfo.Length; i++)
        {
            if (res.attack != null)
            {
                _attackInfo[i].routeNo = res.attack[i].routeNo;
                _attackInfo[i].routeTime = res.attack[i].routeTime;
                _attackInfo[i].attackType = res.attack[i].attackType;
            }
        }

        // 攻撃発生情報を格納する
        if (res.seq != null)
        {
            _modelCtrl.InitSeq(res.seq, this);

            // The model is scaled to 170 in x and y and 5 in z before bone positions are read, so
            // occurrence offsets are measured at that scale. Animation later uses the same 170
            // base.
            Vector3 campos = Vector3.one;
            campos *= 170f;
            campos.z = 5f;
            _modelCtrl.SetScale(campos);
            _modelCtrl.UpdateTransform();

            for (i = 0; i < res.seq.action.Length; i++)
            {
                // 攻撃モーション発生
                if ((res.seq.action[i].motionID >= 4 && res.seq.action[i].motionID < 14)
                    && (int)res.seq.action[i].seqID == 0)
                {
                    // Motions 4 to 13 with sequence ID 0 are attack motions, two per slot. Motions
                    // 4 and 5 map to slot 0, and 12 and 13 map to slot 4.
                    int atkNo = (res.seq.action[i].motionID - 4) / 2;
                    Vector3 pos = Vector3.zero;

                    // Bone positions are taken relative to the object. Without a valid bone, the
                    // offset starts at zero.
                    if (res.seq.action[i].boneID != -1 && _modelCtrl.bones != null && _modelCtrl.bones[res.seq.action[i].boneID] != null)
                    {
                        pos = _modelCtrl.bones[res.seq.action[i].boneID].transform.position - gameObject.transform.position;
                    }

                    // Both offsets scale with GetObjScale, which depends on enemy type.
                    pos += res.seq.action[i].offs * GetObjScale();
                    pos += res.seq.action[i].counterOffs * GetObjScale();
                    _attackInfo[atkNo].occur[_attackInfo[atkNo].occurCount].pos = pos;

                    // An occurrence with no part marks the whole slot as always available.
                    if (res.seq.action[i].regionNo != -1)
                    {
                        _attackInfo[atkNo].occur[_attackInfo[atkNo].occurCount].regionNo = res.seq.action[i].regionNo;
                        _attackInfo[atkNo].regionCount++;
                    }
                    else
                    {
                        _attackInfo[atkNo].always = true;
                    }

                    _attackInfo[atkNo].occur[_attackInfo[atkNo].occurCount].drawCount = res.seq.action[i].drawCount;
                    // 発生タイミング

                    float time = res.seq.action[i].start;

                    // Projectile occurrences add the emitter's shot time to their start.
                    if (res.seq.action[i].dataNo != -1)
                    {
                        CshotEmitter emitter = GetEmitter(res.seq.action[i].dataNo);
                        time += emitter.GetShotTime();
                    }

                    // アクションが数値を参照している時
                    float motionFrame = 0f;

                    // Motion length in seconds is the frame count divided by the application frame
                    // rate, plus the action's own time.
                    if (_modelCtrl.motionFrame != null && res.seq.action[i].motionID < _modelCtrl.motionFrame.Length)
                    {
                        motionFrame = _modelCtrl.motionFrame[res.seq.action[i].motionID] / Capplication.frameRate;
                    }

                    motionFrame += res.seq.action[i].time;

                    // 待機かどうか
                    if (!_modelCtrl.IsAttack(res.seq.action[i].motionID))
                    {
                        // For motions that are not attacks, the start is moved back by one motion
                        // length.
                        time -= motionFrame;
                    }

                    if (res.seq.action[i].count > 1)
                    {
                        // Repeated actions add one motion length per extra repeat. For example,
                        // count 3 with a 0.5 s motion adds 1 s.
                        time += (motionFrame * (float)(res.seq.action[i].count - 1));
                    }

                    // 一点型は動かさないので1秒プラスする
                    if (_attackInfo[atkNo].attackType == 1)
                    {
                        time += 1f;
                    }

                    // The slot keeps the largest time over all of its occurrences.
                    if (_attackInfo[atkNo].timeMax < time)
                    {
                        _attackInfo[atkNo].timeMax = time;
                    }

                    // The count advances after the write, so it always points at the next free
                    // occurrence entry.
                    _attackInfo[atkNo].occurCount++;
                }
            }
        }
    }

    // 使わない攻撃を決める
    public void SetAttackBan(int[] ban)
    {
        // null leaves the current list and flags unchanged. Numbers outside the five slots are
        // skipped. Flags set by earlier calls are never cleared here.
        if (ban == null)
        {
            return;
        }

        _ban = ban;

        int i;

        for (i = 0; i < ban.Length; i++)
        {
            int no = ban[i];

            if (no < 0 || no >= _attackInfo.Length)
            {
                continue;
            }

            _attackInfo[no].ban = true;
        }
    }

    // 使わない攻撃パターンを得る
    public int[] GetBan()
    {
        return _ban;
    }

    // 攻撃禁止かどうか
    public bool IsAttackBan(int attackNo)
    {
        // attackNo must be a slot index from 0 to 4.
        return _attackInfo[attackNo].ban;
    }

    // 攻撃可能かどうか
    public bool IsAttack(int attackNo)
    {
        // Without a model there are no parts, so any attack is allowed, including banned ones.
        if (_modelCtrl == null)
        {
            return true;
        }

        // 攻撃禁止だったら無効
        if (_attackInfo[attackNo].ban)
        {
            return false;
        }

        if (_attackInfo[attackNo].regionCount == 0)
        {
            return true;
        }

        if (_attackInfo[attackNo].always)
        {
            return true;
        }

        int i;
        byte num = 0;

        // Counts occurrences whose part is broken. For example, an attack from two parts stays
        // usable while one of them is intact (1 < 2) and stops when both break.
        for (i = 0; i < _attackInfo[attackNo].occur.Length; i++)
        {
            if (_attackInfo[attackNo].occur[i].regionNo != -1)
            {
                if (_modelCtrl.IsRegionBroken(_attackInfo[attackNo].occur[i].regionNo))
                {
                    num++;
                }
            }
        }

        return (num < _attackInfo[attackNo].regionCount);
    }

    // パーツ番号が最小値かどうかを得る
    public bool IsMinimumRegionNo(int attackNo, int occurNo)
    {
        // With part -1 the result is always true, because no part number of 0 or more is smaller
        // than -1. Otherwise it is true only when no occurrence of the attack uses a lower part
        // number.
        int no = _attackInfo[attackNo].occur[occurNo].regionNo;
        bool valid = true;

        for (int i = 0; i < _attackInfo[attackNo].occur.Length; i++)
        {
            if (_attackInfo[attackNo].occur[i].regionNo != -1)
            {
                if (_attackInfo[attackNo].occur[i].regionNo < no)
                {
                    valid = false;
                }
            }
        }

        return valid;
    }

    // 行動コストを得る
    public int GetCost(int attackNo)
    {
        return _attackInfo[attackNo].cost;
    }

    // 行動コストを得る
    public int GetAttackCost(int attackNo)
    {
        // 攻撃コストを得る
        int cost = _attackInfo[attackNo].cost;

        // 行動タイプによって強制的に無効にする
        if (_param.turn != null && _param.turn[attackNo] == 0)
        {
            // 特技
            cost = 255; // 待機しないように255にする
        }

        // インターバルによって強制的に無効にする
        if (_param.interval != null && _param.interval[attackNo] == 0)
        {
            // 特技
            cost = 255; // 待機しないように255にする
        }

        // A turn or interval entry of 0 forces the cost to 255. For example, a stored cost of 3
        // with interval 0 reads as 255. Otherwise the stored cost is returned unchanged.
        return cost;
    }

    // 行動コストをセットする
    public void SetAttackCost(int attackNo, int cost)
    {
        _attackInfo[attackNo].cost = cost;
    }

    // 行動コストを増減させる
    public void AddAttackCost(int cost)
    {
        // Shifts every slot, banned ones included, by the same amount. Negative values count down.
        for (int i = 0; i < _attackInfo.Length; i++)
        {
            _attackInfo[i].cost += cost;
        }
    }

    // 行動コストをリセットする
    public void ResetAttackCost(int attackNo)
    {
        // Without an interval table the cost keeps its current value.
        if (_param.interval != null)
        {
            _attackInfo[attackNo].cost = _param.interval[attackNo];
        }
    }

    // 発生数を得る
    public int GetOccurCount(int attackNo)
    {
        return _attackInfo[attackNo].occurCount;
    }

    // 描画数のカウントをするかどうか得る
    public bool IsOccur(int attackNo, int occurNo)
    {
        return _attackInfo[attackNo].occur[occurNo].drawCount;
    }

    // 発生位置を得る
    public Vector3 GetOccurPos(int attackNo, int occurNo)
    {
        return _attackInfo[attackNo].occur[occurNo].pos;
    }

    // 3Dコントローラを得る
    public CmodelCtrl GetModel()
    {
        return _modelCtrl;
    }

    // データを初期化
    public virtual void InitParam(ref CobjectParam param)
    {
        // Init sets _param to null and Get* methods read it, so this must come before them. _param
        // refers to the caller's object, which SetDebuffLevel, SetRadius and SetRadiusOffset then
        // write into.
        _param = param;

        int i;

        // Fills only as many HP gauges as the parameter lists, which can be at most six. The
        // remaining gauges keep their Init values.
        for (i = 0; i < _param.hp.Length; i++)
        {
            _hp[i].SetNow(_param.hp[i]);
            _hp[i].SetMax(_param.hp[i]);
        }

        // MP and energy start empty, while HP and durability start full.
        _mp.SetNow(0);
        _mp.SetMax(_param.mp);

        _durable.SetNow(_param.durable);
        _durable.SetMax(_param.durable);

        _energy.SetNow(0);
        _energy.SetMax(_param.energy);

        _anim.wait.height = Random.Range(2f, 3f);
        _anim.wait.cycle = Random.Range(1f, 5f);

        // turn seeds each slot's starting cost and can list at most five entries.
        if (_param.turn != null)
        {
            for (i = 0; i < _param.turn.Length; i++)
            {
                _attackInfo[i].cost = _param.turn[i];
            }
        }
    }

    // 飛び道具情報の初期化
    public void InitEmitter(CshotEmitter[] emitter)
    {
        // null or empty input keeps the previous emitters. Otherwise each entry is copied under
        // this object and given its object ID, so SetObjectID should come first.
        if (emitter == null || emitter.Length == 0)
        {
            return;
        }

        _emitter = new CshotEmitter[emitter.Length];

        for (int i = 0; i < emitter.Length; i++)
        {
            _emitter[i] = null;

            if (emitter[i] != null)
            {
                _emitter[i] = Instantiate(emitter[i]);
                _emitter[i].gameObject.transform.SetParent(gameObject.transform, false);
                _emitter[i].SetObjectID(GetObjectID());
            }
        }
    }

    // 飛び道具を得る
    public CshotEmitter GetEmitter(int emitterNo)
    {
        CshotEmitter emitter = null;

        // Out-of-range or negative numbers return null, as does a slot whose source entry was
        // null.
        if (_emitter != null && emitterNo >= 0 && emitterNo < _emitter.Length)
        {
            emitter = _emitter[emitterNo];
        }

        return emitter;
    }

    // エフェクト情報の初期化
    public void InitEffect(CgameObjectRes res)
    {
        // Keeps a reference to the resource's array rather than copies, and leaves any earlier
        // array in place when the new one is empty.
        if (res.effect == null || res.effect.Length == 0)
        {
            return;
        }

        _effect = res.effect;
    }

    // 当たり情報の初期化
    public void InitHit(ChitRes hitRes)
    {
        // The copy starts with the always setting off and is scaled from _scaleBase. SetScale
        // keeps that scale up to date afterwards.
        _hitRes = Instantiate(hitRes);
        _hitRes.SetAlways(false);
        _hitRes.gameObject.transform.SetParent(gameObject.transform, false);

        float hitscale = _scaleBase / _hitRes.scale;
        _hitRes.gameObject.transform.localScale = new Vector3(hitscale, hitscale, hitscale);
    }

    // ルート情報の初期化
    public void InitRoutes(Cbezier[] routes)
    {
        if (routes == null || routes.Length == 0)
        {
            return;
        }

        _routes = new Cbezier[routes.Length];

        for (int i = 0; i < routes.Length; i++)
        {
            _routes[i] = null;

            if (routes[i] != null)
            {
                _routes[i] = Instantiate(routes[i]);
                _routes[i].gameObject.transform.SetParent(gameObject.transform, false);
                // Each copy builds its own points, so routes can be sampled with GetPosition.
                _routes[i].CreatePoint();
            }
        }
    }

    // SE情報の初期化
    public void InitSe(CsoundResourcesCri se)
    {
        _se = se;
    }

    // 当たり判定の数を得る
    public int GetRadiusCount()
    {
        int count = 0;

        // Returns 0 before InitParam has run.
        if (_param != null)
        {
            count = _param.radius.Length;
        }

        return count;
    }

    // 当たり判定の半径をセットする
    public void SetRadius(float[] radius)
    {
        if (_param != null)
        {
            _param.radius = radius;
        }
    }

    // 当たり判定の半径を得る
    public float GetRadius(int radiusNo = 0)
    {
        float radius = 0f;

        if (_param != null)
        {
            // Scaled by both the display scale and the depth scale. For example, radius 100,
            // _scale 0.66 and depth scale 0.5 give 33.
            radius = _param.radius[radiusNo] * _scale * _depthScale;
        }

        return radius;
    }

    // 奥行きスケールを含まない当たり判定の半径を得る
    public float GetRadius2(int radiusNo = 0)
    {
        float radius = 0f;

        if (_param != null)
        {
            // Leaves out the depth scale, so the radius stays the same at any depth.
            radius = _param.radius[radiusNo] * _scale;
        }

        return radius;
    }

    // 当たり判定の半径のオフセットをセットする
    public void SetRadiusOffset(Vector3[] offs)
    {
        if (_param != null)
        {
            _param.offs = offs;
        }
    }

    // 当たり判定の半径のオフセットを得る
    public Vector3 GetRadiusOffset(int radiusNo)
    {
        Vector3 offs = Vector3.zero;

        if (_param != null)
        {
            // Offsets shrink with depth just like GetRadius, so circles keep their places relative
            // to the sprite.
            offs = _param.offs[radiusNo] * _scale * _depthScale;
        }

        return offs;
    }

    // 移動目標を決めるのに使うスケールを得る
    public float GetObjScale()
    {
        // For example, a _scale of 1 gives 0.7 for a non-enemy, 0.45 for an ordinary enemy, and
        // the full 1 for target, rare or boss.
        float size = _scale; // 大きさ

        // 雑魚だったら少しだけ暴れる
        if (!IsEnemy())
        {
            size *= 0.7f;
        }
        else if (!IsBoss())
        {
            size *= 0.45f;
        }

        return size;
    }

    // WAVEの数をセットする
    public void SetWaveCount(int waveCount)
    {
        _waveCount = waveCount;
    }

    // WAVEの数を得る
    public int GetWaveCount()
    {
        return _waveCount;
    }

    // ルートを再生する
    public void PlayRoute(int index, float timeMax, float delay = 0f, bool loop = false, float startTime = 0f, bool reverseX = false, bool reverseY = false, bool swap = false)
    {
        // Does nothing when no routes were set up. Indices wrap, so with 3 routes index 4 plays
        // route 1.
        if (_routes == null)
        {
            return;
        }

        index %= _routes.Length;

        // ひとつ前のルートを退避させる
        if (swap)
        {
            // With swap set, the current route is kept so it resumes after this one. Without it,
            // any saved route is dropped.
            _sr = _lr;
        }
        else
        {
            _sr.index = -1;
        }

        // ルートをセットする
        _lr.index = index;
        _lr.count = 0;
        _lr.time = startTime;
        _lr.timeMax = timeMax;
        _lr.delay = delay;
        _lr.pause = false;
        _lr.reverseX = reverseX;
        _lr.reverseY = reverseY;

        // 開始位置を記憶する
        float time = Clerp.Lerp(_lr.time - _lr.delay, _lr.timeMax);
        // The curve is sampled at the starting time so the object does not jump. _lr.start becomes
        // the current position minus that sample, and CalcRoute adds it back each frame.
        Vector3 start = _routes[_lr.index].GetPosition(time);

        if (_lr.reverseX)
        {
            start.x *= -1f;
        }

        if (_lr.reverseY)
        {
            start.y *= -1f;
        }

        _lr.start = GetPosition() - start;
        _lr.loop = loop;
    }

    // ルートのオフセットを補正する
    protected void RouteOffset(Vector3 offs)
    {
        _lr.start += offs;
    }

    // ルートを一時停止する
    protected void PauseRoute(bool pause)
    {
        _lr.pause = pause;
    }

    // ルート再生が終わった時のトリガー
    protected virtual void RouteEndTrigger()
    {
    }

    // ルートの計算をおこなう
    protected void CalcRoute(ref Vector3 start, ref Vector3 end, float update)
    {
        // 一時停止中だったら無視
        if (_lr.pause)
        {
            // While paused the route neither moves nor advances its time, and end keeps the value
            // passed in.
            return;
        }

        // 開始までの時間を還す
        float delayTime = _lr.time - _lr.delay;

        // During the delay the time clamps to 0, so the object holds at the curve's start.
        if (delayTime < 0f)
        {
            delayTime = 0f;
        }

        float time;

        if (_lr.loop)
        {
            // Looping keeps only the fractional part. For example, 7 s into a 3 s route gives 2.33
            // - 2 = 0.33.
            time = (float)delayTime / (float)_lr.timeMax;
            time -= (int)time;
        }
        else
        {
            time = Clerp.Lerp(delayTime, _lr.timeMax);
        }

        // 現在地を求める
        Vector3 pos = _routes[_lr.index].GetPosition(time);

        if (_lr.reverseX)
        {
            pos.x *= -1f;
        }

        if (_lr.reverseY)
        {
            pos.y *= -1f;
        }

        // The reversed sample is added to the stored offset, giving the absolute target position
        // for this frame.
        end = _lr.start + pos;

        // 時間を進める
        _lr.time += update;

        // ルート終了判定
        if (!_lr.loop && delayTime > _lr.timeMax)
        {
            // The end is detected when the elapsed time from before this frame's advance exceeds
            // timeMax. At that point the route is cleared and movement stops, a swapped route
            // resumes if one was saved, and then RouteEndTrigger runs.
            _lr.index = -1;
            _move.speed = 0f;

            if (_sr.index != -1)
            {
                _lr = _sr;
                _sr.index = -1;
            }

            RouteEndTrigger();
        }
        else if (update > 0f)
        {
            // 方向と速さを更新する
            _move.dir = end - start;
            _move.dir.z = 0f;
            // Speed is displacement per second. For example, 6 units in 0.02 s gives 300. The
            // direction is left unnormalized.
            _move.speed = _move.dir.magnitude / update;
        }
    }

    // ルートを再生している最中かどうか得る
    public bool IsRoute()
    {
        return (_lr.index != -1);
    }

    // 出現になっているかどうかを得る
    public bool IsBorn()
    {
        return _state == eState.born;
    }

    // 存在しているかどうかを得る
    public bool IsExist()
    {
        return _state != eState.non;
    }

    // ターゲットにすることができるかどうかを得る
    public virtual bool IsTarget()
    {
        // Objects in the born, link, wait, escape, sink, rise and appear states all count as
        // targets.
        return (_state != eState.non && _state != eState.death && _state != eState.end);
    }

    // やられているかどうかを得る
    public bool IsDeath()
    {
        return _state == eState.death;
    }

    // 完全にいなくなったかどうかを得る
    public bool IsEnd()
    {
        return _state == eState.end;
    }

    // 逃げているかどうかを得る
    public bool IsEscape()
    {
        return _state == eState.escape;
    }

    // ネスティングするかどうかを得る
    public virtual bool IsLink()
    {
        // Subclasses can narrow linking, but by default it follows IsTarget.
        return IsTarget();
    }

    // 攻撃モーションかどうかを調べる
    public virtual bool IsAttackMotion()
    {
        return false;
    }

    // ポーズをセットする
    public virtual void SetPause(bool pause)
    {
        // The pause is passed to every emitter and to the model, so they stop together with the
        // object.
        _pause = pause;

        if (_emitter != null)
        {
            for (int i = 0; i < _emitter.Length; i++)
            {
                if (_emitter[i] != null)
                {
                    _emitter[i].SetPause(_pause);
                }
            }
        }

        if (_modelCtrl != null)
        {
            _modelCtrl.SetPause(_pause);
        }
    }

    // コントロールのポーズをセットする
    public virtual void SetCtrlPause(bool pause)
    {
        _ctrlPause = pause;
    }

    // 進行速度をセットする
    public virtual void SetSpeed(float speed)
    {
        // The slow debuff halves the rate, so SetSpeed(1) under slow gives 0.5, and the emitters
        // follow. Debuffs are only read when this is called, so it has to be called again when
        // they change.
        bool slow = CdebuffManager.Instance.IsDebuff(CdebuffManager.eType.slow, GetObjectID());
        _speed = speed * (slow ? 0.5f : 1f);

        if (_emitter != null)
        {
            for (int i = 0; i < _emitter.Length; i++)
            {
                if (_emitter[i] != null)
                {
                    _emitter[i].SetSpeed(_speed);
                }
            }
        }

        if (_modelCtrl != null)
        {
            // Freeze stops only the model's animation. _speed itself stays as computed, and
            // Animation checks freeze separately.
            bool freeze = CdebuffManager.Instance.IsFreeze(GetObjectID());
            _modelCtrl.SetSpeed(freeze ? 0f : _speed);
        }
    }

    // 自分のアクティブをセットする
    public void SetActive(bool active)
    {
        _active = active;
    }

    // 自分がアクティブかどうかを得る
    public bool IsActive()
    {
        return _active;
    }

    // 強制的に倒す
    public void Kill()
    {
        // Sends a kill-type attack worth the body's maximum HP through CgameSync instead of
        // changing the state directly.
        CgameSync.Instance.Attack(eAttackType.kill, -1, _hp[0].GetMax(), 1f, null, 0, 0, 1, GetObjectID(), 0, true, GetPosition(), 1f, 0f);
    }

    // HPをセットする
    public void SetHp(int hpNo, int hp)
    {
        _hp[hpNo].SetNow(hp);
    }

    // HPを得る
    public virtual int GetHp(int hpNo = 0)
    {
        return _hp[hpNo].GetNow();
    }

    // HPの最大値を得る
    public virtual int GetHpMax(int hpNo = 0)
    {
        return _hp[hpNo].GetMax();
    }

    // HPの割合を得る
    public virtual float GetHpRate(int hpNo = 0)
    {
        return _hp[hpNo].GetRate();
    }

    // MPをセットする
    public void SetMp(int mp)
    {
        // SetNext with 0 time makes the change show at once in the graph, unlike a smoothed
        // transition.
        _mp.SetNext(mp, 0f);    // グラフで表示するので即反映!
    }

    // MPを得る
    public int GetMp()
    {
        return _mp.GetNow();
    }

    // MPの最大値を得る
    public int GetMpMax()
    {
        return _mp.GetMax();
    }

    // MPの割合を得る
    public float GetMpRate()
    {
        return _mp.GetRate();
    }

    // MPを0にする
    public void ResetMp()
    {
        _mp.SetNow(0);
    }

    // MPを加算する
    public void AddMp(int mp)
    {
        _mp.Add(mp, 0f);
    }

    // 耐久値を加算する
    public void AddDurable(int durable)
    {
        _durable.Add(durable, 0f);
    }

    // 耐久値セットする
    public void SetDurable(int durable)
    {
        _durable.SetNow(durable);
    }

    // 耐久値を得る
    public int GetDurable()
    {
        return _durable.GetNow();
    }

    // 耐久値の割合を得る
    public float GetDurableRate()
    {
        return _durable.GetRate();
    }

    // EPをセットする
    public void SetEnergy(int energy)
    {
        _energy.SetNext(energy, 0f);
    }

    // EPを加算する
    public void AddEnergy(int energy)
    {
        _energy.Add(energy, 0f);
    }

    // EPを0にする
    public void ResetEnergy()
    {
        _energy.SetNow(0);
    }

    // EPを得る
    public int GetEnergy()
    {
        return _energy.GetNow();
    }

    // EPの最大値を得る
    public int GetEnergyMax()
    {
        return _energy.GetMax();
    }

    // EPの割合を得る
    public float GetEnergyRate()
    {
        return _energy.GetRate();
    }

    // 出現開始
    public virtual void Born(float time = 1f)
    {
        // Born keeps the wait animation while in the born state.
        _anim.anim = eAnim.wait;    // 出現中でも待機アニメ
        _anim.time = 0f;
        SetState(eState.born);      // 状態を変更する
    }

    // 出現の更新処理
    protected virtual void UpdateBorn(float update)
    {
        // The base class leaves born on its first update by going straight to wait.
        Wait();
    }

    // 呼び出されてる時の初期化
    public virtual void Appear(float time, float delay)
    {
    }

    // 呼び出されてる時の更新
    public virtual void UpdateAppear(float update)
    {
    }

    // 連結開始
    public virtual void Link()
    {
        // The target point lies on a circle around the leader, with a radius of twice this
        // object's own radius, at the leader's angle for this partner number. For example, radius
        // 30 with GetPendulumDegree returning 0 puts the point 60 to the right of the leader. With
        // no leader the object lerps in place.
        Vector3 start = GetPosition();
        Vector3 end = start;

        // 主軸となるリーダーの情報を得る
        Cobject leaderObj = CobjectManager.Instance.GetObject(CobjectManager.GetLeaderObjectID());

        if (leaderObj != null)
        {
            float pendulumRadius = GetRadius(0) * 2f;
            float degree = leaderObj.GetPendulumDegree(_partnerNo);
            Quaternion rot = Quaternion.AngleAxis(degree, Vector3.forward);
            end = rot * Vector3.right * pendulumRadius;
            end += leaderObj.GetPosition();
        }

        // A 0.25 s add-mode lerp. UpdateLink waits for it to finish.
        Move(start, end, 0.25f, 0f, eLerpMode.add, false);
        SetState(eState.link);  // 状態を変更する
    }

    // 連結の更新
    protected virtual void UpdateLink(float update)
    {
        // When the lerp ends, the object goes to wait and plays the connect sound and text.
        if (!IsLerp())
        {
            Wait();
            CgionManager.Instance.Gion(GetPosition(), eGion.gashi, 50f);
            (CsoundManagerCri.Instance as CsoundManager).Play(18, false);
        }
    }

    // やられ開始
    public virtual void Death(bool drop, eAttackType attackType)
    {
        // The base class only changes state. drop and attackType are for overrides.
        SetState(eState.death); // 状態を変更する
    }

    // やられの更新
    protected virtual void UpdateDeath(float update)
    {
    }

    // 逃げる開始
    public virtual void Escape(float time)
    {
        SetState(eState.escape);
    }

    // 逃げるの更新
    protected virtual void UpdateEscape(float update)
    {
    }

    // 沈む
    public virtual void Sink()
    {
        // Depth is reset to 0 and applied first, then lerped out to 1000 over 0.25 s. CalcDepth
        // turns depth 1000 into a depth scale of 0, so the object shrinks away.
        _depth = 0f;
        CalcDepth();
        Clerp.PlayLerp(ref _ld, 0f, 1000f, 0.25f, 0f, eLerpMode.sub, false);

        // The effect is placed and scaled only when Play returns a valid id.
        int id = CeffectManager.Instance.Play(106, 0f, 0, 1);

        if (id != -1)
        {
            CeffectManager.Instance.SetPosition(id, GetPosition());
            CeffectManager.Instance.SetScale(id, GetObjScale());
        }

        (CsoundManagerCri.Instance as CsoundManager).Play(29, false);

        SetState(eState.sink);
    }

    // 沈む更新処理
    protected virtual void UpdateSink(float update)
    {
        // Only advances depth. The object stays in sink after the lerp ends until something else
        // changes its state.
        if (Clerp.IsLerp(ref _ld))
        {
            _depth = Clerp.CalcFloat(ref _ld, update);
        }
    }

    // 浮上
    public virtual void Rise(Vector3 pos, float delay)
    {
        // Moves in x and y first so the rise happens at the new spot, then lerps depth from 1000
        // back to 0 after the delay.
        SetPositionXY(pos);
        UpdateTransform();
        _depth = 0f;
        CalcDepth();
        Clerp.PlayLerp(ref _ld, 1000f, 0f, 0.25f, delay, eLerpMode.sub, false);

        SetState(eState.rise);
    }

    // 浮上更新処理
    protected virtual void UpdateRise(float update)
    {
        if (Clerp.IsLerp(ref _ld))
        {
            _depth = Clerp.CalcFloat(ref _ld, update);
        }
        else
        {
            // When the lerp is done, it plays the surfacing effect and sound and returns to wait.
            int id = CeffectManager.Instance.Play(106, 0f, 0, 1);

            if (id != -1)
            {
                CeffectManager.Instance.SetPosition(id, GetPosition());
                CeffectManager.Instance.SetScale(id, GetObjScale());
            }

            (CsoundManagerCri.Instance as CsoundManager).Play(29, false);

            Wait();
        }
    }

    // 待機開始
    public virtual void Wait()
    {
        // Also restarts the idle bob from its start.
        _anim.anim = eAnim.wait;    // 待機アニメ
        _anim.time = 0f;
        SetState(eState.wait);      // 状態を変更する
    }

    // 等速の時間をセットする
    public void SetUniformTime(float uniformTime)
    {
        _move.uniformTime = uniformTime;
    }

    // 等速の時間を加算する
    public void AddUniformTime(float uniformTime)
    {
        _move.uniformTime += uniformTime;
    }

    // 反発行動
    public virtual void Catapult(Vector3 dir, float speed, float subSpeed, float uniformTime)
    {
        // A plain Move with a sound added.
        Move(dir, speed, subSpeed, uniformTime);
        (CsoundManagerCri.Instance as CsoundManager).Play(38, false);
    }

    // 投げ行動
    public void Move(Vector3 dir, float speed, float subSpeed, float uniformTime)
    {
        // z is dropped and the direction normalized, so speed alone sets the rate. A zero vector
        // stays zero and the object does not move.
        _move.dir = dir;
        _move.dir.z = 0f;

        if (_move.dir.sqrMagnitude > 0f)
        {
            _move.dir.Normalize();
        }

        _move.speed = speed;
        _move.subSpeed = subSpeed;
        SetUniformTime(uniformTime);
    }

    // 補間移動を開始する
    public void Move(Vector3 start, Vector3 end, float timeMax, float delay, eLerpMode mode, bool loop = false, bool swap = false)
    {
        // ひとつ前の補間情報を退避させる
        if (swap)
        {
            // With swap set, the running lerp is kept and resumed by Run when this one finishes.
            _sp = _lp;
        }
        else
        {
            _sp.mode = eLerpMode.non;
        }

        // 補間情報をセットする
        Clerp.PlayLerp(ref _lp, start, end, timeMax, delay, mode, loop);
        // Seeds direction and speed from the whole path over timeMax, halved. For example, 400
        // units over 1 s gives a speed of 200.
        UpdateMoveParam(start, end, timeMax);
    }

    // 補間しているかどうかを得る
    public bool IsLerp()
    {
        return _lp.mode != eLerpMode.non;
    }

    // 移動速度をセットする
    public void SetMoveSpeed(float speed)
    {
        _move.speed = speed;
    }

    // サブスピードをセットする
    public void SetMoveSubSpeed(float subSpeed)
    {
        _move.subSpeed = subSpeed;
    }

    // 移動速度を得る
    public float GetMoveSpeed()
    {
        // Each debuff, item or gimmick manager adds its multiplier offset to 1. For example, +0.5
        // and -0.8 give 0.7. The sum is floored at 0, so the modifiers never reverse the
        // direction.
        float speed = _move.speed;

        // デバフとかの速度倍率
        float multi = 1f;

        multi += CdebuffManager.Instance.GetTypeMulti(CdebuffManager.eType.speed, GetObjectID());
        multi += CbattleItemManager.Instance.GetTypeMulti(CbattleItemManager.eType.speed, GetObjectID());
        multi += CgimmickManager.Instance.GetTypeMulti(CgimmickManager.eType.wall_stop, GetObjectID());
        multi += CgimmickManager.Instance.GetTypeMulti(CgimmickManager.eType.wall_speed, GetObjectID());
        multi += CgimmickManager.Instance.GetTypeMulti(CgimmickManager.eType.area_gravity, GetObjectID());

        if (multi < 0f)
        {
            multi = 0f;
        }

        speed *= multi;

        return speed;
    }

    // 投げられる速度を得る
    public float GetThrowSpeed()
    {
        return _param.throwSpeed;
    }

    // 止める
    public void Stop()
    {
        // Cancels lerp, route and free movement, but leaves _sp and _sr as they are.
        _lp.mode = eLerpMode.non;
        _lr.index = -1;
        _move.speed = 0f;
    }

    // 状態をセットする
    protected void SetState(eState state)
    {
        // Every state change restarts the state timer.
        _state = state;
        _time = 0f;
    }

    // 状態を得る
    protected eState GetState()
    {
        return _state;
    }

    // 壁の形状を考慮して移動
    protected virtual void CustomCollision(ref Vector3 start, ref Vector3 end, ref Vector3 dir, float update)
    {
    }

    // 当たり判定をする
    public bool HitCircle(ref Vector3 start, ref Vector3 end, float radius, ref CgameUtility.sColl[] coll, ref byte[] hit, bool inner = false, bool always = false, bool weak = false)
    {
        // 判定しない
        if (!IsTarget() || !IsOnScreen())
        {
            // Sweeps a circle of the given radius from start to end against the body circle and,
            // for bosses with weak set, against each live drawn part. Results go into coll, slot 0
            // for the body and n+1 for part n. Unless always is set, the hit bits for this
            // object's ID are also set.
            return false;
        }

        // あたり判定しない
        if (IsNoHit())
        {
            return false;
        }

        if (_enemyType != eEnemyType.boss)
        {
            // Only the boss type keeps weak-point testing.
            weak = false;
        }

        int i;
        int no = GetObjectID();
        bool result = false;

        // All result flags are cleared first, so slots from earlier calls do not report as hits.
        for (i = 0; i < coll.Length; i++)
        {
            coll[i].flg = false;
        }

        // 本体
        if (always || (hit[no] & 0x01) == 0)
        {
            // The radii add up. For example, a shot of radius 20 hits a body of radius 50 within
            // 70.
            if (CgameUtility.CollCircle(start, end, GetPosition(), radius + GetRadius(0), ref coll[0], inner))
            {
                coll[0].type = Chit.eType.main;
                result = true;

                if (!always)
                {
                    hit[no] |= 0x01;
                }
            }
        }

        // 弱点
        if (_modelCtrl != null && weak)
        {
            int count = _modelCtrl.GetRegionCount();

            for (i = 0; i < count; i++)
            {
                // Part i uses bit i+1, because bit 0 is the body.
                byte flag = (byte)(1 << (i + 1));

                // The part must be drawn, exist on the model and have HP left. Its hit radius is
                // the shot radius plus a fixed 100, tested with inner set.
                if (IsDrawWeak(i) && _modelCtrl.IsRegion(i) && GetHp(i + 1) > 0)
                {
                    if (always || (hit[no] & flag) == 0)
                    {
                        if (CgameUtility.CollCircle(start, end, _modelCtrl.GetRegionPos(i), radius + 100f, ref coll[i + 1], true))
                        {
                            coll[i + 1].type = Chit.eType.region;
                            result = true;

                            if (!always)
                            {
                                hit[no] |= flag;
                            }
                        }
                    }
                }
            }
        }

        return result;
    }

    // 2つの線分と円の当たり判定
    private bool CollLine(Vector3 stmp01, Vector3 etmp01, Vector3 stmp02, Vector3 etmp02, Vector3 ntmp, Vector3 dtmp, float radius, ref CgameUtility.sColl coll, ref float min)
    {
        // 2D処理
        stmp01.z = 0f;
        // Tests a circle swept from stmp01 to etmp01 against the wall segment stmp02 to etmp02,
        // whose normal is ntmp. The segments are offset so that the circle's edge, not its center,
        // meets the wall. min carries the nearest contact distance across the calls of one test,
        // so coll keeps the closest contact.
        etmp01.z = 0f;

        // 線分の向きを得る
        Vector3 vtmp = etmp01 - stmp01;

        // 線分の法線のベクトルと、方向ベクトルを内積する(同じ方向を向いていたら1, 逆方向を向いていたら-1, 垂直かどうかだったら0)
        float dot = Vector3.Dot(vtmp.normalized, ntmp);

        // 内積の結果が、法線の方向をむいていたら処理を終える
        if (dot >= 0f)
        {
            // Only movement into the wall counts. Moving along the normal or away from it returns
            // false, so an object can leave a wall it overlaps.
            return false;
        }

        // 当たったかどうか
        bool result = false;
        Vector2 collPos;

        // 2D処理
        stmp02.z = 0f;
        etmp02.z = 0f;

        // 線分と半径の違いを比較して、小さい方を半径にする(壁だったら反射してしまう
        float dis = Ccollision.DistanceDotAndLine(stmp01, stmp02, etmp02);

        // The radius shrinks to the start point's distance from the wall, so a circle already
        // closer than its radius is still caught.
        if (radius > dis)
        {
            radius = dis;
        }

        // 線と線の距離を求める
        dot = Vector3.Dot(vtmp.normalized, (-ntmp));
        // baseLen is how far the center travels along its path while closing the radius toward the
        // wall. For example, radius 10 approaching 60 degrees off the normal (dot 0.5) gives 20.
        float baseLen = radius / dot;

        // 線分の向きに、半径に合わせた長さを掛けたベクトルを作る
        Vector3 baseLenVec = vtmp.normalized * baseLen;

        // 線分の角度からdtmp(方向ベクトル)と、tmp(法線のベクトル)からのベクトルの方向を合わせる
        float crs = (vtmp.normalized.x * -ntmp.y) - (vtmp.normalized.y * -ntmp.x);

        // ↑のdtmpの方向に合わせたベクトルを作る
        float slewBaseLen = baseLen * crs;

        // ↑のベクトルに法線の反対のベクトルを足す
        Vector3 slewVec = dtmp * slewBaseLen;

        // 当たり判定の半径と方向ベクトルをかける
        Vector3 radiusVec = dtmp * radius;

        // 進行方向の座標をセットする
        Ccollision.SetSegment(_seg1, stmp01, etmp01 + baseLenVec);

        // 左右どちらかの線(消すと反射しなくなる)
        Ccollision.SetSegment(_seg2, stmp02 - slewVec - radiusVec, etmp02 - slewVec + radiusVec);

        // collPos is where the extended path crosses the shifted wall segment.
        if (Ccollision.CollSegments(_seg1, _seg2, out collPos))
        {
            Vector3 coll3 = new Vector3(collPos.x, collPos.y, 0f);
            Vector3 ref1 = coll3 + slewVec;
            
            // 衝突座標、法線を更新
            Vector3 dis2 = coll3 - stmp01;
            dis2.z = 0f;
            float len = dis2.magnitude;

            // The reported position is moved back along the path by baseLen, or by the whole
            // distance travelled when the contact is nearer than that.
            if (len > baseLen)
            {
                coll3 -= baseLenVec;
            }
            else
            {
                coll3 -= vtmp.normalized * len;
            }

            // 比較用に前の距離より小さかったら上書き
            if (min < 0f || min > len)
            {
                // Only a contact closer than earlier ones in the same test replaces the position,
                // normal and hit point.
                min = len;
                coll.pos = coll3;
                coll.normal = ntmp;
                coll.hit = ref1;

                // 当たり判定の位置
                Vector3 dir2 = etmp02 - stmp02;
                Vector3 dir3 = ref1 - stmp02;
                dot = Vector3.Dot(dir2, dir3);

                // The hit point is clamped to the segment. Before the start it uses stmp02, and
                // past the end it uses etmp02.
                if (dot < 0f)
                {
                    coll.hit = stmp02;     // 直線に垂直に降りる座標が線分にあわなかったら、始点をいれる
                }
                else if (dir2.sqrMagnitude < dir3.sqrMagnitude)
                {
                    coll.hit = etmp02;
                }
            }

            // flg is set for any crossing, even one farther away than the contact that was kept.
            coll.flg = true;
            result = true;
        }

        return result;
    }

    // 当たり判定のデータで判定する
    public bool HitData(ref Vector3 start, ref Vector3 end, float radius, ref CgameUtility.sColl[] coll, ref byte[] hit, bool always, bool weak)
    {
        // 判定しない
        if (!IsTarget() || !IsOnScreen())
        {
            return false;
        }

        // あたり判定しない
        if (IsNoHit())
        {
            return false;
        }

        if (_enemyType != eEnemyType.boss)
        {
            weak = false;
        }

        int i, j;
        int no = GetObjectID();
        bool result = false;

        for (i = 0; i < coll.Length; i++)
        {
            coll[i].flg = false;
        }

        // Number of shapes in the hit data, each a closed polygon of control objects.
        int hitCount = _hitRes.GetHitCount();

        // A moving query sweeps the segments with CollLine. A stationary one, where start equals
        // end, tests the point start as a circle against each polygon edge instead.
        if (Vector3.Distance(end, start) > 0f)
        {
            // 本体
            if (always || (hit[no] & 0x01) == 0)
            {
                float min = -1f;

                // Body shapes have type 0. Every body edge is tested, and min keeps the nearest
                // contact across shapes.
                for (i = 0; i < hitCount; i++)
                {
                    // その当たり判定が存在するかどうか調べる
                    Chit ch = _hitRes.GetHit(i);

                    if (!ch.IsExist())
                    {
                        continue;
                    }

                    // 本体の当たり判定ではなかった場合は何もしない
                    if (ch.type != 0)
                    {
                        continue;
                    }

                    // Edge j runs to j+1, and the last edge wraps back to the first, closing the
                    // polygon.
                    for (j = 0; j < ch.ctrl.Count; j++)
                    {
                        GameObject obj01 = ch.ctrl[j].obj;
                        GameObject obj02 = ch.ctrl[(j + 1) % ch.ctrl.Count].obj;

                        if (obj01 == null || obj02 == null)
                        {
                            continue;
                        }

                        // 2つの線分と円の当たり判定
                        if (CollLine(start, end, obj01.transform.position, obj02.transform.position, ch.ctrl[j].normal, ch.ctrl[j].dir, radius, ref coll[0], ref min))
                        {
                            coll[0].type = Chit.eType.main;
                            result = true;

                            if (!always)
                            {
                                hit[no] |= 0x01;
                            }
                        }
                    }
                }
            }

            // 弱点
            if (weak)
            {
                // All weak parts share one min, so a part's slot is filled only by a contact
                // closer than any found for an earlier part, while flg is still set for each
                // crossing.
                float min = -1f;

                for (i = 0; i < hitCount; i++)
                {
                    // その当たり判定が存在するかどうか調べる
                    Chit ch = _hitRes.GetHit(i);

                    if (!ch.IsExist())
                    {
                        continue;
                    }

                    // 本体の当たり判定だった場合は何もしない
                    if (ch.type == 0)
                    {
                        continue;
                    }

                    // 部位番号がなかったら何もしない
                    if (ch.regionNo == CmodelCtrl.eRegion.non)
                    {
                        continue;
                    }

                    int regionNo = (int)ch.regionNo;
                    // Part n uses hit bit n+1 and coll slot n+1, the same as in HitCircle.
                    byte flag = (byte)(1 << (regionNo + 1));

                    if (always || (hit[no] & flag) == 0)
                    {
                        for (j = 0; j < ch.ctrl.Count; j++)
                        {
                            GameObject obj01 = ch.ctrl[j].obj;
                            GameObject obj02 = ch.ctrl[(j + 1) % ch.ctrl.Count].obj;

                            if (obj01 == null || obj02 == null)
                            {
                                continue;
                            }

                            // 2つの線分と円の当たり判定
                            if (CollLine(start, end, obj01.transform.position, obj02.transform.position, ch.ctrl[j].normal, ch.ctrl[j].dir, radius, ref coll[regionNo + 1], ref min))
                            {
                                coll[regionNo + 1].type = Chit.eType.region;
                                result = true;

                                if (!always)
                                {
                                    hit[no] |= flag;
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // The stationary branch stops at the first body contact and at the first weak contact.
            bool flgM = false;
            bool flgW = false;

            // 本体
            if (always || (hit[no] & 0x01) == 0)
            {
                for (i = 0; i < hitCount; i++)
                {
                    // その当たり判定が存在するかどうか調べる
                    Chit ch = _hitRes.GetHit(i);

                    if (!ch.IsExist())
                    {
                        continue;
                    }

                    // 本体の当たり判定ではなかった場合は何もしない
                    if (ch.type != 0)
                    {
                        continue;
                    }

                    for (j = 0; j < ch.ctrl.Count; j++)
                    {
                        GameObject obj01 = ch.ctrl[j].obj;
                        GameObject obj02 = ch.ctrl[(j + 1) % ch.ctrl.Count].obj;

                        if (obj01 == null || obj02 == null)
                        {
                            continue;
                        }

                        if (CgameUtility.CollCircle(obj01.transform.position, obj02.transform.position, start, radius, ref coll[0], true))
                        {
                            coll[0].type = Chit.eType.main;
                            flgM = true;
                            
                            if (!always)
                            {
                                hit[no] |= 0x01;
                            }
                            // Stopping at the first edge that hits leaves later shapes untested
                            // for the body.
                            break;
                        }
                    }
                    
                    if (flgM)
                    {
                        break;
                    }
                }
            }

            // 弱点
            if (weak)
            {
                for (i = 0; i < hitCount; i++)
                {
                    // その当たり判定が存在するかどうか調べる
                    Chit ch = _hitRes.GetHit(i);

                    if (!ch.IsExist())
                    {
                        continue;
                    }

                    // 本体の当たり判定だった場合は何もしない
                    if (ch.type == 0)
                    {
                        continue;
                    }

                    // 部位番号がなかったら何もしない
                    if (ch.regionNo == CmodelCtrl.eRegion.non)
                    {
                        continue;
                    }

                    int regionNo = (int)ch.regionNo;
                    byte flag = (byte)(1 << (regionNo + 1));

                    if (always || (hit[no] & flag) == 0)
                    {
                        for (j = 0; j < ch.ctrl.Count; j++)
                        {
                            GameObject obj01 = ch.ctrl[j].obj;
                            GameObject obj02 = ch.ctrl[(j + 1) % ch.ctrl.Count].obj;

                            if (obj01 == null || obj02 == null)
                            {
                                continue;
                            }

                            if (CgameUtility.CollCircle(obj01.transform.position, obj02.transform.position, start, radius, ref coll[regionNo + 1], true))
                            {
                                coll[regionNo + 1].type = Chit.eType.region;
                                flgW = true;

                                if (!always)
                                {
                                    hit[no] |= flag;
                                }
                                break;
                            }
                        }

                        // After any part is hit, the remaining parts are not tested.
                        if (flgW)
                        {
                            break;
                        }
                    }
                }
            }

            // Stationary results combine the body and weak flags. The moving branch sets result
            // directly.
            result = flgM || flgW;
        }

        return result;
    }

    // 入り組んだデータで当たり判定をおこなう
    public bool HitColl(ref Vector3 start, ref Vector3 end, float radius, ref CgameUtility.sColl[] coll, ref byte[] hit, bool inner = false, bool always = false, bool weak = false)
    {
        bool result = false;

        // 当たり判定が存在しなかったら小さな円の当たり判定を取る
        if (_hitRes == null)
        {
            // Objects without hit data fall back to the circle test, which is the only test that
            // uses inner.
            result = HitCircle(ref start, ref end, radius, ref coll, ref hit, inner, always, weak);
        }
        else
        {
            result = HitData(ref start, ref end, radius, ref coll, ref hit, always, weak);
        }

        return result;
    }

    // 当たったら跳ね返る
    protected bool StandBackObject(ref Vector3 end, Cobject obj, float rate, float update)
    {
        // Pushes end out of each of obj's circles that it overlaps, by the overlap times rate,
        // update and 2.5. For example, overlap 10 with rate 1 over 0.016 s moves it 0.4. With
        // several circles, the first is skipped.
        if (obj.IsNoHit())
        {
            return false;
        }

        bool result = false;
        int i;
        int count = obj.GetRadiusCount();
        int iStart = count > 1 ? 1 : 0;	// 枠は1番目にある

        for (i = iStart; i < count; i++)
        {
            Vector3 stand = obj.GetPosition() + obj.GetRadiusOffset(i);
            Vector3 dir = stand - end;
            dir.z = 0f;
            float len = dir.magnitude;

            // Exactly coinciding centers are skipped, since they give no push direction.
            if (len > 0f)
            {
                len -= obj.GetRadius(i) + GetRadius();

                if (len < 0f)
                {
                    dir.Normalize();
                    end += dir * len * rate * update * 2.5f;
                    result = true;
                }
            }
        }

        return result;
    }

    // アニメ
    protected void Animation(float update)
    {
        // 凍っているかどうか
        var freeze = CdebuffManager.Instance.IsFreeze(GetObjectID());
        // Freeze passes zero time, which holds the current pose.
        if (freeze)
        {
            update = 0f;
        }

        // GUIモデルのアニメ
        switch (_anim.anim)
        {
            case eAnim.wait:    // 待機
                // Idle bob follows a sine over the random cycle. For example, cycle 2 at time 0.5
                // gives sin(π/2) = 1, so the GUI rises by the full height.
                float time = _anim.time / _anim.wait.cycle;
                time = Mathf.Sin(Mathf.PI * 2f * time);
                Vector3 pos = Vector3.zero;
                pos.y = _anim.wait.height * time;
                _modelGui.SetPosition(pos);
                _modelGui.SetScaleXY(Vector3.one * _scale);
                break;
            case eAnim.damage:
                // Damage bounce: three cycles within 0.5 s, fading linearly, up to 15 units.
                float t0 = Clerp.Lerp(_anim.time, 0.5f);
                t0 = Mathf.Sin(Mathf.PI * 2f * t0 * 3f) * (1f - t0);
                Vector3 pos0 = Vector3.zero;
                pos0.y = 15f * t0;
                _modelGui.SetPosition(pos0);

                // After 0.5 s the offset snaps back to zero and the idle animation restarts.
                if (_anim.time > 0.5f)
                {
                    _modelGui.SetPosition(Vector3.zero);
                    _anim.anim = eAnim.wait;
                    _anim.time = 0f;
                }

                _modelGui.SetScaleXY(Vector3.one * _scale);
                break;
            case eAnim.ready:
                float t1 = Clerp.Lerp(_anim.time, 0.5f);
                t1 = Mathf.Sin(Mathf.PI * 2f * t1 * 3f) * (1f - t1);
                // The ready pulse grows the scale up to 1.5 with the same three fading cycles.
                float scale = 1f + (0.5f * t1);

                if (_anim.time > 0.5f)
                {
                    _anim.anim = eAnim.wait;
                    _anim.time = 0f;
                }

                scale = scale * _scale;
                _modelGui.SetScaleXY(new Vector3(scale, scale, 1f));
                break;
            case eAnim.heal:
                float t2 = Clerp.Lerp(_anim.time, 0.5f);
                t2 = Mathf.Sin(Mathf.PI * 2f * t2 * 1.5f) * (1f - t2);
                float scale1 = 1f + (0.5f * t2);

                if (_anim.time > 0.5f)
                {
                    _anim.anim = eAnim.wait;
                    _anim.time = 0f;
                }

                scale1 = scale1 * _scale;
                _modelGui.SetScaleXY(new Vector3(scale1, scale1, 1f));
                break;
            default:
                break;
        }

        if (_modelCtrl != null)
        {
            // The 3D model follows the GUI. A GUI scale of 0.66 maps back to 170, the same base
            // that InitModel uses.
            Vector3 campos = _modelGui.GetScale();
            campos = campos / 0.66f * 170f; // GuiのScaleが0.66で180pxの画像。で、3DオブジェクトのCameraが170pxへと変更のため逆算する
            campos.z = 5f; 
            _modelCtrl.SetScale(campos);
            Vector3 pos = _modelGui.GetPosition();
            _modelCtrl.SetPositionXY(pos);
        }

        if (_modelGui != null)
        {
            // The GUI is shown only when there is no 3D model.
            _modelGui.gameObject.SetActive(_modelCtrl == null);
        }

        _anim.time += update;
    }

    // コールフラグをセットする
    public void SetCall(bool call)
    {
        if (call)
        {
            _flg |= (int)eCmnFlg.call;
        }
        else
        {
            _flg &= ~(int)eCmnFlg.call;
        }
    }

    // 掴めるフラグをセットする
    public void SetGrabEnable(bool grabEnable)
    {
        if (grabEnable)
        {
            _flg |= (int)eCmnFlg.grabEnable;
        }
        else
        {
            _flg &= ~(int)eCmnFlg.grabEnable;
        }
    }

    // 掴んでいるかどうかを得る
    public bool IsGrab()
    {
        return (_flg & (int)eCmnFlg.grab) != 0;
    }

    // トリガーを引いた時に何かする
    protected virtual void GrabTrigger()
    {
    }

    // 連結を切る
    public void DisconnectPartner()
    {
        // Only a leader disconnects, and only partners that can still be targeted.
        if (IsLeader())
        {
            for (int i = 0; i < _partner.Length; i++)
            {
                if (_partner[i] == null || !_partner[i].IsTarget())
                {
                    continue;
                }

                CobjectManager.Instance.DisconnectGod(GetObjectID(), _partner[i].GetObjectID());
            }
        }
    }

    // パートナー投げ
    protected bool ThrowPartner()
    {
        int i;
        bool result = false;

        if (IsLeader())
        {
            // For example, gauge 0.4 at step 1 gives 1.4, which counts as a burst.
            float pendulumGauge = GetPendulumGauge() + GetPendulumStep();
            // counter ends one above the number of partners thrown, so the bun2, bun3 and bun4
            // cases match 1, 2 or 3 partners.
            int counter = 1;

            for (i = 0; i < _partner.Length; i++)
            {
                if (_partner[i] == null || !_partner[i].IsTarget())
                {
                    continue;
                }

                // 投げる強さを決める
                float multi = _partner[i].GetMoveSpeed();

                if (pendulumGauge >= 1f)
                {
                    multi *= 1.5f;
                }

                // Masterのバトル設定から段階ごとの倍率を取る
                elrinex.entity.BattleConfigMasterData masterBattleConfig = Cserver.GetMasterBattleConfig(1);
                // The step is clamped to the size of the power table, so steps beyond it use the
                // last ratio.
                int pendulumStep = Mathf.Clamp(GetPendulumStep(), 0, masterBattleConfig.powerRatio.Length - 1);
                float power = masterBattleConfig.powerRatio[pendulumStep];
                multi *= power;

                ZDS_TConstant constant = CdataTable.Instance.GetConstant();

                // 最低保証
                if (multi < constant.throwSpeedMin)
                {
                    multi = constant.throwSpeedMin;
                }

                _partner[i].SetMoveSpeed(multi);
                // Every partner gets the same burst value, so all of them report IsBurst alike.
                _partner[i].SetBurst(pendulumGauge);

                // 投げた時の調整
                _partner[i].SetUniformTime(constant.throwTime);
                _partner[i].SetMoveSubSpeed(constant.throwSub);
                _partner[i].SetThrow(true);
                _partner[i].SetImpact(false);
                // Disconnecting happens after the throw settings, so the partner leaves with its
                // new speed.
                CobjectManager.Instance.DisconnectGod(GetObjectID(), _partner[i].GetObjectID());
                result = true;
                counter++;
            }

            // Effects, sounds and counts run once per throw, not once per partner.
            if (result)
            {
                CgionManager.Instance.Gion(GetPosition(), eGion.bunbun, 250f);

                if (pendulumGauge >= 1f)
                {
                    CexplosionManager.Instance.Explosion(GetPosition(), eExplosion.shockwave);
                    (CsoundManagerCri.Instance as CsoundManager).Play(70, false);

                    Cgame.AddMissionCount(eVariable.splash, 1);

                    ThrowBurstTrigger();
                }
                else
                {
                    (CsoundManagerCri.Instance as CsoundManager).Play(38, false);
                }

                Cgame.AddAchievementCount(CgameStatus.eAchievement.bun, 1, 0);
                Cgame.AddMissionCount(eVariable.bun, 1);

                switch (counter)
                {
                    case 2:
                        Cgame.AddMissionCount(eVariable.bun2, 1);
                        break;
                    case 3:
                        Cgame.AddMissionCount(eVariable.bun3, 1);
                        break;
                    case 4:
                        Cgame.AddMissionCount(eVariable.bun4, 1);
                        break;
                }
            }
        }

        return result;
    }

    // パートナー投げ終了のトリガー
    protected virtual void ThrowTrigger()
    {
    }

    // パートナーを投げ終わるバーストのトリガー
    protected virtual void ThrowBurstTrigger()
    {
        Cgame.AddAchievementCount(CgameStatus.eAchievement.splash, 1, -1);
    }

    // パートナー投げをネットワーク上で行う
    [PunRPC]
    protected void ThrowOnNetwork(float pow, Vector3 dir)
    {
        // パワーが小さい時は方向を調整しない
        if (pow > 0.25f)
        {
            int i;
            // normal is the throw direction turned 90 degrees in the plane. Each partner's side
            // offset along it fans the throw.
            Vector3 normal = Vector3.Cross(Vector3.forward, dir);

            for (i = 0; i < _partner.Length; i++)
            {
                if (_partner[i] == null || !_partner[i].IsTarget())
                {
                    continue;
                }

                Vector3 tDis = _partner[i].GetPosition() - GetPosition();
                tDis.z = 0f;
                float dot = Vector3.Dot(tDis, normal.normalized);
                // For example, radius 30 with an offset of 45 gives 0.5, a turn of 7.5 degrees.
                float multi = dot / (GetRadius(0) * 3f);
                multi = Mathf.Clamp(multi, -1f, 1f);

                // ふり幅
                Quaternion rot = Quaternion.AngleAxis(15f * multi, Vector3.forward);
                Vector3 slewDir = rot * dir;

                // 画面外に行く時は強制的に反対方向へ向かせる
                if (!_partner[i].IsOnScreen())
                {
                    // Partners that are off screen are aimed at the world origin instead.
                    slewDir = _partner[i].GetPosition() * -1f;
                    slewDir.z = 0f;
                }

                // どれだけ飛ぶかは、パートナーのスピードを使用する
                ZDS_TConstant constant = CdataTable.Instance.GetConstant();
                float speed = _partner[i].GetPendulumSpeed();

                // 最低保証をする
                if (speed < constant.throwSpeedMin)
                {
                    speed = constant.throwSpeedMin;
                }

                // ThrowPartner then rescales the speed that Move just set.
                _partner[i].Move(slewDir, speed, constant.throwSub, constant.throwTime);
            }
        }

        // With power at 0.25 or less, the partners keep their current direction and ThrowPartner
        // alone sets their speed.
        if (ThrowPartner())
        {
            ThrowTrigger();
        }

        // The leader stops after throwing.
        _move.speed = 0f;
    }

    // リリーストリガー
    protected void ReleaseTrigger()
    {
        // Nothing is thrown unless the pendulum has started turning. The touch power is clamped to
        // 0 to 1, and only the active object sends the RPC, which reaches all clients through the
        // server.
        if (GetPendulumRate() <= 0f)
        {
            return;
        }

        float power = CtouchManager.Instance.GetPow();
        power = Mathf.Clamp(power, 0f, 1f);

        if (_active)
        {
            _photonView.RPC("ThrowOnNetwork", PhotonTargets.AllViaServer, power, CtouchManager.Instance.GetDir());
        }
    }

    // 振り子の計算中かどうか得る
    public bool IsPendulum()
    {
        // Both connect and impact must be set.
        return ((_flg & (int)eCmnFlg.connect) != 0) && ((_flg & (int)eCmnFlg.impact) != 0);
    }

    // 投げられて移動中かどうか得る
    public bool IsThrow()
    {
        return ((_flg & (int)eCmnFlg.throww) != 0);
    }

    // 移動中かどうか得る
    public bool IsMove()
    {
        return _move.speed > 0f;
    }

    // 反発対象かどうか得る
    public bool IsReflect()
    {
        return _param.reflect;
    }

    // 出現待ちのタイプを得る
    public int GetBornType()
    {
        return _param.bornType;
    }

    // 弱点を表示するかどうかを判断する
    public virtual bool IsDrawWeak(int wpNo)
    {
        // wpNo is not used in the base class.
        bool result = true;

        // ボス以外だったら表示しない
        if (_enemyType != eEnemyType.boss)
        {
            result = false;
        }

        return result;
    }

    // テストの成功のトリガー
    protected virtual void TestSuccessTrigger()
    {
    }

    // 方向を求める
    protected void TestCycle(float update)
    {
        // multi is reset each frame, so it is non-zero only in the cycle and success states.
        _pendulum.multi = 0f;

        switch (_test.test)
        {
            case eTest.non:
                if ((_flg & (int)eCmnFlg.grab) != 0)
                {
                    // Starting a grab arms the test at the current touch position with the sums
                    // reset.
                    _test.test = eTest.cycle;
                    _test.pos = CtouchManager.Instance.GetTouchPos();
                    _test.dir = Vector3.zero;
                    _test.radianAll = 0f;
                    _test.radian = 0f;
                }
                break;
            case eTest.cycle:
            case eTest.success:
                Vector3 pos = CtouchManager.Instance.GetTouchPos();
                Vector3 dis = pos - _test.pos;
                dis.z = 0f;

                if (dis.sqrMagnitude > 0f && _test.dir.sqrMagnitude > 0f)
                {
                    // Angle between the previous and the current finger step, signed by the z of
                    // their cross product, positive for counter-clockwise in x and y.
                    float dot = Vector3.Dot(_test.dir.normalized, dis.normalized);

                    // 近すぎる値だったら、誤差で過剰な反応を起こすので無視する
                    dot = Mathf.Clamp(dot, -1f, 1f);
                    float radian = Mathf.Acos(dot);
                    Vector3 crs = Vector3.Cross(_test.dir, dis);

                    if (crs.z < 0f)
                    {
                        radian = -radian;
                    }

                    _test.radianAll += radian;

                    // 一周させたら成功
                    if (_test.test == eTest.cycle)
                    {
                        // 方向がかわったら終了
                        if (_test.radian * radian < 0f)
                        {
                            // A reversal drops the test back to non. While the grab is still held,
                            // the next frame re-arms it with a fresh sum.
                            _test.test = eTest.non;
                        }

                        // 234 degrees of total turning in either direction, about 4.08 radians,
                        // counts as success. The turn of the final step sets the spin direction
                        // flag.
                        if (_test.radianAll >= 234f * (Mathf.PI / 180f) || _test.radianAll <= -234f * (Mathf.PI / 180f))
                        {
                            // 方向を覚える
                            if (crs.z < 0f)
                            {
                                _flg |= (int)eCmnFlg.minus;
                            }
                            else
                            {
                                _flg &= ~(int)eCmnFlg.minus;
                            }

                            _test.test = eTest.success;
                            TestSuccessTrigger();
                        }
                    }

                    _test.radian = radian;
                }

                // Frames without movement keep the old direction and position, so a pause does not
                // reset the angle reference.
                if (dis.sqrMagnitude > 0f)
                {
                    _test.dir = dis;
                    _test.pos = pos;
                }

                // The gauge rate follows the length of the finger step through Clerp.Lerp against
                // 200.
                _pendulum.multi = Clerp.Lerp(_test.dir.magnitude, 200f);

                // グラブを離したら終了
                if ((_flg & (int)eCmnFlg.grab) == 0)
                {
                    // Letting go ends the test whichever state it was in.
                    _test.test = eTest.non;
                }

                break;
            default:
                break;
        }

        // パートナーが連動しているか
        if (_partner != null)
        {
            // Runs every frame, so partners lose impact as soon as success ends.
            for (int i = 0; i < _partner.Length; i++)
            {
                if (_partner[i] == null)
                {
                    continue;
                }

                _partner[i].SetImpact(_test.test == eTest.success);
            }
        }
    }

    // 移動のパラメータを更新する
    private void UpdateMoveParam(Vector3 start, Vector3 end, float update)
    {
        // Speed is half the average over the interval. For example, 10 units in 0.02 s gives 500 ×
        // 0.5 = 250. Frames without movement keep the previous direction and speed.
        if (update > 0f)
        {
            Vector3 dir = end - start;
            dir.z = 0f;
            float speed = dir.magnitude / update * 0.5f;

            // 移動中だったら速度を更新する
            if (speed > 0f && dir.sqrMagnitude > 0f)
            {
                _move.dir = dir.normalized;
                _move.speed = speed;
            }
        }
    }

    // サブスピードを得る
    protected float GetSubSpeed()
    {
        return _move.subSpeed;
    }

    // 移動できる距離を得る
    protected float GetMoveLength()
    {
        // Uniform travel plus decelerating travel. For example, speed 100, uniform time 1 s and
        // subSpeed 50 give (100 + 200) - 100 = 200.
        float speed = GetMoveSpeed();
        float subSpeed = GetSubSpeed();
        float dec = speed / subSpeed;
        float len = (((speed * _move.uniformTime) + (speed * dec)) - ((subSpeed * dec) * dec) * 0.5f);

        return len;
    }

    // ゲージ、MAXになった
    protected virtual void GaugeMaxTrigger()
    {
    }

    // 呼び出す
    public virtual void Call()
    {
    }

    // 状態を復帰させる
    public virtual void Resume()
    {
    }

    // 初期化
    protected override void Init()
    {
        // Resets all state, after the base class has initialised its own.
        base.Init();

        _flg = 0;
        _packet = 0;
        _state = eState.non;
        _time = 0f;
        _pause = false;
        _ctrlPause = false;
        _speed = 1f;
        // Six HP gauges, the body plus five parts, matching the six result slots.
        _hp = new Cvalue[6];

        int i;

        for (i = 0; i < _hp.Length; i++)
        {
            _hp[i] = new Cvalue();
        }
        _hpMin = 0;

        _mp = new Cvalue();
        _durable = new Cvalue();
        _energy = new Cvalue();

        _enemyType = eEnemyType.non;
        // -1 means no ID has been assigned yet.
        _objectID = -1;

        _param = null;

        _waveCount = 0;

        _seg1 = new Ccollision.Csegment();
        _seg2 = new Ccollision.Csegment();
        _hit = new byte[132];   // オブジェクトごとの当たり判定結果

        for (i = 0; i < _hit.Length; i++)
        {
            _hit[i] = 0;
        }

        _coll = new CgameUtility.sColl[6];  // 本体+部位

        _move = new sMove();
        _pendulum = new sPendulum();
        // A leader can hold up to three partners.
        _partner = new Cobject[3];
        _partnerOld = new Cobject[3];

        for (i = 0; i < _partner.Length; i++)
        {
            _partner[i] = null;
            _partnerOld[i] = null;
        }

        // テスト用の情報
        _test = new sTest();
        _test.test = eTest.non;
        _lp = new sLerp<Vector3>();
        _lp.mode = eLerpMode.non;       // 初期値は補間フラグ無し
        _sp = new sLerp<Vector3>();
        _sp.mode = eLerpMode.non;       // 初期値は補間フラグ無し
        _lr = new sRoute();
        // -1 means movement comes from the position, not from a route.
        _lr.index = -1;     // 初期値は座標指定
        _sr = new sRoute();
        _sr.index = -1;     // 初期値は座標指定

        _emitter = null;
        _hitRes = null;
        _routes = null;

        // Five attack slots with ten occurrences each. Every occurrence starts with part -1, so
        // unfilled entries never count as parts.
        _attackInfo = new sAttackInfo[5];   // 攻撃パターン分

        for (i = 0; i < _attackInfo.Length; i++)
        {
            _attackInfo[i] = new sAttackInfo();
            _attackInfo[i].occur = new sOccur[10];

            for (int j = 0; j < _attackInfo[i].occur.Length; j++)
            {
                _attackInfo[i].occur[j].regionNo = -1;
            }

            _attackInfo[i].always = false;
            _attackInfo[i].ban = false;
        }

        _ban = null;
    }

    // 破棄
    protected override void Term()
    {
        // Releases what this object instantiated and drops the gauges and arrays.
        base.Term();

        _hp = null;
        _mp = null;
        _durable = null;
        _energy = null;
        _seg1 = null;
        _seg2 = null;
        _hit = null;
        _coll = null;

        if (_emitter != null)
        {
            for (int i = 0; i < _emitter.Length; i++)
            {
                if (_emitter[i] != null)
                {
                    Destroy(_emitter[i]);
                }
            }

            _emitter = null;
        }

        if (_hitRes != null)
        {
            Destroy(_hitRes);
            _hitRes = null;
        }

        if (_routes != null)
        {
            for (int i = 0; i < _routes.Length; i++)
            {
                if (_routes[i] != null)
                {
                    Destroy(_routes[i]);
                }
            }

            _routes = null;
        }

        if (_modelCtrl != null)
        {
            Destroy(_modelCtrl);
            _modelCtrl = null;
        }

        // Only a GUI created by InitAe is destroyed.
        if ((_flg & (int)eCmnFlg.delGui) != 0 && _modelGui != null)
        {
            Destroy(_modelGui);
            _modelGui = null;
            _flg &= ~(int)eCmnFlg.delGui;
        }

        _attackInfo = null;
        _ban = null;

        // ビューIDを返却する
        if (CphotonManager.Instance != null)
        {
            // The view ID goes back to the network manager, but only when that manager still
            // exists.
            CphotonManager.Instance.UnAllocateViewID(_viewID);
        }
    }

    // 処理開始
    protected override void Begin()
    {
        base.Begin();
    }

    // 更新中
    protected override void Run()
    {
        // Frame time scaled by _speed, and zero while paused. Even when paused, collision,
        // position, flags, animation and gauge smoothing still run with zero time.
        float update = Ctime.GetUpdate() * _speed;

        // ポーズしていたら止める
        if (_pause)
        {
            update = 0f;
        }

        // Cleared each frame, so it lasts only if set again during this frame.
        SetHitStop(false);

        // マスタだった場合のみ
        if (CgameSync.ctrl)
        {
            // Circle detection runs only on the controlling client. Other clients get pendulum
            // data through serialization.
            TestCycle(update);
        }

        Vector3 start = GetPosition();
        Vector3 end = start;
        // chgPos starts true when there is speed. A lerp, a route or following the leader turns it
        // off, so free movement does not also move the object.
        bool chgPos = (_move.speed > 0f);

        // ポーズしていたらここでおわり
        if (!_pause)
        {
            // 線形補間移動
            if (_lp.mode != eLerpMode.non)
            {
                // The lerp sets end directly for this frame.
                end = Clerp.CalcMove(ref _lp, update);

                // 補間が完了したら(mode = eLerpMode.non)移動を終える
                if (_lp.mode == eLerpMode.non)
                {
                    // When the lerp ends, movement stops and any lerp saved by swap resumes from
                    // the next frame.
                    _move.speed = 0f;

                    // ひとつ前の補間が残っていたら続きを再開する
                    if (_sp.mode != eLerpMode.non)
                    {
                        _lp = _sp;
                        _sp.mode = eLerpMode.non;
                    }
                }
                else if (update > 0f)
                {
                    // Keeps direction and speed current while the lerp runs, so throws and
                    // serialization see them.
                    UpdateMoveParam(start, end, update);
                }

                chgPos = false;
            }
            else if (_routes != null && _lr.index != -1)
            {
                // A route runs only when no lerp is active.
                CalcRoute(ref start, ref end, update);
                chgPos = false;
            }

            switch (_state)
            {
                case eState.born:
                    UpdateBorn(update);
                    break;
                case eState.appear:
                    UpdateAppear(update);
                    break;
                case eState.link:
                    UpdateLink(update);
                    break;
                case eState.wait:
                    // With zero time, as when paused, nothing in the wait state is handled.
                    if (update > 0f)
                    {
                        if ((_flg & (int)eCmnFlg.grab) == 0)
                        {
                            // A new grab needs grabEnable, a touch down and no control pause. Only
                            // the controlling client sets the flag, and other clients get it
                            // through the synced flags.
                            if ((_flg & (int)eCmnFlg.grabEnable) != 0 && CtouchManager.Instance.IsDown() && !_ctrlPause)
                            {
                                // マスターの時だけ掴める
                                if (CgameSync.ctrl)
                                {
                                    _flg |= (int)eCmnFlg.grab;
                                    GrabTrigger();
                                }
                            }
                            else
                            {
                                // When not grabbed, a connected partner follows the leader's
                                // pendulum.
                                Cobject obj = CobjectManager.Instance.GetObject(CobjectManager.GetLeaderObjectID());

                                if (obj != null && obj != this && (_flg & (int)eCmnFlg.connect) != 0)
                                {
                                    // 主軸からの目標座標を求める
                                    float leaderRadius = obj.GetPendulumLength();
                                    float pendulumRadius = GetRadius(0) * 2f;
                                    float rate = obj.GetPendulumRate();

                                    if ((_flg & (int)eCmnFlg.impact) == 0)
                                    {
                                        rate = 0f;
                                    }

                                    // The orbit radius grows from twice the object's own radius at
                                    // rate 0 to the leader's pendulum length at rate 1. For
                                    // example, radius 30 at rate 0.5 gives (200 - 60) × 0.5 + 60 =
                                    // 130. Without impact the rate is 0, so partners hug the
                                    // leader.
                                    leaderRadius = (leaderRadius - pendulumRadius) * rate + pendulumRadius;
                                    float degree = obj.GetPendulumDegree(_partnerNo);
                                    Quaternion rot = Quaternion.AngleAxis(degree, Vector3.forward);
                                    Vector3 pendulumLeader = rot * Vector3.right * leaderRadius;
                                    pendulumLeader += obj.GetPosition();

                                    // 衝撃つきだったら進行方向を座標に足す
                                    if ((_flg & (int)eCmnFlg.impact) != 0)
                                    {
                                        // With impact, the partner moves halfway to the orbit
                                        // point each frame.
                                        end = (end + pendulumLeader) * 0.5f;
                                    }
                                    else
                                    {
                                        // ぐんぐん引っ張られる
                                        Vector3 dis = end - pendulumLeader;

                                        if (dis.sqrMagnitude >= 0f)
                                        {
                                            float len = dis.magnitude;
                                            // For example, at 0.02 s a partner 50 away moves 20
                                            // closer. It never overshoots, because the step is
                                            // capped at the remaining distance.
                                            float moveLen = 1000f * update;     // 少しずつ移動する(1秒で1000移動)
                                                                                // 進行方向にいく距離のほうが小さかったら
                                            if (moveLen > len)
                                            {
                                                moveLen = len;
                                            }

                                            end -= dis.normalized * moveLen;
                                        }
                                    }

                                    UpdateMoveParam(start, end, update);

                                    // ゲージ速度調整用
                                    if (_pendulum.speed < _move.speed)
                                    {
                                        // The peak speed reached while following is what
                                        // ThrowOnNetwork later uses for the throw.
                                        _pendulum.speed = _move.speed;
                                    }

                                    chgPos = false;
                                }
                            }
                        }
                        else
                        {
                            // 前回のゲージレートを覚える
                            bool grab = false;

                            // 掴まれている
                            if (CtouchManager.Instance.IsDown() && (_flg & (int)eCmnFlg.grabEnable) != 0)
                            {
                                // Held while the finger is touching and the object is
                                // grab-enabled.
                                grab = true;
                            }
                            else if (_pendulum.stepLimit >= 0)
                            {
                                // 一番さいご、ちょっとゲージレートを減らす分だけ引っ張れる間も掴めたことにする
                                if (_pendulum.step < _pendulum.stepLimit || _pendulum.gauge < 1f)
                                {
                                    // After release with a step limit set, the grab continues
                                    // while the step is below the limit or the gauge is not full,
                                    // with gauge growth stopped.
                                    grab = true;

                                    // タッチ終了したらゲージの成長をやめる
                                    if (!CtouchManager.Instance.IsDown())
                                    {
                                        _pendulum.multi = 0f;
                                    }
                                }
                            }

                            if (grab)
                            {
                                // グペの種類によって処理分岐
                                if (_test.test == eTest.success)
                                {
                                    // いきなり5段階にしないので、次の成長まで待つ. だから最大値は初期値の-1とする
                                    if (_pendulum.step > _pendulum.stepNext)
                                    {
                                        _pendulum.step = _pendulum.stepNext;
                                    }

                                    float oldGauge = _pendulum.gauge;

                                    ZDS_TConstant constant = CdataTable.Instance.GetConstant();
                                    int gaugeStep = Mathf.Clamp(_pendulum.step, 0, constant.pendulumGaugeTime.Length - 1);
                                    // The gauge fills over the duration for the current step from
                                    // the constant table, with the step clamped to the table's
                                    // length.
                                    _pendulum.gauge = Clerp.Lerp(_pendulum.time, constant.pendulumGaugeTime[gaugeStep]);

                                    // ゲージがMAXになった
                                    if (_pendulum.gauge == 1f && oldGauge < _pendulum.gauge)
                                    {
                                        // The trigger fires only on the frame the gauge first
                                        // reaches 1.
                                        GaugeMaxTrigger();
                                    }

                                    // Crossing a whole number, from below 1 to 1, arms the next
                                    // step if the step is below stepLimit, or below stepMax when
                                    // there is no limit. It also draws a fresh random finger
                                    // distance from the constant range.
                                    if ((int)oldGauge < (int)_pendulum.gauge)
                                    {
                                        bool upstep = false;

                                        if (_pendulum.stepLimit >= 0)
                                        {
                                            if (_pendulum.step < _pendulum.stepLimit)
                                            { 
                                                upstep = true;
                                            }
                                        }
                                        else if (_pendulum.step < _pendulum.stepMax)
                                        {
                                            upstep = true;
                                        }

                                        if (upstep)
                                        {
                                            _pendulum.stepNext = _pendulum.step + 1;   // 成長できる状態になっている
                                            _pendulum.stepUpDistance = Random.Range(constant.pendulumGaugeStepupDistance[0], constant.pendulumGaugeStepupDistance[1]);
                                            _pendulum.distance = 0f;
                                        }
                                    }

                                    // レベル0だったら回転ゲージを下げる
                                    if (_pendulum.step == 0)
                                    {
                                        // At step 0 the spin rate grows with time over 0.8 s. From
                                        // step 1 on it is full.
                                        _pendulum.rate = Clerp.Lerp(_pendulum.time, 0.8f);
                                    }
                                    else
                                    {
                                        _pendulum.rate = 1f;
                                    }

                                    // 回転の値を更新する
                                    float degMax = 900f * _pendulum.rate;

                                    if ((_flg & (int)eCmnFlg.minus) != 0)
                                    {
                                        degMax *= -1f;  // 回転方向を反対にする
                                    }

                                    // At full rate the pendulum turns 900 degrees per second,
                                    // reversed by the minus flag. For example, rate 0.5 over 0.02
                                    // s adds 9 degrees. The next line wraps by truncating toward
                                    // zero, so 370 becomes 10 and -370 becomes -10.
                                    _pendulum.degree += degMax * update;

                                    // 360度以上だったら戻す
                                    _pendulum.degree = _pendulum.degree - (360f * (int)(_pendulum.degree / 360f));

                                    if (!_ctrlPause)
                                    {
                                        // Control pause freezes the gauge time, but the spin
                                        // continues.
                                        _pendulum.time += update * _pendulum.multi;
                                    }

                                    // 成長できる状態でゲージがMAX以上で、ステップが成長は出来るけど今の成長状態で満足しているかどうか
                                    if (_pendulum.gauge >= 1f && _pendulum.step < _pendulum.stepNext && CtouchManager.Instance.IsDown())
                                    {
                                        // くにゅくにゅするのに必要な距離カウントを減らす
                                        _pendulum.distance += _test.dir.magnitude;

                                        // Once the gauge is full and a step is armed, finger
                                        // travel while touching adds up. Passing the random
                                        // distance raises the step and restarts the gauge from 0.
                                        if (_pendulum.distance > _pendulum.stepUpDistance)
                                        {
                                            // ステップ段階を上げる
                                            _pendulum.step++;
                                            _pendulum.gauge = 0f;
                                            _pendulum.time = 0f;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // マスター以外は通さない
                                if (CgameSync.ctrl)
                                {
                                    // Release on the controlling client clears the grab and the
                                    // gauge progress, keeping step, gauge and rate for the throw,
                                    // and fires ReleaseTrigger.
                                    _flg &= ~(int)eCmnFlg.grab;
                                    _pendulum.time = 0f;
                                    _pendulum.stepNext = 0;
                                    _pendulum.distance = 0f;

                                    ReleaseTrigger();
                                }
                            }
                        }
                    }

                    break;
                case eState.death:
                    UpdateDeath(update);
                    break;
                case eState.escape:
                    UpdateEscape(update);
                    break;
                case eState.sink:
                    UpdateSink(update);
                    break;
                case eState.rise:
                    UpdateRise(update);
                    break;
            }

            // 投げ飛ばされている
            if (chgPos && (_flg & (int)eCmnFlg.grab) == 0)
            {
                // Free movement from throws, Catapult or Move with a direction travels along dir
                // at the modified speed, then lowers the raw speed by subSpeed. For example, speed
                // 300 with subSpeed 600 over 0.1 s leaves 240.
                float speed = GetMoveSpeed();
                Vector3 mv = _move.dir * speed;
                mv.z = 0f;
                end = start + mv * update;
                float subSpeed = GetSubSpeed();

                // サブスピードは等速時間があるときは止める
                if ((_flg & (int)eCmnFlg.uniform) != 0 || _move.uniformTime > 0f)
                {
                    // Uniform movement keeps its speed, even with a subSpeed set.
                    subSpeed = 0f;
                }

                _move.speed -= subSpeed * update;

                if (_move.speed < 0f)
                {
                    _move.speed = 0f;
                }

                // 等速時間も減らす
                _move.uniformTime -= update;

                // Uniform time never goes below zero.
                if (_move.uniformTime < 0f)
                {
                    _move.uniformTime = 0f;
                }
            }
        }

        // 壁を考慮して移動
        CustomCollision(ref start, ref end, ref _move.dir, update);
        // CustomCollision may adjust end and dir before the position is set.
        Vector3 pos = end;

        // 座標をセット
        SetPositionXY(pos);

        // 速度がゼロになっていたら、投げられのフラグを下げる
        if (_move.speed <= 0f)
        {
            // Clearing throw whenever speed is zero ends the thrown state as soon as movement
            // stops.
            SetThrow(false);
        }

        // 画面内にいるかどうか判断する
        Ccamera cmr = CcameraManager.Instance.GetCamera(eCamera.world);

        // The screen and area tests use the body radius, including the depth scale.
        if (cmr.OnScreen(pos, GetRadius(0)))
        {
            _flg |= (int)eCmnFlg.onScreen;
        }
        else
        {
            _flg &= ~(int)eCmnFlg.onScreen;
        }

        // エリア内にいるかどうか判断する
        if (cmr.OnArea(pos, GetRadius(0)))
        {
            _flg |= (int)eCmnFlg.onArea;
        }
        else
        {
            _flg &= ~(int)eCmnFlg.onArea;
        }

        // The state timer advances before the animation, using the same scaled time.
        _time += update;
        Animation(update);

        // 更新が止まっているときはUI系の数値も更新をとめる
        float uiUpdate = update;

        // Inactive objects freeze gauge smoothing, but not movement.
        if (!_active)
        {
            uiUpdate = 0f;
        }

        int i;

        for (i = 0; i < _hp.Length; i++)
        {
            _hp[i].Calc(uiUpdate);
        }

        _mp.Calc(uiUpdate);
        _durable.Calc(uiUpdate);
        _energy.Calc(uiUpdate);

        // パートナーが分離しそうかどうかを調べる
        float partnerDegree = 0f;

        // Only the first partner slot that is not empty is checked.
        for (i = 0; i < _partner.Length; i++)
        {
            if (_partner[i] != null)
            {
                partnerDegree = CgameUtility.GetTargetDegree(pos, _partner[i].GetPosition());
                break;
            }
        }

        // 角度を記憶しておいて、それが上か下かの方向が変わったら分離した
        if (_test.test == eTest.success && _partnerDegree * partnerDegree < 0f)
        {
            (CsoundManagerCri.Instance as CsoundManager).Play(67, false);
            CgionManager.Instance.Gion(GetPosition(), eGion.bunbun, 150f);
        }

        // Stored every frame, so the check always compares consecutive frames.
        _partnerDegree = partnerDegree;

        // Hit shapes get the model's broken parts before the base class runs.
        CalcHit();

        // 親クラスの処理
        base.Run();
    }

    // 奥行きを調べる
    protected void CalcDepth()
    {
        // Perspective for depth: the object is offset toward the camera center by depth/-1000 ×
        // 0.65 of its distance and scaled by 1 + depth/-1000, floored at 0. For example, depth 500
        // at 200 units from the center gives scale 0.5 and an offset of -65.
        Ccamera cmr = CcameraManager.Instance.GetCamera(eCamera.world);
        Vector3 dis = GetPosition() - (cmr.GetPosition() + cmr.GetOffset());
        dis.z = 0f;

        // 奥行きスケールを計算する
        float zoom = _depth / -1000f;
        Mathf.Clamp(zoom, -1f, 1f);
        dis = (dis * zoom) * 0.65f;
        // The depth itself goes into the offset's z.
        Vector3 offs = new Vector3(dis.x, dis.y, _depth);
        _depthScale = zoom + 1f;

        if (_depthScale < 0f)
        {
            _depthScale = 0f;
        }

        Vector3 addScale = new Vector3(_depthScale, _depthScale, 1f);
        base.SetScale(addScale);

        // 座標をセットする
        SetOffset(offs);
        UpdateTransform();
    }

    // 当たり判定を再計算する
    protected void CalcHit()
    {
        // Copies each part's broken state from the model to the matching hit shape every frame.
        // Shapes without a part are left as they are.
        if (_hitRes == null)
        {
            return;
        }

        if (_modelCtrl == null)
        {
            return;
        }

        // 当たり判定が存在したら
        int i;
        int num = _hitRes.GetHitCount();

        for (i = 0; i < num; i++)
        {
            Chit hit = _hitRes.GetHit(i);

            // 部位番号がなかったら何もしない
            int regionNo = (int)hit.regionNo;

            if (regionNo == -1)
            {
                continue;
            }

            hit.broken = _modelCtrl.IsRegionBroken(regionNo);
        }
    }

    // 更新後
    protected override void LateRun()
    {
        // Depth is applied after the base LateRun, so it uses this frame's final position.
        base.LateRun();

        // 座標から奥行きを求める
        CalcDepth();
    }

    // 通信対応実行時
    protected void CommonSerializeView(PhotonStream stream, PhotonMessageInfo info, int mask = 0)
    {
        // The writer and the reader must keep the same order: flags, MP, durability, energy,
        // packet mask, then the optional pos, move, lerp and pendulum blocks.
        if (stream.isWriting)
        {
            // Masked bits are not sent, and the reader keeps its own values for them. For example,
            // masking grab lets each client keep its own grab bit.
            int flg = _flg & ~mask;
            stream.SendNext(flg);

            stream.SendNext(_mp.GetNow());
            stream.SendNext(_durable.GetNow());
            stream.SendNext(_energy.GetNow());

            // While a lerp runs, its parameters are sent instead of position and movement, so each
            // client runs the lerp itself.
            _packet = (int)ePacket.all;

            if (_lp.mode != eLerpMode.non)
            {
                _packet &= ~(int)ePacket.pos;
                _packet &= ~(int)ePacket.move;
            }
            else
            {
                _packet &= ~(int)ePacket.lerp;
            }

            // Pendulum data is sent only during a successful circle.
            if (_test.test != eTest.success)
            {
                _packet &= ~(int)ePacket.pendulum;
            }

            // With impact, position and movement are not sent, because partners follow the
            // leader's pendulum locally.
            if ((_flg & (int)eCmnFlg.impact) != 0)
            {
                _packet &= ~(int)ePacket.pos;
                _packet &= ~(int)ePacket.move;
            }

            stream.SendNext(_packet);

            if ((_packet & (int)ePacket.pos) != 0)
            {
                stream.SendNext(GetPosition());
            }

            if ((_packet & (int)ePacket.move) != 0)
            {
                stream.SendNext(_move.dir);
                stream.SendNext(_move.speed);
                stream.SendNext(_move.subSpeed);
            }

            if ((_packet & (int)ePacket.lerp) != 0)
            {
                stream.SendNext(_lp.start);
                stream.SendNext(_lp.end);
                stream.SendNext(_lp.time);
                stream.SendNext(_lp.timeMax);
                stream.SendNext(_lp.delay);
                stream.SendNext((int)_lp.mode);
                stream.SendNext(_lp.loop);
            }

            if ((_packet & (int)ePacket.pendulum) != 0)
            {
                stream.SendNext(_pendulum.degree);
                stream.SendNext(_pendulum.time);
                stream.SendNext(_pendulum.rate);
                stream.SendNext(_pendulum.gauge);
                stream.SendNext(_pendulum.multi);
                stream.SendNext(_pendulum.speed);
                stream.SendNext(_pendulum.step);
            }
        }
        else
        {
            int flg = (int)stream.ReceiveNext();

            flg &= ~mask;
            // Received bits replace local ones except the masked bits, which keep their local
            // values.
            _flg = flg | (_flg & (int)mask);

            _mp.SetNow((int)stream.ReceiveNext());
            _durable.SetNow((int)stream.ReceiveNext());
            _energy.SetNow((int)stream.ReceiveNext());

            // Which optional blocks follow is read from the sender's mask, not worked out locally.
            _packet = (int)stream.ReceiveNext();

            if ((_packet & (int)ePacket.pos) != 0)
            {
                SetPosition((Vector3)stream.ReceiveNext());
            }

            if ((_packet & (int)ePacket.move) != 0)
            {
                _move.dir = (Vector3)stream.ReceiveNext();
                _move.speed = (float)stream.ReceiveNext();
                _move.subSpeed = (float)stream.ReceiveNext();
            }

            if ((_packet & (int)ePacket.lerp) != 0)
            {
                _lp.start = (Vector3)stream.ReceiveNext();
                _lp.end = (Vector3)stream.ReceiveNext();
                _lp.time = (float)stream.ReceiveNext();
                _lp.timeMax = (float)stream.ReceiveNext();
                _lp.delay = (float)stream.ReceiveNext();
                _lp.mode = (eLerpMode)stream.ReceiveNext();
                _lp.loop = (bool)stream.ReceiveNext();
            }

            if ((_packet & (int)ePacket.pendulum) != 0)
            {
                _pendulum.degree = (float)stream.ReceiveNext();
                _pendulum.time = (float)stream.ReceiveNext();
                _pendulum.rate = (float)stream.ReceiveNext();
                _pendulum.gauge = (float)stream.ReceiveNext();
                _pendulum.multi = (float)stream.ReceiveNext();
                _pendulum.speed = (float)stream.ReceiveNext();
                _pendulum.step = (int)stream.ReceiveNext();
            }
        }
    }

    // 所有権を要求する
    public void ChangeOwnerShip(int id)
    {
        // Requests ownership of the view for the local client whenever id differs from the current
        // owner.
        if (_photonView.ownerId != id)
        {
            _photonView.RequestOwnership();
        }
    }
}
