/*
 * Shows speech balloons for four god slots, one pooled popup per deck number. Talk picks the line,
 * at random among support lines when supportBegin is asked for, positions the popup, and chooses
 * among four balloon directions the one that fits on screen and lies farthest from every other
 * balloon on display. _tg records per slot which line is showing, and CloseAll resets all of them
 * to non so the next Talk goes through. A slot shows nothing until SetTalkResource has given it a
 * resource.
 */
using UnityEngine;

//****************************************************************
//
// セリフ管理クラス(神)
//
//****************************************************************

public class CtalkGodManager : CguiPool
{
	// const・enum・struct宣言
	public enum eTalk
	{
		non = -1,
		supportBegin = 0,
		support01 = supportBegin,
		support02,
		support03,
		supportEnd,
		/// <summary>
		/// supportEnd minus supportBegin gives 3, the number of line entries scanned when a random
		/// support line is picked.
		/// </summary>
		supportNum = supportEnd - supportBegin,
		num = supportEnd,
	};

	// 吹き出し
	private struct sTalkGod
	{
		public CtalkResources	res;
		public eTalk			talk;
	};

	const float		cRadius = 60.0f;		// 吹き出し幅

	//static
	private static CtalkGodManager _tgMgr = null;

	// privateメンバ変数
	private sTalkGod[]				_tg;

	//アクセサ(static)
	public static CtalkGodManager Instance{
		get{
			return _tgMgr;
		}
	}

	public override void CloseAll()
	{
		base.CloseAll();

		for( int i=0; i<_tg.Length; i++ ){
			_tg[i].talk	= eTalk.non;
		}
	}

	//----------------
	// @brief	リソースを指定
	// @param	[i] idx			管理番号
	// @param	[i] res			セリフリソース
	public void SetTalkResource( int idx, CtalkResources res )
	{
		// セリフリソース
		_tg[idx].res = res;
	}
	
	//----------------
	// @brief	会話生成
	// @param	[i] deckNo			対応デッキ番号
	// @param	[i] pos				位置
	// @param	[i] talk			会話の種類
	public void Talk( int deckNo, Vector3 pos, eTalk talk = eTalk.supportBegin )
	{
		// Asking again for the line already showing does nothing, so repeated calls do not reopen
		// the popup.
		if( _tg[deckNo].talk == talk ){
			return;
		}

		int		i;
		// A random support request is ignored while any support line is already showing.
		if( talk == eTalk.supportBegin ){
			if( (int)(_tg[deckNo].talk) >= (int)(eTalk.supportBegin)  &&
				(int)(_tg[deckNo].talk) < (int)(eTalk.supportEnd)  ){
				return;
			}

			// デフォルト値の決定
			int		max = 0;
			if( _tg[deckNo].res != null ){
				for( i=0; i<(int)(eTalk.supportNum); i++ ){
					if(  _tg[deckNo].res.talk[i] != string.Empty ){
						max++;
					}

				}
			}
			// Int Random.Range excludes max, so with two non-empty lines the index is 0 or 1.
			talk	= (eTalk)( Random.Range( (int)(eTalk.supportBegin), max ) );
		}

		// ポップアップ取得
		CguiGaPopupGod		god = _gui[deckNo] as CguiGaPopupGod;
		if( god != null  &&  _tg[deckNo].res != null ){

			// 会話の種類確定
			_tg[deckNo].talk = talk;
				
			pos.z = _obj[deckNo].z;
			god.SetPosition( pos );
			god.UpdateTransform();

			// 吹き出し出力方向決定

			// 座標向こうで処理と画面内の処理が分かれているので
			// ここで向きを決定しているが、向きは4方向しか指定できない

			int		dir = 0;
			// use[i] is set when direction i fits on screen with the balloon width as margin.
			bool[]	use = new bool[4];

			float	maxDist = 0.0f;

			// 画面に入りきるかどうか
			for( i=0; i<4; i++ ){
				Ccamera	camera = CcameraManager.Instance.GetCamera( eCamera.world );
				if( camera.OnScreen( god.GetPopup( (CguiGaPopupGod.eDir)i ), cRadius, 0.5f ) ){
					use[i] = true;
				}
			}

			// 空いているかどうか
			for( i=0; i<4; i++ ){
				// 使用不可
				if( use[i] == false ){
					continue;
				}

				// Starting at 9999 makes a direction with no other balloon on display count as
				// fully free.
				float	minDist = 9999.0f;
				for( int k=0; k<_tg.Length; k++ ){
					if( k != deckNo ){
						// 表示中の吹き出しのみ
						if( _tg[k].talk != eTalk.non ){
							CguiGaPopupGod		god2 = _gui[k] as CguiGaPopupGod;
							float				dist = god.CalcDist( god2.GetPopup(), (CguiGaPopupGod.eDir)i );

							// 一番近い距離を記録
							if( minDist > dist ){
								minDist = dist;
							}
						}
					}
				}

				// 一番空きのある向きを採用
				if( maxDist < minDist ){
					maxDist = minDist;
					dir	= i;
				}
			}
			
			Open( deckNo, true );

			// セリフ
			god.SetTalk( (CguiGaPopupGod.eDir)dir, _tg[deckNo].res.talk[ (int)(talk) ] );
		}
	}

	//----------------
	// @brief	位置指定
	// @param	[i] deckNo			対応デッキ番号
	// @param	[i] pos				位置
	public void SetPosition( int deckNo, Vector3 pos )
	{
		// ポップアップ取得
		CguiGaPopupGod		god = _gui[deckNo] as CguiGaPopupGod;

		// Depth is kept from the pool entry; only x and y come from the caller.
		pos.z = _obj[deckNo].z;
		god.SetPosition( pos );
	}

	// protectedメソッド

	// MonoBehaviourメソッド
	protected override void Init() 
	{
		// 既に作られていないかをチェックする
		if( _tgMgr != null ){
			Debug.LogWarning( "CtalkGodManagerは複数作成できません" );
			return;
		}

		_tgMgr = this;

		base.Init();

		int		i;
		int		offCount = InitObjectPool( 4, -400, -400, false, false );

		_tg = new sTalkGod[ offCount ];
		for( i=0; i<_tg.Length; i++ ){
			_tg[i].talk	= eTalk.non;
		}

		// Four popups are created, all from resource 0 with attribute 0.
		for( i=0; i<4; i++ ){
			// オブジェクト生成
			CreateObject(	i,		// 管理するオブジェクト化番号
							0,		// 生成したオブジェクト番号
							0		// 生成したオブジェクトの属性
			);
		}
	}

	protected override void Run()
	{
		base.Run();
	}
}
