/*
 * Draws one gacha play button: cost text or a free layer, a play count built from digit sprites, a
 * notice banner, an item icon, a board colour and a sold-out layer. Each Set method stores a
 * value, and most apply it at once through the matching Update method; SetCost and the
 * one-argument SetIconTex only store. Open reapplies every stored value, so values set while the
 * button is closed appear when it opens.
 */
using UnityEngine;

public class CguiGacPlayBtn : CguiAe
{
    const float cOFFSETX_TEXT = 21f;

    /// <summary>
    /// Indexes into _changeSprite: 0 to 9 are the s digits, 10 to 19 the g digits, 20 to 26 the
    /// notice texts, then boards and lot texts.
    /// </summary>
    public enum eTexture : int
    {
        non = -1,
        sNumber0,
        sNumber1,
        sNumber2,
        sNumber3,
        sNumber4,
        sNumber5,
        sNumber6,
        sNumber7,
        sNumber8,
        sNumber9,
        gNumber0,
        gNumber1,
        gNumber2,
        gNumber3,
        gNumber4,
        gNumber5,
        gNumber6,
        gNumber7,
        gNumber8,
        gNumber9,
        btn_txt01,
        btn_txt02,
        btn_txt03,
        btn_txt04,
        btn_txt05,
        btn_txt06,
        btn_txt07,
        board_blue,
        board_red,
        lot_text_s,
        lot_text_g,
        num,
    }

    /// <summary>
    /// Font objects in _fontCtrl, by index.
    /// </summary>
    private enum eFont
    {
        cost = 0,
        kakeru,

        num,
    }
    /// <summary>
    /// Layer positions, always passed through ConvLayerIdx.
    /// </summary>
    private enum eLayer
    {
        urikire = 0,
        notice,
        num1,
        num0,
        icon,
        board,
        free,
        lot_text,
        num,
    };

    int _playCnt = 0;
    bool _soldOut = false;
    long _cost = 0;
    Sprite _iconTex = null;
    bool _update = false;
    eTexture _boardTex;
    int _publicty = 0;
    int _id = 0;
    /// <summary>
    /// コストを計算する
    /// </summary>
    public void SetCost(long val)
    {
        // Applied only by UpdateCost, which Open calls.
        _cost = val;
    }
    public void UpdateCost()
    {
        int lp;
        CfontObject obj = _fontCtrl.GetFontObject((int)eFont.cost);

        obj.SetText( _cost.ToString() );

        // A cost of 0 hides every font object, including the multiply text, and shows the free
        // layer; any other cost shows them and hides it.
        for (lp = 0; lp < _fontCtrl.GetFontCount(); lp++)
        {
            obj = _fontCtrl.GetFontObject(lp);

            if ( _cost != 0 )
            {
                obj.Hide(false);
                _ae.SetLayerActive( ConvLayerIdx( (int) eLayer.free ), false );
            }
            else
            {
                obj.Hide(true);
                _ae.SetLayerActive(ConvLayerIdx((int)eLayer.free), true);
            }
        }
    }
    public void SetPlayCount(int num)
    {
        _playCnt = num;
        UpdatePlayCount();
    }
    public void UpdatePlayCount(bool zero_view = false)
    {
        var maxlen = _playCnt.ToString().Length;

        // e.g. count 10 sets num0 to index 10 + 0 (g digit 0) and num1 to 10 + 1 (g digit 1), with
        // the g lot text.
        if (maxlen > 1)
        {
            _ae.SetLayerSprite(ConvLayerIdx((int)eLayer.num0), _changeSprite[10 + (_playCnt % 10)]);
            _ae.SetLayerSprite(ConvLayerIdx((int)eLayer.num1), _changeSprite[10 + (_playCnt / 10)]);

            _ae.SetLayerActive(ConvLayerIdx((int)eLayer.num0), true);
            _ae.SetLayerActive(ConvLayerIdx((int)eLayer.num1), true);

            _ae.SetLayerSprite(ConvLayerIdx((int)eLayer.lot_text), _changeSprite[(int)eTexture.lot_text_g ]);
        }
        else
        {
            // A single-digit count uses the s digits; num1 then shows s digit 0 only when
            // zero_view is set, and is cleared and hidden otherwise.
            _ae.SetLayerSprite(ConvLayerIdx((int)eLayer.num0), _changeSprite[(_playCnt % 10)]);
            
            if (zero_view)
            {
                _ae.SetLayerSprite(ConvLayerIdx((int)eLayer.num1), _changeSprite[0]);
                _ae.SetLayerActive(ConvLayerIdx((int)eLayer.num1), true);
            }
            else
            {
                _ae.SetLayerSprite(ConvLayerIdx((int)eLayer.num1), null);
                _ae.SetLayerActive(ConvLayerIdx((int)eLayer.num1), false);
            }

            _ae.SetLayerActive(ConvLayerIdx((int)eLayer.num0), true);

            _ae.SetLayerSprite(ConvLayerIdx((int)eLayer.lot_text), _changeSprite[(int)eTexture.lot_text_s]);
        }

        // A count of exactly 1 gets the blue board; every other count gets red.
        if (_playCnt != 1)
        {
            SetBoardTex(eTexture.board_red);
        }
        else
        {
            SetBoardTex(eTexture.board_blue);
        }
    }

    public void SetTextTex(int publicity)
    {
		_publicty = publicity;
		UpdateTextTex ();
    }
    /// <summary>
    /// ガチャ目当て商品を取得するニャやら
    /// </summary>
    public void UpdateTextTex()
    {
		// 0 hides the notice layer.
		if ( _publicty != 0 )
		{
			_ae.SetLayerActive(ConvLayerIdx((int)eLayer.notice), true);
			// publicity n maps to index n - 1 + 20: 1 gives btn_txt01 and 3 gives 22, btn_txt03.
			_ae.SetLayerSprite (ConvLayerIdx ( (int)eLayer.notice ), _changeSprite[(int)_publicty - 1 + (int)eTexture.btn_txt01] );
		} else {
			_ae.SetLayerActive(ConvLayerIdx((int)eLayer.notice), false);
		}
    }

	/// <summary>
	/// 読み込み待ちの情報を登録
	/// </summary>
	public void SetIconTex(Sprite icon)
    {
		// Applied at the next UpdateIconTex, which Open calls.
		_iconTex = icon;
    }
	/// <summary>
	/// 読み込み待ちの情報を登録
	/// </summary>
	public void SetIconTex(Sprite icon, Cgacha.ePayType type,int id)
    {
		_iconTex = icon;
		_id = id;
		UpdateIconTex();
    }
	/// <summary>
	/// アイコンテクスチャの更新
	/// </summary>
     public void UpdateIconTex()
    {
		// Uses _id, which only the three-argument SetIconTex changes.
		CmenuUtility.SettingTexOffsetItem (  _ae.GetLayer ( ConvLayerIdx( (int)eLayer.icon ) ) , _iconTex , _id , 1f , 1f );
    }
	/// <summary>
	/// 売り切れ情報のセットアップ
	/// </summary>
	public void SetSoldOut(bool flg)
	{
        _soldOut = flg;
        UpdateSoldOut();
	}
	/// <summary>
	/// 売り切れ情報の更新
	/// </summary>
	public void UpdateSoldOut()
	{
        _ae.SetLayerActive(ConvLayerIdx((int)eLayer.urikire), _soldOut);
    }

    /// <summary> ボードテクスチャのセットアップ </summary>
    public void SetBoardTex(eTexture tex)
    {
        _boardTex = tex;
        UpdateBoardTex();
    }
    /// <summary>
    /// ボードテクスチャの更新
    /// </summary>
    public void UpdateBoardTex()
    {
        _ae.SetLayerSprite(ConvLayerIdx((int)eLayer.board), _changeSprite[(int)_boardTex]);
    }
    protected override void Init()
    {
        base.Init();
    }
	protected override void Begin()
	{
		base.Begin();

		CfontObject obj;
		//一かける
		obj = _fontCtrl.GetFontObject((int)eFont.kakeru);
		// The multiply text comes from master text 177; both texts use size 26 and a centered
		// anchor.
		obj.SetText(Cserver.GetMasterTextText(177));
        obj.SetFontSize(26f);
        obj.SetAnchor(eFontAnchor.mc);

		// 数字の大きさ
		obj = _fontCtrl.GetFontObject((int)eFont.cost);
        obj.SetFontSize(26f);
        obj.SetAnchor(eFontAnchor.mc);
    }
	public override void Open(float time = 0)
	{
		base.Open(time);

		// Open and Close both play at double speed.
		_ae.SetTimeScale (2.0f);

		//アイコン テクスチャ更新
		UpdateIconTex();
        //コスト更新
        UpdateCost();
        //回数更新
        UpdatePlayCount();
        //更新
		UpdateTextTex();

		UpdateSoldOut ();

        UpdateBoardTex();
    }

	public override void Close()
	{
		base.Close();

		_ae.SetTimeScale (2.0f);
	}

	public override void Wait()
	{
		// While idle, starts animation 0 again.
		if (GetState() == eGuiState.idle)
		{
			Play(0);
		}
	}
}
