/// <summary>
/// Builds the per-gacha view data from received gacha data. CreateGachaData copies ids, resources,
/// box progress and item costs, then fills btnData through CgachaBtn.CreateGachaBtnData.
/// CheckMenuMark needs the btnData built by CreateGachaData and reports whether a free pull or an
/// affordable item pull exists. CheckView works from the raw received data and the player's
/// balances, deciding whether the gacha is listed at all.
/// </summary>
public class CgachaData {

    // 各ガシャのタイプ
    public enum eGachaType {
        normal = 0,     // 通常ガシャ、回数無制限
        box = 1         // ボックスガシャ、排出数制限あり
    }

    // 遷移ゲートのタイプ
    public enum eGateType {
        non = -1,
        main = 0,       // メイン画面
        costume = 1,    // 回想～～～様
        special = 2     // レアガシャ
    }

    // 表示条件の種類
    public enum eDispType {
        non = 0,            // 常に表示
        have,               // 表示条件：一つでも持ってる
        notHide,            // 表示条件：引ける
    }

    private long _id;                   // ガシャID（0〜10万）
    private int _dia;                   // ガシャ開始に必要なダイヤ消費
    private uint _money;                // ガシャ開始に必要な料金消費
    private long[] _itemID;             // ガシャ開始に必要なアイテム
    private long[] _itemNum;            // ガシャ開始に必要なアイテム数
    private int _fileId;                // ガシャに使用するリソースID
    private int _btnNum;                // ガシャボタンの数、表示は最大３
    private int _animRes;               // ガシャ演出用、ロード中
    private CgachaBtn[] _btnData;       // ガシャのボタン表示する際に利用する
    private bool _lineup;               // ラインナップ表示フラグ　true　表示
    private long _urlId;                // このガシャで使用するマスターフォルダの振り分けID
    private eGachaType _gachaType;      // ガシャのタイプ通常ボックス
    private bool _resetView;            // カタログ説明文に「さらに〇回後にボックス交換」を付け足すかのフラグ、付け足しなどはCGachaRare.csのSet_PriceNum()参照
    private bool _boxReset;             // ボックスのリセットが入るかのフラグ
    private int _resetPlayNum;          // ボックスやリセットする回数から減算して表示する、「さらに〇回」に使う
    private int _boxNum;                // ガシャ選択画面でトータル数/リセット回数の左の値
    private int _boxNumMax;             // ガシャ選択画面でトータル数/リセット回数の右の値
    /// <summary>
    /// Stored as the raw portalType int rather than as an eGateType.
    /// </summary>
    private int _gateType;              // ガシャ画面の終了ボタン用、CgachaToWarp.DataをどのCartridge2で更新するかをセットする

    /// <summary>
    /// ガシャID（0〜10万）
    /// </summary>
    public long id {
        get { return _id; }
        set { _id = value; }
    }
    /// <summary>
    /// ガシャ開始に必要なダイヤ消費
    /// </summary>
    public int dia {
        get { return _dia; }
        set { _dia = value; }
    }
    /// <summary>
    /// ガシャ開始に必要な料金消費
    /// </summary>
    public uint money {
        get { return _money; }
        set { _money = value; }
    }
    /// <summary>
    /// ガシャ開始に必要なアイテム
    /// </summary>
    public long[] itemID {
        get { return _itemID; }
        set { _itemID = value; }
    }
    /// <summary>
    /// ガシャ開始に必要なアイテム数
    /// </summary>
    public long[] itemNum {
        get { return _itemNum; }
        set { _itemNum = value; }
    }
    /// <summary>
    /// ガシャに使用するリソースID
    /// </summary>
    public int fileId {
        get { return _fileId; }
        set { _fileId = value; }
    }
    /// <summary>
    /// ガシャボタンの数、表示は最大３
    /// </summary>
    public int btnNum {
        get { return _btnNum; }
        set { _btnNum = value; }
    }
    /// <summary>
    /// ガシャ演出用、ロード中
    /// </summary>
    public int animRes {
        get { return _animRes; }
        set { _animRes = value; }
    }
    /// <summary>
    /// ガシャのボタン表示する際に利用する／一連のデータ
    /// </summary>
    public CgachaBtn[] btnData {
        get { return _btnData; }
        set { _btnData = value; }
    }
    /// <summary>
    /// ラインナップ表示フラグ　true　表示
    /// </summary>
    public bool lineup {
        get { return _lineup; }
        set { _lineup = value; }
    }
    /// <summary>
    /// このガシャで使用するマスターフォルダの振り分けID
    /// </summary>
    public long urlId {
        get { return _urlId; }
        set { _urlId = value; }
    }
    /// <summary>
    /// ガシャのタイプ通常ボックス
    /// </summary>
    public eGachaType gachaType {
        get { return _gachaType; }
        set { _gachaType = value; }
    }
    /// <summary>
    /// ボックスのリセットが入るかのフラグ
    /// </summary>
    public bool boxReset {
        get { return _boxReset; }
        set { _boxReset = value; }
    }
    /// <summary>
    /// カタログ説明文に「さらに〇回後にボックス交換」を付け足すかのフラグ、付け足しなどはCGachaRare.csのSet_PriceNum()参照
    /// </summary>
    public bool resetView {
        get { return _resetView; }
        set { _resetView = value; }
    }
    /// <summary>
    /// ボックスやリセットする回数から減算して表示する、「さらに〇回」に使う
    /// </summary>
    public int resetPlayNum {
        get { return _resetPlayNum; }
        set { _resetPlayNum = value; }
    }
    /// <summary>
    /// ボックスの残り回数
    /// </summary>
    public int boxNum {
        get { return _boxNum; }
        set { _boxNum = value; }
    }
    /// <summary>
    /// ボックス一周する回数
    /// </summary>
    public int boxNumMax {
        get { return _boxNumMax; }
        set { _boxNumMax = value; }
    }
    /// <summary>
    /// ガシャ画面の終了ボタン用、CgachaToWarp.DataをどのCartridge2で更新するかをセットする
    /// </summary>
    public int gateType {
        get { return _gateType; }
        set { _gateType = value; }
    }

    /// <summary>
    /// ガシャデータの作成
    /// </summary>
    /// <param name="gacha">クラスタ配信データ</param>
    public void CreateGachaData(elrinex.entity.GachaRecieveData gacha) {
        // Scalar fields, box state and item arrays are set before btnData, and btnNum is taken
        // from the built array last.
        _id = gacha.gachaData.gachaId;
        // resourceId must hold at least two entries: index 0 goes to the animation resource and
        // index 1 to the file resource.
        _animRes = (int)gacha.gachaMasterData.resourceId[0];
        _fileId = (int)gacha.gachaMasterData.resourceId[1];
        _lineup = gacha.gachaMasterData.lineupViewFlag;
        _urlId = gacha.gachaMasterData.urlId;
        _gateType = gacha.gachaMasterData.portalType;
        _resetView = false; // 初期化がないとお掃除されない、アドレス判定が真になる
        _boxReset = false;  // 初期化がないとお掃除されない、アドレス判定が真になる

        // タイプセットボックスなら
        if (gacha.gachaMasterData.boxRound != 0) {
            _gachaType = eGachaType.box;
            _boxNum = gacha.gachaData.boxRemainNum;
            // For a box whose master boxRound is not 1, resetView is set and resetPlayNum is
            // master boxRound minus player boxRound minus 1, floored at 0. For example, 5 and 2
            // give 2, and 5 and 5 give 0. A master boxRound of -1 forces -1, and boxReset is set
            // whenever the two rounds differ.
            _boxNumMax = gacha.gachaData.boxRemainNumDeno;

        // ボックス１週目以降
        if (gacha.gachaMasterData.boxRound != 1) {
            // リセット表示データをセット
            _resetView = true;
            // リセット何回後に入るかをセット、ガシャ１周目が０回目になる
            _resetPlayNum = gacha.gachaMasterData.boxRound - gacha.gachaData.boxRound - 1;
            // リセットカウントがマイナスになることはないので補正を入れる
            if (_resetPlayNum < 0) _resetPlayNum = 0;
            // ガシャ限定オブジェ用の補正
            if (gacha.gachaMasterData.boxRound == -1) _resetPlayNum = -1;

            // ボックスガシャの１周目以外のリセットフラグ
            if (gacha.gachaData.boxRound != gacha.gachaMasterData.boxRound) _boxReset = true;
        }

        } else  // 違うなら通常ガシャなので
        {
            // 通常ガシャに設定
            _gachaType = eGachaType.normal;
        }


        // アイテム消費情報を取得
        if (gacha.gachaMasterData.itemId != null && gacha.gachaMasterData.itemId.Length > 0) {
            // Item ids are copied one by one into a new array of the same length.
            _itemID = new long[gacha.gachaMasterData.itemId.Length];
            for (int i = 0; i < gacha.gachaMasterData.itemId.Length; ++i) {
                _itemID[i] = gacha.gachaMasterData.itemId[i];
            }

            // itemNum is sized by the itemId length and filled over the itemNum length. When
            // itemId is null or empty, both fields keep whatever they held before.
            _itemNum = new long[gacha.gachaMasterData.itemId.Length];
            for (int i = 0; i < gacha.gachaMasterData.itemNum.Length; ++i) {
                _itemNum[i] = gacha.gachaMasterData.itemNum[i];
            }
        }

        // ガシャボタンのデータを作成
        _btnData = CgachaBtn.CreateGachaBtnData(gacha);
        // btnNum is 1 or 2, matching the slot count chosen in CreateGachaBtnData.
        _btnNum = _btnData.Length;
    }

    /// <summary>
    /// メニュー画面マーク更新処理
    /// </summary>
    /// <param name="data">ガシャデータ</param>
    /// <returns>無料ガシャがあるか、アイテムで引けるならtrue</returns>
    public static bool CheckMenuMark(CgachaData data) {
        // Two independent checks: any button of type free, or any item entry whose held count
        // reaches its required amount. Either one makes the result true.
        bool result = false;

        // btnData is read directly, so CreateGachaData must have run on this object first.
        for (int i = 0; i < data.btnData.Length; ++i) {
            if (data.btnData[i].type == Cgacha.ePayType.free) {
                // 無料ガシャあり
                result = true;
                break;
            }
        }

        if (data.itemID != null) {
            int num = 0;
            for (int i = 0; i < data.itemID.Length; ++i) {
                // Ids are cast to int for GetItemNum, and entries with id 0 are not skipped here,
                // unlike in CgachaBtn.
                num = CitemBox.Instance.GetItemNum((int)data.itemID[i]);
                if (num >= data.itemNum[i]) {
                    // ガシャポイントあり
                    result = true;
                    break;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// ガシャ表示判定
    /// </summary>
    /// <param name="gacha">ガシャデータ</param>
    public static bool CheckView(elrinex.entity.GachaRecieveData gacha) {
        // Returns true when dispType is non. Otherwise _enable means some method can pay one
        // single-pull price, and _have means the player holds a positive amount of any item or
        // currency this gacha prices. dispType have returns _have, notHide returns _enable, and
        // any other value returns true.
        bool result = false;
        // ガシャＦＩＬＴＥＲがかかってないならそのままtrue
        if (gacha.gachaMasterData.dispType == (int)eDispType.non) {
            // 表示設定
            result = true;

        // ガシャがＦＩＬＴＥＲがかかってるなら
        } else {

        // ガシャの支払い情報を取得、本来は支払いだけ確定した後にデータを取得するが、フレンドポイントで支払いに異常があるので
        // 所持数と値段を見比べることで対応する
        bool _discount = gacha.gachaMasterData.discountFlag;
        // Balances are read here for the money, friend point and diamond tests below.
        CuserData user = CuserStatus.GetUserData();

        // ガシャを引ける判定
        bool _enable = false;
        // ガシャを一つでは入る判定
        bool _have = false;

        // 表示材料がなく、表示条件が持ってる場合の遷移の禁止を行う、ＰＲＯファイルの都合のためパターン判定を取らないキーの判定や
        // アイテム選択をガシャ表示パターンによって行うために使用する、ガシャ非表示判定
        // ここの判定は遷移側と共有しているので変更時は遷移側CLoginMainRareSelect.csの方も忘れずに変更する

        // 指定したアイテムが持ってるかと、必要数を満たしているかを確認するループ
        for (int i = 0; gacha.gachaMasterData.itemId != null && i < gacha.gachaMasterData.itemId.Length; ++i) {
            // アイテム指定がない項目はスキップ
            if (gacha.gachaMasterData.itemId[i] == 0) continue;

            // アイテムを取得
            CitemParam item = CitemBox.Instance.GetParam(gacha.gachaMasterData.itemId[i]);
            // An item entry can set both flags, e.g. 1 held against 3 needed sets only _have. An
            // item with count 0 sets neither.
            if (item != null) {
                // まとめて引けるなら
                if (item.count >= gacha.gachaMasterData.itemNum[i]) { _enable = true; }
                // 一つでも持ってるなら
                if (item.count > 0) { _have = true; }
            }
        }

        // temp is reused for each price, and a price of 0 or less skips that method. For example,
        // money price 500 with a balance of 100 sets _have but not _enable.
        int temp = 0;
        // 現金ガシャ
        if (_discount == false) {
            temp = gacha.gachaMasterData.yen;
        } else {
            temp = gacha.gachaMasterData.yenDiscount;
        }
        if (temp > 0) {
            if (user.money >= temp) { _enable = true; }
            if (user.money > 0) { _have = true; }
        }

        // フレンドポイントガシャ
        temp = gacha.gachaMasterData.friendPoint;
        if (temp > 0) {
            if (user.friendPoint >= temp) { _enable = true; }
            if (user.friendPoint > 0) { _have = true; }
        }

        // ダイヤガシャ
        if (_discount == false) {
            temp = gacha.gachaMasterData.price;
        } else {
            temp = gacha.gachaMasterData.priceDiscount;
        }
        if (temp > 0) {
            // priceType picks the balance: e.g. freeAndBonusDia with 30 free and 20 bonus against
            // price 50 sets both flags. Other priceType values set neither.
            switch (gacha.gachaMasterData.priceType) {
            // 通常ダイヤ有料無料込みなら
            case Cgacha.ePriceType.allDia:
                if (user.allDia >= temp) { _enable = true; }
                if (user.allDia > 0) { _have = true; }
                break;

            // 有料限定
            case Cgacha.ePriceType.payDia:
                if (user.payDia >= temp) { _enable = true; }
                if (user.payDia > 0) { _have = true; }
                break;

            // 無料ボーナス込み
            case Cgacha.ePriceType.freeAndBonusDia:
                if (user.freeDia + user.bonusDia >= temp) { _enable = true; }
                if (user.freeDia + user.bonusDia > 0) { _have = true; }
                break;
            }
        }

        // 判定前に残機の存在意義を確認する
        if (gacha.gachaData.possibleFlag == false || (gacha.gachaData.boxRound != 0 && gacha.gachaData.boxRemainNum == 0)) {
            // ガシャが禁止されているので購入ができないので表示することはできない
            _enable = false;
        }

        // 表示条件に合わせて結果を返す
        if (gacha.gachaMasterData.dispType == (int)eDispType.have) {
            // The sold-out test only clears _enable, so a have-filtered gacha stays listed when it
            // can no longer be drawn, while a notHide one is hidden.
            result = _have;

        } else if (gacha.gachaMasterData.dispType == (int)eDispType.notHide) {
            result = _enable;

        } else {
            result = true;
        }
        }   // 表示判定終了しfalseならメニューに表示しない

        // A false result keeps the gacha off the menu.
        return result;
    }
}
