/*
 * Sets up two home buttons, movie and wiki: Init gives each an 80 × 75 rect with a different
 * vertical pivot, and Begin registers them as menu buttons 0 and 1 and picks each one's sprite.
 */
using UnityEngine;

//ホーム パーツ 画面遷移
public class CguiHoPtCapture : CguiAe
{
	private	enum eChild
	{
		movie = 0,						// 取説
		wiki		,
	};
	
	private	enum eBtnLayer
	{
		btn = 0						// ボタン
	};
	
	private enum eBtnSprite
	{
		movie = 0,
		wiki
	};
	
	//コンストラクタ
	public	CguiHoPtCapture() { }

	//初期化クラス
	protected override void Init()
	{
		base.Init();
		
		RectTransform rect = _childInfo[(int)eChild.movie].gui.GetComponent<RectTransform>() as RectTransform;
		if (rect != null)
		{
			rect.pivot     = new Vector2(0.5f,0.4f);
			rect.sizeDelta = new Vector2(80,75);
		}
		rect = _childInfo[(int)eChild.wiki].gui.GetComponent<RectTransform>() as RectTransform;
		if (rect != null)
		{
			rect.pivot     = new Vector2(0.5f,0.6f);
			rect.sizeDelta = new Vector2(80,75);
		}
	}

	//開始時初期化
	protected override void Begin()
	{
		base.Begin();
		
		_menuCtrl.InitSetBtnNum(2);
		
		// The count 2 and the movie + i lookup rely on movie and wiki being children 0 and 1.
		for( int i = 0; i < 2; i++ )
		{
			_menuCtrl.SetBtnInfo( i, _childInfo[( int )eChild.movie + i].gui.GetButtonCtrl(), i );
		}
		
		CguiChangeSprite ccsGui;
		
		ccsGui = (CguiChangeSprite)_childInfo[(int)eChild.movie].gui;
		ccsGui.SetSprite( 0, (int)eBtnSprite.movie );
		
		ccsGui = (CguiChangeSprite)_childInfo[(int)eChild.wiki].gui;
		ccsGui.SetSprite( 0, (int)eBtnSprite.wiki );
	}
}
