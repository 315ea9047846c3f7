/*
 * Defines the shared enums and plain data structs that the game's shot, text, audio, effect,
 * video-playback and crypto code pass between each other. Some enums, such as eStrength, eTextList
 * and eVariable, get their values from declaration order, with a trailing num member that gives a
 * count or an end bound. The audio and effect enums instead give their values explicitly and keep
 * _Num as a separate literal count. The shot structs nest inside one another: sShotParam carries a
 * copy of sShotEmitter, which in turn holds sShotHit and sShotResize values. The Selsavio enums
 * are [Flags] uint sets in which the high bit and the individual bit positions have fixed
 * meanings.
 */
using System;
using UnityEngine;

/// <summary>
/// Groups of members here share values on purpose, so the enum encodes ranges rather than distinct
/// ids. For example, shotBegin, shot01 and emitterBegin are all 0, and skill equals shotEnd at 8.
/// Because of these aliases, ToString or Enum.GetName on such a value may return any one of the
/// names that share it. A switch statement also cannot list two aliases as separate case labels.
/// </summary>
public enum eStrength
{
    non = -1,

    /// <summary>
    /// emitterBegin starts at 0 because non is pinned to -1. The shot range is therefore half-open:
    /// shot01 through shot08 take 0 through 7, and shotEnd is 8.
    /// </summary>
    emitterBegin,
    shotBegin          = emitterBegin,
    shot01             = shotBegin,
    shot02,
    shot03,
    shot04,
    shot05,
    shot06,
    shot07,
    shot08,
    shotEnd,
    /// <summary>
    /// shotNum is computed as 8 - 0, giving 8. It is the number of shot slots, and it reuses the
    /// value 8 that shotEnd and skill also hold.
    /// </summary>
    shotNum            = shotEnd - shotBegin,

    /// <summary>
    /// skill takes the slot just past the shots, so it falls inside the emitter range but outside
    /// the shot range. emitterEnd then becomes 9, and emitterNum is 9 - 0, giving 9.
    /// </summary>
    skill              = shotEnd,
    emitterEnd,
    emitterNum         = emitterEnd - emitterBegin,

    /// <summary>
    /// pendulum restarts at emitterEnd, which is 9, and throww follows at 10. Both therefore lie
    /// outside every emitter range check.
    /// </summary>
    pendulum           = emitterEnd,
    throww,

    /// <summary>
    /// num ends up as 11, the count of distinct non-negative values from 0 to 10. Adding a member
    /// before num shifts num and every later alias by one.
    /// </summary>
    num,
}

/// <summary>
/// Every member's value is its position counted from non, which is 0. Inserting, removing or
/// reordering an entry shifts the value of every entry after it. That change also affects any
/// integer form of these values that is stored or compared elsewhere, so new entries belong just
/// before num.
/// </summary>
public enum eTextList
{
    non                     ,
    param_hp0               ,
    param_hp1               ,
    param_def               ,
    param_luck              ,
    param_atk               ,
    param_element           ,
    param_pendulum          ,
    param_throw             ,
    param_skill             ,
    param_lv                ,
    param_weak              ,
    param_rank              ,
    txt_coron               ,
    txt_slash               ,
    txt_next_lv             ,
    txt_get_exp             ,
    txt_difficulty          ,
    txt_name                ,
    txt_cashrate            ,
    txt_boss_question       ,
    txt_total               ,
    txt_team                ,
    txt_lvup                ,
    txt_helper              ,
    txt_pt                  ,
    txt_pause               ,
    txt_continue            ,
    txt_inputp_inputname    ,
    txt_inputp_inputbirth   ,
    txt_inputp_license      ,
    btn_close               ,
    btn_yes                 ,
    btn_no                  ,
    dlg_mix_nothaving       ,
    dlg_mix_empty           ,
    dlg_mix_check           ,
    dlg_mix_nomaney         ,
    dlg_mix_noselect        ,
    dlg_mix_lvmax           ,
    dlg_result_retry        ,
    dlg_gacha_check         ,
    dlg_not_item            ,
    dlg_not_many            ,
    dlg_not_dia             ,
    dlg_eventselect_notclear,
    dlg_eventselect_opencheck,
    dlg_eventselect_notkey  ,
    dlg_eventselect_notevent,
    dlg_game_giveup01       ,
    dlg_inputplayer_notname ,
    mainmenu_select_0       ,
    mainmenu_ikesu_0        ,
    mainmenu_ikesu_1        ,
    mainmenu_boss_0         ,
    mainmenu_boss_1         ,
    mainmenu_gate_0         ,
    mainmenu_gate_1         ,
    mainmenu_home_0         ,
    mainmenu_home_1         ,
    mainmenu_home_2         ,
    mainmenu_mix_0          ,
    mainmenu_eventselect_0  ,
    mainmenu_gacha_0        ,
    mainmenu_trainingselect_0,
    mainmenu_trainingselect_1,
    mainmenu_godbox_0       ,
    mainmenu_deckedit_0     ,
    mainmenu_helperselect_0 ,
    txt_status_hp           ,
    txt_status_def          ,
    txt_status_str0         ,
    txt_status_str1         ,
    txt_status_str2         ,
    txt_ikesu_difficulty    ,
    txt_ikesu_bossname      ,
    txt_ikesu_cachrate      ,
    txt_ikesu_question      ,
    txt_ikesu_weak          ,
    txt_deckselect_totalhp  ,
    txt_deckselect_totaldef ,
    txt_deckselect_team     ,
    txt_deckselect_num      ,
    txt_mix_nextlv          ,
    txt_mix_exp             ,
    txt_mix_lvup            ,
    txt_st_status_hp        ,
    txt_st_status_def       ,
    txt_st_status_luck      ,
    txt_st_status_str0      ,
    txt_st_status_str_element,
    txt_st_status_str1      ,
    txt_st_status_str2      ,
    txt_st_status_skill_lv  ,
    mainmenu_select         ,
    mainmenu_ikesu          ,
    mainmenu_boss           ,
    mainmenu_gate           ,
    mainmenu_home           ,
    mainmenu_mix            ,
    mainmenu_eventselect    ,
    mainmenu_gacha          ,
    mainmenu_trainingselect ,
    mainmenu_godbox         ,
    mainmenu_deckedit       ,
    mainmenu_helperselect   ,
    dlg_game_giveup02       ,
    dlg_game_giveup03       ,
    dlg_game_giveup04       ,
    dlg_not_gem             ,
    txt_toll                ,
    txt_free                ,
    txt_price               ,
    txt_fund_law            ,
    txt_specified_law       ,
    txt_dsp_law             ,
    rite_cost               ,
    takeover_god            ,
    limit_confirm           ,
    evolve_confirm          ,
    virtue_confirm          ,
    difficulty_easy         ,
    difficulty_normal       ,
    difficulty_hard         ,
    difficulty_very         ,
    difficulty_extreme      ,
    difficulty_hell         ,
    present_notitem         ,
    txt_homemenu_profile    ,
    txt_homemenu_friend     ,
    txt_homemenu_option     ,
    txt_homemenu_item       ,
    txt_homemenu_dictionary ,
    txt_homemenu_transfer   ,
    txt_homemenu_inquiry    ,
    txt_homemenu_help       ,
    txt_homemenu_terms      ,
    txt_homemenu_privacy    ,
    txt_homemenu_title      ,
    dlg_game_giveup05       ,
    dlg_game_giveup06       ,
    param_virtue            ,
    param_speed             ,
    param_movetype          ,
    param_mainatk           ,
    param_coopatk           ,
    txt_deckselect_maxvirtue,
    txt_option_volgame      ,
    txt_option_volevent     ,
    txt_option_volmenu      ,
    txt_option_sensitivity  ,
    txt_option_vibration    ,
    txt_option_pushap       ,
    txt_option_pushbp       ,
    txt_option_pusharea     ,
    txt_option_pushevent    ,
    txt_option_pushnotice   ,
    txt_option_pushenable   ,
    txt_option_enabletime   ,
    txt_option_volgacont    ,
    txt_option_volevcont    ,
    txt_option_volmncont    ,
    txt_option_sensitivitycont,
    txt_option_vibrationcont,
    txt_option_apcont       ,
    txt_option_bpcont       ,
    txt_option_areacont     ,
    txt_option_eventcont    ,
    txt_option_noticecont   ,
    txt_option_enablecont   ,
    txt_option_timecont     ,
    txt_versioncheck        ,
    txt_deckedit_editcont   ,
    txt_tilde               ,
    txt_limit               ,
    param_yen               ,
    param_friendpoint       ,
    txt_multi               ,
    txt_present_get         ,
    txt_present_nonelimit   ,
    param_userexp           ,
    param_charaexp          ,
    param_charatrust        ,
    txt_currency            ,
    txt_game_bunrequest     ,
    txt_game_skillrequest   ,
    txt_game_bunwait        ,
    txt_game_skillwait      ,
    txt_game_reject         ,
    txt_homemenu_fishdictionary,
    txt_homemenu_goddictionary,
    txt_tutorial_001_01_01  ,
    txt_tutorial_001_01_02  ,
    txt_tutorial_001_01_03  ,
    txt_tutorial_001_01_04  ,
    txt_tutorial_001_02_01  ,
    txt_tutorial_001_02_02  ,
    txt_tutorial_001_03_01  ,
    txt_tutorial_002_01_01  ,
    txt_tutorial_002_01_02  ,
    txt_tutorial_002_01_03  ,
    txt_tutorial_002_02_01  ,
    txt_tutorial_002_02_02  ,
    txt_tutorial_002_02_03  ,
    txt_tutorial_002_03a_01 ,
    txt_tutorial_002_03a_02 ,
	txt_tutorial_002_03a_03 ,
	txt_tutorial_002_03b_01 ,
    txt_tutorial_002_03b_02 ,
    txt_tutorial_002_03c_01 ,
    txt_tutorial_002_03c_02 ,
	txt_tutorial_002_04_03  ,
	txt_tutorial_002_04_04  ,
	txt_tutorial_002_05_01  ,
	txt_tutorial_002_05_02  ,
	txt_tutorial_002_06_01  ,
	txt_tutorial_002_07a_01 ,
	txt_tutorial_002_07a_02 ,
	txt_tutorial_002_07b_01 ,
	txt_tutorial_002_08_01  ,
	txt_tutorial_002_08_02  ,
	txt_tutorial_002_09_01  ,
	txt_tutorial_002_09_02  ,
	txt_tutorial_002_10_01  ,
	txt_tutorial_002_10_02  ,
	txt_tutorial_002_11_01  ,
	txt_tutorial_002_11_02  ,
	txt_tutorial_002_11_03  ,
	txt_tutorial_002_12_01  ,
	txt_tutorial_002_12_02  ,
	txt_tutorial_002_13_01  ,
	txt_tutorial_002_13_02  ,
	txt_tutorial_002_14_01  ,
	txt_tutorial_002_14_02  ,
	txt_tutorial_002_14_03  ,
	txt_tutorial_002_15_01  ,
	txt_tutorial_002_15_02  ,
	txt_tutorial_002_16_01  ,
	txt_tutorial_002_16_02  ,
    txt_tutorial_003_01a_01 ,
    txt_tutorial_003_01b_01 ,
    txt_tutorial_003_01b_02 ,
    txt_tutorial_003_02_01  ,
    txt_tutorial_003_03_01  ,
    txt_tutorial_003_03_02  ,
	txt_tutorial_003_04_01  ,
	txt_tutorial_003_04_02  ,
	txt_tutorial_003_05_01  ,
	txt_tutorial_003_05_02  ,
	txt_tutorial_003_06_01  ,
	txt_tutorial_003_06_02  ,
	txt_tutorial_003_06_03  ,
	txt_tutorial_004_01_01  ,
	txt_tutorial_004_01_02  ,
	txt_tutorial_004_01_03  ,
	txt_tutorial_004_02_01  ,
	txt_tutorial_004_03_01  ,
	txt_tutorial_004_04_01  ,
	txt_tutorial_004_05_01  ,
	txt_tutorial_004_05_02  ,
	txt_tutorial_004_05_03  ,
	txt_tutorial_004_06_01  ,
	txt_tutorial_004_06_02  ,
	txt_tutorial_004_07_01  ,
	txt_tutorial_004_07_02  ,
	txt_tutorial_004_07_03  ,
	txt_tutorial_004_08_01  ,
	txt_tutorial_004_08_02  ,
	txt_tutorial_004_09_01  ,
	txt_tutorial_004_09_02  ,
	txt_tutorial_004_09_03  ,
	txt_tutorial_004_10_01  ,
	txt_tutorial_004_10_02  ,
	txt_tutorial_004_10_03  ,
	txt_tutorial_005_01_01  ,
	txt_tutorial_005_01_02  ,
	txt_tutorial_005_01_03  ,
	txt_tutorial_005_02_01  ,
	txt_tutorial_005_02_02  ,
	txt_tutorial_005_03_01  ,
	txt_tutorial_005_03_02  ,
	txt_tutorial_005_03_03  ,
	txt_tutorial_005_03_04  ,
	txt_tutorial_005_03_05  ,
	txt_tutorial_005_04_01  ,
	txt_tutorial_005_04_02  ,
    txt_scenario_check_read ,
    txt_scenario_check_ikesu,
    txt_scenario_check_item ,
    txt_open_conditions     ,	
    dlg_friend_approval     ,	//	友だち承認しますか？
	dlg_friend_reject       ,	//	友だち却下しますか？
	dlg_friend_all_reject   ,	//	友だち申請をすべて却下しますか？
	dlg_friend_application  ,	//  フレンド申請
	dlg_friend_remove       ,	//  フレンドを解消しますか？
	dlg_friend_check_application,//  フレンドを申請中です。
	txt_before              ,
    txt_minitu              ,
    txt_hour                ,
    txt_day                 ,
    txt_lost_login          ,
    txt_regist              ,
    txt_get                 ,
    txt_reality_high        ,
    txt_reality_low         ,
    param_element1          ,
    param_advantage         ,
    param_lv1               ,
    param_move_pierce       ,
    param_move_refrect      ,
    param_no                ,
    dlg_friend_my_id        ,
    dlg_friend_search       ,
    sort_select_ability     ,
    sort_select_element     ,
    param_throw1            ,
    txt_data_repossession   ,
    txt_item                ,
    txt_shortage            ,
    txt_profile_inputbirth  ,
    dlg_restart             ,
    dlg_check_restart       ,
    dlg_resume_limit_over   , 
    txt_dia                 ,
    txt_yen                 ,
    txt_helpe_pt            ,
    txt_ap_recover          ,
    txt_bp_recover          ,
    txt_retry               ,
    txt_title               ,
    txt_home                ,
    txt_recover_gem         ,
    txt_error_resource      ,
    txt_someone_exp         ,
    txt_someone_trust       ,
    dlg_friend_point        ,
    dlg_room_dissolution    ,
    dlg_photon_disconnect   ,
    dlg_coop_preparation    ,
    dlg_coop_warning        ,
    dlg_coop_search         ,
    dlg_coop_content        ,
    dlg_not_ap              ,
    dlg_enter_room_content  ,
    dlg_enter_room          ,
    dlg_not_exist_room      ,
    dlg_room_full           ,
    dlg_room_close          ,
    dlg_room_error          ,
    dlg_agree               ,
    dlg_agree_content       ,
    txt_confirm             ,
    dlg_download_content    ,
    txt_not_open_scenario   ,
    txt_request_friend      ,
    dlg_lvup                ,
    dlg_request_after       ,
    txt_gem                 ,
    dlg_gem_auto            ,
    txt_rest                ,
    param_main              ,
    param_coop              ,
    param_turn              ,
    param_speed02           ,
    txt_not_get_present     ,
    txt_gate                ,
    txt_go_store            ,
    txt_connecting          ,
    txt_set_player          ,
    txt_get_player          ,
    txt_not_gift            ,
    txt_homemenu_history    ,
    dlg_not_spevent         ,
    dlg_limit_presents      ,
    dlg_limit_present       ,
    dlg_lvup_no_friend      ,
    dlg_not_strong          ,
    dlg_not_evolve          ,
    dlg_not_limit           ,
    dlg_not_virtue          ,
    dlg_push_setting        ,
    dlg_push_change         ,
    dlg_gem_not_auto        ,
    dlg_gem_not_slot        ,
    dlg_invalid_date        ,
    txt_square              ,
    txt_pierce_description  ,
    txt_refrect_description ,
    txt_hide                ,
    dlg_blank_friend_id     ,
    txt_type                ,
    dlg_strength_no_item    ,
    txt_purchase_hist_buy   ,
    txt_purchase_hist_use   ,
    txt_purchase_hist_get   ,
    date_purchase_hist      ,
    dlg_gacha_res_crystal   ,
    txt_tutorial_002_17_01  ,
    txt_tutorial_002_17_02  ,
    txt_tutorial_002_18_01  ,
    txt_tutorial_002_18_02  ,
    txt_tutorial_002_19_01  ,
    txt_inheriting_code_issue,
    txt_code_issue          ,
    dlg_code_caution        ,
    dlg_inheriting_input    ,
    dlg_purchase_limit      ,
    dlg_confirm_gem         ,
    dlg_confirm_yen         ,
    download_warning        ,
    txt_option_warning      ,
    txt_nothing_product     ,
    txt_nothing_item        ,
    txt_deficient_ap        ,
    txt_deficient_ap_max    ,
    txt_code_issue_comp     ,
    txt_code_issue_empty    ,
    txt_dlg_event_point     ,
    txt_not_ranking         ,
    txt_my_rank             ,
    txt_ranking_num         ,
    txt_ranking_num_nami    ,
    txt_ranking_pt          ,
    txt_dlg_review_title    ,
    txt_dlg_review          ,
    txt_dlg_end_event       ,
    txt_dlg_friend_mine     ,
    txt_confirm_use_ap      ,
    txt_use_ap              ,
    txt_confirm_use_sonar   ,
    dlg_app_update_ios      ,
    txt_gate_open_01        ,
    txt_omake               ,
    dlg_check_reset         ,
    dlg_end_reset           ,
    txt_dlg_sell_orb        ,
    txt_dlg_warning_orb     ,
    txt_dlg_set_orb         ,
    txt_dlg_training_change ,
    txt_dlg_ability_learning,
    txt_dlg_ability_upgrade ,
    dlg_game_giveup_confirm01,
    dlg_game_giveup_confirm02,
    dlg_game_giveup_confirm03,
    txt_training_day        ,
    txt_training_all        ,
    txt_x_omake             ,
    txt_select_sell_orb     ,
    dlg_sell_orb_all        ,
    dlg_same_item           ,
    txt_dlg_iap_failed_restart,
    txt_dlg_deck_entrust    ,
    dlg_item_select_over    ,
    dlg_confirm_use         ,
    txt_item_menu_consume   ,
    txt_item_menu_help      ,
    txt_item_menu_gift      ,
    txt_item_menu_material  ,
    txt_item_menu_orb       ,
    dlg_item_empty          ,
    dlg_ikesu_empty         ,
    txt_ato                 ,
    /// <summary>
    /// num equals the number of entries declared before it, so it can serve as an array size or
    /// loop bound for all the text ids.
    /// </summary>
    num                     ,
};

/// <summary>
/// Values run from bun at 0 to killSkill at 25, which makes num equal to 26. As with eTextList, the
/// order defines the values, so a new entry belongs just before num.
/// </summary>
public enum eVariable
{
    bun,
    bun2,
    bun3,
    bun4,
    splash,
    skill,
    clap,
    hpRate,
    damage,     // 受けたダメージを蓄積していく
    godDebuff,  // 神補正による斬撃値変化（プラス）
    line,
    killZako,
    combo,
    turn,
    time,
    can,
    continuee,
    killRare,
    clear,
    item,
    /// <summary>
    /// bossDebuff is the negative counterpart of godDebuff at value 9. The two sit at 20 and 9
    /// respectively, so their positions are not adjacent.
    /// </summary>
    bossDebuff,     // 手数要因による斬撃値変化（マイナス）
    bossBreak,      // 注目ボスが破壊状態か
    bossBreakMax,   // ボスが持つ破壊状態の最大数
    killGimmick,    //  ギミック魚による
    killSplash,
    killSkill,
    num,
};

/// <summary>
/// Declaration order gives up 0, left 1, down 2 and right 3. The sides therefore go round
/// counter-clockwise starting from the top.
/// </summary>
public enum eWall
{
    up,
    left,
    down,
    right,
}

/// <summary>
/// The values run contiguously from 0, so _Num at 4 is both the count of cues and one past the
/// largest value.
/// </summary>
enum ecommon_audio
{
    _None = -1,
    SE_decision01=0,
    JINGLE_start=1,
    SE_wipe01=2,
    SE_cancel01=3,
    /// <summary>
    /// _Num is a literal rather than a derived value, so adding a cue means updating it by hand.
    /// </summary>
    _Num = 4
}

/// <summary>
/// Cue values start at 100, so _Num at 2 is only a count. It is not one past the largest value, and
/// a loop from 0 to _Num would touch none of the cues.
/// </summary>
enum eevent_audio
{
    _None = -1,
    se_menu_select = 100,
    SE_thinking01 = 101,
    _Num = 2
}

enum eeventtest_audio
{
    _None = -1,
    BGM_battle01 = 100,
    SE_start01 = 101,
    SE_gold = 102,
    _Num = 3
}

/// <summary>
/// Effects count up from SU_PC_dead at 100 through 27 members, so the last one,
/// SU_system_speedup_floor_buff01, is 126.
/// </summary>
enum egame_effect
{
    _None         = -1,
    SU_PC_dead          = 100,
    SU_PC_damege,
    SU_PC_godaura,
    SU_enemy_damege,
    SU_boss_dead,
    SU_boss_charge,
    SU_BOSS_watersplash01,
    SU_PC_tail01,
    SU_system_reflection,
    SU_system_startAura,
    SU_system_startLig,
    SU_clearEF01,
    SU_PC_blowoff,
    GE_ZAKO_yarare01,
    SU_PC_bachibachi01,
    SU_boss_dead_parts01,
    SU_Enemy_rare_fish_ef01,
    SU_sys_stepup_bun_ef01,
    SU_sys_stepup_scref01,
    SU_sys_stepup_scref02,
    SU_sys_stepup_scref03,
    SU_sys_tata_lp_ef01,
    SU_sys_tata_daikichi_ef01,
    SU_sys_stepup_bar_ef01,
    SU_sys_stepup_bar_lp_ef01,
    SU_system_area01_floor_debuff01,
    SU_system_speedup_floor_buff01,
    /// <summary>
    /// _Num at 27 matches the number of members between _None and itself. Like the audio enums, it
    /// has to be updated by hand whenever an effect is added.
    /// </summary>
    _Num = 27
}

/// <summary>
/// This enum and eselect_audio declare the same names with the same values, 100 to 103. An integer
/// taken from one therefore maps to the same name in the other.
/// </summary>
enum eikesu_audio
{
    _None = -1,
    SE_decision01 = 100,
    SE_select01 = 101,
    SE_cancel01 = 102,
    BGM_menu01 = 103,
    _Num = 4
}

enum eselect_audio
{
    
    _None = -1,
    SE_decision01 = 100,
    SE_select01 = 101,
    SE_cancel01 = 102,
    BGM_menu01 = 103,
    _Num = 4
}


/// <summary>
/// The only effect here is at 0, so _Num at 1 is both the count and one past the largest value.
/// </summary>
enum estatus_effect
{
    _None = -1,
    SU_statusAura_fire = 0,
    _Num = 1
}


/// <summary>
/// The [Serializable] attribute lets Unity show and store this struct in the inspector. Because it
/// is a struct, assigning it copies the fields, but the array fields still point at the same arrays
/// after a copy.
/// </summary>
[System.Serializable()]
public struct sShotEmitter
{
    /// <summary>
    /// Each nested enum ends with num as its own count: eSprite and eMaterial have 1, eEff has 4
    /// and eSe has 3. These counts are suitable as lengths for the sprite, material, effect and
    /// seNo arrays.
    /// </summary>
    public enum eSprite
    {
        shot,
        num,
    }
    public enum eMaterial
    {
        laser,
        num,
    }
    public enum eEff
    {
        shot,
        bomb,
        laser_born,
        laser_hit,
        num,
    }
    public enum eSe
    {
        shot,
        bomb,
        laser,
        num,
    }

    /// <summary>
    /// left is 0, right is 1 and random is 2, and there is no trailing count member.
    /// </summary>
    public enum eWaveType
    {
        left,
        right,
        random,
    }

    // 共通制御パラメータ
    public float time;
    public float lifeSpan;
    public float waitTime;
    // 移動動作関連
    public float moveLength;
    public eLerpMode moveLerp;
    public float radius;
    // 爆発時
    public float bomb_radius;
    public float bomb_delay;
    public float bomb_scale;
    // WAVE移動
    public float[] wave;
    /// <summary>
    /// waveCycle uses bytes, so each cycle entry is limited to the range 0 to 255.
    /// </summary>
    public byte[] waveCycle;
    public eWaveType waveType;
    // 角度・重力
    public float degree;
    public float[] range;
    public Vector3 offs;
    // 接触基本点
    public Vector3 hitOffs;
    // スプライト
    public Sprite[] sprite;
    public sShotResize[] spriteInfo;
    // カスタムマトリアル
    public Material[] material;
    // レーザー
    public GameObject[] effect;
    public sShotResize effectInfo;
    public float laser_scale;
    public float laser_density;
    public float laser_born_scale;
    public float laser_hit_scale;
    public float laser_speed;
    // 反射
    public byte reflect;
    public bool pierce;
    // ホーミング
    public bool homing;
    public float homing_time;
    public float homing_deg;
    // 萌え打ち
    public bool mow;
    // 衝突関連
    public sShotHit hit;
    public bool rotateFix;
    public bool effFix;
    // 回転
    public float rotate;
    public float[] scale;
    public eLerpMode scaleLerp;
    public float scaleTime;
    // デバフID
    public int debuffID;
    // SE
    public int[] seNo;  // ショット*ボム*レーザー
}

[System.Serializable()]
public struct sShotHit
{
    /// <summary>
    /// Because count is a byte, one shot can hit at most 255 times, and a count of 0 allows no hits
    /// at all.
    /// </summary>
    public byte    count;      // １発で何度ヒットできるか
    public float   interval;   // 頻度
    public bool    stop;
}

/// <summary>
/// This struct is not marked Serializable, so Unity does not store it. Copying it copies the nested
/// emitter by value, but the arrays inside the emitter and the element and range arrays are shared
/// with the source.
/// </summary>
public struct sShotParam
{
    public sShotEmitter emitter;
    public int str;
    public int critical;
    public int criticalDeno;
    public int hitCount;
    public float level;
    public int fishType;
    public bool enemy;
    /// <summary>
    /// element is an array, so a default sShotParam has it set to null until the field is assigned.
    /// </summary>
    public int[] element;
    public int objectID;
    public int boneID;
    public Vector3 offs;
    public Vector3 target;
    public bool area;
    public eAttackType attackType;
    public int wallNo;
    public int gimmickID;
    public bool mow;

    /// <summary>
    /// range, lifeSpan and waitTime repeat the fields of the same names in emitter. Each copy can
    /// therefore hold a different value.
    /// </summary>
    public float[] range;
    public float lifeSpan;
    public float waitTime;

    public CsoundResourcesCri sound;
}


/// <summary>
/// This is a generic value type. In its default state both times and the delay are zero, loop is
/// false, and start and end hold the default value of T.
/// </summary>
public struct sLerp<T>
{
    public T    start;
    public T    end;
    public float    time;
    public float    timeMax;
	public float	delay;
    public eLerpMode mode;
    public bool     loop;
};

/// <summary>
/// Unity serializes this pair of vectors wherever it appears in sShotEmitter, both as the
/// per-sprite array and as the single effect entry.
/// </summary>
[System.Serializable()]
public struct sShotResize
{
    public Vector3 scale;
    public Vector3 offs;
}

/// <summary>
/// The default item has itemID, count and orderNo set to 0 and use set to false.
/// </summary>
public struct sItem
{
	public int	itemID;
	public int	count;
	public int	orderNo;
    public bool use;
}

namespace CriMana
{
    // コーデックタイプ
    public enum CodecType
    {
        /// <summary>
        /// The values are not contiguous, jumping from 1 to 5. A numeric code received from
        /// elsewhere can therefore fall outside the named members when it is cast to this enum.
        /// </summary>
        Unknown = 0,                    // 未定義
        SofdecPrime = 1,                // Sofdec Prime File(CRI_FILE_VERSION_SOFDEC_PRIME)
        H264 = 5,                       // H.264 File
    }

    // 音声情報
    public struct AudioInfo
    {
        /// <summary>
        /// All three fields are unsigned, so none of them can hold a negative value.
        /// </summary>
        public uint samplingRate;       // サンプリング周波数
        public uint numChannels;        // チャンネル数
        public uint totalSamples;       // 総サンプル数
    }

    // α合成タイプ
    public enum AlphaType
    {
        /// <summary>
        /// The values run from 0 to 3 in the order listed.
        /// </summary>
        CompoOpaq = 0,					// 完全不透明
        CompoAlphaFull = 1,				// 完全透明可能(8Bitαマスク)
        CompoAlpha3Step = 2,			// 3値αマスク
        CompoAlpha32Bit = 3,			// 32Bit画像(32Bitαマスク付き)
    }

    // 再生タイミングイベント情報構造体
    public struct EventPoint
    {
        /// <summary>
        /// The cue name and the parameter string arrive as raw pointers with separate sizes.
        /// Reading them needs marshalling from the pointer, limited to the size given in the
        /// matching field.
        /// </summary>
        public System.IntPtr cueName;       // Cue名文字列へのポインタ
        public uint cueNameSize;            // Cue名文字列サイズ
        /// <summary>
        /// time and tunit are both 64-bit unsigned integers, and each one is read alongside the
        /// other.
        /// </summary>
        public UInt64 time;                 // 再生タイミング[μ秒]
        public UInt64 tunit;                // 再生タイミング単位[1/1μ秒]
        public int type;                    // 再生タイミング種別
        public System.IntPtr paramString;   // パラメータ文字列へのポインタ
        public uint paramStringSize;        // パラメータ文字列最大サイズ
        public uint cntCallback;            // このコールバック呼び出し回数
    }
};

namespace ExitGames.Client.GUI
{
    /// <summary>
    /// The wire and solid forms sit in pairs, giving WireSphere 0, Sphere 1, WireCube 2 and Cube 3.
    /// </summary>
    public enum GizmoType
    {
        WireSphere,    // lumped in boundingSphere, enables for wired sphere
        Sphere,        // only offset, no option

        WireCube,      // Cube with zero volume (plane)
        Cube
    }
}

namespace Selsavio
{
    // クリプト処理に関する戻り値
    [System.Flags]
    public enum CryptoResult : uint
    {
        /// <summary>
        /// OK is the only zero value. Every error value has the high bit set.
        /// </summary>
        OK = 0,									// 成功

        /// <summary>
        /// FAILED is 0x80000000, and each specific error adds one low bit to it. ALLOC_FAILED is
        /// 0x80000001, INVALID_KEY is 0x80000002, and so on up to IV_NOT_SET at 0x80000040. As a
        /// result, (result &amp; FAILED) != 0 detects any failure.
        /// </summary>
        FAILED = 2147483648u,					// 失敗（その他のエラー）
        ALLOC_FAILED = 2147483649u,				// メモリの確保に失敗
        INVALID_KEY = 2147483650u,				// 無効なキーデータが渡された
        INVALID_KEY_LENGTH = 2147483652u,		// 無効なキーの長さが渡された
        INVALID_DATA_LENGTH = 2147483656u,		// 無効なデータの長さが渡された
        INVALID_ENCODE = 2147483664u,			// 無効な暗号化アルゴリズムが渡された
        INVALID_IV = 2147483680u,				// 無効な IV（初期化ベクトル）が渡された
        IV_NOT_SET = 2147483712u,				// IV が設定されていない
    }

    // クリプト処理の暗号化アルゴリズム
    [System.Flags]
    public enum ENCODE : uint
    {
        // 開発者向け———
        TAKESHI = 0x01000000,					// CSharp - NON CBC
        /// <summary>
        /// Each _CBC member is its base value with the 0x80000000 bit added. TAKESHI_CBC is
        /// therefore 0x81000000, and clearing that bit gives back the base member.
        /// </summary>
        TAKESHI_CBC = TAKESHI | 0x80000000,		// CSharp - CBC

        CYTATRO = 0x02000000,					// Objective-C - NON CBC
        CYTATRO_CBC = CYTATRO | 0x80000000,	// Objective-C - CBC

        TAKEDA = 0x40000000,					// Java - NON CBC
        TAKEDA_CBC = TAKEDA | 0x80000000,		// Java - CBC

        // 外部公開不可。———
        INVALID = 0x00000001					// 無効
    }

    // クリプト処理のプロセスタイプ
    [System.Flags]
    public enum CAPS : uint
    {
        // 共通
        TAKESHI_ENC = 0x80000000,				// CSharp - 暗号化
        TAKESHI_DEC = 0x40000000,				// CSharp - 復号化
        CYTATRO = 0x20000000,					// Objective-C - NON CBC のみ

        // コンバート用
        CAPS_COPY = 0x00000001,					// コンバート用に CAPS を複製する
        /// <summary>
        /// The conversion options use the low bits 0x1, 0x2 and 0x4, while the process members use
        /// the top three bits. Both kinds can therefore be combined in one value.
        /// </summary>
        REFERENCE = 0x00000002,					// コンバート用に 参照設定 を行う
        HAVE_IV = 0x00000004,					// IV（初期化ベクトル）　を持っているかどうか。
    }

    // 鍵の要求システム
    [System.Flags]
    public enum KEY_REQUEST : uint
    {
        // 指定
        TAKESHI_ENC = 0x80000000,				// CSharp - 暗号化
        TAKESHI_DEC = 0x40000000,				// CSharp - 復号化
        /// <summary>
        /// TAKESHI combines the ENC and DEC bits into 0xC0000000, and ALL adds CYTATRO and TAKEDA
        /// to reach 0xF0000000. The same names carry different bits in the ENCODE and CAPS enums.
        /// For example, ENCODE.TAKEDA is 0x40000000, which equals TAKESHI_DEC here.
        /// </summary>
        TAKESHI = TAKESHI_ENC | TAKESHI_DEC,

        CYTATRO = 0x20000000,					// Objective-C - NON CBC のみ
        TAKEDA = 0x10000000,					// Java - NON CBC のみ

        /// <summary>
        /// ALL is built from the other members, so it picks up any bit added to TAKESHI, CYTATRO or
        /// TAKEDA.
        /// </summary>
        ALL = TAKESHI | CYTATRO | TAKEDA,
    }
}
