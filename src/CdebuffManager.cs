/*
 * Tracks the buffs and debuffs on each object and drives them through their lifetime. Status
 * resources are first registered with SetDebuffBox. LotDebuff then rolls whether a status-change
 * master entry lands on a target and returns the index of its registered box. Debuff turns those
 * results into a Cdebuff entry in the target's list in _obj. Each frame Update moves entries from
 * born to wait to end, starts and stops their effects and pages their UI icons. AdvanceTurn counts
 * turns and applies per-turn damage or healing, and the query methods read each object's list by
 * type.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using elrinex.entity;

// バフ/デバフ.
public class CdebuffManager : MonoBehaviour {

    //==============================
    // 定数＆列挙型.
    //==============================
    public enum eType : int {
        /// <summary>
        /// Debuff copies the master data's type number straight into Cdebuff.type, and every query
        /// compares against (int)eType, so the numbering here, counting up from 0, has to line up
        /// with the master data's type numbers.
        /// </summary>
        faint = 0,              // 気絶.
        bandage,                // 包帯.
        stone,                  // 石化.
        ice,                    // 氷結.
        sleep,                  // 睡眠.
        burning,                // 火傷.
        poison,                 // 毒.
        volt,                   // 電気.
        ban_bun,                // 分身封.
        ban_skill,              // スキル封.
        ban_attack,             // 特技封.
        ban_shot,               // 必殺封.
        ban_support,            // 援護封.
        smoke,                  // 暗雲.
        slow,                   // 鈍足.
        str_attack,             // クエスト補正：特技のみ攻撃力低下.
        str_shot,               // クエスト補正：必殺のみ攻撃力低下.
        str_support,            // クエスト補正：援護のみ攻撃力低下.
        element,                // クエスト補正：特定属性攻撃力低下.
        critical_attack,        // クエスト補正：特技のみ気力減少.
        critical_shot,          // クエスト補正：必殺のみ気力減少.
        critical_support,       // クエスト補正ユニット：援護のみ気力減少.
        def,                    // 防御力低下.
        damage_attack,          // ダメージUP.
        damage_shot,            // 属性攻撃力増加必殺ダメージアップ.
        damage_throww,          // クエスト判定のみダメージアップ
        debuff,                 // デバフ効果増加.
        speed,                  // 行動速度アップ.
        heal,                   // 回復.
        combo,                  // コンボアップ.
        bun,                    // 分身.
        damage_support,         // ダメージアップ：援護のみ.
        str_throww,             // クエスト補正攻撃力アップ
        critical_throww,        // クエスト補正クリティカルアップ
    }

    /// <summary>
    /// Lifecycle stored as an int on each entry: UpdateDebuff moves born to wait on the next frame
    /// and wait to end when the turns run out. Handling end releases the entry and leaves it at
    /// non.
    /// </summary>
    public enum eState : int {
        non = -1,
        born,
        wait,
        end,
    }
    //==============================

    // 状態.
    private struct sDebuffBox {
        /// <summary>
        /// The master status-change ID this box was registered for. The box's position in
        /// _debuffBox is the boxNo that entries store.
        /// </summary>
        public int debuffID;
        public CdebuffRes res;
    }

    // UI表示用.
    private struct sIcon {
        /// <summary>
        /// Milliseconds accumulated across frames. UpdateIcon uses it to flip icon pages once per
        /// second and resets it to 0 when no object has any entry.
        /// </summary>
        public uint msec;
    }

    //==============================
    // メンバ.
    //==============================
    private static CdebuffManager _debuffMgr;

    /// <summary>
    /// Set by the first instance to run Awake. It is null before that and again after that instance
    /// is destroyed.
    /// </summary>
    public static CdebuffManager Instance { get { return _debuffMgr; } }

    /// <summary>
    /// One list per object, indexed by objectID. Awake creates 132 empty lists, and the guarded
    /// queries treat any ID outside the array as having nothing.
    /// </summary>
    [SerializeField] private List<Cdebuff>[] _obj;                      // 状態情報.
    /// <summary>
    /// Replacing the array resets every entry's effectID to -1, so PlayEffect treats the entry as
    /// not yet playing and restarts its effects. The new array and each of its lists must be
    /// non-null.
    /// </summary>
    public List<Cdebuff>[] obj { get { return _obj; } set { _obj = value; for (int ii = 0; ii < _obj.Length; ii++) { for (int i = 0; i < _obj[ii].Count; i++) { Cdebuff debuff = _obj[ii][i]; debuff.effectID = -1; } } } }

    /// <summary>
    /// Entries are only ever appended, so a boxNo handed out by LotDebuff stays valid for the
    /// manager's lifetime.
    /// </summary>
    private List<sDebuffBox> _debuffBox;                // ボックス管理.

    /// <summary>
    /// While true, Update passes zero elapsed time, which freezes icon paging. State changes in
    /// UpdateDebuff do not use the time, so they still run every frame.
    /// </summary>
    private bool _pause;                                                // ポーズ.
    /// <summary>
    /// Multiplies the frame time in Update. Awake sets it to 1.
    /// </summary>
    private float _speed;                                               // 速度.
    private sIcon _icon;                                                // UI表示用.
    //==============================

    //==============================
    // 外部設定.
    //==============================
    //--------------------
    // ポーズ設定.
    // pause : 設定する状態.
    //--------------------
    public void SetPause(bool pause)
    {
        _pause = pause;
    }

    //--------------------
    // 速度設定.
    // speed : 設定する速度.
    //--------------------
    public void SetSpeed(float speed)
    {
        _speed = speed;
    }

    //--------------------
    // デバフボックス設定.
    // res : 設定するデバフリソース.
    //--------------------
    public void SetDebuffBox(int debuffID, CdebuffRes res)
    {
            // The new box's index becomes the number LotDebuff returns for this debuffID. If the
            // same ID is registered twice, LotDebuff finds only the first box.
            sDebuffBox box;
            box = new sDebuffBox();
            box.debuffID = debuffID;
            box.res = res;
            _debuffBox.Add(box);
    }
    //==============================

    //==============================
    // 情報取得.
    //==============================
    //--------------------
    // タイプ数値値を取得 (攻撃力低下など).
    // type : 対象のタイプ.
    //--------------------
    public int GetTypeValue(eType type, int objectID)
    {
        // A missing array, an out-of-range ID or a missing list yields 0, like the other
        // per-object queries.
        if (_obj == null || objectID < 0 || objectID >= _obj.Length || _obj[objectID] == null) {
            return 0;
        }

        // Adds up value over every entry of the type, whatever its state. For example, two def
        // entries of -100 and -50 give -150.
        int value = 0;
        for (int i = 0; i < _obj[objectID].Count; i++)
        {
            Cdebuff debuff = _obj[objectID][i];
            if (debuff.type != (int)type) {
                continue;
            }
            value += debuff.value;
        }
        return value;
    }

    //--------------------
    // タイプ数値値を取得 (攻撃力低下など).
    // type : 対象のタイプ.
    //--------------------
    public float GetTypeMulti(eType type, int objectID)
    {
        if (_obj == null || objectID < 0 || objectID >= _obj.Length || _obj[objectID] == null) {
            return 0f;
        }
        // Sums multi, which Debuff sets to value/1000. For example, values 200 and 300 give 0.5.
        // Callers such as LotDebuff add 1 to the result before using it as a factor.
        float multi = 0f;
        for (int i = 0; i < _obj[objectID].Count; i++)
        {
            Cdebuff debuff = _obj[objectID][i];
            if (debuff.type != (int)type) {
                continue;
            }
            multi += debuff.multi;
        }
        return multi;
    }

    //--------------------
    // 無効化判定.
    // type : 対象のタイプ.
    //--------------------
    public bool IsInvalid(eType type, int objectID)
    {
        if (_obj == null || objectID < 0 || objectID >= _obj.Length || _obj[objectID] == null) {
            return false;
        }

        // Becomes true at the first entry of the type whose invalid flag is set. Debuff sets that
        // flag only for damage-up and debuff-boost types whose master minimum and maximum are both
        // -1000.
        bool invalid = false;
        for (int i = 0; i < _obj[objectID].Count; i++)
        {
            Cdebuff debuff = _obj[objectID][i];
            if (debuff.type != (int)type) {
                continue;
            }
            if (debuff.invalid == true) {
                invalid = true;
                break;
            }
        }
        return invalid;
    }

    //--------------------
    // 指定されたタイプがかかっているか.
    // type : 対象のタイプ.
    //--------------------
    public bool IsDebuff(eType type, int objectID)
    {
        if (_obj == null || objectID < 0 || objectID >= _obj.Length || _obj[objectID] == null) {
            return false;
        }

        // Presence only: state is ignored, so an entry already marked end still counts until
        // UpdateDebuff removes it.
        bool debuffState = false;
        for (int i = 0; i < _obj[objectID].Count; i++)
        {
            Cdebuff debuff = _obj[objectID][i];
            if (debuff.type == (int)type) {
                debuffState = true;
                break;
            }
        }
        return debuffState;
    }

    //--------------------
    // 行動停止中か.
    // objectID : 対象のオブジェクトID.
    //--------------------
    public bool IsFreeze(int objectID)
    {
        if (_obj == null || objectID < 0 || objectID >= _obj.Length || _obj[objectID] == null) {
            return false;
        }
        // A missing object or one with an HP rate of 0 or below is never reported as frozen.
        Cobject obj = CobjectManager.Instance.GetObject(objectID);
        if (obj == null || obj.GetHpRate() <= 0f) {  // HPが0なら表示なし.
            return false;
        }

        bool freeze = false;
        int ii;
        for (ii = 0; ii < _obj[objectID].Count; ii++)
        {
            Cdebuff debuff = _obj[objectID][ii];
            if (!debuff.freeze) {
                continue;
            }
            // Only entries whose freeze flag Debuff set (faint, bandage, stone, ice, sleep) stop
            // action, and only while in born or wait. An end entry awaiting removal no longer
            // does.
            if (debuff.state == (int)eState.born || debuff.state == (int)eState.wait) {    // 待機中.
                freeze = true;
                break;
            }
        }
        return freeze;
    }
    //==============================

    //--------------------
    // 状態を進める（ターン経過）.
    // objectID : 対象のオブジェクトID.
    // debuff : 対象の状態.
    // count : 何回更新が行われたか.
    // slow : 鈍足.
    // ret : 成功したかどうか.
    //--------------------
    private bool AdvanceDebuff(int objectID, Cdebuff debuff, ref int count, ref bool slow)
    {
        // A boxNo of -1 marks an entry already released in UpdateDebuff's end case.
        if (debuff.boxNo == -1) {
            return false;
        }

        // An entry that has reached its turn count is not advanced again. UpdateDebuff's wait case
        // moves it to end.
        if (debuff.turn == debuff.turnMax) {
            return false;
        }

        if (debuff.state == (int)eState.end) {
            return false;
        }

        // ターン経過.
        if (debuff.type != (int)eType.slow) {
            debuff.turn++;
        }
        else {
            // The slow flag is shared by all of one object's entries within an AdvanceTurn pass,
            // so stacked slows run one after another. An expired slow returns above before
            // touching the flag, which lets the next slow in the list start advancing.
            if (slow == false) {    // 鈍足は重複進行させない.
                slow = true;
                debuff.turn++;
            }
        }
        // Looks up the object by the entry's own objectID. If the object is gone, the turn still
        // advances but nothing is applied and count stays unchanged.
        Cobject obj = CobjectManager.Instance.GetObject(debuff.objectID);
        if (obj != null) {
            if (debuff.str > 0) {
                // A positive str is the fixed damage set for burning, poison and volt, and a
                // negative str is the heal type's stored amount. The last argument staggers the
                // ticks on one object by 0.25 seconds each: the first at 0, the second at 0.25.
                CgameSync.Instance.Attack(eAttackType.debuff, -1, debuff.str, 1f, null, 0, 0, 1, obj.GetObjectID(), 0, true, obj.GetPosition(), 1f, (count * 0.25f));
            } else if (debuff.str < 0) {
                CgameSync.Instance.Attack(eAttackType.heal, -1, debuff.str, 1f, null, 0, 0, 1, obj.GetObjectID(), 0, true, obj.GetPosition(), 1f, (count * 0.25f));
            }

            // Counts every entry advanced on an existing object, including entries whose str is 0.
            // AdvanceTurn turns this count into a duration.
            count++;
        }

        // ターン経過.
        return debuff.turn == debuff.turnMax || count > 0;
    }

    //--------------------
    // ターンを進める.
    // enemy : false.自分.
    //--------------------
    public float AdvanceTurn(bool enemy)
    {
        // Without the array there is nothing to advance, so the turn effects take 0 seconds.
        if (_obj == null) {
            return 0f;
        }
        int objectID;
        int count;
        int ii;
        bool slow;
        int maxCount = 0;

        if (enemy == true)
        {
            // The enemy pass covers objectIDs 4 through 67, and the own-side pass covers 0 through
            // 3.
            for (objectID = 4; objectID < 68; objectID++)
            {
                count = 0;
                slow = false;
                for (ii = 0; ii < _obj[objectID].Count; ii++)
                {
                    Cdebuff debuff = _obj[objectID][ii];
                    AdvanceDebuff(objectID, debuff, ref count, ref slow);
                }
                // Each object's ticks are staggered from time 0, so the slowest object sets the
                // length. For example, objects with 3 and 1 advanced entries give a maxCount of 3,
                // and the method returns 0.75 seconds.
                if (maxCount < count) {
                    maxCount = count;
                }
            }
        }
        else
        {
            for (objectID = 0; objectID < 4; objectID++)
            {
                count = 0;
                slow = false;
                for (ii = 0; ii < _obj[objectID].Count; ii++)
                {
                    Cdebuff debuff = _obj[objectID][ii];
                    AdvanceDebuff(objectID, debuff, ref count, ref slow);
                }
                if (maxCount < count) {
                    maxCount = count;
                }
            }
        }
        return maxCount * 0.25f;    // ターン効果の秒数(必ず0.25秒で更新されるため.)
    }

    //--------------------
    // デバフ抽選を行う.
    // objectID : 対象のオブジェクトID.
    // debuffID : デバフID.
    // shotID : デバフの便宜上、攻撃IDを2以上異動させないためのもの(-1だとチェックしない).
    // rate : 確率0.0～1.0f.
    // bad : [out] デバフならtrue.
    // value : [out] 効果値.
    // turn : [out] 効果ターン.
    // ret : [out] デバフボックスのNO.
    //--------------------
    public int LotDebuff(int objectID, int debuffID, int shotID, float rate, ref bool bad, ref int value, ref int turn)
    {
        // Every rejection returns -1. So does a successful roll for an ID with no registered box,
        // so callers should treat -1 as "nothing lands".
        Cobject obj = CobjectManager.Instance.GetObject(objectID);
        if (obj == null || !obj.IsTarget())
        {
            return -1;
        }
        // ボスは耐久値がある時はデバフ無効.
        if (obj.IsBoss() && obj.GetDurableRate() > 0f) {
            return -1;
        }

        // A debuffID of 0 means the attack carries no status.
        if (debuffID == 0) {
            return -1;
        }

        StateChangeMasterData status = Cserver.GetMasterStateChange(debuffID);
        if (status == null) {
            return -1;
        }

        // 既に同じ攻撃で出したデバフが付いていて出しているか.
        if (shotID != -1)
        {
            // Rejects the roll if the target already has an entry from the same shot that has not
            // yet advanced a turn. This stops one attack from landing a second status before the
            // next turn passes.
            bool debuffed = false;
            for (int ii = 0; ii < _obj[objectID].Count; ii++)
            {
                Cdebuff debuff = _obj[objectID][ii];
                if (debuff.shotID == shotID && debuff.turn == 0) {
                    debuffed = true;
                    break;
                }
            }
            if (debuffed) {
                return -1;
            }
        }

        bad = true; // デフォルトはデバフ.
        // 効果、ターンを確定させる.
        value = Clerp.LerpInt(status.valueMin, status.valueMax, rate);
        turn = Clerp.LerpInt(status.turnMin, status.turnMax, rate);

        // スキルで増幅させる.
        float multi;
        // Turns are scaled by 1 plus the ability multiplier, floored at 0 and truncated. For
        // example, 3 turns with a multiplier of 0.5 gives 4, from 4.5.
        multi = 1f + CabilityManager.GetTypeMulti(CabilityManager.eType.debuff_turn, obj.GetAbilityID(), status.type);
        if (multi < 0f) multi = 0f;
        turn = (int)(turn * multi);

        {   // 補正されない値.
            // Decides good or bad. For stat types, a non-negative value counts as a buff. For
            // damage-up types, only a negative value counts as good. Heal is always good. Every
            // unlisted type, such as freezes, damage over time, seals and slow, stays bad.
            switch ((eType)status.type)
            {
            case eType.smoke:        // 暗雲.
            case eType.str_attack:
            case eType.str_shot:
            case eType.str_support:
            case eType.element:
            case eType.critical_attack:
            case eType.critical_shot:
            case eType.critical_support:
            case eType.def:
            case eType.speed:
            case eType.combo:
            case eType.bun:         // 分身.
            case eType.str_throww:
            case eType.critical_throww:
                if (value >= 0) {
                    bad = false;
                }
                break;

            case eType.damage_attack:       // 特技ダメージアップ.
            case eType.damage_shot: // 必殺ダメージアップ.
            case eType.damage_throww:
            case eType.debuff:      // デバフ効果アップ.
            case eType.damage_support:   // 援護ダメージアップ.
                if (value < 0) {
                    bad = false;
                }
                break;
            case eType.heal:    // 回復.
                bad = false;
                break;
            }
        }

        // 発動率.
        int rand = Clerp.LerpInt(status.rateMin, status.rateMax, rate);

        // 発動率増幅.
        if (bad == true)
        {
            // Only bad effects are boosted. The rate is scaled by 1 plus the debuff-type multi
            // already on the target plus the ability multiplier, floored at 0. For example, 400
            // with a total of 0.5 becomes 600. Either nullify check forces 0, so the effect never
            // lands.
            multi = 1f;
            multi += Instance.GetTypeMulti(eType.debuff, objectID);     // 味方のデバフ強化系.
            multi += CabilityManager.GetTypeMulti(CabilityManager.eType.debuff, obj.GetAbilityID(), (int)status.type);  // スキル.
            if (multi < 0f) multi = 0f;
            rand = (int)(rand * multi);
            if (Instance.IsInvalid(eType.debuff, objectID) == true) {   // 無効化.
                rand = 0;
            }
            if (CabilityManager.IsInvalid(CabilityManager.eType.debuff, obj.GetAbilityID(), (int)status.type) == true) {    // 無効化.
                rand = 0;
            }

            // Only burning, poison and volt have their damage scaled. For example, a value of 100
            // with a multiplier of 0.2 becomes 120.
            multi = 1f;
            multi += CabilityManager.GetTypeMulti(CabilityManager.eType.debuff_damage, obj.GetAbilityID(), (int)status.type);  // スキル.
            if (multi < 0f) multi = 0f;
            switch ((eType)status.type)
            {
            case eType.burning:         // 火傷.
            case eType.poison:      // 毒.
            case eType.volt:        // 電気.
                value = (int)(value * multi);   // ダメージ増幅.
                break;
            }
        }

        // 発動判定.
        int ret = UnityEngine.Random.Range(0, 1000);
        // The roll runs from 0 to 999. A rate of 300 lands 30% of the time, a rate of 1000 or more
        // always lands, and a rate of 0 never does.
        if (ret >= rand) {
            return -1;
        }

        // 種類が見つかったデバフボックスNOを探す.
        int drNo = -1;
        // Picks the first box registered with SetDebuffBox for this ID.
        for (int i = 0; i < _debuffBox.Count; i++)
        {
            if (debuffID == _debuffBox[i].debuffID) {
                drNo = i;
                break;
            }
        }
        return drNo;
    }

    //--------------------
    // 状態を登録.
    // objectID : 対象のオブジェクトID.
    // debuffID : デバフID.
    // shotID : デバフの便宜上、攻撃IDを2以上異動させないためのもの(-1だとチェックしない).
    // rate : 確率0.0～1.0f.
    // bad : デバフならtrue.
    // value : 効果値.
    // turn : 効果ターン.
    // boxNo : デバフボックスのNO.
    //--------------------
    public void Debuff(int objectID, int debuffID, int shotID, float rate, bool bad, int value, int turn, int boxNo)
    {
        // The object, the master entry and boxNo are all used without checks. The caller passes
        // the results of a LotDebuff call that returned a box number other than -1.
        Cobject obj = CobjectManager.Instance.GetObject(objectID);

        StateChangeMasterData status = Cserver.GetMasterStateChange(debuffID);

        Cdebuff debuff = new Cdebuff();
        debuff.objectID = objectID;
        debuff.shotID = shotID;
        debuff.boxNo = boxNo;
        // Mission counters: any own-side target counts toward godDebuff, and a boss enemy counts
        // toward bossDebuff, whether the effect is good or bad.
        debuff.enemy = obj.IsEnemy();    // 敵フラグ.
        if (debuff.enemy == false) {
            Cgame.AddMissionCount(eVariable.godDebuff, 1);
        }else {
            if (obj.GetEnemyType() == eEnemyType.boss) {
                Cgame.AddMissionCount(eVariable.bossDebuff,1);
            }
        }
        debuff.type = status.type;
        debuff.str = 0;
        debuff.multi = 0f;

        sDebuffBox drBox = _debuffBox[debuff.boxNo];
        // Marks entries whose box has a looping second effect. UpdateEffect handles only these,
        // while the born state plays effects only for entries without a loop.
        debuff.loop = drBox.res.effect[1] != null;     // エフェクトの種類.
        debuff.bad = bad;   // 良し悪し.
        debuff.freeze = false;  // 行動停止.
        debuff.invalid = false; // 無効化.
        debuff.value = value;   // 数値.
        // For example, a value of 1000 gives 1.0 and a value of 500 gives 0.5. GetTypeMulti sums
        // these.
        debuff.multi = value / 1000f;   // 乗算率 効果、必殺5000倍率より1000で1.約200%.
        switch ((eType)debuff.type)
        {
        case eType.burning:         // 火傷.
        case eType.poison:      // 毒.
        case eType.volt:        // 電気.
            // AdvanceDebuff applies str each turn: a positive str as damage, a negative one as
            // healing.
            debuff.str = value; // 固定ダメージ.
            break;
        case eType.heal:        // 回復.
            debuff.str = -value;    // 固定回復(ターン自動回復).
            break;
        }

        switch ((eType)debuff.type)
        {
        case eType.damage_attack:       // 特技ダメージアップ.
        case eType.damage_shot: // 必殺ダメージアップ.
        case eType.damage_throww:
        case eType.debuff:      // デバフ効果アップ.
            // A master range of exactly -1000 to -1000 marks the effect as nullifying. IsInvalid
            // reads this flag, and LotDebuff uses it to zero the rates of bad effects.
            if (status.valueMin == -1000f && status.valueMax == -1000f) {   // 最小、最大値が範囲外は特殊.
                debuff.invalid = true;  // 結果0%.
            }
            break;
        }

        switch ((eType)debuff.type)
        {
        case eType.faint:
        case eType.bandage:
        case eType.stone:
        case eType.ice:
        case eType.sleep:
            debuff.freeze = true;
            break;
        }
        debuff.turn = 0;
        debuff.turnMax = turn;  // ターン数.
        // For slow, the stored value becomes the turn count, and that amount is added to the
        // object's attack cost.
        if ((eType)debuff.type == eType.slow)
        {
            debuff.value = debuff.turnMax;
            obj.AddAttackCost((byte)debuff.value);
        }
        // Starting at born lets UpdateDebuff play the start effects on the next frame.
        debuff.state = (int)eState.born;    // 状態.
        Vector3 pos = obj.GetPosition();
        debuff.posX = pos.x;
        debuff.posY = pos.y;
        debuff.posZ = pos.z;
        debuff.posZ -= 300f; // キャラよりの手前.
        debuff.scale = obj.GetObjScale();
        // -1 means no looping effect is running yet, which PlayEffect requires before it starts
        // anything.
        debuff.effectID = -1;   // 演出ID.
        _obj[objectID].Add(debuff);
    }

    //--------------------
    // 全クリア.
    //--------------------
    public void Clear(int objectID)
    {
        // Only marks the entries as ended. Stopping effects and removing the entries happen in the
        // next UpdateDebuff.
        if (_obj == null || objectID < 0 || objectID >= _obj.Length || _obj[objectID] == null) {
            return;
        }

        for (int ii = 0; ii < _obj[objectID].Count; ii++)
        {
            Cdebuff debuff = _obj[objectID][ii];
            debuff.state = (int)eState.end; // 未使用へ変更.
        }
    }

    //--------------------
    // 全クリア.
    // enemy : false.自分.
    // bad : false.良い.
    //--------------------
    public void Clear(bool enemy, bool bad)
    {
        // Ends every entry matching both the side and the good/bad flag across all objects. An
        // objectID of -1 skips entries already released.
        for (int objectID = 0; objectID < _obj.Length; objectID++)
        {
            for (int ii = 0; ii < _obj[objectID].Count; ii++)
            {
                Cdebuff debuff = _obj[objectID][ii];
                if (debuff.objectID != -1 && debuff.enemy == enemy && debuff.bad == bad) {
                    debuff.state = (int)eState.end; // 未使用へ変更.
                }
            }
        }
    }

    //=====================================================
    // 外部設定.
    //=====================================================
    //--------------------
    // バフ/デバフの数を取得.
    // objectID : 対象のオブジェクトID.
    //--------------------
    public int GetDebuffCount(int objectID)
    {
        if (_obj == null || objectID < 0 || objectID >= _obj.Length || _obj[objectID] == null) {
            return 0;
        }

        // Includes entries marked end until the next Update removes them.
        return _obj[objectID].Count;
    }

    //--------------------
    // バフ/デバフIDを取得.
    // objectID : 対象のオブジェクトID.
    // index : デバフデータのインデックス.
    //--------------------
    public int GetDebuffID(int objectID, int index)
    {
        if (_obj == null || objectID < 0 || objectID >= _obj.Length || _obj[objectID] == null) {
            return 0;
        }

        if (index < 0 || index >= _obj[objectID].Count) {
            return 0;
        }

        Cdebuff debuff = _obj[objectID][index];
        // Gives the ID the entry's box was registered with through SetDebuffBox.
        sDebuffBox drBox = _debuffBox[debuff.boxNo];
        return drBox.debuffID;
    }

    //--------------------
    // 残りターンを取得.
    // objectID : 対象のオブジェクトID.
    // index : デバフデータのインデックス.
    //--------------------
    public int GetDebuffTurn(int objectID, int index)
    {
        if (_obj == null || objectID < 0 || objectID >= _obj.Length || _obj[objectID] == null) {
            return 0;
        }

        if (index < 0 || index >= _obj[objectID].Count) {
            return 0;
        }
        Cdebuff debuff = _obj[objectID][index];
        // The number of turns left. An invalid object or index gives 0.
        return (debuff.turnMax - debuff.turn);
    }
    //=====================================================

    //----------------------------------------------------------------------
    // エフェクト.
    //----------------------------------------------------------------------
    //--------------------
    // 再生.
    // debuff : 対象の状態.
    //--------------------
    private void PlayEffect(Cdebuff debuff)
    {
        // Runs only while no looping effect is held. It plays the one-shot start effect at the
        // stored position, starts the looping effect and keeps its ID, and plays the start sound.
        // If the loop fails to start (-1), the next UpdateEffect call tries the whole start again.
        sDebuffBox drBox = _debuffBox[debuff.boxNo];
        if (debuff.effectID == -1 && drBox.res != null)
        {
            // 最初の一回.
            if (drBox.res.effect[0] != null) {
                int effectID = CeffectManager.Instance.Play(drBox.res.effect[0], 0f, 0, 1);
                if (effectID != -1) {
                    CeffectManager.Instance.SetPosition(effectID, new Vector3(debuff.posX, debuff.posY, debuff.posZ));
                    CeffectManager.Instance.SetScale(effectID, debuff.scale);
                }
            }

            // 常駐再生.
            if (drBox.res.effect[1] != null) {
                debuff.effectID = CeffectManager.Instance.Play(drBox.res.effect[1], 0f, 0, 1);
            }

            // 始まりの音.
            if (drBox.res.sound.res[0] != null) {
                CsoundManagerCri.Instance.Play(drBox.res.sound.res[0], false);
            }
        }
    }

    //--------------------
    // 停止.
    // debuff : 対象の状態.
    //--------------------
    private void StopEffect(Cdebuff debuff)
    {
        sDebuffBox drBox = _debuffBox[debuff.boxNo];

        // Acts only when a looping effect is held. It plays the end effect and end sound at the
        // stored position. The box's kill flag chooses Kill over Stop, and effectID is then
        // cleared so PlayEffect can start again.
        bool free = true;
        if (debuff.effectID != -1)
        {
            if (drBox.res != null)
            {
                // 終わりのエフェクト.
                if (drBox.res.effect[2] != null) {
                    int effectID = CeffectManager.Instance.Play(drBox.res.effect[2], 0f, 0, 1);
                    if (effectID != -1) {
                        CeffectManager.Instance.SetPosition(effectID, new Vector3(debuff.posX, debuff.posY, debuff.posZ));
                        CeffectManager.Instance.SetScale(effectID, debuff.scale);
                    }
                }

                // 終わりの音.
                if (drBox.res.sound.res[2] != null) {
                    CsoundManagerCri.Instance.Play(drBox.res.sound.res[2], false);
                }
                free = !drBox.res.kill;
            }

            if (free == true) {
                CeffectManager.Instance.Stop(debuff.effectID);
            } else {
                CeffectManager.Instance.Kill(debuff.effectID);  // スタックされた場合は、リソース解放されると描画されないため.
            }
            debuff.effectID = -1;
        }
    }

    //--------------------
    // 演出更新.
    //--------------------
    private void UpdateEffect()
    {
        if (_obj == null) {
            return;
        }

        int ii;
        int objectID;
        for (objectID = 0; objectID < _obj.Length; objectID++) {
            // 最初のエフェクト再生を行う物だけ.
            bool play = false;
            for (ii = _obj[objectID].Count - 1; ii >= 0; ii--)
            {
                Cdebuff debuff = _obj[objectID][ii];
                if (debuff.loop == false) { // エフェクト無し.
                    continue;
                }
                if (play == false) {
                    PlayEffect(debuff);
                    play = true;
                } else {
                    StopEffect(debuff);
                }
            }
            
            // Moves every live effect to the position and scale that UpdateDebuff refreshed from
            // the object this frame.
            for (ii = _obj[objectID].Count - 1; ii >= 0; ii--)
            {
                Cdebuff debuff = _obj[objectID][ii];
                if (debuff.effectID != -1) {
                    CeffectManager.Instance.SetPosition(debuff.effectID, new Vector3(debuff.posX, debuff.posY, debuff.posZ));
                    CeffectManager.Instance.SetScale(debuff.effectID, debuff.scale);
                }
            }
        }
    }
    //=====================================================

    //----------------------------------------------------------------------
    // 表示更新.
    //----------------------------------------------------------------------
    //--------------------
    // UI表示更新.
    //--------------------
    public void UpdateIcon(float update)
    {
        if (_obj == null) {
            return;
        }
        int objectID, ii;
        bool view = false;  // 1つの状態でも有れば更新を行う.

        for (objectID = 0; objectID < _obj.Length; objectID++)
        {
            // An object with no entries has its icons cleared every frame.
            if (_obj[objectID].Count == 0)
            {   // 状態がない.
                CobjectStatus.Instance.ClearDebuffIcon(objectID);
            }
            else
            {
                view = true;

                int count = CobjectStatus.Instance.GetDebuffCount(objectID);
                if (count > 0)
                {
                    // Pages through entries when they outnumber the icon slots, one page per
                    // second. For example, 7 entries and 3 slots give 3 pages with offsets 0, 3
                    // and 6 in turn.
                    int n = (_obj[objectID].Count - 1) / count + 1;    // アイコンの枠を超えた場合のページ数.
                    int offset = ((int)(_icon.msec / 1000) % n) * count;    // 表示先頭オフセット.

                    for (ii = 0; ii < count; ii++)
                    {
                        Sprite sprite = null;   // 使われない時は再度掛けなおすと再生が走りすぎるため消します.

                        // 実際に表示する.
                        if (offset + ii < _obj[objectID].Count) {
                            Cdebuff debuff = _obj[objectID][offset + ii];
                            sDebuffBox drBox = _debuffBox[debuff.boxNo];
                            sprite = drBox.res.sprite[0];
                        }
                        CobjectStatus.Instance.SetDebuff(objectID, ii, sprite, _obj[objectID].Count);
                    }
                }
            }
        }

        // ループ更新.
        _icon.msec += (uint)(update * 1000);

        // With no entries anywhere, paging restarts from the first page the next time icons
        // appear.
        if (view == false) {
            _icon.msec = 0;
        }
    }
    //=====================================================


    //=====================================================
    // アクセス.
    //=====================================================
    // 更新.
    //--------------------
    // デバフ更新.
    // debuff : 対象のデバフ.
    // update : 更新差.
    //--------------------
    private void UpdateDebuff(Cdebuff debuff, float update)
    {
        // Skips entries already released.
        if (debuff.boxNo == -1) {
            return;
        }

        // Drops the ID of a looping effect that has finished, so UpdateEffect can start it again.
        if (debuff.effectID != -1) {
            if (CeffectManager.Instance.IsPlay(debuff.effectID) == false) {
                debuff.effectID = -1;
            }
        }

        Cobject obj = CobjectManager.Instance.GetObject(debuff.objectID);
        // A missing or untargetable object ends the entry. Otherwise the effect position follows
        // the object, 300 units toward the viewer.
        if (obj == null || !obj.IsTarget())
        {   // もう要らない.
            if (debuff.objectID != -1) {    // 1回は設定済み.
                debuff.state = (int)eState.end; // 未使用へ変更.
            }
        }
        else
        {
            Vector3 pos = obj.GetPosition();
            debuff.posX = pos.x;
            debuff.posY = pos.y;
            debuff.posZ = pos.z;
            debuff.posZ -= 300f; // キャラよりの手前.
            debuff.scale = obj.GetObjScale();
        }

        // 状態から.
        switch ((eState)debuff.state)
        {

        case eState.born:
            // One frame after creation the entry moves to wait. Entries without a loop play their
            // start effect here, while UpdateEffect handles looping ones.
            debuff.state = (int)eState.wait;    // 作成から待機へ.

            if (debuff.loop == false) {     // 再生.
                PlayEffect(debuff);
            }
            break;

        case eState.wait:
            // AdvanceTurn raises turn. Once it reaches turnMax the entry ends, and a 0-turn entry
            // ends on its first frame in wait.
            if (debuff.turn == debuff.turnMax) {    // ターンが行ったら終了へ.
                debuff.state = (int)eState.end; // 解放.
            }
            break;

        case eState.end:
            // Stops the effects, removes the entry from its object's list and marks it released so
            // AdvanceDebuff and UpdateDebuff ignore it. Update walks each list from the end, so
            // this removal does not skip the next entry.
            StopEffect(debuff);

            _obj[debuff.objectID].Remove(debuff);
            debuff.objectID = -1;
            debuff.boxNo = -1;
            debuff.state = (int)eState.non;
            break;
        }
    }
    //=====================================================

    //=====================================================
    // 親クラス.
    //=====================================================

    //--------------------
    // Awake.
    //--------------------
    void Awake () {
        // A second instance logs a warning and leaves its own lists unset, and the first stays as
        // Instance.
        if (_debuffMgr != null) {
            Debug.LogWarning("CdebuffManagerは複数作成できません");
            return;
        }
        _debuffMgr = this;

        // 作成.
        _debuffBox = new List<sDebuffBox>();
        _speed = 1f;
        _pause = false;

        _obj = new List<Cdebuff>[132];
        for (int objectID = 0; objectID < _obj.Length; objectID++)
        {
            _obj[objectID] = new List<Cdebuff>();
        }
        _icon = new sIcon();
    }

    //--------------------
    // 破棄.
    //--------------------
    void OnDestroy () {
        if (_debuffMgr == this) {
            _debuffMgr = null;
        }
        // With the array gone, the guarded queries return their defaults.
        _obj = null;
    }
	
	//--------------------
    // 更新.
	//--------------------
	void Update () {
        // Frame time scaled by _speed. Pause forces it to 0.
        float update = Ctime.GetUpdate() * _speed;
        if (_pause == true) {
            update = 0f;
        }

        // デバフ.
        for (int objectID = 0; objectID < _obj.Length; objectID++)
        {
            // Iterates backwards because the end state removes the current entry from this list.
            for (int ii = _obj[objectID].Count - 1; ii >= 0; ii--)
            {
                Cdebuff debuff = _obj[objectID][ii];
                UpdateDebuff(debuff, update);
            }
        }

        // Runs after the state updates, so entries removed this frame get no effect or icon.
        UpdateEffect();     // 演出更新.
        UpdateIcon(update);     // アイコン更新.
    }
    //=====================================================

    //=====================================================
    // 個人クラス.
    //=====================================================
    [Serializable] public class Cdebuff {
        public int objectID;    // 対象のオブジェクトID.
        public int shotID;      // 撃ち出したID.
        /// <summary>
        /// Index into _debuffBox, or -1 once the entry is released.
        /// </summary>
        public int boxNo;       // どのデバフが参照するか.
        public bool enemy;  // 敵か.
        public int value;   // 数値.
        public int str;     // 数値.
        /// <summary>
        /// Counts from 0 up to turnMax and is raised only by AdvanceTurn.
        /// </summary>
        public int turn;    // 経過ターン.
        public int turnMax; // ターン数.
        /// <summary>
        /// Holds an eState value as an int.
        /// </summary>
        public int state;   // 状態.
        public float posX, posY, posZ;  // 座標.
        public float scale; // 大きさ.
        /// <summary>
        /// ID of the held looping effect, or -1 when none is playing.
        /// </summary>
        public int effectID;    // 演出ID.
        public int type;    // タイプ.
        public float multi;     // 乗算率 効果、必殺5000倍率より1000で1.約200%.
        public bool invalid;    // 無効化.
        public bool loop;   // 演出ループ表示.
        public bool bad;    // デバフ良し悪し.
        public bool freeze; // 行動停止.
    }
    //=====================================================
}
