/*
 * Runs one frame of the battle flow. It forces an offline room when there is no connection, turns
 * hit-stop into a reduced _speed, and pushes pause and speed to the scene managers. It then
 * refreshes input and the frame GUI and advances a state machine in which _state picks the phase
 * and _wait the step inside it. Timed steps compare _time, which grows only at the end of Run by
 * the frame delta times _speed, so waits freeze in pause and slow during hit-stop. Steps that need
 * every player aligned call CphotonManager.Sync and move on only after IsSync and ClearSync.
 */
using UnityEngine;
using System.Collections.Generic;
using elrinex.entity;

//ゲーム
public partial class Cgame : CflowBase
{
    protected override void Run()
    {
        // This check runs every frame. Once connect is false it sets offline and creates a local
        // room named "offline" before the rest of the flow runs.
        if(!CphotonManager.Instance.connect ){
            // 強制擬似モード
            CphotonManager.Instance.offline = true;
            CphotonManager.Instance.CreateRoom("offline", 1);
        }
        //マスターデータ計算
        CalcResource();
        //アクティブ設定
        bool draw = (_state == eState.check );
        // Objects are shown only in the check phase, and not while CobjectManager reports a dive.
        // The same draw value later gates game-time counting, the frame menu buttons and the
        // Escape pause. All of these therefore stop during setting, dive and the staged boss or
        // rare intros.
        if (CobjectManager.Instance.IsDive()) {
            draw = false;
        }
        CobjectManager.Instance.SetActive(draw);

        //ヒットストップ
        bool on = false;
        // Either the shot manager or the object manager can start a hit-stop. Each new trigger
        // resets _hitStop.time to 0, so hits that keep coming hold the game at the slowest speed
        // instead of letting it recover.
        if (CshotManager.Instance.IsHitStop())
        {
            on = true;
        }
        if (CobjectManager.Instance.IsHitStop())
        {
            on = true;
        }
        if (on)
        {
            _hitStop.stop = true;
            _hitStop.time = 0.0f;
        }
        // start is the target speed of 1.0 and also scales the result below. speed stays 1.0
        // whenever no hit-stop is running.
        float start = 1.0f;
        float speed = 1.0f;
        if (_hitStop.stop)
        {
            // The first 0.1 s of a hit-stop is held at the curve's start. time is the elapsed
            // hit-stop time minus 0.1, clamped at 0, so a _hitStop.time of 0.05 reads the curve at
            // 0. Clerp.LerpAdd maps that against 0.5 to give the speed, and once the speed reaches
            // start the hit-stop ends.
            float time = _hitStop.time - 0.1f;
            if (time < 0.0f) { time = 0.0f; }
            speed = Clerp.LerpAdd(time,0.5f);
            if (speed >= start) {
                _hitStop.stop = false;
            }
            // The hit-stop clock uses the unscaled frame time, so recovery takes the same real
            // time however slow the game has become.
            _hitStop.time += Ctime.GetUpdate();
        }
        // _speed is the single speed value handed to the managers below and used to scale add.
        _speed = speed * start;
        //ポーズ判定
        bool pause = GetGamePause();
        //時間
        float add = Ctime.GetUpdate() * _speed;
        // add is the frame's game-time step: the frame delta times _speed, or 0 while paused. It
        // moves the zoom lerp and, at the end of Run, _time and the other timers that every timed
        // step relies on.
        if (pause)
        {
            add = 0.0f;
        }
        //ズーム
        if (_lz.mode != eLerpMode.non) {
            // The zoom only animates while a lerp is playing, such as the one the boss intro
            // starts. The current _zoom is still pushed to both the world and layer01 cameras
            // every frame.
            _zoom = Clerp.CalcFloat(ref _lz,add);
        }
        CcameraManager.Instance.SetZoom(eCamera.world, _zoom);
        CcameraManager.Instance.SetZoom(eCamera.layer01, _zoom);

        int i;

        //画面ポーズ
        for (i = 0; i < _stateMgr.Length; i++)
        {
            if (_stateMgr[i] != null)
            {
                // Each screen state manager is paused with the game, except while a skill runs.
                // Skill presentation therefore keeps playing under a game pause.
                _stateMgr[i].SetPause(0, pause && !CskillManager.Instance.IsSkill());
            }
        }

        //次ラウンドウィンドウフラグ
        bool nextWindow = pause;
        // nextWindow starts from pause and is also forced on by the boss or rare flag, or by being
        // in the boss or rare phase. Only the fishing manager takes it in place of the plain
        // pause.
        if ((_flg & (int)eFlg.boss) != 0 || _state == eState.boss) {
            nextWindow = true;
        }
        if ((_flg & (int)eFlg.rare) != 0 || _state == eState.rare)
        {
            nextWindow = true;
        }
        //各マネージャーのポーズ
        CobjectManager.Instance.SetPause(pause);
        // Control pause also counts _pause, which Escape, the top menu button or the continue step
        // raise. Player control therefore stops while that menu is up, even when the game pause
        // itself is off.
        CobjectManager.Instance.SetCtrlPause(pause || _pause != 0);
        CcameraManager.Instance.SetPause(pause);
        CbgManager.Instance.SetPause(pause);
        CexpectManager.Instance.SetPause(pause);
        ClinkManager.Instance.SetPause(pause);
        CgionManager.Instance.SetPause(pause);
        CshotManager.Instance.SetPause(pause);
        CexplosionManager.Instance.SetPause(pause);
        CdamageManager.Instance.SetPause(pause);
        CtalkManager.Instance.SetPause(pause);
        CtalkGodManager.Instance.SetPause(pause);
        CcutinManager.Instance.SetPause(pause);
        CdebuffManager.Instance.SetPause(pause);
        CmarkerManager.Instance.SetPause(pause);
        ClockManager.Instance.SetPause(pause);
        CcostManager.Instance.SetPause(pause);
        CobjectStatus.Instance.SetPause(pause);
        CfishingManager.Instance.SetPause(nextWindow);
        //レイヤーポーズ
        CeffectManager.Instance.SetLayerPause(0, pause);
        CsoundManagerCri.Instance.SetLayerPause(0, pause);

        //メインBGM音量
        float bgmMain = 1.0f;
        // The main BGM drops to half volume while a skill runs. Because the volume is set every
        // frame, it returns to full on the first frame without a skill.
        if (CskillManager.Instance.IsSkill())
        {
            bgmMain = 0.5f;
        }
        _flowMgr.SetBgmVolume(bgmMain);
        //マネージャースピード
        CobjectManager.Instance.SetSpeed(_speed);
        // Speed goes to a shorter list of managers than pause does. The managers missing here
        // receive pause but not the hit-stop slowdown.
        CcameraManager.Instance.SetSpeed(_speed);
        CbgManager.Instance.SetSpeed(_speed);
        CexpectManager.Instance.SetSpeed(_speed);
        ClinkManager.Instance.SetSpeed(_speed);
        CshotManager.Instance.SetSpeed(_speed);
        CdamageManager.Instance.SetSpeed(_speed);
        CdebuffManager.Instance.SetSpeed(_speed);
        CmarkerManager.Instance.SetSpeed(_speed);
        CcostManager.Instance.SetSpeed(_speed);
        CobjectStatus.Instance.SetSpeed(_speed);
        //背景アニメ
        CguiBg guiBk = (_stateMgr[(int)eStateType.main].GetGui((int)eGui.bg)as CguiBg);
        // The background animation follows _speed as well, so it slows with hit-stop. The main
        // state manager's bg entry must be a CguiBg.
        guiBk.SetAnimSpeed(_speed);

        //ゲーム時間計算
        if (draw) {
            // Game time is kept in whole milliseconds and counted only while draw is true. Each
            // frame's add is truncated, so 0.0166 s adds 16 ms.
            _gameTime += (int)(add * 1000.0f);
        }

        //GUI
        //ボタン
        CguiGaFrame_ guiFrame = (_stateMgr[(int)eStateType.main].GetGui((int)eGui.frame)as CguiGaFrame_);
        // The top and under frames of the frame GUI carry the menus, the wave counter and the
        // animations that later steps drive.
        CguiGaFrameTop guiTop = guiFrame.GetFrameTop();
        CguiGaFrameUnder_ guiUnder = guiFrame.GetFrameUnder();


        // constant holds master tuning values read throughout Run, such as the time-cancel gauge,
        // boss zoom, god movement and the clap time limit.
        ZDS_TConstant constant = CdataTable.Instance.GetConstant();

        //タイムキャンセルボタン状態変更
        guiTop.GetMenuCtrl().SetBtnEnableAll(draw);
        // The menu buttons of both frames, top and under, are enabled only while draw is true.
        // They are dead during setting, dive and the intros.
        guiUnder.GetMenuCtrl().SetBtnEnableAll(draw);
        //タイムキャンセルゲージ
        float guiTimeCancel = constant.bunTimeCancel;
        // The time-cancel gauge shows the constant's value everywhere except while check waits at
        // step 20 for the pendulum, where it shows 0.
        if (
            _state == eState.check &&
            _wait == 20
        ) {
            guiTimeCancel = 0.0f;
        }
        guiUnder.SetTimeCancel(guiTimeCancel);
        //クリック防止
        bool noaction = _stateMgr[(int)eStateType.main].IsDraw((int)eGui.menu);
        // Input 0 is live only for states from inputBegin up to but not including inputEnd, a test
        // that relies on the declaration order of eState. It also needs the menu closed and no
        // tutorial limit. Input 1 uses the same range plus the continue phase, and input 2 is live
        // only while the menu is open.
        _input[0].Enabled = (_state >= eState.inputBegin && _state < eState.inputEnd &&
            !noaction &&
            !IsTutorialLimitBun()
        );
        _input[1].Enabled = ((_state >= eState.inputBegin && _state < eState.inputEnd) || _state == eState.continuee);
        _input[2].Enabled = (noaction);
        //ウェーブ名
        var name = _stateMgr[(int)eStateType.main].GetGui((int)eGui.waveName) as CguiGaWave;
        //クラップカウント
        var info = _stateMgr[(int)eStateType.main].GetGui((int)eGui.clapCount) as CguiGaBunCount_;
        //行動君
        Cobject godTop = CobjectManager.Instance.GetObject( CobjectManager.Instance.GetOrderObjectID());

        //ボタン制限
        if (
            _pause == 0 &&
            !pause
        ) {
            // Escape opens the menu pause only while objects are drawn and no tutorial runs.
            // Clearing the continuee bit marks this as an ordinary pause rather than the continue
            // prompt, which sets that bit when it raises _pause.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if ( draw &&
                    !IsTutorial()
                ) {
                     _pause = 1;
                    _flg &= ~(int)eFlg.continuee;
                }
            }
            // Button 0 of the top menu opens the same pause. Unlike Escape, this check does not
            // test draw or the tutorial.
            if (guiTop.GetMenuCtrl().GetPushBtn() == 0) {
                _pause = 1;
                _flg &= ~(int)eFlg.continuee;
            }
        }
        // CalcPause runs after the open checks, so a pause raised this frame is handled in the
        // same frame.
        CalcPause();

        //ステータス表示
        if (
            _pause == 0 &&
            _status.state == 0 &&
            !IsTutorialNotGameDetail() &&
            !pause
        ) {
            // Object status is not opened during check steps 23 and 24 (the clap input and its
            // result) or during sonar selection. The condition reads: not in check, or in check at
            // a step other than 23 and 24.
            if (_state != eState.check || _wait != 23 && _wait != 24) {
            if (_state != eState.sonarSelect) {
                // Across this flow, slots 0 to 3 hold gods, 4 to 67 enemies, 68 to 99 gimmicks and
                // 100 to 131 items. The scan opens the status of the first god, gimmick, item or
                // boss whose button became fixed; plain enemies are ignored. Setting _status.state
                // to 1 blocks this scan while it stays non-zero.
                for (i = 0; i < 132; i++) {
                    Cobject obj = CobjectManager.Instance.GetObject(i);
                    if (obj != null) {
                        if (!obj.IsEnemy() || obj.IsBoss()) {
                            if (obj.buttonCtrl != null &&
                                obj.buttonCtrl.ChangeButtonState(eButtonState.fix)
                            ) {
                                _status.objectID = i;
                                _status.state = 1;
                                break;
                            }
                        }
                    }
                }
            }
            }
        }
        CalcStatus();

        //降参
        if (
            !pause &&
            _state != eState.inputEnd &&
            _state != eState.failure &&
            _state != eState.end &&
            ( _flg & (int)eFlg.retire ) != 0
        ) {
            // Retiring sends the flow to failure from any phase except those already ending.
            // Excluding failure, inputEnd and end keeps the check from restarting failure on every
            // later frame while the retire bit stays set.
            SetState(eState.failure);
            _flowMgr.StopBgm(0.5f);
        }

        switch (_state) {
            case eState.sync: //同期
                // Sync phase, step 0, waits for the first network sync. It then creates the sync
                // object and hands it every loaded resource through CgameSync's static setters.
                // The instance itself is only awaited at step 1.
                if (_wait == 0) {
                    if ( CphotonManager.Instance.IsSync()) {
                        CphotonManager.Instance.ClearSync();

                        CnetworkSync.CreateSyncObject("system/NetworkSync");

                        //共通Hp設定(最大値)
                        CgameSync.SetCommonHp(_commonHp);

                        //神素材設定
                        for (i = 0; i < _godLoad.Length; i++) {
                            // Deck slots follow the _godLoad order, and a slot without god or
                            // character parameters is skipped. The element resource is null when
                            // that element was not loaded.
                            CgodParam gp = _deck.units[i].gp;
                            CcharaParam cp = _deck.units[i].cp;
                            if ( gp == null || cp == null) { continue;}
                            CelementRes elementRes = null;
                            if (_elementLoad.ContainsKey(gp.elementID)) {
                                elementRes = _elementLoad[gp.elementID].res;
                            }
                            CgameSync.SetGodRes(
                                i,
                                _godLoad[i].objRes,
                                elementRes,
                                _godLoad[i].supportIcon.icon,
                                cp,
                                gp
                            );
                        }

                        //敵素材設定
                        foreach (int key in _enemyLoad.Keys ) {
                            // Every loaded enemy, and below every loaded gimmick, is registered
                            // under its id key.
                            CgameSync.SetEnemyRes(
                                key,
                                _enemyLoad[key].res,
                                _enemyLoad[key].elementIcon,
                                _enemyLoad[key].kindIcon.icon
                            );
                        }

                        //ギミック素材設定
                        foreach (int key in _gimmickLoad.Keys) {
                            CgameSync.SetGimmickRes(
                               key,
                               _gimmickLoad[key].res
                            );
                        }
                        _wait = 1;
                        _time = 0.0f;
                    }
                } else if (_wait == 1) {
                    // Step 1 waits until the created sync object has registered its instance, then
                    // starts the next sync round.
                    if (CgameSync.Instance != null) {
                        CphotonManager.Instance.Sync();    
                        _wait = 2;
                        _time = 0.0f;
                    }
                } else if (_wait == 2) {
                    // Step 2 runs after the second sync and spawns one god per deck slot that has
                    // god parameters. Offline play passes player number -1; online play asks
                    // CgameStatus which player owns the slot.
                    if ( CphotonManager.Instance.IsSync()) {
                        CphotonManager.Instance.ClearSync();

                        //神をスポーン
                        for ( i = 0; i < _deck.units.Length; i++) {
                            CgodParam gp = _deck.units[i].gp;
                            if ( gp == null ) { continue;}
                            int pNo = -1;
                            if ( !CphotonManager.Instance.offline) {
                                pNo = CgameStatus.GetPlayerNo(i);
                            }
                            CgameSync.Instance.SpawnGod( i, pNo );
                        }

                        //ウェーブ表更新
                        if (CgameStatus.resume)
                        {
                            //復帰
                            ResumeObject();
                        }
                        else {
                            //メインウェーブ
                            GateMasterData gate = Cserver.GetMasterGate(CgameStatus.gateID);
                            // A fresh game builds the wave table from the gate's rare enemy wave
                            // minus one, the wave data and the response's rare flag. A resumed
                            // game restores the saved objects instead.
                            CgameSync.Instance.InitWaves(gate.rareEnemyWave - 1, _waveData, CgameStatus.response.rareEnemyFlag);
                        }
                        
                        _wait = 3;
                        _time = 0.0f;
                    }
                } else if (_waves != null) {
                    if (CgameStatus.resume) {
                        //復帰
                        SetState(eState.setting);
                    } else {
                        SetState(eState.inputBegin);
                    }
                }
                break;
            case eState.inputBegin: //入力開始準備
                // In inputBegin, the START GUI shows for 1.5 s after a 1 s wait, and 1.5 s later
                // the flow moves on. If the current wave is already the last, for example
                // _waveOrderMax 1 with _waveCount 0, it goes straight to appear, which leads to
                // the boss. Otherwise setting places the wave.
                if (_wait == 0) {
                    if (_time > 1.0f) {
                        //START
                        _stateMgr[(int)eStateType.main].SetDraw((int)eGui.startCt, true, 1.5f, false);
                        CsoundManagerCri.Instance.Play( 23, false, 0.0f, 0, 1, 5);
                        _wait = 1;
                        _time = 0.0f;
                    }
                } else if (_time > 1.5f) {
                    if (_waveCount == _waveOrderMax - 1) {
                        SetState(eState.appear);
                    } else {
                        SetState(eState.setting);
                    }
                }
                break;
            case eState.boss://ボス
                // Boss phase step 0 shows the WARNING banner for 3 s, shakes the camera, raises
                // the boss flag and jumps to setting. Because the flag is set, setting places the
                // wave and returns here at step 1, so the banner plays over the placement.
                if (_wait == 0) {
                    //WARNING
                    CguiGaWarning warning = (_stateMgr[(int)eStateType.main].GetGui((int)eGui.warning)as CguiGaWarning);
                    warning.SetType(CguiGaWarning.eType.warning);
                    _stateMgr[(int)eStateType.main].SetDraw((int)eGui.warning, true , 3.0f, false); 
                    _flg |= (int)eFlg.boss;

					CgameStatus.boss = true;
                    SetState(eState.setting);

                    CcameraManager.Instance.Shake(20.0f, 85.0f, 3.0f);

                } else if (_wait == 1) {
                    // Step 1 holds for the 3 s of the warning banner.
                    if (_time > 3.0f) {
                        _wait = 2;
                        _time = 0.0f;
                    }
                } else if (_wait == 2) {
                    // Step 2 moves the camera to the boss's first position and zooms in over 1.5
                    // s. Clerp.Lerp turns the boss scale above 1, against bossMaxZoom above 1,
                    // into a factor that picks between bossZoom[0] and bossZoom[1]. _bossZoom is
                    // kept so step 6 can lerp back from it.
                    if (_time > 0.5f) {
                        CpartsData.Cparts parts = GetBossInfo();
                        if (parts != null)
                        {
                            CcameraManager.Instance.MoveTarget(parts.pos[0], 1.5f);
                            float lerp = Clerp.Lerp(parts.scale[0] - 1.0f, constant.bossMaxZoom - 1.0f);
                            _bossZoom = Clerp.LerpFloat(constant.bossZoom[0], constant.bossZoom[1], lerp);
                            Clerp.PlayLerp(ref _lz, 0.0f, _bossZoom , 1.5f, 0.0f, eLerpMode.sub);
                        }
                        _wait = 3;
                        _time = 0.0f;
                    }
                } else if (_wait == 3) {
                    // Step 3 spawns the boss after 1 s. bossFailed starts true and becomes false
                    // only in a sonar event with a sonar wave group whose score for this route is
                    // 100 or less. A score of 100 gives false and 101 gives true. The boss spawn
                    // in setting passes false.
                    if (_time > 1.0f) {
                        //ボス登場
                        CpartsData.Cparts parts = GetBossInfo();
                        if (parts != null)
                        {
                            bool bossFailed = true;
                            if (_sonarEvent)
                            {
                                EventMasterData masterEvent = Cserver.GetMasterEvent( CgameStatus.response.eventId );
                                if (masterEvent != null && masterEvent.sonarWaveGroupId != 0)
                                {
                                    List<EventSonarWaveMasterData> sonarWaveGroup = Cserver.GetMasterEventSonarWaveGroup((long)masterEvent.sonarWaveGroupId, (long)CgameStatus.gateID);
                                    int sonarScore = GetSonarWaveScore(sonarWaveGroup, _waveCount, _waveRefNo);
                                    if (sonarScore > 100)
                                    {
                                        bossFailed = true;
                                    }
                                    else
                                    {
                                        bossFailed = false;
                                    }
                                }
                            }
                            CgameSync.Instance.SpawnBoss(
                                parts.enemyID,
                                parts.level,
                                eEnemyType.boss,
                                parts.debuffLevel,
                                _waveIndex,
                                0.3f,
                                parts.pos,
                                parts.scale,
                                parts.moveTurn,
                                (Cenemy.eMoveType) parts.moveType,
                                parts.ban,
                                -1,
                                bossFailed
                            );
                            CsoundManagerCri.Instance.Play( 25, false, 0.0f, 8, 0, 5);
                        }
                        // The step advances even when no boss part was found, so a wave without
                        // boss info still runs through the intro.
                        _wait = 4;
                        _time = 0.0f;
                    }
                } else if (_wait == 4) {
                    // Step 4 adds a smaller shake 0.2 s after the spawn.
                    if (_time > 0.2f) {
                        CcameraManager.Instance.Shake(8.0f, 40.0f, 0.5f);
                        _wait = 5;
                        _time = 0.0f;
                    }
                } else if (_wait == 5) {
                    //ボス検出
                    Cenemy boss = null;
                    // Step 5 looks for the first boss in the enemy slots and stays here until one
                    // exists. Once one is found and 0.5 s have passed, it plays the boss's born
                    // motion and fills its can drops.
                    for (i = 4; i < 68; i++) {
                        Cenemy enemy = CobjectManager.Instance.GetObject(i) as Cenemy;
                        if (enemy != null) {
                            if (enemy.GetEnemyType() == eEnemyType.boss) {
                                boss = enemy;
                                break;
                            }
                        }
                    }
                    if (boss != null && _time > 0.5f) {
                        boss.SetMotion(CmodelCtrl.eMotion.born);
                        boss.ClearCanCount();
                        CmodelCtrl model = boss.GetModel();
                        int validRegionCount = 0;
                        if(model != null){
                            validRegionCount = model.GetValidRegionCount();
                        }

                        // Drop rates default to 1.0 and come from the sonar wave row for this wave
                        // index when the event has one. Each rate is a numerator over rateDeno, so
                        // a silverCanRate of 150 with rateDeno 100 gives 1.5.
                        float canRateSilver = 1.0f;
                        float canRateGold = 1.0f;
                        float canRateCrash = 1.0f;

                        if(CgameStatus.response != null && CgameStatus.response.eventId != 0 )
                        {
                            EventMasterData masterSonarWaveGroup = Cserver.GetMasterEvent(CgameStatus.response.eventId);
                            if (masterSonarWaveGroup != null && masterSonarWaveGroup.sonarWaveGroupId != 0)
                            {
                                List<EventSonarWaveMasterData> sonarWaveGroup = Cserver.GetMasterEventSonarWaveGroup((long)masterSonarWaveGroup.sonarWaveGroupId, (long)CgameStatus.gateID);
                                if (sonarWaveGroup != null && _waveIndex < sonarWaveGroup.Count)
                                {
                                    EventSonarWaveMasterData masterSonarWave = sonarWaveGroup[_waveIndex];
                                    canRateSilver = (float)masterSonarWave.silverCanRate / (float)masterSonarWave.rateDeno;
                                    canRateGold = (float)masterSonarWave.goldCanRate / (float)masterSonarWave.rateDeno;
                                    canRateCrash = (float)masterSonarWave.partsCrashCanRate / (float)masterSonarWave.rateDeno;
                                }
                            }
                        }

                        //ドロップ
                        int enemyCanSilverNum = 0;
                        int enemyCanGoldNum = 0;
                        int enemyCanRainbowNum = 0;
                        int partsCrashCanSilverNum = 0;
                        int partsCrashCanGoldNum = 0;
                        int partsCrashRemainder = 0;
                        int partsCrashRewardRemainder = 0;
                        // Parts-crash rewards are split evenly over the valid regions, and the
                        // remainder goes one each to the first regions reached. For example, 10
                        // silver cans over 3 regions give the first region 4 and the others 3.
                        if (validRegionCount > 0)
                        {
                            partsCrashRemainder = CgameStatus.response.partsCrashSilverCanNum % validRegionCount;
                            partsCrashRewardRemainder = CgameStatus.response.partsCrashRewardData.Count % validRegionCount;
                        }
                        // Can slot 0 is the body, and slots 1 to 5 match model regions 0 to 4; a
                        // region slot is filled only if the model has that region. The second
                        // SetCanCount argument takes the silver count at 0, the gold at 1, the
                        // rainbow at 2 and the parts-crash gold at 3.
                        for ( i = 0; i < 6; ++i)
                        {
                            if ( i == 0)
                            {
                                enemyCanSilverNum = CgameStatus.response.enemySilverCanNum;
                                // A scaled count is truncated but never falls to 0 when the
                                // unscaled count was positive. For example, 3 cans at rate 0.2
                                // give 0.6, which truncates to 0 and is raised to 1. Rainbow cans
                                // are scaled with the gold rate.
                                if (canRateSilver != 1.0f && enemyCanSilverNum > 0)
                                {
                                    enemyCanSilverNum = (int)((float)enemyCanSilverNum * canRateSilver);
                                    if (enemyCanSilverNum <= 0)
                                    {
                                        enemyCanSilverNum = 1;
                                    }
                                }
                                boss.SetCanCount(i, 0, enemyCanSilverNum);
                                enemyCanGoldNum = CgameStatus.response.enemyGoldCanRewardData.Count;
                                if (canRateGold != 1.0f && enemyCanGoldNum > 0)
                                {
                                    enemyCanGoldNum = (int)((float)enemyCanGoldNum * canRateGold);
                                    if (enemyCanGoldNum <= 0)
                                    {
                                        enemyCanGoldNum = 1;
                                    }
                                }
                                boss.SetCanCount(i, 1, enemyCanGoldNum);
                                enemyCanRainbowNum = CgameStatus.response.enemyRainbowCanRewardData.Count;
                                if (canRateGold != 1.0f && enemyCanRainbowNum > 0)
                                {
                                    enemyCanRainbowNum = (int)((float)enemyCanRainbowNum * canRateGold);
                                    if (enemyCanRainbowNum <= 0)
                                    {
                                        enemyCanRainbowNum = 1;
                                    }
                                }
                                boss.SetCanCount(i, 2, enemyCanRainbowNum);
                            }
                            else if(validRegionCount > 0 && model != null && model.IsRegion(i - 1))
                            {
                                // Each region's base share is the silver total divided by the
                                // region count, plus one while any remainder is left. Silver
                                // shares use the silver rate, and parts-crash gold shares use the
                                // crash rate.
                                int n = CgameStatus.response.partsCrashSilverCanNum / validRegionCount;
                                if(partsCrashRemainder > 0)
                                {
                                    ++n;
                                    --partsCrashRemainder;
                                }
                                partsCrashCanSilverNum = n;
                                if (canRateSilver != 1.0f && partsCrashCanSilverNum > 0)
                                {
                                    partsCrashCanSilverNum = (int)((float)partsCrashCanSilverNum * canRateSilver);
                                    if (partsCrashCanSilverNum <= 0)
                                    {
                                        partsCrashCanSilverNum = 1;
                                    }
                                }
                                boss.SetCanCount(i, 0, partsCrashCanSilverNum);
                                enemyCanSilverNum += n;
                                n = CgameStatus.response.partsCrashRewardData.Count / validRegionCount;
                                if (partsCrashRewardRemainder > 0)
                                {
                                    ++n;
                                    --partsCrashRewardRemainder;
                                }
                                partsCrashCanGoldNum = n;
                                if (canRateCrash != 1.0f && partsCrashCanGoldNum > 0)
                                {
                                    partsCrashCanGoldNum = (int)((float)partsCrashCanGoldNum * canRateCrash);
                                    if (partsCrashCanGoldNum <= 0)
                                    {
                                        partsCrashCanGoldNum = 1;
                                    }
                                }
                                boss.SetCanCount(i, 3, partsCrashCanGoldNum);
                                enemyCanGoldNum += n;
                            }
                        }
                        CpartsData.Cparts parts = GetBossInfo();
                        if (
                            parts != null
                        ) {
                            //ボス名(XL)
                            var _guiName = (_stateMgr[(int)eStateType.main].GetGui((int)eGui.bossName)as CguiGaFishName);
                            // The name sprite is taken from the boss's loaded enemy resources, so
                            // _enemyLoad must hold that enemy id.
                            _guiName.SetSprite(_enemyLoad[parts.enemyID].res.sprite[2]);
                        }
                        // The name banner shows for 2 s even when no boss part exists, and the
                        // tutorial is told that the name opened.
                        _stateMgr[(int)eStateType.main].SetDraw((int)eGui.bossName, true, 2.0f, false); 
                       SetTutorialCommand( CtutorialCtrl.eCommand.boss_name_open , true, 0.0f);

                        _wait = 6;
                        _time = 0.0f;
                    }
                } else if (_wait == 6) {
                    // Step 6 waits 3 s, then starts the boss BGM and releases the camera. It also
                    // lerps the zoom back from _bossZoom to 0 over 0.5 s, clears the boss flag and
                    // shows the cut-in.
                    if (_time > 3.0f) {
                        _wait = 7;
                        _time = 0.0f;
                        _flowMgr.RequestBgmIndex( (int)eBgm.boss );

                        //カメラ戻し
                        CcameraManager.Instance.ClearTarget( 0.5f );
                        Clerp.PlayLerp(ref _lz, _bossZoom, 0.0f, 0.5f, 0.0f, eLerpMode.sub);

                        _flg &= ~(int)eFlg.boss;
                        _stateMgr[(int)eStateType.main].SetDraw((int)eGui.cutin, true);
                    }
                } else if (_time > 0.5f) {
                    SetState(eState.dive);
                    _wait = 1;
                }
                break;
            case eState.rare://レア登場
                if (_wait == 0) {
                    // Rare phase step 0 mirrors the boss intro: banner, rare turn display, shake
                    // and rare flag, then setting, which returns here at step 1. The escape count
                    // is shown as read from the wave data but stored one higher, so a wave value
                    // of 3 shows 3 and is kept as 4.
                    _escape.turn = _waveData.GetEscapeTurn(_waveIndex);
                    CguiGaWarning warning = (_stateMgr[(int)eStateType.main].GetGui((int)eGui.warning)as CguiGaWarning);
                    warning.SetType(CguiGaWarning.eType.rare);
                    _stateMgr[(int)eStateType.main].SetDraw((int)eGui.warning, true, 3.0f, false);
                    var guiRareTurn = (_stateMgr[(int)eStateType.main].GetGui((int)eGui.rareTurn) as CguiGaRareTurn );
                    guiRareTurn.SetValue( _escape.turn );
                    _stateMgr[(int)eStateType.main].SetDraw((int)eGui.rareTurn, true, 3.0f, false);
                    CcameraManager.Instance.Shake(20.0f, 85.0f, 3.0f);
                    _flg |= (int)eFlg.rare;
                    _escape.turn++;
                    SetState(eState.setting);
                } else if (_wait == 1) {
                    // Step 1 holds for 5 s, then starts the rare BGM and clears the rare flag. The
                    // next step waits 0.5 s and enters dive at step 1.
                    if (_time > 5.0f) {
                        _wait = 2;
                        _time = 0.0f;
                        _flowMgr.RequestBgmIndex( (int)eBgm.rare );
                        _flg &= ~(int)eFlg.rare;
                    }
                } else if (_time > 0.5f) {
                    SetState(eState.dive);
                    _wait = 1;
                }
                break;
                
            case eState.setting://配置
                // setting finishes in a single frame: it clears the object manager and places the
                // wave picked by _waveIndex and _waveNo. isBinder is true while a boss or rare
                // intro is in progress.
                CobjectManager.Instance.Reset();
                //データ取得
                CpartsData wave = _waveData.GetWave(_waveIndex, _waveNo);
                //拘束具
                bool isBinder = !(_flg & (int)(eFlg.boss | eFlg.rare)).Equals( 0 );
                // A resumed game restores the saved BGM index when one was saved; -1 means none.
                // Otherwise the battle BGM is requested only for plain waves, because boss and
                // rare intros request their own BGM later.
                if (CgameStatus.resume && CgameSaveData.data.main.bgmNo != -1)
                {
                    _flowMgr.RequestBgmIndex( CgameSaveData.data.main.bgmNo );
                }
                else
                {
                    if ( !isBinder) {
                        _flowMgr.RequestBgmIndex( (int)eBgm.battle );
                    }
               }
                //ザコ検出
                CobjectManager.Instance.ClearZako();
                CobjectManager.Instance.SetZakoMax(_waveData.GetEnemyMax(_waveIndex));
                CobjectManager.Instance.SetZakoBorn(_waveData.GetEnemyBorn(_waveIndex));
                // Item boxes come from the wave's item-box group. A box whose item resource was
                // not loaded gets a null resource.
                List<BattleItemBoxMasterData> masterBattleItemBoxs = Cserver.GetMasterBattleItemBoxGroup ( _waveData.GetBitBoxGroupID(_waveIndex));
                CbattleItemManager.Instance.ClearItemBox();
                for ( i = 0; i < masterBattleItemBoxs.Count; i++) {
                    CgameObjectRes res = null;
                    int id = (int)masterBattleItemBoxs[i].battleItemId;
                    if (_battleItemLoad.ContainsKey(id)) {
                        res = _battleItemLoad[id].res;
                    }
                    CbattleItemManager.Instance.SetItemBox(id,masterBattleItemBoxs[i].quantity, res);
                }
                // _battleItemRemainCount is rebuilt each wave: null when the wave has no boxes,
                // otherwise one slot per box.
                _battleItemRemainCount = null;
                int boxCount = CbattleItemManager.Instance.GetBoxCount();
                if (boxCount > 0) {
                    _battleItemRemainCount = new int[boxCount];
                }
                int zakos = 0;
                // Parts with an enemy id and enemy type 0 form the random spawn pool. A wave with
                // no such part only logs a warning.
                for ( i = 0; i < wave.parts.Length; i++) {
                    CpartsData.Cparts parts = wave.parts[i];
                    if (parts.enemyID != 0 && parts.enemyType == 0) {
                        CobjectManager.Instance.SetZako( parts );
                        zakos++;
                    }
                }
                if ( zakos == 0) {
                    Debug.LogWarning("ランダムザコが登録されていません");
                }

                // A resumed game restores its item boxes and spawns nothing here, because the sync
                // phase already restored the saved objects.
                if (CgameStatus.resume)
                {
                    ResumeItemBox();
                }
                else
                {
                    // During a boss or rare intro, objects move in and out over 5 s to cover the
                    // banner; otherwise they take 1.5 s.
                    float time = isBinder ? 5.0f : 1.5f;
                    //ボスマーカー,障壁設置

                    for (i = 0; i < wave.parts.Length; i++)
                    {
                        CpartsData.Cparts parts = wave.parts[i];
                        // Enemy types 3 and 5 spawn as bosses. Type 5 counts as a rare boss only
                        // while the rare flag is set.
                        if (parts.enemyType == 3 || parts.enemyType == 5) { //ボス、レアボス
                            bool rareBoss = ((_flg & (int)eFlg.rare) != 0 && parts.enemyType == 5);
                            CgameSync.Instance.SpawnBoss(
                                parts.enemyID,
                                parts.level,
                                rareBoss ? eEnemyType.rareBoss : eEnemyType.boss,
                                parts.debuffLevel,
                                _waveIndex,
                                time,
                                parts.pos,
                                parts.scale,
                                parts.moveTurn,
                                (Cenemy.eMoveType)parts.moveType,
                                parts.ban,
                                -1,
                                false
                            );
                        }
                    }
                    //残っているオブジェクトを退場させる
                    for (i = 68; i < 100; i++) {
                        // Gimmicks and items left over from the previous wave, in slots 68 to 131,
                        // leave over the same time the new objects take.
                        Cobject obj = CobjectManager.Instance.GetObject(i);
                        if (obj != null) {
                            obj.Escape( time );
                        }
                    }
                    for (i = 100; i < 132; i++) {
                        Cobject obj = CobjectManager.Instance.GetObject(i);
                        if (obj != null)
                        {
                            obj.Escape(time);
                        }
                    }

                    //取り巻きスポーン
                    for (i = 0; i < wave.parts.Length; i++) {
                        CpartsData.Cparts parts = wave.parts[i];

                        // Types 1 and 2 spawn as escorts. Type 2 has the attack flag set and the
                        // following flag cleared, and type 1 the other way round. A part with no
                        // enemy id but a gimmick id spawns a gimmick, which takes the same attack
                        // flag.
                        bool isAttack = (parts.enemyType == 2 ) ? true : false ;
                        if ( parts.enemyID != 0) {
                            if (parts.enemyType == 1 || parts.enemyType == 2) {
                                CgameSync.Instance.SpawnEnemy(
                                    parts.enemyID,
                                    parts.level,
                                    _waveIndex,
                                    time,
                                    parts.pos[0],
                                    parts.scale,
                                    parts.moveTurn,
                                    (Cenemy.eMoveType)parts.moveType,
                                    isAttack,
                                    !isAttack,
                                    false,
                                    -1
                                );
                            }
                        } else if ( parts.gimmickID != 0) {
                            CgameSync.Instance.SpawnGimmick(
                                parts.gimmickID,
                                parts.level,
                                _waveIndex,
                                parts.pos[0],
                                parts.scale,
                                parts.wall,
                                isAttack,
                                -1
                            );
                        }
                    }

                    //取り巻き更新
                    CobjectManager.Instance.UpdateZako(true, _waveIndex, time);

                    //潜らせる
                    CobjectManager.Instance.Dive(time);


                    //使用アイテム表示
                    if (_waveCount == 0 && _useItemIcon != null && _waveRet == -1)
                    {
                        // The pre-used item icon is shown once: on the first wave of the route,
                        // and never on a rare side wave.
                        var guiPre = (_stateMgr[(int)eStateType.main].GetGui((int)eGui.preItem) as CguiGaPreItem);
                        guiPre.SetItem(_useItemIcon);
                        _stateMgr[(int)eStateType.main].SetDraw((int)eGui.preItem, true, 1.5f, false);
                    }
                }
                //次ラウンドウィンドウフラグ
                _flg |= (int)eFlg.start;

                // A resume that stopped during sonar selection goes back in at the matching step:
                // 20 if the route was already fixed, 10 if the sonar item was used, otherwise 1.
                // Resume ends here, so later steps treat the game as live. Otherwise a boss or
                // rare flag sends the flow back to that intro at step 1, since step 0 already ran,
                // and a plain wave goes to dive.
                if (CgameStatus.resume && _sonarSelect)
                {
                    SetState(eState.sonarSelect);
                    if (_sonarSelectFixed)
                    {
                        _wait = 20;
                    }
                    else if (_sonarItemUsed)
                    {
                        _wait = 10;
                    }
                    else
                    {
                        _wait = 1;
                    }
                    CgameStatus.resume = false;
                }
                else if ((_flg & (int)eFlg.boss) != 0)//ボスラウンドならボス戦進出コメントへ
                {
                    SetState(eState.boss);
                    _wait = 1;
                }
                else if ((_flg & (int)eFlg.rare) != 0)//レアラウンドならレア戦進出コメントへ
                {
                    SetState(eState.rare);
                    _wait = 1;
                }
                else
                {
                    SetState(eState.dive);
                }
                break;
            case eState.dive://潜航
                // Dive step 0 waits for CobjectManager to finish diving.
                if (_wait == 0) {
                    if ( !CobjectManager.Instance.IsDive()) {
                        _wait = 1;
                        _time = 0.0f;
                    }
                } else if (_wait == 1) {
                    
                    // Step 1 shows the wave banner only for main-route waves, where _waveRet is
                    // -1, and sets the enemy action preview from the wave table.
                    if (_waveRet == -1 )
                    {
                        //ウェーブ表更新
                        name.SetNowValue( _waveCount + 1 );
                        name.SetMaxValue( _waveOrderMax );
                        _stateMgr[(int)eStateType.main].SetDraw((int)eGui.waveName , true, 1.5f, false);
                        
                        //行動予告設定
                        CexpectManager.Instance.SetType(
                            (CexpectManager.eType) _waves[_waveRefNo].expect
                        );
                    }
                    _stateMgr[(int)eStateType.main].SetDraw((int)eGui.bunCountDouble, true, 0);
                    // The top frame shows the next wave number, which is _waveCount plus one
                    // capped at _waveOrderMax. With _waveCount 4 and a max of 5 it shows 5 of 5.
                    int waveNext = _waveCount + 1;
                    if (_waveRet != -1) {
                        waveNext = _waveCount + 1;
                    }
                    if (waveNext > _waveOrderMax) {
                        waveNext = _waveOrderMax;
                    }
                    guiTop.SetWaveNow( waveNext );
                    guiTop.SetWaveMax( _waveOrderMax );
                    _wait = 2;
                    _time = 0.0f;

                } else if (_time > 1.5f) {
                    //初ならメニュー
                    if (!CgameStatus.resume && _waveCount == 0 && _waveRet == -1)
                    {
                        // After 1.5 s, a fresh game on its first main wave goes to appear, and a
                        // random god speaks an opening line. Every other case goes straight to
                        // check.
                        SetState(eState.appear);

                        //セリフ
                        int n = CobjectManager.Instance.GetRandomGodID();
                        Cgod god = CobjectManager.Instance.GetObject(n) as Cgod;
                        if (god != null) {
                            CtalkManager.Instance.Talk(
                                god.GetDeckNo(),
                                CtalkManager.eTalk.talk_begin
                            );
                        }
			        } else {
                        SetState(eState.check);
                    }
                    // A resumed game sets the skip flag, so check's first pass skips UpdateOrder
                    // and the turn lotteries. A fresh game sets first instead, which makes that
                    // pass call UpdateOrder in binder mode.
                    if (CgameStatus.resume)
                    {
                        _flg |= (int)eFlg.skip;
                    }
                    else
                    {
                        _flg |= (int)eFlg.first;
                        _flg &= ~(int)eFlg.skip;
                    }
                    CgameStatus.resume = false;
                }

                break;
            case eState.appear://外に出る
                if (_wait == 0) {
                    // Appear step 0 makes each present god in slots 0 to 3 appear, spaced 0.25 s
                    // apart in the order found. With three gods the second arguments are 0, 0.25
                    // and 0.5.
                    int place = 0;
                    for ( i = 0; i < 4; i++) {
                        Cobject god = CobjectManager.Instance.GetObject(i);
                        if (god != null) {
                            god.Appear(0.5f ,0.25f * place );
                            place++;
                        }
                    }
                    _wait = 1;
                    _time = 0.0f;
                } else if (_wait == 1) {
                    int godNo = CobjectManager.Instance.GetGodCount();
                    // Step 1 waits 0.5 s plus 0.25 s per extra god, which is 1.0 s for three gods.
                    // It then goes to the boss on the last wave, or to check otherwise.
                    if(_time > 0.5f + 0.25f * ( godNo - 1 )) {
                        if (_waveCount == _waveOrderMax - 1) {
                            SetState(eState.boss);
                        } else {
                            SetState(eState.check);
                        }
                    }
                }
                
                break;
            case eState.check://行動判定
                // Check step 0 begins each turn. If the wave is over and IsEndBoss holds with
                // shared HP left, every remaining enemy is killed with revival blocked and damage
                // creation switched off around the loop. The flow then waits at step 100 for
                // dialogs to close.
                if (_wait == 0) {
                    if ( IsEndWave()) {
                        //ボスが生きてたら終了
                        if (
                            IsEndBoss() &&
                            _commonHp.GetRate() > 0.0f
                        ) {
                            CdamageManager.Instance.SetCreate(false);
                            for (i = 4; i < 68; i++) {
                                Cenemy enemy = CobjectManager.Instance.GetObject(i) as Cenemy;
                                if (enemy != null) {
                                    enemy.InvalidRevival();
                                    enemy.Kill();
                                }
                            }
                            CdamageManager.Instance.SetCreate(true);
                        }
                        CloseWindow();
                        _wait = 100;
                        _time = 0.0f;
                    }
                    else {
                    
                        //エスケープ
                        bool escape = false;
                        // The skip flag bypasses the whole turn setup below. Check can therefore
                        // be re-entered after a skill or a clap rearrangement without changing
                        // whose turn it is or drawing the lotteries again.
                        if ( (_flg & (int)eFlg.skip) == 0) {
                            int count = 0;
                            for ( i = 4; i < 68; i++) {
                                Cenemy target = CobjectManager.Instance.GetObject(i) as Cenemy;
                                if ( target != null && target.GetEnemyType() == eEnemyType.rare && target.IsTarget()) {
                                    count++;
                                }
                            }
                            // The rare escape countdown drops by one at the start of each turn
                            // that follows a player turn, while a rare target is alive in a rare
                            // side wave. At this point _enemy.turn still holds the previous turn.
                            // When the countdown reaches 0, the rare enemies' debuffs are cleared
                            // and the flow goes to the escape steps from 50.
                            if ( !_enemy.turn && count > 0 && _waveRet != -1 && _escape.turn > 0) {
                                _escape.turn--;
                                if ( _escape.turn == 0) {
                                    for ( i = 4; i < 68; i++) {
                                        Cenemy target = CobjectManager.Instance.GetObject(i) as Cenemy;
                                        if ( target != null && target.GetEnemyType() == eEnemyType.rare) {
                                            CdebuffManager.Instance.Clear(target.GetObjectID());
                                        }
                                    }
                                    escape = true;
                                }
                            }
                            if (!escape)
                            {
                                // first is set after dive or continue, so only the first order
                                // update after those runs in binder mode; the flag is cleared
                                // right after.
                                bool binder = !((_flg & (int)eFlg.first) == 0);
                                CobjectManager.Instance.UpdateOrder(binder);
                                _flg &= ~(int)eFlg.first;


                                //フォーカス
                                _enemy.turn = true;
                                godTop = CobjectManager.Instance.GetObject(CobjectManager.Instance.GetOrderObjectID());
                                if (godTop != null)
                                {
                                    godTop.ClearPendulum();
                                    _enemy.turn = false;
                                    Cgod godTop2 = godTop as Cgod;
                                    if (godTop2 != null)
                                    {
                                        int godOwnerID = CgameStatus.GetOwnerID(godTop2.GetDeckNo());
                                        CgameSync.Instance.ChangeOwnerShip(godOwnerID);
                                        _multi.owner = godOwnerID == CphotonManager.Instance.GetLocalPlayerID();
                                    }

                                }
                                //コンボカウンタリセット
                                CcomboCounter.Reset();
                                // A player turn advances boss turn lotteries and item turns, draws
                                // the pendulum step and clap result, and gives online play 20 s
                                // before _multi.limit runs out. Item effects are chained through
                                // itemEff. Start effects apply only on the first binder turn of a
                                // fresh first wave; god effects apply on every player turn.
                                if (!_enemy.turn)
                                {
                                    //ボスランダムターン更新
                                    for (i = 4; i < 68; i++)
                                    {
                                        Cenemy enemy = CobjectManager.Instance.GetObject(i) as Cenemy;
                                        if (enemy != null)
                                        {
                                            if (enemy.IsBoss())
                                            {
                                                enemy.LotTurn();
                                            }
                                        }
                                    }
                                    //アイテムターン更新
                                    for (i = 100; i < 132; i++)
                                    {
                                        CbattleItem item = CobjectManager.Instance.GetObject(i) as CbattleItem;
                                        if (item != null)
                                        {
                                            item.AdvanceTurn();
                                        }
                                    }
                                    //テクニック抽選
                                    PendulumStepLot();
                                    ClapResultLot();
                                    _multi.limit = 20.0f;
                                    float itemEff = 0.0f;
                                    if (_waveCount == 0 && binder && _waveRet == -1)
                                    {
                                        itemEff = CbattleItemManager.Instance.UseItemEff(CgameItemRes.eEffType.start, itemEff);
                                    }
                                    itemEff = CbattleItemManager.Instance.UseItemEff(CgameItemRes.eEffType.god, itemEff);
                                }
                                else
                                {
                                    //ギミックターン更新
                                    if (_enemy.turnCount == 0)
                                    {
                                        // Only the first enemy turn in a row, with turnCount 0,
                                        // advances gimmicks and applies enemy item effects. On the
                                        // last wave it also applies boss item effects.
                                        for (i = 68; i < 100; i++)
                                        {
                                            Cgimmick gimmick = CobjectManager.Instance.GetObject(i) as Cgimmick;
                                            if (gimmick != null)
                                            {
                                                gimmick.AdvanceTurn();
                                            }
                                        }
                                        float itemEff = 0.0f;
                                        itemEff = CbattleItemManager.Instance.UseItemEff(CgameItemRes.eEffType.enemy, itemEff);
                                        if (_waveCount == _waveOrderMax - 1)
                                        {
                                            itemEff = CbattleItemManager.Instance.UseItemEff(CgameItemRes.eEffType.boss, itemEff);
                                        }
                                    }
                                }


                                // The turn banner type and each god's acting flag are set here. In
                                // a tutorial, gods cannot drop below 1 HP.
                                CguiGaTurn_ guiTurn = (_stateMgr[(int)eStateType.main].GetGui((int)eGui.turn)as CguiGaTurn_);
                                guiTurn.SetType((_enemy.turn) ? CguiGaTurn_.eType.enemy : CguiGaTurn_.eType.player);
                                for (i = 0; i < 4; i++) {
                                Cgod god = CobjectManager.Instance.GetObject(i) as Cgod;
                                if (god != null) {
                                    god.SetOrder( i == CobjectManager.Instance.GetOrderObjectID());
                                    if (IsTutorial()) {
                                        god.SetHpMin(1);
                                    }
                                }
                            }
                            }
                        }
                    // Without an escape, the flow syncs and waits at step 1; with one, it goes to
                    // the escape steps.
                    if (!escape) {
                            _wait = 1;
                            _time = 0.0f;
                            CphotonManager.Instance.Sync();
                        } else {
                            _wait = 50;
                            _time = 0.0f;
                        }
                    }
                } else if (_wait == 1) {
                    // Check step 1 waits for every player to reach this turn, then refreshes
                    // sections. On a new player turn not flagged skip it spawns items. Progress is
                    // saved at the start of each player turn, along with tutorial progress when
                    // that is needed.
                    if (CphotonManager.Instance.IsSync()) {
                        CphotonManager.Instance.ClearSync();
                        _wait = 2;
                        _time = 0.0f;
                        Csection.Instance.Refresh();

                        if ((_flg & (int)eFlg.skip) == 0 && !_enemy.turn ) {
                            CgameSync.Instance.SpawnItem(_waveIndex, -1);
                        }

                        //進捗を保存
                        if (!_enemy.turn)
                        {
                            SaveGame();
                            if (IsSaveTutorial())
                            {
                                //チュートリアルの保存
                                StartTutorialSave(true);
                            }
                        }
                    }
                } else if (_wait == 2) {
                    // Step 2 returns to step 0 if the wave ended in the meantime. Otherwise it
                    // shows the turn banner for player turns and for the first enemy turn, counts
                    // player turns for missions and clears skip.
                    if ( IsEndWave()) {
                        _wait = 0; 
                        _time = 0.0f;
                    } else {
                        if ((_flg & (int)eFlg.skip) == 0) {
                            if (!_enemy.turn || _enemy.turnCount == 0) {
                                _stateMgr[(int)eStateType.main].SetDraw((int)eGui.turn , true, 1.13f, false);
                                if ( !_enemy.turn ) {
                                    //ミッション演出
                                    AddMissionCount( eVariable.turn, 1);
                                }
                            }
                        }
                        _flg &= ~(int)eFlg.skip;
                        // godTop is null on enemy turns. Step 40 then waits 1.5 s when enemies
                        // will attack and 0.5 s otherwise.
                        if ( godTop == null) {
                            if (CobjectManager.Instance.IsEnemyAttack( _enemy.turnCount == 0)) {
                                _timeMax = 1.5f;
                            } else {
                                _timeMax = 0.5f;
                            }
                            _wait = 40;
                            _time = 0.0f;
                        } else {
                            // A frozen god loses its turn after 2.5 s. Otherwise only the client
                            // that owns the acting god, or any client when the actor is not a god,
                            // moves on. That client goes to step 3, resets the shot power and
                            // starts the catapult. Step 3 has no branch in this method.
                            _enemy.bossAttackCount = 0;
                            _enemy.turnCount = 0;

                            //凍結
                            bool freeze = CdebuffManager.Instance.IsFreeze( godTop.GetObjectID());
                            if ( freeze) {
                                if (_time > 2.5f) {
                                    _wait = 60;
                                    _time = 0.0f;
                                }
                            } else {
                                Cgod godTop2 = godTop as Cgod;
                                if ( godTop2 == null || CgameSync.Instance.IsOwnerShip(CgameStatus.GetOwnerID(godTop2.GetDeckNo()))) {
                                    _wait = 3;
                                    _time = 0.0f;
                                    //射出力リセット
                                    _catapult.pow = 0.0f;
                                    SetTutorialCommand ( CtutorialCtrl.eCommand.catapult_before,  true,  0.0f);
                                    SetTutorialCommand ( CtutorialCtrl.eCommand.catapult_open,  true,  1.5f);
                                    CgameSync.Instance.CatapultStart();
                                }
                            }
                        }
                    }
                } else if (_wait == 10) {
                    // Step 10 reads the catapult GUI every frame. The launch direction is the
                    // right vector turned around z by 90 minus the degree, so 90 degrees points
                    // right and 0 degrees points up.
                    CguiGaCatapult guiCatapult = (_stateMgr[(int)eStateType.main].GetGui((int)eGui.catapult) as CguiGaCatapult);
                    _catapult.pow = guiCatapult.GetPower();
                    _catapult.degree = guiCatapult.GetDeg();
                    Quaternion quaaa = Quaternion.AngleAxis(90.0f - _catapult.degree, Vector3.forward);
                    _catapult.dir = quaaa * ( Vector3.right );
                    Cgod god = godTop as Cgod;
                    if ( god!=null) {
                        god.SetPower( _catapult.pow );
                    }
                    // In online play, an expired _multi.limit ends the throw. The state is synced
                    // with 60, the number of the end-of-turn step, and the clap check is dropped.
                    if (!CphotonManager.Instance.offline && _multi.limit == 0f)
                    {
                        CgameSync.Instance.SyncGameState((int)_state, 60);
                        _clap.state = 0;//クラップは撃ちっぱなしされたら(射出指示権限を落としたら)判定終了
                    } else if ( guiCatapult.IsEnd()) {

                        // In a tutorial with a catapult limit, a launch counts only at full power
                        // and when a 3000-unit ray from the god along the aim hits the target. The
                        // target is any boss for limit 4, otherwise the object in slot limit, and
                        // a missing target lets the launch through. A rejected launch cancels the
                        // GUI so the player aims again.
                        bool catapult = true;
                        int limit = GetTutorialLimitCatapult();
                        if ( limit != -1) {
                            if ( _catapult.pow < 1.0f) {
                                catapult = false;
                            } else {
                                Vector3 from = godTop.GetPosition();
                                Vector3 next = from + _catapult.dir.normalized * 3000.0f;
                                Cobject target = null;
                                if (limit == 4) {
                                    //ボス
                                    for (i = 4; i < 68; i++) {
                                        Cobject enemy = CobjectManager.Instance.GetObject(i);
                                        if (enemy != null) {
                                            if (enemy.IsBoss()) {
                                                target = enemy;
                                                break;
                                            }
                                        }
                                    }
                                } else {
                                    target = CobjectManager.Instance.GetObject(limit);
                                }
                                if (target != null) {
                                    CgameUtility.sColl [] coll = godTop.coll;
                                    byte [] hit = godTop.hit;
                                    if (!target.HitColl(
                                        ref from ,
                                        ref next ,
                                        godTop.GetRadius(0) ,
                                        ref coll ,
                                        ref hit ,
                                        true ,
                                        true ,
                                        false)) {
                                        catapult = false;
                                    }
                                }
                            }
                        }
                        if ( catapult) {
                            // Launch speed is the god's throw speed times the power. The state is
                            // then synced with 11, the number of the step that waits for the god
                            // to stop.
                            godTop.Catapult(
                                _catapult.dir.normalized,
                                godTop.GetThrowSpeed() * _catapult.pow,
                                constant.godMoveSub,
                                constant.godMoveTime
                            );
                            _catapult.pow = 0.0f;
                            if ( god != null ) {
                                god.SetPower( 0.0f );
                            }
                            CgameSync.Instance.SyncGameState((int)_state, 11);
                            _clap.state = 0;//クラップは撃ちっぱなしされたら(射出指示権限を落としたら)判定終了
                        } else {
                            guiCatapult.Cancel();
                        }
                        // The tutorial is told whether the launch actually happened.
                        SetTutorialCommand ( CtutorialCtrl.eCommand.god_move , catapult,  0.0f);
                        
                    }
                } else if (_wait == 11) {
                    // Step 11 waits at least 1 s and until the acting god stops. If the launch
                    // ended the wave, the flow returns to step 0. Otherwise every god that is not
                    // frozen shoots, and step 12 waits for the shots.
                    if (_time > 1.0f && godTop.GetMoveSpeed() == 0.0f)
                    {
                        if (IsEndWave())
                        {
                            _wait = 0;
                            _time = 0.0f;
                            for (i = 0; i < 4; i++)
                            {
                                Cgod god = CobjectManager.Instance.GetObject(i) as Cgod;
                                if (god != null)
                                {
                                    god.SetOrder(false);
                                    god.SetSupport(false);
                                }
                            }
                            ClockManager.Instance.CloseAll();
                        }
                        else
                        {
                            SetTutorialCommand(CtutorialCtrl.eCommand.attack_before, true, 0.0f);
                            //攻撃
                            for (i = 0; i < 4; i++)
                            {
                                Cgod god = CobjectManager.Instance.GetObject(i) as Cgod;
                                if (god != null)
                                {
                                    bool freeze = CdebuffManager.Instance.IsFreeze(god.GetObjectID());
                                    if (!freeze)
                                    {
                                        god.SetShot(true, false);
                                    }

                                }
                            }
                            _wait = 12;
                            _time = 0.0f;
                        }
                        CtalkGodManager.Instance.CloseAll();
                    }
                } else if (_wait == 12) {
                    // Step 12 ends the turn through step 60 once 1 s has passed and no shot
                    // remains.
                    if (_time > 1.0f &&
                        !CshotManager.Instance.IsShot()) {
                        SetTutorialCommand(CtutorialCtrl.eCommand.attack_end, true, 0.0f);
                        _wait = 60;
                        _time = 0.0f;
                    }
                } else if (_wait == 20) {
                    // Step 20 opens the pendulum phase, though online an expired limit ends the
                    // throw instead. Once the object manager reports a pendulum, the counters and
                    // effects are reset and new lotteries are drawn. On a rethrow the god's step
                    // maximum uses the second value. The step limit is one below the tutorial step
                    // limit.
                    if (!CphotonManager.Instance.offline && _multi.limit == 0f)
                    {
                        CgameSync.Instance.ThrowEnd();
                    } else if ( CobjectManager.Instance.IsPendulum()) {
                        _stateMgr[(int)eStateType.main].SetDraw((int)eGui.clapTap , false, 0.0f, false);
                        int limitStepNum = GetTutorialLimitStepNum();
                        if ( limitStepNum < 0 ) {
                            _stateMgr[(int)eStateType.main].SetDraw((int)eGui.clapCount , true, 0.0f ,false);
                            info.PlayCount(5);
                        }
                        var guiTurn = (_stateMgr[(int)eStateType.main].GetGui((int)eGui.clapStep) as CguiGaClapStep );
                        guiTurn.SetStep(-1);
                        _pendulumStep = 0;
                        _pendulumEffectID[0] = -1;
                        _pendulumEffectID[1] = -1;
                        _pendulumEffectID[2] = -1;
                        _pendulumGodEffectID = -1;
                        PendulumStepLot();
                        ClapResultLot();
                        if (_rethrow) {
                            godTop.SetPendulumStepMax( _pendulumStepMax2 );
                        }else{
                            godTop.SetPendulumStepMax( _pendulumStepMax );
                        }
                        godTop.SetPendulumStepLimit( limitStepNum - 1 );
                        bool notKill = IsTutorialNotKillEnemy();
                        // When the tutorial must not kill enemies, live bosses and targets keep at
                        // least 100 HP until step 22 sets that floor back to 0.
                        if ( notKill )
                        {
                                for (i = 4; i < 68; i++)
                                {
                                    var enemy = CobjectManager.Instance.GetObject(i) as Cenemy;
                                    if (enemy != null)
                                    {
                                        if ( !enemy.IsEnd() && (enemy.IsBoss() || enemy.IsTarget()))
                                        {
                                            enemy.SetHpMin(100);
                                        }
                                    }
                                }
                        }
                        _flowMgr.RequestBgmIndex( (int)eBgm.bun );
                        _wait = 21;
                        _time = 0.0f;
                        
                        
                    }
                } else if (_wait == 21) {
                    // Step 21 follows the god's pendulum step. Each rise restarts the countdown
                    // and updates the step GUI. It starts each tier effect once, at steps 1, 2 and
                    // 4, and restarts the god effect 300 units in front of the god.
                    if (_pendulumGodEffectID != -1 && !CeffectManager.Instance.IsPlay(_pendulumGodEffectID)) {
                        _pendulumGodEffectID = -1;
                    }
                    if (_pendulumStep < godTop.GetPendulumStep()) {
                        _pendulumStep = godTop.GetPendulumStep();
                        _time = 0.0f;
                        _stateMgr[(int)eStateType.main].SetDraw((int)eGui.clapStep , true, 0.0f, false);
                        var guiTurn = (_stateMgr[(int)eStateType.main].GetGui((int)eGui.clapStep) as CguiGaClapStep );
                        guiTurn.Open( 0.0f );
                        guiTurn.SetStep( _pendulumStep - 1 );
                        if ( _pendulumStep >= 1 && _pendulumEffectID[0] == -1) {
                            _pendulumEffectID[0] = CeffectManager.Instance.Play( 118, 0.0f , 0 , 1 );
                            if ( _pendulumEffectID[0] != -1) {
                                Vector3 effPos = new Vector3( 0.0f, 0.0f, -300.0f);
                                CeffectManager.Instance.SetPosition( _pendulumEffectID[0], effPos );
                            }
                        }
                        if (_pendulumStep >= 2 && _pendulumEffectID[1] == -1) {
                            _pendulumEffectID[1] = CeffectManager.Instance.Play( 119, 0.0f, 0, 1 );
                            if ( _pendulumEffectID[1] != -1) {
                                Vector3 effPos = new Vector3( 0.0f, 0.0f, -300.0f);
                                CeffectManager.Instance.SetPosition( _pendulumEffectID[1], effPos );
                            }
                        }
                        if (_pendulumStep >= 4 && _pendulumEffectID[2] == -1) {
                            _pendulumEffectID[2] = CeffectManager.Instance.Play( 120, 0.0f, 0, 1 );
                            if ( _pendulumEffectID[2] != -1) {
                                Vector3 effPos = new Vector3( 0.0f, 0.0f, -300.0f);
                                CeffectManager.Instance.SetPosition( _pendulumEffectID[2], effPos );
                            }
                        }
                        if ( _pendulumGodEffectID != -1) {
                            CeffectManager.Instance.Stop( _pendulumGodEffectID );
                        }
                        _pendulumGodEffectID = CeffectManager.Instance.Play( 117, 0.0f , 0, 1 );
                        if ( _pendulumGodEffectID != -1) {
                            Vector3 effPos = godTop.GetPosition();
                            effPos.z -= 300.0f;
                            CeffectManager.Instance.SetPosition( _pendulumGodEffectID, effPos );
                        }
                        //ふりこ
				        CsoundManagerCri.Instance.Play( 1067, false, 0, 0, 1, 5);
				        // The pitch rises by a factor of 1.18899453 per step, capped at four
				        // steps. Step 1 plays at about 1.19 and step 4 at about 2.0.
				        int index = CsoundManagerCri.Instance.Play( 1066, false, 0.2f, 0, 1, 5);
                        if ( index != -1 && _pendulumStep > 0) {
                            float pitch = 1.0f;
                            int pitchLoop = _pendulumStep;
                            if ( pitchLoop > 4) { pitchLoop = 4;}
                            for ( int j = 0; j < pitchLoop; j++) {
                                pitch *= 1.18899453f;
                            }
                            CsoundManagerCri.Instance.SetPitch( index, pitch);
                        }
                    }
                    // The countdown lasts 5 s before the first step and 3 s after it. Because
                    // _time resets on every step, the display shows clapcount minus whole seconds,
                    // so 1.4 s into a 3 s count it shows 2. In a tutorial with a step limit, the
                    // count is held at 0 until the required step and a full gauge, and a tap hint
                    // shows while the screen is untouched.
                    int clapcount = 5;
                    if (_pendulumStep >= 1) {
                        clapcount = 3;
                    }
                    bool drawclap = true;
                    int limitStepNum = GetTutorialLimitStepNum();
                    if ( limitStepNum >= 0) {
                        if ( _pendulumStep < limitStepNum - 1 ||
                            godTop.GetPendulumGauge() < 1.0f
                        ) {
                            drawclap = false;
                        }
                    }
                    if ( drawclap) {
                        _stateMgr[(int)eStateType.main].SetDraw((int)eGui.clapCount , true, 0.0f ,false);
                        info.PlayCount( clapcount - (int)_time );
                    } else {
                        _time = 0.0f;
                    }
                    if ( limitStepNum >=0 ) {
                        bool drawTab = false;
                        if ( _pendulumStep < limitStepNum - 1 ||
                            godTop.GetPendulumGauge() < 1.0f
                        ) {
                            if ( !CtouchManager.Instance.IsDown()) {
                                drawTab = true;
                            }
                        }
                        _stateMgr[(int)eStateType.main].SetDraw((int)eGui.clapTap , drawTab , 0.0f, false);
                    }
                    // The pendulum ends when the god has no partners left or the countdown runs
                    // out. Grabbing then stops, and every effect is stopped and its id reset to
                    // -1.
                    if (godTop.GetPartnerCount() == 0 || _time > clapcount) {
                        godTop.SetGrabEnable(false);
                        _wait = 22;
                        _time = 0.0f;
                        _stateMgr[(int)eStateType.main].SetDraw((int)eGui.clapStep , false, 0.0f, false);
                        for (i = 0; i < _pendulumEffectID.Length; i++) {
                            if ( _pendulumEffectID[i] != -1) {
                                CeffectManager.Instance.Stop( _pendulumEffectID[i] );
                                _pendulumEffectID[i] = -1;
                            }
                        }
                        if ( _pendulumGodEffectID != -1) {
                            CeffectManager.Instance.Stop( _pendulumGodEffectID );
                            _pendulumGodEffectID = -1;
                        }
                        SetTutorialCommand ( CtutorialCtrl.eCommand.throw_start,  true,  0.8f);
                    }
                } else if (_wait == 22) {
                    //カウンター消去
                    _stateMgr[(int)eStateType.main].SetDraw((int)eGui.clapCount , (_time < 1.5f), 0.0f, false);
                    //移動中か検査
                    bool move = false;
                    // Step 22 keeps the counter visible for another 1.5 s and waits until no god
                    // moves.
                    for (i = 0; i < 4; i++) {
                        Cobject god = CobjectManager.Instance.GetObject(i);
                        if (god != null && god.GetMoveSpeed() > 0.0f) {
                            move = true;
                            break;
                        }
                    }
                    if ( !move) {
                        bool notKill = IsTutorialNotKillEnemy();
                        if ( notKill )
                        {
                                for (i = 4; i < 68; i++)
                                {
                                    var enemy = CobjectManager.Instance.GetObject(i) as Cenemy;
                                    if (enemy != null)
                                    {
                                        if ( !enemy.IsEnd() && (enemy.IsBoss() || enemy.IsTarget()))
                                        {
                                            enemy.SetHpMin(0);
                                        }
                                    }
                                }
                        }
                        SetTutorialCommand ( CtutorialCtrl.eCommand.bun_end , true,  0.0f);
                        //クラップ判定とか
                        BattleConfigMasterData config = Cserver.GetMasterBattleConfig(1);
                        // attackRate, like the result bands at step 23, is indexed by
                        // _pendulumStep. Each config array therefore needs an entry for every step
                        // the pendulum can reach.
                        int clapRate = config.attackRate[_pendulumStep];
                        bool clap = false;
                        if ( !_rethrow && !IsEndWave()) {
                            if (IsTutorialForcingDaikichi())
                            {
                                clap = true;
                            }
                            if (_clappableRate < clapRate)
                            {
                                if (godTop.GetPendulumGauge() >= 1.0f || godTop.GetPendulumStep() >= 1)
                                {
                                    clap = true;
                                }
                            }
                        }
                        // A clap shows the acting god's cut-in at a time scale of 2 over
                        // clapTimeLimit. It plays its effect and sound, clears the shake buffer
                        // and waits for input at step 23.
                        if ( clap) {
                            var guiCutin = (_stateMgr[(int)eStateType.main].GetGui((int)eGui.cutinAll) as CguiGaCutinAll );
                            Cgod godTop2 = godTop as Cgod;
                            CcutinManager.Instance.Talk(
                                godTop2.GetDeckNo(),
                                CcutinManager.eTalk.clap,
                                guiCutin
                            );
                            _stateMgr[(int)eStateType.main].SetDraw((int)eGui.cutinAll , true, 0.0f, false);
                            guiCutin.SetTimeScale(2.0f / constant.clapTimeLimit);
                            _clapEffectID = CeffectManager.Instance.Play(121, 0.0f, 0, 1);
                            if (_clapEffectID != -1)
                            {
                                Vector3 effPos = new Vector3(0.0f, 0.0f, -300.0f);
                                CeffectManager.Instance.SetPosition(_clapEffectID, effPos);
                            }

                            //おおきちの音
                            CsoundManagerCri.Instance.Play(40, false, 0, 0, 1, 5);

                            for (i = 0; i < _gyro.rec.Length; i++)
                            {
                                _gyro.rec[i].vec = Vector3.zero;
                            }
                            _gyro.recIndex = 0;

                            CloseWindow();

                            SetTutorialCommand ( CtutorialCtrl.eCommand.clap_after,  true,  0.5f);
                            _wait = 23;
                            _time = 0.0f;
                        } else {
                            // Without a clap, the BGM returns to the boss theme on the last wave,
                            // the rare theme in a rare side wave, or the battle theme otherwise,
                            // and the turn ends.
                            if (_waveCount == _waveOrderMax - 1)
                            {
                                _flowMgr.RequestBgmIndex((int)eBgm.boss);
                            }
                            else if (_waveRet != -1)
                            {
                                _flowMgr.RequestBgmIndex((int)eBgm.rare);
                            }
                            else
                            {
                                _flowMgr.RequestBgmIndex((int)eBgm.battle);
                            }
                            _rethrow = false;
                            _wait = 60;
                            _time = 0.0f;
                        }
                    }
                } else if (_wait == 23) {
                    // Step 23 detects a shake. In a tutorial, the first 0.53 s and any tutorial
                    // pause only clear the buffer. Otherwise the accelerometer's x and negated z
                    // are stored at _gyro.recIndex.
                    bool rec = false;
                    if ( IsTutorial()) {
                        if (_time < 0.53f ||
                            _tutorialPause
                        ) {
                            rec = true;
                        }
                    }
                    if ( rec) {
                        for (i = 0; i < _gyro.rec.Length; i++) {
                            _gyro.rec[i].vec = Vector3.zero;
                        }
                        _gyro.recIndex  = 0;

                    } else {
                        Vector3 px = Cgyro.GetAcceleration();
                        _gyro.rec[_gyro.recIndex].vec = new Vector3(px.x, -px.z, 0.0f);
                    }
                    // The scan starts from _gyro.recIndex. A sample above magnitude 0.5 (squared
                    // 0.25) arms the check, and a later sample below 0.25 (squared 0.0625)
                    // completes it. A 0.6 sample followed by a 0.2 one counts as a shake and
                    // clears the buffer.
                    float lvSq = 0.25f;//0.5f * 0.5f;
                    byte sign = 0;
                    for (i = 0; i < _gyro.rec.Length; i++) {
						int j = ( i + _gyro.recIndex) % _gyro.rec.Length;
                        if (sign == 0 && _gyro.rec[j].vec.sqrMagnitude > lvSq) {
                            sign = 1;
                        } else if (sign == 1 && _gyro.rec[j].vec.sqrMagnitude < lvSq * 0.25f ) {
                            sign = 2;
                            break;
                        }
                    }
                    if ( sign == 2) {
                        for (i = 0; i < _gyro.rec.Length; i++) {
                            _gyro.rec[i].vec = Vector3.zero;
                        }
                        _gyro.recIndex  = 0;
                        
                    }

                    CguiGaCutinAll gui = (_stateMgr[(int)eStateType.main].GetGui((int)eGui.cutinAll) as CguiGaCutinAll );
                    // A tap on the cut-in button also counts, if it lands within 320 units of the
                    // touch origin.
                    if (gui.GetButtonCtrl().ChangeButtonState(eButtonState.fix)) {
                        Vector3 touch = CmainMenu.Instance.GetTouchPos();
                        //クラップアイコンがタップされた場合
                        float target = 320.0f;
                        float x = 0.0f;
                        float y = 0.0f;
                        float kx = touch.x - x;
                        float ky = touch.y - y;
                        if ( kx * kx + ky * ky< target * target) {
                            sign = 2;
                        }
                    }

                    if (sign == 2) {
                        CeffectManager.Instance.Kill(_clapEffectID);
                        _clapEffectID = -1;
                        _stateMgr[(int)eStateType.main].SetDraw((int)eGui.cutinAll , false, 0.0f, false);
                        // The result comes from cumulative bands of battle config 1 for the
                        // reached step. With excellent 10, good 30 and average 40, a
                        // _clapResultRate of 5 gives 3, 25 gives 2, 60 gives 1 and 85 gives 0. A
                        // forced tutorial gives 3.
                        BattleConfigMasterData config = Cserver.GetMasterBattleConfig(1);
                        
                        if (
                            _clapResultRate < config.resultRateExcellent[_pendulumStep] ||
                            IsTutorialForcingDaikichi()
                        )
                        {
                            _clapResult = 3;
                        }
                        else if (_clapResultRate < config.resultRateExcellent[_pendulumStep] + config.resultRateGood[_pendulumStep])
                        {
                            _clapResult = 2;
                        }
                        else if (_clapResultRate < config.resultRateExcellent[_pendulumStep] + config.resultRateGood[_pendulumStep] + config.resultRateAverage[_pendulumStep])
                        {
                            _clapResult = 1;
                        }
                        else {
                            _clapResult = 0;
                        }
                        _stateMgr[(int)eStateType.main].SetDraw((int)eGui.fortune , true);
                        CguiGaFortune fortune = (_stateMgr[(int)eStateType.main].GetGui((int)eGui.fortune) as CguiGaFortune );
                        fortune.Open( 0.0f );
                        fortune.SetType(_clapResult);
                        int index = CeffectManager.Instance.Play(122, 0.0f,0, 1);
                        if (index != -1) {
                            Vector3 effPos = new Vector3(0.0f, 0.0f, -300.0f);
                            CeffectManager.Instance.SetPosition(index, effPos);
                        }
                        //おおきちの音2
                        CsoundManagerCri.Instance.Play(41, false, 0, 0, 1, 5);
                        SetTutorialCommand ( CtutorialCtrl.eCommand.play_clap,  true,  0.6f);
                        _wait = 24;
                        _time = 0.0f;
                    } else {
                        // With no shake or tap, the clap fails after clapTimeLimit unless the
                        // tutorial forces it. The turn then ends with the wave's BGM restored.
                        float mintime = constant.clapTimeLimit;
                        if ( !IsTutorialForcingDaikichi() &&
                            _time > mintime
                        ){
                            CeffectManager.Instance.Kill(_clapEffectID);
                            _clapEffectID = -1;
                            _stateMgr[(int)eStateType.main].SetDraw((int)eGui.cutinAll , false, 0.0f, false);
                            if (_waveCount == _waveOrderMax - 1)
                            {
                                _flowMgr.RequestBgmIndex((int)eBgm.boss);
                            }
                            else if (_waveRet != -1)
                            {
                                _flowMgr.RequestBgmIndex((int)eBgm.rare);
                            }
                            else
                            {
                                _flowMgr.RequestBgmIndex((int)eBgm.battle);
                            }
                            _rethrow = false;
                            //クラップ失敗
                            _wait = 60;
                            _time = 0.0f;
                        }
                    }
                } else if (_wait == 24) {
                    // Step 24 shows the fortune for 2 s. Result 3 throws the god's previous
                    // partners again and returns to step 20 as a rethrow, which uses the second
                    // step maximum and cannot clap again. Results 2 and 1 spawn items with their
                    // kind arguments, and 0 spawns a can at each live enemy. Step 25 then waits
                    // 0.5 s and ends the turn.
                    if (_time > 2.0f) {
                        _stateMgr[(int)eStateType.main].SetDraw((int)eGui.fortune , false);
                        if (_clapResult == 3 ) {
                            Cobject [] partners = godTop.GetPartnersOld();
                            for ( i = 0; i < partners.Length; i++) {
                                if ( partners[i] != null ) {
                                    int objectID = partners[i].GetObjectID();
                                    CgameSync.Instance.ThrowStart(
                                        godTop.GetObjectID(),
                                        partners[i].GetObjectID(),
                                        objectID
                                    );
                                }
                            }
                            _rethrow = true;
                            _wait = 20;
                            _time = 0.0f;
                        }  else {
                            if (_waveCount == _waveOrderMax - 1)
                            {
                                _flowMgr.RequestBgmIndex((int)eBgm.boss);
                            }
                            else if (_waveRet != -1)
                            {
                                _flowMgr.RequestBgmIndex((int)eBgm.rare);
                            }
                            else
                            {
                                _flowMgr.RequestBgmIndex((int)eBgm.battle);
                            }
                            if (_clapResult == 2) {
                                CgameSync.Instance.SpawnItemUnconsume( _waveIndex, 2, -1);
                            } else if (_clapResult == 1) {
                                CgameSync.Instance.SpawnItemUnconsume(_waveIndex, 0, -1);
                            } else {
                                for (i = 4; i < 68; i++) {
                                    Cenemy enemy = CobjectManager.Instance.GetObject(i) as Cenemy;
                                    if (enemy != null) {
                                        if ( !enemy.IsEnd()) {
                                            CgameSync.Instance.SpawnCan(i, 0, 0 ,0.3f);
                                        }
                                    }
                                }
                            }
                            _rethrow = false;
                            _wait = 25;
                            _time = 0.0f;
                        }
                    }
                } else if (_wait == 25) {
                    if (_time > 0.5f) {
                        _wait = 60;
                        _time = 0.0f;
                    }
                } else if (_wait == 30) {
                    //スキル表示終了待ち
                    if (!CskillManager.Instance.IsSkill()) {
                        _wait = 31;
                        _time = 0.0f;
                    }
                } else if (_wait == 31) {
                    if (
                        _time > 1.0f &&
                        !CshotManager.Instance.IsShot() &&
                        !CeffectManager.Instance.IsPlayLayer( 1 )
                    ) {
                        SetTutorialCommand(CtutorialCtrl.eCommand.skill_end, true, 0.0f);
                        _flg |= (int)eFlg.skip;
                        _wait = 32;
                        _time = 0.0f;
                    }
                } else if (_wait == 32) {
                    if ( IsEndTurn()) {
                        if ( IsEndWave()) {
                            _wait = 60;
                            _time = 0.0f;
                        } else {
                            _wait = 0;
                            _time = 0.0f;
                            guiUnder.StartAnim(false);

                            CobjectStatus.Instance.StartAnim( false );
                            CmarkerManager.Instance.StartAnim(false);

                        }
                    }
                } else if (_wait == 40) {
                    // Step 40 runs the enemy attack after the delay chosen at step 2, counts the
                    // enemy turn, revives enemies and syncs. Step 41 then updates the random
                    // spawns over 1.5 s.
                    if (_time > _timeMax) {
                        _enemy.bossAttackCount = CobjectManager.Instance.EnemyAttack(_enemy.turnCount == 0);
                        _enemy.turnCount++;
                        CcostManager.Instance.StartAnim();
                        for ( i = 4; i < 68; i++) {
                            Cenemy enemy = CobjectManager.Instance.GetObject(i) as Cenemy;
                            if ( enemy != null) {
                                enemy.Revival();
                            }
                        }
                        _wait = 41;
                        _time = 0.0f;
                        CphotonManager.Instance.Sync();
                    }
                } else if (_wait == 41) {
                    if (CphotonManager.Instance.IsSync()) {
                        CphotonManager.Instance.ClearSync();
                        CobjectManager.Instance.UpdateZako(false, _waveIndex, 1.5f);
                        _wait = 42;
                        _time = 0.0f;
                    }
                } else if (_wait == 42) {
                    // Step 42 waits 1 s and until no plain enemy moves, no boss plays an attack
                    // motion and no shot remains. On the last wave, each boss attack advances the
                    // shield item once. Target bosses then advance their turn, and any that must
                    // relocate sink and go through steps 43 and 44.
                    bool move = false;
                    for ( i = 4; i < 68; i++) {
                        Cobject enemy = CobjectManager.Instance.GetObject(i);
                        if ( enemy != null && !enemy.IsBoss() && enemy.GetMoveSpeed() > 0.0f) {
                            move = true;
                            break;
                        }
                    }
                    bool bossAttack = false;
                    for ( i = 4; i < 68; i++) {
                        Cobject boss = CobjectManager.Instance.GetObject(i);
                        if ( boss != null && boss.IsBoss() && boss.IsAttackMotion()) {
                            bossAttack = true;
                            break;
                        }
                    }
                    if (
                        _time > 1.0f &&
                        !CshotManager.Instance.IsShot() &&
                        !move &&
                        !bossAttack
                    ) {
                        if (_waveCount == _waveOrderMax - 1) {
                            for ( int j = 0; j < _enemy.bossAttackCount; j++) {
                                CbattleItemManager.Instance.AdvanceItemCount( CitemBox.eType.consume_shield);
                            }
                        }
                        _enemy.bossAttackCount = 0;
                        //ボスランダムターン更新
                        bool sink = false;
                        for (i = 4; i < 68; i++) {
                            Cenemy enemy = CobjectManager.Instance.GetObject(i) as Cenemy;
                            if (enemy != null) {
                                if (enemy.IsBoss() && enemy.IsTarget() ) {
                                    enemy.AdvanceTurn();
                                    if (enemy.IsReplace()) {
                                        enemy.Sink();
                                        sink = true;
                                    }
                                }
                            }
                        }
                        if ( sink) {
                            _wait = 43;
                            _time = 0.0f;
                        } else {
                            _wait = 60;
                            _time = 0.0f;
                        }
                        
                    }
                } else if (_wait == 43) {
                    // Step 43 raises each relocating boss at its new position after 0.5 s. Step 44
                    // waits until the gods stop moving, then ends the turn.
                    if (_time > 0.5f) {
                        for ( i = 4; i < 68; i++) {
                            Cenemy enemy = CobjectManager.Instance.GetObject(i) as Cenemy;
                            if (enemy != null) {
                                if (enemy.IsBoss() && enemy.IsTarget() && enemy.IsReplace()) {
                                    Vector3 target = enemy.GetReplacePos();
                                    enemy.Rise(target, 0.0f);
                                }
                            }
                        }
                        _wait = 44;
                        _time = 0.0f;
                    }
                } else if (_wait == 44) {
                    if (_time > 0.5f) {
                        //移動中か検査
                        bool move = false;
                        for ( i = 0; i < 4; i++) {
                            Cobject god = CobjectManager.Instance.GetObject(i);
                            if (god != null && god.GetMoveSpeed() > 0.0f) {
                                move = true;
                                break;
                            }
                        }
                        if ( !move) {
                            _wait = 60;
                            _time = 0.0f;
                        }
                    }
                } else if (_wait == 50) {
                    // Steps 50 to 53 run the rare escape. Every rare enemy escapes over 0.5 s, the
                    // flow waits until none is still escaping, and the escape banner shows after
                    // 1.5 s. The flow returns to step 0 2 s later.
                    for (i = 4; i < 68; i++) {
                        Cenemy enemy = CobjectManager.Instance.GetObject(i) as Cenemy;
                        if (enemy != null) {
                            if (enemy.GetEnemyType() == eEnemyType.rare) {
                                enemy.Escape(0.5f);
                            }
                        }
                    }
                    _wait = 51;
                    _time = 0.0f;
                } else if (_wait == 51) {
                    bool escape = false;
                    for (i = 4; i < 68; i++) {
                        Cenemy enemy = CobjectManager.Instance.GetObject(i) as Cenemy;
                        if (enemy != null) {
                            if (enemy.GetEnemyType() == eEnemyType.rare && enemy.IsEscape()) {
                                escape = true;
                                break;
                            }
                        }
                    }
                    if ( !escape) {
                        _wait = 52;
                        _time = 0.0f;
                    }
                } else if (_wait == 52) {
                    if (_time > 1.5f) {
                        _stateMgr[(int)eStateType.main].SetDraw((int)eGui.rareEscape , true, 1.5f, false);
                        _wait = 53;
                        _time = 0.0f;
                    }
                } else if (_wait == 53) {
                    if (_time > 2.0f) {
                        _wait = 0;
                        _time = 0.0f;
                    }
                } else if (_wait == 60) {
                    // Step 60 closes the turn. Gods lose their acting and support flags, and a
                    // tutorial may kill the bosses. Gimmicks, items, pending applies and request
                    // popups are cleared.
                    for (i = 0; i < 4; i++) {
                        Cgod god = CobjectManager.Instance.GetObject(i) as Cgod;
                        if (god != null) {
                            god.SetOrder(false);
                            god.SetSupport(false);
                        }
                    }
                    if ( IsTutorialKillEnemy()) {
                        for (i = 4; i < 68; i++) {
                            Cobject obj = CobjectManager.Instance.GetObject(i);
                            if (obj != null) {
                                if (obj.IsBoss()) {
                                    obj.Kill();
                                }
                            }
                        }
                    }
                    ClockManager.Instance.CloseAll();
                    CgimmickManager.Instance.ClearAll();
                    CbattleItemManager.Instance.ClearAll();
                    CgameSync.ClearApply();
                    //要請ポップ消去
                    CtalkManager.Instance.CloseRequestPopup();
                    _wait = 61;
                    _time = 0.0f;
                } else if (_wait == 61) {
                    // Step 61 waits for IsEndTurn, then advances debuffs for the side whose turn
                    // ended. A positive returned time is waited out at step 62 before the sync at
                    // step 63, which also waits for any cut-in talk. Step 0 then starts the next
                    // turn, so the enemy side can take several turns in a row while the order
                    // names no acting object.
                    if (IsEndTurn()) {
                        //ボスランダムターンの際はボス戦未突入の可能性あり
                        if (_waveCount == _waveOrderMax -1 && IsEndBoss()) {
                            CdebuffManager.Instance.Clear( false, true );
                        }
                        _timeMax = CdebuffManager.Instance.AdvanceTurn(_enemy.turn);
                        if (_timeMax > 0.0f) {
                            _wait = 62;
                            _time = 0.0f;
                        } else {
                            _wait = 63;
                            _time = 0.0f;
                            CphotonManager.Instance.Sync();
                        }
                    }
                } else if (_wait == 62) {
                    
                    if (_time > _timeMax) {
                        _wait = 63;
                        _time = 0.0f;
                        CphotonManager.Instance.Sync();
                    }
                } else if (_wait == 63) {
                    if (CphotonManager.Instance.IsSync()  && !CcutinManager.Instance.IsTalk() ) {
                        CphotonManager.Instance.ClearSync();
                        _wait = 0;
                        _time = 0.0f;
                        guiUnder.StartAnim(false);
                        CobjectStatus.Instance.StartAnim( false );
                        CmarkerManager.Instance.StartAnim(false);

                    }
                } else if (_wait == 70) {
                    // Steps 70 to 74 rearrange the spawns. After a sync they spawn items and sink
                    // the non-boss targets, with a 0.5 s rise delay when any exist. After another
                    // sync they top the targets up to the wave's clap limit, then raise them along
                    // the camera area edge.
                    if (CphotonManager.Instance.IsSync()) {
                        CphotonManager.Instance.ClearSync();
                        _wait = 71;
                        _time = 0.0f;
                        CgameSync.Instance.SpawnItem( _waveIndex, -1);
                    }
                } else if (_wait == 71) {
                    int bornZakoCount = CobjectManager.Instance.GetBornZakoCount(_waveIndex);
                    if ( bornZakoCount > 0) {
                        for ( i = 4; i < 68; i++) {
                            Cobject target = CobjectManager.Instance.GetObject(i);
                            if (target != null && target.IsTarget() && !target.IsBoss()) {
                                target.Sink();
                            }
                        }
                        _clap.delay = 0.5f;
                    } else {
                        _clap.delay = 0.0f;
                    }
                    _wait = 72;
                    _time = 0.0f;
                    CphotonManager.Instance.Sync();
                } else if (_wait == 72) {
                    if (CphotonManager.Instance.IsSync()) {
                        CphotonManager.Instance.ClearSync();
                        //取り巻きの数
                        int bornZakoCount = CobjectManager.Instance.GetBornZakoCount(_waveIndex);
                        int claplimitZako = _waveData.GetClapEnemyMax(_waveIndex);
                        // Missing spawns are created one per count below the limit, so 2 born
                        // against a limit of 5 creates 3.
                        if (bornZakoCount < claplimitZako) {
                            for (i = 0; i < claplimitZako - bornZakoCount; i++ ) {
                                CobjectManager.Instance.CreateRandomZako(_waveIndex);
                            }
                        }
                        _wait = 73;
                        _time = 0.0f;
                    }
                } else if (_wait == 73) {
                    int bornZakoCount = CobjectManager.Instance.GetBornZakoCount(_waveIndex);
                    int claplimitZako = _waveData.GetClapEnemyMax(_waveIndex);
                    // Step 73 waits until the spawns reach the limit and at least one exists.
                    if (bornZakoCount >= claplimitZako && bornZakoCount > 0 ) {
                        
                        Vector3 areaStart, areaEnd;
                        Ccamera camera = CcameraManager.Instance.GetCamera(eCamera.world);
                        camera.GetArea(out areaStart, out areaEnd ,0);
                        Vector3 diff = areaEnd - areaStart;
                        // The point on the area edge comes from the clap timer's fix time as a
                        // fraction of its maximum, mirrored when reverse is set. An even code from
                        // GetAreaPoint spreads the line along y from a base y of 0, and an odd
                        // code spreads it along x from a base x of 0. The spacing is the area size
                        // divided by the count.
                        float clap = _clap.timeFix / _clap.timeMax;
                        if ( _clap.reverse ) {
                            clap = 1.0f - clap;
                        }
                        Vector3 pos = Vector3.zero;
                        int code = camera.GetAreaPoint( clap, out pos );
                        if ( ( code % 2) == 0 ) {
                            diff.x = 0.0f;
                            pos.y = 0.0f;
                        } else {
                            diff.y = 0.0f;
                            pos.x = 0.0f;
                        }
                        diff.z = 0.0f;
                        diff /= (float)bornZakoCount;
                        int no = 0;
                        for ( i = 4; i < 68; i++) {
                            Cenemy target = CobjectManager.Instance.GetObject(i) as Cenemy;
                            if (target != null && target.IsTarget() && !target.IsBoss() ) {
                                Vector3 offset = Vector3.zero;
                                // Targets alternate around the point at offsets of 0, +1, -1, +2
                                // and -2 spacings, in the order found, so three targets sit at 0,
                                // +d and -d. With an even count, every offset shifts by half a
                                // spacing: plus for an even code, minus for an odd one.
                                int m = (no + 1) / 2;
                                offset = diff * (float)m;
                                if ( ( no % 2) == 0 ) {
                                    offset *= -1.0f;
                                }
                                if ( ( bornZakoCount % 2) == 0) {
                                    if ( ( code % 2 ) == 0) {
                                        offset += diff * 0.5f;
                                    } else {
                                        offset -= diff *0.5f;
                                    }
                                }
                                no++;
                                target.Rise(pos + offset, _clap.delay);
                            }
                        }
                        _wait = 74;
                        _time = 0.0f;
                    }
                } else if (_wait == 74) {
                    // Step 74 waits 1 s, then sets skip and reruns check step 0 for the same turn.
                    if (_time > 1.0f ) {
                        SetTutorialCommand(CtutorialCtrl.eCommand.clap_move_end, true, 0.0f);
                        _flg |= (int)eFlg.skip;
                        _wait = 0;
                        _time = 0.0f;
                    }
                } else if (_wait == 100 &&
                    IsEndDialog()
                ){
                    // Step 100 runs once the dialogs close. Sonar selection opens after a
                    // main-route wave that is neither the boss wave nor followed by a rare side
                    // wave, while shared HP remains. Its fields are reset first, and the game is
                    // saved with _sonarSelect set.
                    _sonarSelect = false;
                    bool rare = false;
                    if ((_flg & (int)eFlg.rareBorn) != 0 && _waveRefNo < _waves.Length && _waves[_waveRefNo].rare != -1) {
                        rare = true;
                    }
                    if (!rare && _waveCount != _waveOrderMax - 1 && _sonarEvent && _commonHp.GetRate() > 0.0f)
                    { 
                        _sonarSelect = true;
                        _sonarItemUsed = false;
                        _sonarSelectFixed = false;
                        _sonarSelectIndex = 0;
                        _sonarCutinID = -1;
                        SaveGame();
                        SetState(eState.sonarSelect);
                    }
                    else
                    {
                        SetState(eState.wait);
                    }
                }
                break;
            case eState.sonarSelect:
                // The sonar panel is child 0 of GUI 0 in the event state manager, and GUI 1 there
                // holds the sonar effect.
                CguiParent bg = (_stateMgr[(int)eStateType.eventt].GetGui(0) as CguiParent);
                var guiSonar = (bg.GetChild(0) as CguiGaSonar);
                // Step 0 waits 2 s, then the god in slot _sonarTalkGodID speaks the sonar line.
                if (_wait == 0) {
                    if (_time > 2.0f) {
                        CcomboCounter.Reset();
                        Cgod god = CobjectManager.Instance.GetObject(_sonarTalkGodID) as Cgod;
                        if (god != null) {
                            CtalkManager.Instance.Talk(
                                god.GetDeckNo(),
                                CtalkManager.eTalk.sonar,
                                1.5f
                            );
                        }
                        _wait = 1;
                        _time = 0.0f;
                    }
                } else if (_wait == 1) {
                    // Step 1 opens the panel at once when there is no event data, otherwise once
                    // the server is idle. Consumption defaults to 1 and is replaced by the wave
                    // row's needItemNum. The sonar button is on only when it was not used this
                    // wave, enough items are held across all ids, and uses remain; a max of 0
                    // means no cap.
                    bool talk = false;
                    EventMasterData masterEvent = null;
                    if (CgameStatus.response != null && CgameStatus.response.eventId != 0) {
                        masterEvent = Cserver.GetMasterEvent( CgameStatus.response.eventId );
                    }
                    if (masterEvent == null) {
                        talk = true;
                    }
                    else if (IsEndServer())
                    {
                        talk = true;
                    }
                    if (talk)
                    {
                        _stateMgr[(int)eStateType.eventt].SetDraw(0, true, 0.0f, false);
                        guiSonar.GetMenuCtrl().SetBtnEnableAll(true);
                        guiSonar.SetSonarEff(0, 0);
                        _sonarItemConsume = 1;
                        if (masterEvent != null && masterEvent.sonarWaveGroupId != 0)
                        {
                            List<EventSonarWaveMasterData> sonarWaveGroup = Cserver.GetMasterEventSonarWaveGroup((long)masterEvent.sonarWaveGroupId, (long)CgameStatus.gateID);
                            if (sonarWaveGroup != null && _waveIndex < sonarWaveGroup.Count)
                            {
                                _sonarItemConsume = sonarWaveGroup[_waveIndex].needItemNum;
                            }
                        }
                                
                        int cnt2 = _sonarItemUseMax - _sonarItemUseCount;
                        if (cnt2 < 0)
                        {
                            cnt2 = 0;
                        }
                        int itemNum = 0;
                        for (int itemID = 0; itemID < _sonarItemHaveCount.Length; itemID++)
                        {
                            itemNum += _sonarItemHaveCount[itemID];
                        }
                        guiSonar.SetSonarNum(_sonarItemConsume, cnt2, itemNum);
                        bool successSonar = false;
                        if (!_sonarItemUsed && itemNum >= _sonarItemConsume && (_sonarItemUseMax == 0 || _sonarItemUseCount < _sonarItemUseMax))
                        {
                            successSonar = true;
                        }
                        guiSonar.SetEnableSonarBtn(successSonar);
                        _wait = 2;
                        _time = 0.0f;
                        // The wave ids are logged one route layer per line, with 1, 2, 4 and 8
                        // entries, each layer only when _waves is long enough for it.
                        Debug.Log("Wave1: [" + _waveData.wave[_waves[0].waveIndex].id + "]");
                        if (_waves.Length >= 3)
                        {
                            Debug.Log("Wave2: [" + _waveData.wave[_waves[1].waveIndex].id + "][" + _waveData.wave[_waves[2].waveIndex].id + "]");
                        }
                        if (_waves.Length >= 7)
                        {
                            Debug.Log("Wave3: [" + _waveData.wave[_waves[3].waveIndex].id + "][" + _waveData.wave[_waves[4].waveIndex].id + "][" + _waveData.wave[_waves[5].waveIndex].id + "][" + _waveData.wave[_waves[6].waveIndex].id + "]");
                        }
                        if (_waves.Length >= 15)
                        {
                            Debug.Log("Wave4: [" + _waveData.wave[_waves[7].waveIndex].id + "][" + _waveData.wave[_waves[8].waveIndex].id + "][" + _waveData.wave[_waves[9].waveIndex].id + "][" + _waveData.wave[_waves[10].waveIndex].id + "][" + _waveData.wave[_waves[11].waveIndex].id + "][" + _waveData.wave[_waves[12].waveIndex].id + "][" + _waveData.wave[_waves[13].waveIndex].id + "][" + _waveData.wave[_waves[14].waveIndex].id + "]");
                        }
                    }
                }
                else if (_wait == 2)
                {
                    if (_time > 0.5f)
                    {
                        _wait = 3;
                        _time = 0.0f;
                    }
                }
                else if (_wait == 3)
                {
                    if (IsEndServer())
                    {
                        // Step 3 handles the panel's buttons once the server is idle. Buttons 0
                        // and 1 fix the left or right route, and button 2 fixes a random one,
                        // since Random.Range with ints returns 0 or 1. Any other button asks to
                        // use the sonar. A fixed route disables the panel, saves and moves to step
                        // 20.
                        int push = guiSonar.GetMenuCtrl().GetPushBtn();
                        if (push != -1)
                        {
                            if (push == 0)
                            {
                                _sonarSelectFixed = true;
                                _sonarSelectIndex = 0;
                            }
                            else if (push == 1)
                            {
                                _sonarSelectFixed = true;
                                _sonarSelectIndex = 1;
                            }
                            else if (push == 2)
                            {
                                _sonarSelectFixed = true;
                                _sonarSelectIndex = UnityEngine.Random.Range(0, 2);
                            }
                            else
                            {
                                bool useSonar = false;
                                int totalItemNum = 0;
                                for (int itemID = 0; itemID < _sonarItemHaveCount.Length; itemID++)
                                {
                                    totalItemNum += _sonarItemHaveCount[itemID];
                                }
                                if (!_sonarItemUsed && totalItemNum >= _sonarItemConsume && (_sonarItemUseMax == 0 || _sonarItemUseCount < _sonarItemUseMax))
                                {
                                    useSonar = true;
                                }
                                if (useSonar)
                                {
                                    // Using the sonar asks for confirmation with master text 429,
                                    // filled in with the item count. When there is no cost, the
                                    // dialog is skipped.
                                    if (_sonarItemConsume > 0)
                                    {
                                        ClearDialogInfo();
                                        sDlgConvBtnInfo[] btn = new sDlgConvBtnInfo[]
                                        {
                                            new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.yes, CguiGaBtnDlg.eTexture.blue, true),
                                            new sDlgConvBtnInfo(1, CguiGaBtnDlg.eTexture.no, CguiGaBtnDlg.eTexture.pink, true),
                                        };
                                        string masterText = Cserver.GetMasterTextText(429);
                                        string strNeedItemNum = string.Format(masterText, _sonarItemConsume);
                                        RequestDialog(CguiCoDlgConv.eTitle.confirm, strNeedItemNum, btn);
                                        StartDialog(-900);
                                    }
                                    _wait = 4;
                                    _time = 0.0f;
                                }
                            }
                            if (_sonarSelectFixed)
                            {
                                guiSonar.GetMenuCtrl().SetBtnEnableAll(false);
                                SaveGame();
                                _wait = 20;
                                _time = 0.0f;
                            }
                        }
                    }
                }
                else if (_wait == 4)
                {
                    if (IsEndServer())
                    {
                        // Step 4 goes to step 5 when there is no cost. After yes, use requests go
                        // out per item id in order, each taking what it can: holding 1 and 5 with
                        // a cost of 3 sends 1 from the first id and 2 from the second.
                        // _sonarItemHaveCount must be at least as long as _sonarItemID. No
                        // re-enables the panel and returns to step 3.
                        if (_sonarItemConsume == 0)
                        {
                            _wait = 5;
                            _time = 0.0f;
                        }
                        else if (IsEndDialog())
                        {
                            int select = GetDlgPushBtn(0);
                            if (select == 0)
                            {
                                if (_sonarItemConsume > 0)
                                {
                                    int remain = _sonarItemConsume;
                                    for (int itemID = 0; itemID < _sonarItemID.Length; itemID++)
                                    {
                                        if (_sonarItemHaveCount[itemID] >= remain)
                                        {
                                            Cserver.SendUseItem(_sonarItemID[itemID], remain);
                                            break;
                                        }
                                        else
                                        {
                                            Cserver.SendUseItem(_sonarItemID[itemID], _sonarItemHaveCount[itemID]);
                                            remain -= _sonarItemHaveCount[itemID];
                                        }
                                    }
                                }
                                _wait = 5;
                                _time = 0.0f;
                            }
                            else
                            {
                                guiSonar.GetMenuCtrl().SetBtnEnableAll(true);
                                guiSonar.GetMenuCtrl().ClearBtnAll();
                                _wait = 3;
                                _time = 0.0f;
                            }
                        }
                    }
                }
                else if (_wait == 5)
                {
                    if (IsEndServer() && _time > 0.1f)
                    {
                        // Step 5 waits for the server and 0.1 s. On success, or when there is no
                        // cost, the sonar is marked used, counted and saved. The local counts are
                        // then reduced in the same order as the requests. A failure returns to
                        // step 3.
                        if (IsSuccessServer() || _sonarItemConsume == 0)
                        {
                            _sonarItemUsed = true;
                            _sonarItemUseCount++;
                            SaveGame();
                            if (_sonarItemConsume > 0)
                            {
                                int remain2 = _sonarItemConsume;
                                for (int itemID2 = 0; itemID2 < _sonarItemID.Length; itemID2++)
                                {
                                    if (_sonarItemHaveCount[itemID2] >= remain2)
                                    {
                                        _sonarItemHaveCount[itemID2] -= remain2;
                                        break;
                                    }
                                    else
                                    {
                                        remain2 -= _sonarItemHaveCount[itemID2];
                                        _sonarItemHaveCount[itemID2] = 0;
                                    }
                                }
                            }
                            int cnt = 0;
                            int add2 = 0;
                            if (CgameStatus.response != null && CgameStatus.response.eventId != 0)
                            {
                                EventMasterData masterEvent1 = Cserver.GetMasterEvent(CgameStatus.response.eventId);
                                if (masterEvent1 != null && masterEvent1.sonarWaveGroupId != 0)
                                {
                                    List<EventSonarWaveMasterData> sonarWaveGroup = Cserver.GetMasterEventSonarWaveGroup((long)masterEvent1.sonarWaveGroupId, (long)CgameStatus.gateID);
                                    if (sonarWaveGroup != null)
                                    {
                                        // The compared routes are the two next waves from the
                                        // main-route position, which during a rare side wave is
                                        // _waveRet. A candidate that is out of range or equal to
                                        // the current wave scores 0. The higher score picks the
                                        // effect side, and a tie picks one at random.
                                        int waveNo = _waveRefNo;
                                        if (_waveRet != -1)
                                        {
                                            waveNo = _waveRet;
                                        }
                                        int leftSonarScore = 0;
                                        int sonarNo = GetNextWave(_waveCount, waveNo, 0);
                                        if (sonarNo >= 0 && sonarNo < _waves.Length && sonarNo != waveNo)
                                        {
                                            leftSonarScore = GetSonarWaveScore(sonarWaveGroup, _waveCount + 1, sonarNo);
                                        }
                                        int rightSonarScore = 0;
                                        sonarNo = GetNextWave(_waveCount, waveNo, 1);
                                        if (sonarNo >= 0 && sonarNo < _waves.Length && sonarNo != waveNo)
                                        {
                                            rightSonarScore = GetSonarWaveScore(sonarWaveGroup, _waveCount + 1, sonarNo);
                                        }
                                        if (leftSonarScore > rightSonarScore)
                                        {
                                            _sonarEffectLeft = true;
                                        }
                                        else if (leftSonarScore < rightSonarScore)
                                        {
                                            _sonarEffectLeft = false;
                                        }
                                        else
                                        {
                                            _sonarEffectLeft = UnityEngine.Random.Range(0, 2) == 0;
                                        }
                                        // The effect strength shrinks with progress: cnt is 3
                                        // minus _waveCount, at least 1, and the other side gets 1
                                        // while cnt is 2 or more. At _waveCount 0 the chosen side
                                        // shows 3 and the other 1; at _waveCount 2 they show 1 and
                                        // 0.
                                        cnt = 3 - _waveCount;
                                        if (cnt < 1)
                                        {
                                            cnt = 1;
                                        }
                                        if (cnt >= 2)
                                        {
                                            add2 = 1;
                                        }
                                        else
                                        {
                                            add2 = 0;
                                        }
                                    }
                                }
                            }
                            CguiGaEffSonar guiSonarEff = (_stateMgr[(int)eStateType.eventt].GetGui(1) as CguiGaEffSonar);
                            if (_sonarEffectLeft)
                            {
                                guiSonarEff.SetEffNum(cnt, add2);
                            }
                            else
                            {
                                guiSonarEff.SetEffNum(add2, cnt);
                            }
                            _stateMgr[(int)eStateType.eventt].SetDraw(1, true, 0.0f, false);
                            _wait = 10;
                            _time = 0.0f;
                        }
                        else
                        {
                            _wait = 3;
                            _time = 0.0f;
                        }
                    }
                }
                else if (_wait == 10)
                {
                    // Step 10 redraws the panel after a used sonar, with the buttons and the sonar
                    // button off. It uses the same count values as step 1.
                    _stateMgr[(int)eStateType.eventt].SetDraw(0, true, 0.0f, false);
                    guiSonar.GetMenuCtrl().SetBtnEnableAll(false);
                    guiSonar.SetSonarEff(0, 0);
                    _sonarItemConsume = 1;
                    if (CgameStatus.response != null && CgameStatus.response.eventId != 0)
                    {
                        EventMasterData masterEvent = Cserver.GetMasterEvent(CgameStatus.response.eventId);
                        if (masterEvent != null && masterEvent.sonarWaveGroupId != 0)
                        {
                            List<EventSonarWaveMasterData> sonarWaveGroup = Cserver.GetMasterEventSonarWaveGroup((long)masterEvent.sonarWaveGroupId, (long)CgameStatus.gateID);
                            if (sonarWaveGroup != null && _waveIndex < sonarWaveGroup.Count)
                            {
                                _sonarItemConsume = sonarWaveGroup[_waveIndex].needItemNum;
                            }
                        }
                    }
                    int itemNum = _sonarItemUseMax - _sonarItemUseCount;
                    if (itemNum < 0)
                    {
                        itemNum = 0;
                    }
                    int cnt = 0;
                    for (int itemID = 0; itemID < _sonarItemHaveCount.Length; itemID++)
                    {
                        cnt += _sonarItemHaveCount[itemID];
                    }
                    guiSonar.SetSonarNum(_sonarItemConsume, itemNum, cnt);
                    guiSonar.SetEnableSonarBtn(false);
                    _wait = 11;
                    _time = 0.0f;
                }
                else if (_wait == 11)
                {
                    // Step 11 rates the better route as level 3 from a score of 100, 2 from 50,
                    // else 1, and shows it on that side. On a tie, the left score is shown and the
                    // side chosen at step 5 is kept. Left 60 against right 30 shows level 2 on the
                    // left. The buttons then return for the choice at step 3.
                    int leftSonarScore = 0;
                    int rightSonarScore = 0;
                    if (CgameStatus.response != null && CgameStatus.response.eventId != 0)
                    {
                        EventMasterData masterEvent1 = Cserver.GetMasterEvent(CgameStatus.response.eventId);
                        if (masterEvent1 != null && masterEvent1.sonarWaveGroupId != 0)
                        {
                            List<EventSonarWaveMasterData> sonarWaveGroup = Cserver.GetMasterEventSonarWaveGroup((long)masterEvent1.sonarWaveGroupId, (long)CgameStatus.gateID);
                            if (sonarWaveGroup != null)
                            {
                                int waveNo = _waveRefNo;
                                if (_waveRet != -1)
                                {
                                    waveNo = _waveRet;
                                }
                                int sonarNo = GetNextWave(_waveCount, waveNo, 0);
                                if (sonarNo >= 0 && sonarNo < _waves.Length && sonarNo != waveNo)
                                {
                                    leftSonarScore = GetSonarWaveScore(sonarWaveGroup, _waveCount + 1, sonarNo);
                                }
                                sonarNo = GetNextWave(_waveCount, waveNo, 1);
                                if (sonarNo >= 0 && sonarNo < _waves.Length && sonarNo != waveNo)
                                {
                                    rightSonarScore = GetSonarWaveScore(sonarWaveGroup, _waveCount + 1, sonarNo);
                                }
                            }
                        }
                    }
                    int viewScore = leftSonarScore;
                    int viewLevel = 0;
                    if (leftSonarScore > rightSonarScore)
                    {
                        viewScore = leftSonarScore;
                        _sonarEffectLeft = true;
                    }
                    else if (leftSonarScore < rightSonarScore)
                    {
                        viewScore = rightSonarScore;
                        _sonarEffectLeft = false;
                    }
                    if (viewScore >= 100)
                    {
                        viewLevel = 3;
                    }
                    else if (viewScore >= 50)
                    {
                        viewLevel = 2;
                    }
                    else
                    {
                        viewLevel = 1;
                    }
                    if (_sonarEffectLeft)
                    {
                        guiSonar.SetSonarEff(viewLevel, 0);
                    }
                    else
                    {
                        guiSonar.SetSonarEff(0, viewLevel);
                    }
                    guiSonar.GetMenuCtrl().SetBtnEnableAll(true);
                    guiSonar.GetMenuCtrl().ClearBtnAll();
                    _wait = 3;
                    _time = 0.0f;
                }
                else if (_wait == 20)
                {
                    if (_time > 0.5f)
                    {
                        // Step 20 picks the cut-in for the chosen route's score after 0.5 s.
                        // Without event data no cut-in is picked and the id stays -1. The panels
                        // are then hidden and the flow goes to wait.
                        _sonarCutinID = -1;
                        if (CgameStatus.response != null && CgameStatus.response.eventId != 0)
                        {
                            EventMasterData masterEvent1 = Cserver.GetMasterEvent(CgameStatus.response.eventId);
                            if (masterEvent1 != null && masterEvent1.sonarWaveGroupId != 0)
                            {
                                List<EventSonarWaveMasterData> sonarWaveGroup = Cserver.GetMasterEventSonarWaveGroup((long)masterEvent1.sonarWaveGroupId, (long)CgameStatus.gateID);
                                if (sonarWaveGroup != null)
                                {
                                    int waveNo = _waveRefNo;
                                    if (_waveRet != -1)
                                    {
                                        waveNo = _waveRet;
                                    }
                                    int sonarNo = GetNextWave(_waveCount, waveNo, _sonarSelectIndex);
                                    int sonarScore = 0;
                                    if (sonarNo >= 0 && sonarNo < _waves.Length && sonarNo != waveNo)
                                    {
                                        sonarScore = GetSonarWaveScore(sonarWaveGroup, _waveCount + 1, sonarNo);
                                    }
                                    // A top-band route picks a cut-in by how far the boss is:
                                    // sonarLv5 when the boss is next, sonarLv4 when it is two waves
                                    // away, otherwise sonarLv3.
                                    if (sonarScore >= 100)
                                    {
                                        if (_waveCount == _waveOrderMax - 2)
                                        {
                                            _sonarCutinID = (int)CcutinManager.eTalk.sonarLv5;
                                        }
                                        else if (_waveCount == _waveOrderMax - 3)
                                        {
                                            _sonarCutinID = (int)CcutinManager.eTalk.sonarLv4;
                                        }
                                        else
                                        {
                                            _sonarCutinID = (int)CcutinManager.eTalk.sonarLv3;
                                        }
                                    }
                                    else if (sonarScore >= 50)
                                    {
                                        _sonarCutinID = (int)CcutinManager.eTalk.sonarLv2;
                                    }
                                    else
                                    {
                                        _sonarCutinID = (int)CcutinManager.eTalk.sonarLv1;
                                    }
                                }
                            }
                        }
                        _stateMgr[(int)eStateType.eventt].SetDraw(0, false, 0.0f, false);
                        _stateMgr[(int)eStateType.eventt].SetDraw(1, false, 0.0f, false);
                        _sonarSelect = false;
                        _sonarItemUsed = false;
                        SetState(eState.wait);
                    }
                }
                break;
            case eState.wait://初期化
                // Wait phase step 0 runs once the server is idle. In an online room, the master
                // client reports one disconnected player per frame, skipping those without a user
                // id, and moves on only when the list is empty.
                if (_wait == 0) {
                    if ( IsEndServer()) {
                        if (
                            !CphotonManager.Instance.offline &&
                            CphotonManager.Instance.masterClient &&
                            CphotonManager.Instance.disconnectPlayer.Count > 0
                        ) {
                            //離脱者を処理
                            long lid = CgameStatus.GetUserID( CphotonManager.Instance.disconnectPlayer[0].ID );
                            if ( lid != 0) {
                                Debug.Log("離脱者送信[" + lid + "" + CphotonManager.Instance.disconnectPlayer[0].nickName + "]");
                                Cserver.RequestRoomLeave( CgameStatus.roomID, lid);
                            }
                            // The entry is removed whether or not it was reported, so the list
                            // shrinks by one each frame.
                            CphotonManager.Instance.disconnectPlayer.RemoveAt(0);
                        } else {
                            _wait = 1;
                            _time = 0.0f;
                        }
                    }
                } else if (_wait == 1) {
                    // Step 1 decides the wave's outcome. Walls are cleared only while shared HP
                    // remains.
                    if (_commonHp.GetRate() > 0.0f )
                    {
                        CgimmickWall.Instance.ClearAll();
                    }
                    CexpectManager.Instance.SetType(CexpectManager.eType.non);
                    // At zero shared HP, a held guts item revives everyone with its multiplier,
                    // clamped at 0, and advances that item's count. The step stays at 1, so the
                    // next frame judges again. Without the item the game is lost.
                    if (_commonHp.GetRate() == 0.0f) {
                        //強化生命力
                        if (CbattleItemManager.Instance.GetTypeUseCount(CitemBox.eType.consume_guts) > 0.0f)
                        {
                            float recover = 0.0f;
                            recover += CbattleItemManager.Instance.GetTypeUseMulti(CitemBox.eType.consume_guts);
                            if (recover < 0.0f)
                            {
                                recover = 0.0f;
                            }
                            CbattleItemManager.Instance.AdvanceItemCount(CitemBox.eType.consume_guts);

                            CgameSync.Instance.RecoveryHp(recover, true);
                            for (i = 0; i < 4; i++)
                            {
                                Cobject god = CobjectManager.Instance.GetObject(i);
                                if (god != null)
                                {
                                    god.Stop();
                                    god.RecoveryHp(recover);
                                    god.Born(1.0f);
                                }
                            }
                        }
                        else
                        {
                            //ゲームオーバー
                            SetState(eState.failure);
                            _flowMgr.StopBgm(0.5f);
                        }
                    } else if (IsEndBoss()) {
                        // Once the current wave's boss is down, the route moves on. Leaving a rare
                        // side wave resumes the main route from _waveRet along the sonar choice,
                        // which is 0 unless sonar chose otherwise. A rare birth on a wave with a
                        // rare entry enters the side wave without counting a wave. Otherwise the
                        // next main wave is chosen and counted, and _waveNo is read from the table
                        // only while waves remain.
                        if (_waveRet != -1) {
                            //レアウェーブ終了
                            _waveRefNo  = GetNextWave(_waveCount, _waveRet, _sonarSelectIndex); 
                            _waveIndex = _waves[_waveRefNo].waveIndex;
                            _waveCount++;
                            if (_waveCount < _waveOrderMax) {
                                _waveNo = _waves[_waveRefNo].normal;
                            }
                            _waveRet = -1;
                            AddMissionCount( eVariable.killRare, 1);
                        } else {
                            if ((_flg & (int)eFlg.rareBorn) != 0 && _waves[_waveRefNo].rare != -1) {
                                //ウェーブ更新
                                _waveRet = _waveRefNo;
                                // In a rare side wave, _waveRefNo holds the rare wave index
                                // itself, and _waveRet keeps the main-route position to return to.
                                _waveIndex = _waveData.GetRareWaveIndex();
                                _waveRefNo= _waveIndex;
                                _waveNo = _waves[_waveRet].rare;
                            } else {
                                _waveRefNo =GetNextWave(_waveCount, _waveRefNo, _sonarSelectIndex); 
                                _waveIndex = _waves[_waveRefNo].waveIndex;
                                _waveCount++;
                                if (_waveCount < _waveOrderMax) {
                                    //ウェーブ更新
                                    _waveNo = _waves[_waveRefNo].normal;
                                }
                            }
                        }
                        _wait = 2;
                        _time = 0.0f;
            
                        _stateMgr[(int)eStateType.main].SetDraw((int)eGui.bunCountDouble, false, 0.0f, false);
                    } else {
                        // If the wave is not over, the turn loop continues in check.
                        SetState(eState.check);
                    }
                } else if (_wait == 2) {
                    // Step 2 pauses 2 s between waves. In a sonar event it does not pause at all
                    // on the main route while waves remain.
                    float wait = 2.0f;
                    if (_sonarEvent && _waveCount < _waveOrderMax && _waveRet == -1)
                    {
                        wait = 0.0f;
                    }
                    if (_time > wait) {
                        CcomboCounter.Reset();
                        _wait = 3;
                        _time = 0.0f;
                        CphotonManager.Instance.Sync();
                    }
                } else if (_wait == 3) {
                    if (CphotonManager.Instance.IsSync()) {
                        CphotonManager.Instance.ClearSync();
                        // After the shared sync, a finished main route records the boss id and
                        // level for the results and ends in inputEnd. GetBossInfo must return a
                        // part here.
                        if ( _waveRet == -1 && _waveCount == _waveOrderMax) {
                            CpartsData.Cparts parts = GetBossInfo();
                            CgameStatus.bossEnemyID = parts.enemyID;
                            CgameStatus.bossEnemyLv = parts.level;

                            SetState(eState.inputEnd);
                            _flowMgr.StopBgm(0.5f);
                        } else {
                            _wait = 4;
                            _time = 0.0f;
                        }
                    }
                } else if (IsEndServer()) {
                    //セリフ
                    CcutinManager.eTalk talk = CcutinManager.eTalk.non;
                    // Step 4 starts the next wave once the server is idle. The last wave goes
                    // through the boss intro, a rare side wave through the rare intro, and others
                    // to setting, which stops the BGM only when a nonzero index was requested. In
                    // a sonar event on the main route, the sonar cut-in replaces the wave line and
                    // the speaker rotates over slots 0 to 3; otherwise the acting god speaks.
                    if (_waveCount == _waveOrderMax - 1) {
                        SetState(eState.boss);
                        _flowMgr.StopBgm(2f);
                        talk = CcutinManager.eTalk.boss;
                    } else if (_waveRet != -1) {
                        SetState(eState.rare);
                        _flowMgr.StopBgm(2f);
                        talk = CcutinManager.eTalk.rare;
                    } else {
                        SetState(eState.setting);
                        if (_flowMgr.GetRequestBgmIndex() != 0)
                        {
                            _flowMgr.StopBgm(2f);
                        }
                        talk = CcutinManager.eTalk.wave;
                    }
                    Cgod godTop2 = godTop as Cgod ;
                    if (_sonarEvent && _waveRet == -1)
                    {
                        if (_sonarCutinID != -1)
                        {
                            talk = (CcutinManager.eTalk)_sonarCutinID;
                        }
                        godTop2 = CobjectManager.Instance.GetObject(_sonarTalkGodID) as Cgod; 
                        _sonarTalkGodID++;
                        if (_sonarTalkGodID >= 4)
                        {
                            _sonarTalkGodID = 0;
                        }
                    }
                    if ( godTop2 != null && talk != CcutinManager.eTalk.non) {
                        CcutinManager.Instance.Talk(
                                godTop2.GetDeckNo(),          
                                talk
                        );
                    }
                }
                break;
            case eState.inputEnd://入力終了
                // InputEnd shows the success result with its sound and effect, and 3.5 s later
                // ends with success.
                if (_wait == 0) {
                    var guiEnd = (_stateMgr[(int)eStateType.main].GetGui((int)eGui.result)as CguiGaWaveSuccess);
                    guiEnd.SetTexture(CguiGaWaveSuccess.eType.gyoryo);
                    _stateMgr[(int)eStateType.main].SetDraw((int)eGui.result , true);
                    CsoundManagerCri.Instance.Play( 154, false, 0.0f, 0, 1, 5);
                    _wait = 1;
                    _time = 0.0f;
                    int index = CeffectManager.Instance.Play(111, 0.0f,0, 1);
                    if (index != -1) {
                        Vector3 effPos = new Vector3(0.0f, 0.0f, -300.0f);
                        CeffectManager.Instance.SetPosition(index, effPos);
                    }
                } else if (_time > 3.5f) {
                    SetState(eState.end);
                    CgameStatus.success = true;

                }
                break;
            case eState.failure://ゲームオーバー終了
                // Failure shows the defeat banner for 3.5 s. Without a retire the player is
                // offered a continue; otherwise the game ends marked as retired.
                if (_wait == 0) {
                    _stateMgr[(int)eStateType.main].SetDraw((int)eGui.defeat , true);
                    CsoundManagerCri.Instance.Play( 155, false, 0.0f, 0, 1, 5);
                    _wait = 1;
                    _time = 0.0f;
                } else if (_time > 3.5f) {
                    if ((_flg & (int)eFlg.retire) == 0) {
                        SetState(eState.continuee);
                    } else {
                        SetState(eState.end);
                        CgameStatus.success = false;
                        CgameStatus.retire = !((_flg & (int)eFlg.retire) == 0);
                    }
                }
                break;
            case eState.end://終了
                // In end, the master client of an online room reports room state 3. Once the
                // server is idle again, the flow hands over to the result screen and cancels
                // pending resource loads. Step 2 does nothing more.
                if (_wait == 0) {
                    if (IsEndServer()) {
                        if (
                            !CphotonManager.Instance.offline &&
                            CphotonManager.Instance.masterClient
                        ) {
                            Cserver.RequestRoomChangeState( CgameStatus.roomID, 3);
                        }
                        _wait = 1;
                        _time = 0.0f;
                    }
                } else if (_wait == 1) {
                    if (IsEndServer()) {
                        EndProc(eFlowList.result, 0.0f, 0.25f, true);
                        if ( CresourceManager.Instance != null ){
                            CresourceManager.Instance.CancelAll();
                        }
                        _wait = 2;
                        _time = 0.0f;
                    }
                }
                break;
            case eState.continuee://コンティニュー
                // Continuee step 0 waits for IsEndWave and has the master client report room state
                // 2. Step 1 hides the defeat banner once the server is idle. Step 2 opens the
                // pause with the continuee bit as the continue prompt.
                if (_wait == 0) {
                    if (IsEndWave()) {
                        if (
                            !CphotonManager.Instance.offline &&
                            CphotonManager.Instance.masterClient
                        ) {
                            Cserver.RequestRoomChangeState( CgameStatus.roomID, 2);
                        }
                        _wait = 1;
                        _time = 0.0f;
                    }
                } else if (_wait == 1) {
                    if (IsEndServer()) {
                        //敗北演出お休み
                        _stateMgr[(int)eStateType.main].SetDraw((int)eGui.defeat , false);
                        _wait = 2;
                        _time = 0.0f;
                    }
                } else if (_wait == 2) {
                    if (_time > 0.25f) {
                        _pause = 1;
                        _flg |= (int)eFlg.continuee;
                        _wait = 3;
                        _time = 0.0f;
                    }
                } else if (_wait == 3) {
                    // At step 3, if a peer has already published value 1, the continue happened
                    // elsewhere and this client joins the sync. Otherwise, once the prompt closes,
                    // a zero continue allowance or button 1 ends the game, and any other choice
                    // requests a continue.
                    if (CphotonManager.Instance.GetValueCount(1) > 0) {
                        _wait = 6;
                        _time = 0.0f;
                        CloseWindow();
                        CphotonManager.Instance.Sync();
                    } else if ( _pause == 0) { 
                        if (_continueMax == 0 || _pushBtn == 1) {
                            SetState(eState.end);
                            CgameStatus.success = false;
                            CgameStatus.retire = !((_flg & (int)eFlg.retire) == 0);
                        } else {
                            _wait = 4;
                            _time = 0.0f;
                        }
                    }
                } else if (_wait == 4) {
                    if (IsEndServer()) {
                        // Step 4 sends the continue request: single play uses SendAreaContinue and
                        // multi play RequestAreaContinueM. Step 5 checks the matching request
                        // type. On success it publishes value 1 and syncs; on failure it returns
                        // to the prompt.
                        if ( !CmenuStatus.multi) {
                            Cserver.SendAreaContinue(CgameStatus.response.userPlayId);
                            
                        } else if ( CphotonManager.Instance.offline) {
                            Cserver.RequestAreaContinueM(CgameStatus.response.userPlayId);
                        } else {
                            Cserver.RequestAreaContinueM(CgameStatus.response.userPlayId);
                        }
                        _wait = 5;
                        _time = 0.0f;
                    }
                } else if (_wait == 5) {
                    if (IsEndServer()) {
                        bool retry = false;
                        if ( !CmenuStatus.multi) {
                            retry = Cserver.IsReqSuccess( Cserver.eRequestType.areaContinue );
                        } else if ( CphotonManager.Instance.offline){
                            retry = Cserver.IsReqSuccess( Cserver.eRequestType.AreaContinueM );

                        } else {
                            retry = Cserver.IsReqSuccess(Cserver.eRequestType.AreaContinueM);
                        }
                        
                        if (retry) {
                            _wait = 6;
                            _time = 0.0f;
                            CphotonManager.Instance.Value(1);
                            CphotonManager.Instance.Sync();
                        } else {
                            _wait = 2;
                            _time = 0.0f;
                        }
                    }
                } else if (_wait == 6) {
                    // Step 6 clears the published value after the sync. Steps 7 and 8 report room
                    // state 1 and wait for the server.
                    if (CphotonManager.Instance.IsSync()) {
                        CphotonManager.Instance.ClearSync();
                        CphotonManager.Instance.ClearValue();
                        _wait = 7;
                        _time = 0.0f;
                        
                    }
                } else if (_wait == 7) {
                    if (IsEndServer()) {
                        //戻りましたよ
                        if (
                            !CphotonManager.Instance.offline &&
                            CphotonManager.Instance.masterClient
                        ) {
                            Cserver.RequestRoomChangeState( CgameStatus.roomID, 1);
                        }
                        _wait = 8;
                        _time = 0.0f;
                    }
                } else if (_wait == 8) {
                    if (IsEndServer()) {
                        _wait = 9;
                        _time = 0.0f;
                        CphotonManager.Instance.Sync();
                    }
                } else if (_wait == 9) {
                    // Step 9, after the last sync, fully restores shared HP and every god, clears
                    // debuffs, takes the continue count from the server and counts a continue
                    // mission.
                    if (CphotonManager.Instance.IsSync()) {
                        CphotonManager.Instance.ClearSync();
                        _wait = 10;
                        _time = 0.0f;
                        CgameSync.Instance.RecoveryHpLocal(1.0f);
                        //全員復活してHP回復
                        for (i = 0; i < 4; i++) {
                            Cobject obj = CobjectManager.Instance.GetObject(i);
                            if (obj != null) {
                                obj.Stop();
                                obj.RecoveryEnergy(1.0f);
                                obj.RecoveryHp(1.0f);
                                obj.RecoveryMp(1.0f);
                                obj.Born(1.0f);
                            }
                        }
                        CdebuffManager.Instance.Clear( false ,true);
                        _continueCount = Cserver.continueCount;
                        AddMissionCount( eVariable.continuee, 1);
                    }
                } else {
                    // The remaining step returns to check with the first flag set, so the next
                    // turn order runs in binder mode. It also restarts the BGM for the kind of
                    // wave.
                    SetState(eState.check);
                    _flg |= (int)eFlg.first;
                    if (_waveCount == _waveOrderMax - 1) {
                        _flowMgr.RequestBgmIndex((int)eBgm.boss);
                    } else if (_waveRet != -1) {
                        _flowMgr.RequestBgmIndex((int)eBgm.rare);
                    } else {
                        _flowMgr.RequestBgmIndex((int)eBgm.battle);
                    }
                    guiUnder.StartAnim(true);
                    
                }
            break;
        }

        // Every frame, the tutorial receives each present god's position.
        for (i = 0; i < 4; i++) {
            Cobject god = CobjectManager.Instance.GetObject(i);
            if ( god != null) {
                SetTutorialCharaPosition(i, god.GetPosition());
            }
        }
        //共通チュートリアル
        //クラップ回復
        if ( IsTutorialRecoverClap()) {
            // Tutorial recovery hooks: clap recovery adds 2, energy recovery refills every god,
            // and skill recovery refills the acting god's MP.
            CgameSync.Instance.AddClap( 2 );
            SetTutorialCommand(CtutorialCtrl.eCommand.clap_recovery, true, 0.0f);
        }
        if( IsTutorialRecoverBun()) {
            for (i = 0; i < 4; i++) {
                Cobject god = CobjectManager.Instance.GetObject(i);
                if ( god != null) {
                    god.RecoveryEnergy( 1.0f );
                }
            }
            SetTutorialCommand( CtutorialCtrl.eCommand.bun_recovery , true, 0.0f);
        }
        int recoverIndex = GetTutorialRecoverSkill();
        if (recoverIndex != -1) {
            if ( godTop != null) {
            godTop.RecoveryMp( 1.0f );
            }
            SetTutorialCommand( CtutorialCtrl.eCommand.skill_recovery , true, 0.0f);
        }
        // All phase timers advance by add, so they stop while paused and slow during hit-stop.
        _time += add;
        _burst.time += add;
        _clap.time += add;
        // The clap timer wraps with a single subtraction: with a timeMax of 2, 1.99 plus 0.05
        // becomes 0.04.
        if ( _clap.time > _clap.timeMax) {
            _clap.time -= _clap.timeMax;
        }
        _multi.limit -= add;
        // _multi.limit is clamped to exactly 0, the value the online timeout checks compare
        // against. _skill.fadeTime counts down to 0 the same way.
        if (_multi.limit < 0.0f) {
            _multi.limit = 0.0f;
        }
        _skill.fadeTime -= add;
        if ( _skill.fadeTime < 0.0f) {
            _skill.fadeTime = 0.0f;
        }
    }
}
