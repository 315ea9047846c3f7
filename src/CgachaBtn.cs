/// <summary>
/// Holds the display data for one gacha button and builds the button array for a gacha from
/// received master and player data. CgachaData.CreateGachaData calls CreateGachaBtnData, which
/// reads the player's balances through CuserStatus and CitemBox. It then fills one or two buttons:
/// a single-pull button when single pulls are allowed, and a multi-pull button. The multi-pull
/// button is either the fixed X-pull or, when that is not settled, a bundled pull sized to what the
/// player can pay. Each button tries payment methods in the order item, money, friend point,
/// diamond, keeping the first affordable one.
/// </summary>
public class CgachaBtn {

    private int _lotCnt;                // 抽出数
    private int _buyCnt;                // 購入数
    private long _itemID;               // 支払いに使われるアイテムＩＤ
    private long _cost;                 // 支払いに発生するガシャ必要値
    private bool _soldOut;              // 売り切れフラグ
    /// <summary>
    /// Starts as non in every built button. Each payment stage with a nonzero price replaces it, so
    /// an unaffordable button still shows the last method tried. free can replace it when a free
    /// pull is available.
    /// </summary>
    private Cgacha.ePayType _type;      // 支払いの方法　１：アイテム　２：ビジター　３：有料ダイヤ　４：無料ダイヤ
    private bool _Xflag;                // おまちかね表記
    /// <summary>
    /// Picked by position from the master publicity array: entry 0 for the single pull, 1 for the
    /// bundled pull and 2 for the X-pull. It stays 0 when the array is null or too short.
    /// </summary>
    private int _publicity;             // ガシャ枠のバナー表示先番号

    /// <summary>
    /// 抽出数
    /// </summary>
    public int lotCnt {
        get { return _lotCnt; }
        set { _lotCnt = value; }
    }

    /// <summary>
    /// 購入数
    /// </summary>
    public int buyCnt {
        get { return _buyCnt; }
        set { _buyCnt = value; }
    }

    /// <summary>
    /// 支払いに使われるアイテムＩＤ
    /// </summary>
    public long itemID {
        get { return _itemID; }
        set { _itemID = value; }
    }

    /// <summary>
    /// 支払いに発生するガシャ必要値
    /// </summary>
    public long cost {
        get { return _cost; }
        set { _cost = value; }
    }

    /// <summary>
    /// 売り切れフラグ
    /// </summary>
    public bool soldOut {
        get { return _soldOut; }
        set { _soldOut = value; }
    }

    /// <summary>
    /// 支払いの方法　１：アイテム　２：ビジター　３：有料ダイヤ　４：無料ダイヤ
    /// </summary>
    public Cgacha.ePayType type {
        get { return _type; }
        set { _type = value; }
    }

    /// <summary>
    /// おまちかね表記
    /// </summary>
    public bool Xflag {
        get { return _Xflag; }
        set { _Xflag = value; }
    }

    /// <summary>
    /// ガシャ枠のバナー表示先番号
    /// </summary>
    public int publicity {
        get { return _publicity; }
        set { _publicity = value; }
    }

    /// <summary>
    /// ガシャボタンのデータを作成していく、
    /// 支払いの判定はアイテム＞現金＞フレンドポイント＞ダイヤの順
    /// </summary>
    /// <param name="gacha">クラスタからのデータ</param>
    public static CgachaBtn[] CreateGachaBtnData(elrinex.entity.GachaRecieveData gacha) {
        // There are two slots only when single pulls are allowed and some multi-pull kind is
        // enabled; otherwise there is one. That one slot holds the single-pull button when single
        // pulls are allowed, and the multi-pull button (possibly still type non) when they are
        // not.
        int _btnNum = 0;    // ガシャボタンの数を用意する
        int _cnt = 0;       // カウントする用の変数
        CuserData user = CuserStatus.GetUserData();

        // １回だけ引くボタン判定
        if (gacha.gachaMasterData.allowOnceFlag) {
            // Example: allowOnceFlag with severalXFlag gives 2 slots, slot 0 single and slot 1
            // X-pull. allowOnceFlag alone gives 1 slot, and the multi-pull data built later is
            // dropped by the length check before returning.
            if (gacha.gachaMasterData.allowSeveralFlag || gacha.gachaMasterData.severalXFlag) {
                _btnNum = 2;     // ２段になるので２カウント
            } else {
                _btnNum = 1;     // 引けないのでボタンは表示しない、上と違って１段になるので一つだけ
            }
        } else {
            _btnNum = 1;     // 引けないのでボタンは表示しない、上と違って１段になるので一つだけ
        }

        CgachaBtn[] _btnData = new CgachaBtn[_btnNum];  // ボタンをおく用の変数

        // ガシャの支払い情報を取得、本来は支払いだけ確定した後にデータを取得するが、フレンドポイントで支払いに異常があるので
        // 所持数と値段を見比べることで対応する
        bool _discount = gacha.gachaMasterData.discountFlag;
        // Set once a payment method the player can afford is found. While it is true every later
        // stage is skipped, which gives the item > money > friend point > diamond priority.
        bool _crear = false;

        CgachaBtn _data;

        // １回だけ引けるなら
        if (gacha.gachaMasterData.allowOnceFlag) {
            _data = new CgachaBtn();
            // If no stage has a price, the button keeps type non with cost 0.
            _data.type = Cgacha.ePayType.non;

            // アイテム消費があるかを確認
            for (int i = 0; gacha.gachaMasterData.itemId != null && i < gacha.gachaMasterData.itemId.Length; ++i) {
                // アイテム指定がない項目はスキップ
                if (gacha.gachaMasterData.itemId[i] == 0) continue;

                // アイテムを取得
                CitemParam item = CitemBox.Instance.GetParam(gacha.gachaMasterData.itemId[i]);
                // アイテム数が足りていたら判定完了
                if (item != null && item.count >= gacha.gachaMasterData.itemNum[i]) {
                    // The first nonzero item entry the player holds enough of wins and ends the
                    // loop. Entries with id 0, and items GetParam does not return, are never
                    // chosen.
                    _data.type = Cgacha.ePayType.item;
                    _data.itemID = gacha.gachaMasterData.itemId[i];
                    _data.cost = gacha.gachaMasterData.itemNum[i];
                    _crear = true;      // 終了判定
                    break;
                }
                // 足りてなかったら項目を設定する
                if (!_crear) {
                    // Reached only for an entry that could not be paid, since success breaks out
                    // of the loop. Each such entry overwrites the previous one, so the last
                    // unaffordable nonzero entry is what shows if no later method is affordable.
                    _data.type = Cgacha.ePayType.item;
                    _data.itemID = gacha.gachaMasterData.itemId[i];
                    _data.cost = gacha.gachaMasterData.itemNum[i];
                }
            }

            // 現金ガシャ判定
            if (!_crear) {
                // discountFlag selects yenDiscount and priceDiscount instead of yen and price for
                // every button; item and friend point prices have no discounted variant. A zero
                // price skips the money method and leaves the earlier type and cost. A nonzero
                // price always replaces them, whether affordable or not.
                if (_discount == false) {
                    if (gacha.gachaMasterData.yen != 0) {
                        _data.type = Cgacha.ePayType.money;
                        _data.cost = gacha.gachaMasterData.yen;
                        // 足りていたら購入可能変数を設定する
                        if (user.money >= _data.cost) {
                            _crear = true;
                        }
                    }
                } else {
                    if (gacha.gachaMasterData.yenDiscount != 0) {
                        _data.type = Cgacha.ePayType.money;
                        _data.cost = gacha.gachaMasterData.yenDiscount;
                        // 足りていたら購入可能変数を設定する
                        if (user.money >= _data.cost) {
                            _crear = true;
                        }
                    }
                }
            }

            // フレンドポイント消費ガシャ判定
            if (!_crear && gacha.gachaMasterData.friendPoint != 0) {
                // Example: cost 200 with 150 points sets type and cost but leaves the search open,
                // so diamonds are still tried.
                _data.type = Cgacha.ePayType.helpPoint;
                _data.cost = gacha.gachaMasterData.friendPoint;
                // 足りていたら購入可能変数を設定する
                if (user.friendPoint >= _data.cost) {
                    _crear = true;
                }
            }

            // ダイヤガシャ
            if (!_crear) {
                // The balance compared depends on priceType: allDia, payDia only, or freeDia plus
                // bonusDia. A priceType outside the switch sets type and cost but never marks the
                // button affordable.
                if (_discount == false) {
                    if (gacha.gachaMasterData.price != 0) {
                        _data.type = Cgacha.ePayType.dia;
                        _data.cost = gacha.gachaMasterData.price;

                        switch (gacha.gachaMasterData.priceType) {
                        // 通常ダイヤ有料無料込みなら
                        case Cgacha.ePriceType.allDia:
                            if (user.allDia >= _data.cost) {
                                _crear = true;
                            }
                            break;

                        // 有料限定
                        case Cgacha.ePriceType.payDia:
                            if (user.payDia >= _data.cost) {
                                _crear = true;
                            }
                            break;

                        // 無料ボーナス込み
                        case Cgacha.ePriceType.freeAndBonusDia:
                            if (user.freeDia + user.bonusDia >= _data.cost) {
                                _crear = true;
                            }
                            break;
                        }
                    }
                } else {
                    if (gacha.gachaMasterData.priceDiscount != 0) {

                        _data.type = Cgacha.ePayType.dia;
                        _data.cost = gacha.gachaMasterData.priceDiscount;

                        switch (gacha.gachaMasterData.priceType) {
                        // 通常ダイヤ有料無料込みなら
                        case Cgacha.ePriceType.allDia:
                            if (user.allDia >= _data.cost) {
                                _crear = true;
                            }
                            break;

                        // 有料限定
                        case Cgacha.ePriceType.payDia:
                            if (user.payDia >= _data.cost) {
                                _crear = true;
                            }
                            break;

                        // 無料ボーナス込み
                        case Cgacha.ePriceType.freeAndBonusDia:
                            if (user.freeDia + user.bonusDia >= _data.cost) {
                                _crear = true;
                            }
                            break;
                        }
                    }
                }
            }

            // 誘導を行う画像のばらつきを見て設定をする
            if (gacha.gachaMasterData.publicity != null && gacha.gachaMasterData.publicity.Length > 0) {
                // Index 0 belongs to the single-pull button.
                _data.publicity = gacha.gachaMasterData.publicity[0];
            }

            // The single-pull button always draws once and counts one purchase.
            _data.lotCnt = 1;
            _data.buyCnt = 1;

            // 引けない、またはボックスの残りがない場合は売り切れ
            if (gacha.gachaData.possibleFlag == false || (gacha.gachaData.boxRound != 0 && gacha.gachaData.boxRemainNum == 0)) {
                // Sold out when the player-side data says the gacha cannot be drawn, or when it is
                // a box gacha (boxRound nonzero) with no items left. Every button repeats the same
                // test.
                _data.soldOut = true;
            } else {
                _data.soldOut = false;
            }

            // 無料ガシャ付けの一回が使われているならここで上書き処理する
            if (gacha.gachaData.freePossibleFlag) {
                // This runs after soldOut is set, so a free pull can still be shown as sold out.
                // itemID from the item stage is left as it was while cost drops to 0.
                _data.cost = 0;
                _data.type = Cgacha.ePayType.free;
            }

            // The single-pull button always takes slot 0 and moves the next free slot to 1.
            _btnData[_cnt] = _data;     // ボタンにデータを詰める
            _cnt++;                     // カウントアップ
        }

        // X回引きボタンの作成に入る
        bool _clear = false;    // 抜ける禁判定
        // The X-pull and bundled blocks share this one object. Values the X-pull block sets and
        // the bundled block does not touch, such as Xflag and itemID, stay on a bundled button.
        // _clear is separate from _crear: it records that the multi-pull button is settled and
        // keeps the bundled block from running.
        _data = new CgachaBtn();
        _data.type = Cgacha.ePayType.non;

        // X回引きの項目があるなら
        if (gacha.gachaMasterData.severalXFlag) {
            // _crear still holds the single-pull result, so it must be reset here or every payment
            // stage below would be skipped.
            _crear = false; // 上書きするのでリセットしとく

            // アイテム支払いが可能かを調べる
            if(gacha.gachaMasterData.itemEnableFlag){
            // Item payment is tried only when itemEnableFlag is set. The test always needs itemNum
            // times severalNum items, e.g. 3 per pull with severalNum 10 needs 30, even when the
            // stored cost below is just itemNum.
            for (int i = 0; gacha.gachaMasterData.itemId != null && i < gacha.gachaMasterData.itemId.Length; ++i) {
                // アイテム指定がない項目はスキップ
                if (gacha.gachaMasterData.itemId[i] == 0) continue;

                // アイテムを取得
                CitemParam item = CitemBox.Instance.GetParam(gacha.gachaMasterData.itemId[i]);
                // アイテム数が足りていたらx回引くアイテム数を調べる
                if (item != null && item.count >= (gacha.gachaMasterData.itemNum[i] * gacha.gachaMasterData.severalNum)) {
                    _data.type = Cgacha.ePayType.item;
                    _data.itemID = gacha.gachaMasterData.itemId[i];
                    // x回引けるまで支払える
                    if (gacha.gachaMasterData.allowOnceFlag) {
                        // With single pulls allowed, the X-pull cost is the per-pull price times
                        // severalNum; without them, the master price is used as it is. Every
                        // X-pull stage below follows the same rule.
                        _data.cost = gacha.gachaMasterData.itemNum[i] * gacha.gachaMasterData.severalNum;
                    } else {
                        _data.cost = gacha.gachaMasterData.itemNum[i];
                    }
                    // Both flags are set: _crear skips the remaining stages, and _clear skips the
                    // bundled block.
                    _clear = true;      // 終了判定
                    _crear = true;
                    break;
                }
                // 足りてなかったら項目を設定する
                if (!_crear) {
                    _data.type = Cgacha.ePayType.item;
                    _data.itemID = gacha.gachaMasterData.itemId[i];
                    _data.cost = gacha.gachaMasterData.itemNum[i];
                }
            }
            }

            // 現金ガシャ判定
            if (!_crear) {
                if (_discount == false) {
                    if (gacha.gachaMasterData.yen != 0) {
                        _data.type = Cgacha.ePayType.money;
                        // x回引けるように足りているかを調べる
                        if (gacha.gachaMasterData.allowOnceFlag) {
                            // Example: yen 100 and severalNum 10 give cost 1000 when single pulls
                            // are allowed, otherwise 100.
                            _data.cost = gacha.gachaMasterData.yen * gacha.gachaMasterData.severalNum;
                        } else {
                            _data.cost = gacha.gachaMasterData.yen;
                        }
                        // 足りていたら購入可能変数を設定する
                        if (user.money >= _data.cost) {
                            _clear = true;      // 終了判定
                            _crear = true;
                        }
                    }
                } else {
                    if (gacha.gachaMasterData.yenDiscount != 0) {
                        _data.type = Cgacha.ePayType.money;
                        if (gacha.gachaMasterData.allowOnceFlag) {
                            _data.cost = gacha.gachaMasterData.yenDiscount * gacha.gachaMasterData.severalNum;
                        } else {
                            _data.cost = gacha.gachaMasterData.yenDiscount;
                        }

                        // 足りていたら購入可能変数を設定する
                        if (user.money >= _data.cost) {
                            _clear = true;      // 終了判定
                            _crear = true;
                        }
                    }
                }
            }

            // フレンドポイント消費ガシャ判定
            if (!_crear && gacha.gachaMasterData.friendPoint != 0) {
                _data.type = Cgacha.ePayType.helpPoint;
                // x回引けるように足りているかを調べる
                if (gacha.gachaMasterData.allowOnceFlag) {
                    _data.cost = gacha.gachaMasterData.friendPoint * gacha.gachaMasterData.severalNum;
                } else {
                    _data.cost = gacha.gachaMasterData.friendPoint;
                }

                // 足りていたら購入可能変数を設定する
                if (user.friendPoint >= _data.cost) {
                    _clear = true;      // 終了判定
                    _crear = true;
                }
            }

            // ダイヤガシャ
            if (!_crear) {
                if (_discount == false) {
                    if (gacha.gachaMasterData.price != 0) {
                        _data.type = Cgacha.ePayType.dia;
                        if (gacha.gachaMasterData.allowOnceFlag) {
                            _data.cost = gacha.gachaMasterData.price * gacha.gachaMasterData.severalNum;
                        } else {
                            _data.cost = gacha.gachaMasterData.price;
                        }

                        switch (gacha.gachaMasterData.priceType) {
                        // 通常ダイヤ有料無料込みなら
                        case Cgacha.ePriceType.allDia:
                            if (user.allDia >= _data.cost) {
                                _clear = true;
                                _crear = true;
                            }
                            break;

                        // 有料限定
                        case Cgacha.ePriceType.payDia:
                            if (user.payDia >= _data.cost) {
                                _clear = true;
                                _crear = true;
                            }
                            break;

                        // 無料ボーナス込み
                        case Cgacha.ePriceType.freeAndBonusDia:
                            if (user.freeDia + user.bonusDia >= _data.cost) {
                                _clear = true;
                                _crear = true;
                            }
                            break;
                        }
                    }
                } else {
                    if (gacha.gachaMasterData.priceDiscount != 0) {

                        _data.type = Cgacha.ePayType.dia;
                        if (gacha.gachaMasterData.allowOnceFlag) {
                            _data.cost = gacha.gachaMasterData.priceDiscount * gacha.gachaMasterData.severalNum;
                        } else {
                            _data.cost = gacha.gachaMasterData.priceDiscount;
                        }

                        switch (gacha.gachaMasterData.priceType) {
                        // 通常ダイヤ有料無料込みなら
                        case Cgacha.ePriceType.allDia:
                            if (user.allDia >= _data.cost) {
                                _clear = true;
                                _crear = true;
                            }
                            break;

                        // 有料限定
                        case Cgacha.ePriceType.payDia:
                            if (user.payDia >= _data.cost) {
                                _clear = true;
                                _crear = true;
                            }
                            break;

                        // 無料ボーナス込み
                        case Cgacha.ePriceType.freeAndBonusDia:
                            if (user.freeDia + user.bonusDia >= _data.cost) {
                                _clear = true;
                                _crear = true;
                            }
                            break;
                        }
                    }
                }
            }

            _data.Xflag = true;
            // Draws include the bonus: severalNum 10 and bonusNum 1 give lotCnt 11 for a single
            // purchase.
            _data.lotCnt = gacha.gachaMasterData.severalNum + gacha.gachaMasterData.bonusNum;
            _data.buyCnt = 1;

            // 引けない、またはボックスの残りがない場合は売り切れ
            if (gacha.gachaData.possibleFlag == false || (gacha.gachaData.boxRound != 0 && gacha.gachaData.boxRemainNum == 0)) {
                _data.soldOut = true;
            } else {
                _data.soldOut = false;
            }

            // 誘導を行う画像のばらつきを見て設定をする
            if (gacha.gachaMasterData.publicity != null && gacha.gachaMasterData.publicity.Length > 2) {
                // Needs at least three publicity entries; otherwise publicity stays 0.
                _data.publicity = gacha.gachaMasterData.publicity[2];
            }

            // １回引じゃない場合かつ無料付きなら無料支払いを付け足す
            if (gacha.gachaMasterData.allowOnceFlag == false) {
                // Free replaces the multi-pull payment only when there is no single-pull button,
                // since that button takes the free pull otherwise. Setting _clear keeps the
                // bundled block from overwriting it.
                if (gacha.gachaData.freePossibleFlag) {
                    _data.cost = 0;
                    _data.type = Cgacha.ePayType.free;
                    _clear = true;
                }
            }
        }

        // X回引きで確定していなければまとめ引きボタンを作成する
        if (!_clear) {
            // Runs when allowSeveralFlag is set and the X-pull was neither affordable nor made
            // free, which includes every case where severalXFlag is off.
            if (gacha.gachaMasterData.allowSeveralFlag) {
            // This clears the flag left by earlier buttons. Below, _calcNum is the bundled count:
            // it starts at the minimum of 2 (_remainNum) and is capped at severalNum (_teamNum).
            _crear = false; // 上書きするのでリセットしとく

            // 残機確認用
            int _remainNum = 2;
            // まとめ購入数の２番目を最低購入数の基準で計算を行う
            int _calcNum = _remainNum;
            // 品数
            int _teamNum = gacha.gachaMasterData.severalNum;

            // アイテム支払いが可能かを調べる
            for (int i = 0; gacha.gachaMasterData.itemId != null && i < gacha.gachaMasterData.itemId.Length; ++i) {
                // アイテム指定がない項目はスキップ
                if (gacha.gachaMasterData.itemId[i] == 0) continue;

                // アイテムを取得
                CitemParam item = CitemBox.Instance.GetParam(gacha.gachaMasterData.itemId[i]);
                // アイテム数が足りていたら判定完了
                if (item != null && item.count >= gacha.gachaMasterData.itemNum[i] * _remainNum) {
                    _data.type = Cgacha.ePayType.item;
                    // アイテムを割って切り捨て除算で計算を行う
                    _calcNum = item.count / gacha.gachaMasterData.itemNum[i];
                    // 回数が定義を超えてたら超えた数を削る
                    if (_calcNum > _teamNum) {
                        // Example: 7 items at 2 each give 3 pulls, and with severalNum 10 that
                        // stays 3. Because the entry test already requires twice the price, this
                        // quotient is at least 2 and the lower bound never raises it.
                        _calcNum = _teamNum;
                    }
                    // 回数が残機を下回っていたら残機を採用する
                    if (_calcNum < _remainNum) {
                        _calcNum = _remainNum;
                    }
                    _data.itemID = gacha.gachaMasterData.itemId[i];
                    // Continuing the example: 2 per pull times 3 pulls gives cost 6 of the 7 items
                    // held.
                    _data.cost = gacha.gachaMasterData.itemNum[i] * _calcNum;
                    _crear = true;      // 終了判定
                    break;
                }
                // 足りてなかったら項目を設定する
                if (!_crear) {
                    // For an entry that falls short, _calcNum is still 2, so the shown cost is the
                    // price of the minimum two pulls.
                    _data.type = Cgacha.ePayType.item;
                    _data.itemID = gacha.gachaMasterData.itemId[i];
                    _data.cost = gacha.gachaMasterData.itemNum[i] * _calcNum;
                }
            }

            // 現金ガシャ判定
            if (!_crear) {
                if (_discount == false) {
                    if (gacha.gachaMasterData.yen != 0) {
                        // The count is the balance divided by the price, clamped to between 2 and
                        // severalNum; cost is then recomputed and compared. Example: price 300,
                        // balance 1000, severalNum 10 gives 3 pulls and cost 900, which is
                        // affordable. With balance 500 the count 1 is raised to 2, cost 600 is not
                        // affordable, and later stages run. The discounted branch works the same
                        // way with yenDiscount.
                        _data.type = Cgacha.ePayType.money;
                        // x回引けるように足りているかを調べる
                        _calcNum = (int)user.money / gacha.gachaMasterData.yen;
                        // 回数が定義を超えてたら超えた数を削る
                        if (_calcNum > _teamNum) {
                            _calcNum = _teamNum;
                        }
                        // 回数が残機を下回っていたら残機を採用する
                        if (_calcNum < _remainNum) {
                            _calcNum = _remainNum;
                        }
                        _data.cost = gacha.gachaMasterData.yen * _calcNum;
                        // 足りていたら購入可能変数を設定する
                        if (user.money >= _data.cost) {
                            _crear = true;      // 終了判定
                        }
                    }
                } else {
                    if (gacha.gachaMasterData.yenDiscount != 0) {
                        _data.type = Cgacha.ePayType.money;
                        // x回引けるように足りているかを調べる
                        _calcNum = (int)user.money / gacha.gachaMasterData.yenDiscount;
                        // 回数が定義を超えてたら超えた数を削る
                        if (_calcNum > _teamNum) {
                            _calcNum = _teamNum;
                        }
                        // 回数が残機を下回っていたら残機を採用する
                        if (_calcNum < _remainNum) {
                            _calcNum = _remainNum;
                        }
                        _data.cost = gacha.gachaMasterData.yenDiscount * _calcNum;
                        // 足りていたら購入可能変数を設定する
                        if (user.money >= _data.cost) {
                            _crear = true;      // 終了判定
                        }
                    }
                }
            }

            // フレンドポイント消費ガシャ判定
            if (!_crear && gacha.gachaMasterData.friendPoint != 0) {
                // Example: 200 per pull with 300 points gives 1, raised to 2, and cost 400 is not
                // affordable. With 2500 points and severalNum 10, the count 12 is cut to 10 and
                // cost becomes 2000.
                _data.type = Cgacha.ePayType.helpPoint;
                // x回引けるように足りているかを調べる
                _calcNum = user.friendPoint / gacha.gachaMasterData.friendPoint;
                // 回数が定義を超えてたら超えた数を削る
                if (_calcNum > _teamNum) {
                    _calcNum = _teamNum;
                }
                // 回数が残機を下回っていたら残機を採用する
                if (_calcNum < _remainNum) {
                    _calcNum = _remainNum;
                }
    			
                _data.cost = gacha.gachaMasterData.friendPoint * _calcNum;
                // 足りていたら購入可能変数を設定する
                if (user.friendPoint >= _data.cost) {
                        _crear = true;      // 終了判定
                }
            }

            // ダイヤガシャ
            if (!_crear) {
                if (_discount == false) {
                    if (gacha.gachaMasterData.price != 0) {
                        // The count is derived from allDia whatever priceType is. The priceType
                        // switch then checks the matching balance against the resulting cost.
                        _data.type = Cgacha.ePayType.dia;
                        // x回引けるように足りているかを調べる
                        _calcNum = user.allDia / gacha.gachaMasterData.price;
                        // 回数が定義を超えてたら超えた数を削る
                        if (_calcNum > _teamNum) {
                            _calcNum = _teamNum;
                        }
                        // 回数が残機を下回っていたら残機を採用する
                        if (_calcNum < _remainNum) {
                            _calcNum = _remainNum;
                        }
                        _data.cost = gacha.gachaMasterData.price * _calcNum;

                        switch (gacha.gachaMasterData.priceType) {
                        // 通常ダイヤ有料無料込みなら
                        case Cgacha.ePriceType.allDia:
                            if (user.allDia >= _data.cost) {
                                _crear = true;
                            }
                            break;

                        // 有料限定
                        case Cgacha.ePriceType.payDia:
                            if (user.payDia >= _data.cost) {
                                _crear = true;
                            }
                            break;

                        // 無料ボーナス込み
                        case Cgacha.ePriceType.freeAndBonusDia:
                            if (user.freeDia + user.bonusDia >= _data.cost) {
                                _crear = true;
                            }
                            break;
                        }
                    }
                } else {
                    if (gacha.gachaMasterData.priceDiscount != 0) {

                        _data.type = Cgacha.ePayType.dia;
                        // x回引けるように足りているかを調べる
                        _calcNum = user.allDia / gacha.gachaMasterData.priceDiscount;
                        // 回数が定義を超えてたら超えた数を削る
                        if (_calcNum > _teamNum) {
                            _calcNum = _teamNum;
                        }
                        // 回数が残機を下回っていたら残機を採用する
                        if (_calcNum < _remainNum) {
                            _calcNum = _remainNum;
                        }
                        _data.cost = gacha.gachaMasterData.priceDiscount * _calcNum;

                        switch (gacha.gachaMasterData.priceType) {
                        // 通常ダイヤ有料無料込みなら
                        case Cgacha.ePriceType.allDia:
                            if (user.allDia >= _data.cost) {
                                _crear = true;
                            }
                            break;

                        // 有料限定
                        case Cgacha.ePriceType.payDia:
                            if (user.payDia >= _data.cost) {
                                _crear = true;
                            }
                            break;

                        // 無料ボーナス込み
                        case Cgacha.ePriceType.freeAndBonusDia:
                            if (user.freeDia + user.bonusDia >= _data.cost) {
                                _crear = true;
                            }
                            break;
                        }
                    }
                }
            }

            // 誘導を行う画像のばらつきを見て設定をする
            if (gacha.gachaMasterData.publicity != null && gacha.gachaMasterData.publicity.Length > 1) {
                // Index 1 belongs to the bundled button and needs at least two publicity entries.
                _data.publicity = gacha.gachaMasterData.publicity[1];
            }

            // BOX型で指示された抽選回数に対する数がボックス残機を超えている場合、
            // 必ずボックスは超えてしまうためここで上書きを行う
            if (gacha.gachaMasterData.boxRound != 0 && _calcNum > gacha.gachaData.boxRemainNum) {
                // For box gachas the count is capped at the remaining number, e.g. 5 with 3 left
                // becomes 3.
                _calcNum = gacha.gachaData.boxRemainNum;
            }

            // A bundled button draws and buys the same count, unlike the X-pull, which buys once.
            _data.lotCnt = _calcNum;
            _data.buyCnt = _calcNum;

            // 引けない、またはボックスの残りがない場合は売り切れ
            if (gacha.gachaData.possibleFlag == false || (gacha.gachaData.boxRound != 0 && gacha.gachaData.boxRemainNum == 0)) {
                _data.soldOut = true;
            } else {
                _data.soldOut = false;
            }

            // １回引じゃない場合かつ無料付きなら無料支払いを付け足す
            if (gacha.gachaMasterData.allowOnceFlag == false) {
                if (gacha.gachaData.freePossibleFlag) {
                    _data.cost = 0;
                    _data.type = Cgacha.ePayType.free;
                    _clear = true;
                }
            }
            }
        }   // 上の二つの処理が走ってないなら

        // The multi-pull button goes into the next slot only if the array has one. With single
        // pulls allowed and no multi-pull kind enabled, _cnt is 1 and the length is 1, so nothing
        // is added.
        if (_cnt < _btnData.Length) {
            _btnData[_cnt] = _data;     // ボタンにデータを詰める
        }

        // Every slot of the returned array holds a button.
        return _btnData;
    }

}
