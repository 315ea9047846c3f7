/*
 * Runs a banner carousel with three sprite layers (previous, current, next) and a row of page
 * dots. SetTexture stores the sprites and raises a flag; on the next Run, InitBannerSetting lays
 * out the dots. Every Run then calls CalcBanner, which moves between waiting, auto-scrolling and
 * following a drag on the parent button controller. State, index, offset and timer are shared
 * through one sBannerInfo. SetParentButtonCtrl must supply the controller first, since CalcBanner
 * reads it every frame once textures exist.
 */
using UnityEngine;

/**
 * @brief バナー用ギア
 * 現状は上限９の可変ページだが、固定ページになっている
 */
public class CguiHoIcnBanner : CguiAe {

	/// <summary>
	/// The effect child is at 0, then nine page-dot slots 1–9, all filled by Init from the single
	/// page child.
	/// </summary>
	enum eChild
	{
		effect = 0,
		beginPage = 1,

		page = 1,
		duplicate01,
		duplicate02,
		duplicate03,
		duplicate04,
		duplicate05,
		duplicate06,
		duplicate07, 
		duplicate08,

		endPage = 10,

		pageNum = 9,

		num = 10,
	}

	enum eLayer
	{
		pre = 0,
		now,
		next,
	}

	enum eBannerState 
	{
		wait = 0, //バナー固定
		move,	//オートスクロール
		touch,	//スライド操作中

		non = -1,
	}

	struct sBannerInfo 
	{
		public eBannerState state;
		public eBannerState preState;

		public bool moveRight;		//移動方向
		public bool moveOrigin;		//基準位置に戻る移動か
		public int dispIdx;

		public float touchStartX;	//タッチ開始時の位置X
		public float offset;		//表示オフセット
		public float timer;

		public Sprite[] texture;	//テクスチャ

		public CbuttonCtrl btnCtrl;
	}

  //! アップデートフラグ
  enum eUpdateFlg
  {
    texture = (1 << 0),
  }

	const float c_bannerAutoMove = 4.0f;
	const float c_bannerMoveTime = 1.0f;

	const float c_movePost = 5.0f;    //バナー移動開始判定位置
	const float c_pageIcnWidth = 15.0f;

	const float c_moveCenterOfs = 90.0f;
	const float c_bannerWidth = 250.0f;

	private sBannerInfo _bannerInfo;
  private int         _updateFlg;

	public CguiHoIcnBanner()
	{
	}

  /**
   * @breif ボタンのコントローラーのセット
   */
  public void SetParentButtonCtrl( CbuttonCtrl ctrl ) 
  {
    _bannerInfo.btnCtrl = ctrl;
  }

  /**
   * @breif テクスチャのセット
   * @param texture
   */
  public void SetTexture( Sprite[] texture )
  {
    _bannerInfo.texture = texture;

    //テクスチャの枚数チェック
    if( texture != null ) {
      if( texture.Length > 9 ) {
        //表示プレートの枚数オーバー
      }
      
      //初期化フラグON
      _updateFlg |= (int)eUpdateFlg.texture;
    }
  }

  //! 表示中のバナー番号
  public int GetBannerIdx()
  {
    return _bannerInfo.dispIdx;
  }

  //! ボタンが押せるか
  public bool IsPossiblePush()
  {
    bool bRetVal = true;
    
    // preState is the state the last CalcBanner started in, so the frame that releases a drag does
    // not count as a tap.
    if( _bannerInfo.preState == eBannerState.touch ) {
      bRetVal = false;
    }

    return bRetVal;
  }

  /**
   * @breif バナーの設定
   * @param texture
   */
  private void InitBannerSetting()
  {
    if( _bannerInfo.texture == null || _bannerInfo.texture.Length == 0 ) {
      return;
    }

    int i = 0;
    int length = _bannerInfo.texture.Length;

    // With 3 textures each dot goes to -7.5·(3−1) + 15·i, i.e. −15, 0 and 15, which centres the
    // row; dots past the texture count are hidden.
    for(;i < (int)eChild.pageNum; ++i ) {
      if( i >= length ) {

        //テクスチャ枚数を超えたページ表示は非表示
        _childInfo[(int)eChild.page + i].gui.Hide(true);
      } else {

        //ページ番号ずれないようにオフセット
        Vector3 ofs = new Vector3( -(c_pageIcnWidth * 0.5f) * (length - 1) + i * c_pageIcnWidth, 0.0f, 0.0f );
        _childInfo[(int)eChild.page + i].gui.SetPosition( ofs );
      }
    }

    SetTexOffset( 0.0f );
    BannerTexSetting();

    _bannerInfo.state = eBannerState.wait;
	}

  /**
   * @breif テクスチャの座標設定
   */
  private void BannerTexSetting()
  {
    // Wraps the index both ways: past the last banner returns to 0, and below 0 goes to the last.
    // With 3 textures and dispIdx 0, the previous layer shows texture 2 and the next shows texture
    // 1.
    if( _bannerInfo.dispIdx >= _bannerInfo.texture.Length ) {
      _bannerInfo.dispIdx = 0;
    } else if ( _bannerInfo.dispIdx < 0 ) {
      _bannerInfo.dispIdx = _bannerInfo.texture.Length - 1;
    }

		//前、後ろ画像を計算
		int preBtn = _bannerInfo.dispIdx - 1;
		int sufBtn = _bannerInfo.dispIdx + 1;

		if( preBtn < 0 ) {
			preBtn = (_bannerInfo.texture.Length - 1);
		}

		if( sufBtn >= _bannerInfo.texture.Length ) {
			sufBtn = 0;
		}

    int i = 0;
    for(;i < (int)eChild.pageNum;++i ) {
      //表示枚数を超えたら終了
      if( i >= _bannerInfo.texture.Length ) {
        break;
      }      

      CguiHoIcnBannerPage icn = _childInfo[(int)eChild.page + i].gui as CguiHoIcnBannerPage;

      //表示状態判定
      bool isNow = false;
      if( i == _bannerInfo.dispIdx ) {
        isNow = true;
      }

      icn.SetIcon( isNow );
    }

    //テクスチャ切替
    //前
    _ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.pre ), _bannerInfo.texture[preBtn] );

    //表示中
    _ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.now ), _bannerInfo.texture[_bannerInfo.dispIdx] );

    //次
    _ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.next), _bannerInfo.texture[sufBtn] );

  }

	/**
	 * @breif バナー計算
	 */
	private void CalcBanner( float update )
	{
		if( _bannerInfo.texture == null || _bannerInfo.texture.Length == 0 ) {
			return ;
		}

		//前ステートを保存
		_bannerInfo.preState = _bannerInfo.state;

		switch( _bannerInfo.state ) {
			case eBannerState.wait :
			// A wait lasts until the timer passes 4 seconds; the auto-scroll then starts with
			// moveRight and moveOrigin both false, i.e. leftward toward the next banner.
			if( _bannerInfo.timer > c_bannerAutoMove ) {
				_bannerInfo.timer = 0.0f;
				_bannerInfo.state = eBannerState.move;
			}
			break;

			case eBannerState.move :
			float tm = 0.0f;
      tm = Clerp.LerpSub( _bannerInfo.timer, c_bannerMoveTime );
      
			//移動方向判定
			float ofs = 0.0f;
      // Offset is 250·progress to the right or −250·progress to the left, where progress comes
      // from Clerp.LerpSub; a return-to-origin move is shifted back by one banner width.
      if (_bannerInfo.moveRight) {
        ofs = c_bannerWidth * tm;
        if (_bannerInfo.moveOrigin) {
          ofs -= c_bannerWidth;
        }
      } else {
        ofs = -c_bannerWidth * tm;
        if (_bannerInfo.moveOrigin) {
          ofs += c_bannerWidth;
        }
      }
      
			//移動身
			_bannerInfo.offset = ofs;
			// After the 1-second move, a full move steps the index (rightward shows the previous
			// banner, leftward the next), while a return to origin keeps it. Layers are rebuilt,
			// offset, timer and flags are cleared, and the effect child is reopened.
			if( _bannerInfo.timer > c_bannerMoveTime ) {
				if( !_bannerInfo.moveOrigin ) {
					if( _bannerInfo.moveRight ) {
						_bannerInfo.dispIdx -= 1;
					} else {
						_bannerInfo.dispIdx += 1;
					}
				}

				BannerTexSetting();

				_bannerInfo.offset = 0.0f;
				_bannerInfo.timer = 0.0f;
				_bannerInfo.moveRight = false;
				_bannerInfo.moveOrigin = false;
				_bannerInfo.state = eBannerState.wait;

        _childInfo[(int)eChild.effect].gui.Open(0.0f);
			}

			SetTexOffset( _bannerInfo.offset );

			break;

			case eBannerState.touch :
			// A drag beyond one width is re-based: touchStartX and offset shift by 250 and the
			// index steps. For example, offset 260 becomes 10, with the previous banner now
			// current.
			if( Mathf.Abs( _bannerInfo.offset ) > c_bannerWidth ) {
				if( _bannerInfo.offset > c_bannerWidth ) {
					//バナーの移動範囲超え
					_bannerInfo.touchStartX += c_bannerWidth;

					//超えない範囲から計算
					_bannerInfo.offset -= c_bannerWidth;

					//右にスクロールしてたら前のテクスチャ表示
					_bannerInfo.dispIdx -= 1;

				} else if( _bannerInfo.offset < -c_bannerWidth ) {
					//バナーの移動範囲超え
					_bannerInfo.touchStartX -= c_bannerWidth;

					//超えない範囲から計算
					_bannerInfo.offset += c_bannerWidth;

					//左にスクロールしていたら次のテクスチャ表示
					_bannerInfo.dispIdx += 1;
				}

				BannerTexSetting();
			}		

			SetTexOffset( _bannerInfo.offset );

      //タッチ終了
      if( _bannerInfo.btnCtrl.GetButtonState() != eButtonState.select ) {
        float mvTm = 0.0f;
				//自動移動モードへ移行
				//自動移動のベース作成
        _bannerInfo.offset = _bannerInfo.offset % c_bannerWidth;
        if (_bannerInfo.offset < c_moveCenterOfs && _bannerInfo.offset > -c_moveCenterOfs) {
          _bannerInfo.moveOrigin = true;
          if (_bannerInfo.offset < 0.0f) {
            mvTm = c_bannerWidth - Mathf.Abs(_bannerInfo.offset);
            _bannerInfo.moveRight = true;
          } else {
            mvTm = c_bannerWidth - Mathf.Abs(_bannerInfo.offset);
            _bannerInfo.moveRight = false;
          }
        } else {
          _bannerInfo.moveOrigin = false;
          _bannerInfo.moveRight = false;
          if (_bannerInfo.offset > 0.0f) {
            _bannerInfo.moveRight = true;
          }
          mvTm = Mathf.Abs(_bannerInfo.offset);
        }

				//計算
				_bannerInfo.timer = (mvTm / c_bannerWidth) * c_bannerMoveTime;
				_bannerInfo.timer -= update;
				_bannerInfo.state = eBannerState.move;
      }
			break;

			case eBannerState.non :
			break;
		}

		//イベント管理
		//ボタンが選択状態に変わったら、タッチ開始座標を保存
		if( _bannerInfo.btnCtrl.ChangeButtonState( eButtonState.select ) ) {
      // Subtracting the current offset lets a new press resume from where the banner is, without a
      // jump.
      _bannerInfo.touchStartX = _bannerInfo.btnCtrl.GetTouchPosition().x - _bannerInfo.offset;
		}
		if( _bannerInfo.btnCtrl.GetButtonState() == eButtonState.select ) {
			//選択中の座標を保存
      _bannerInfo.offset = _bannerInfo.btnCtrl.GetTouchPosition().x - _bannerInfo.touchStartX;

      //スクロール開始判定
      if( Mathf.Abs( _bannerInfo.offset ) > c_movePost ) {
				_bannerInfo.state = eBannerState.touch;
			}
		}

		//テクスチャが１枚なら動く必要なし
		if( _bannerInfo.texture.Length == 1 ) {
			_bannerInfo.state = eBannerState.wait;
		}

		//フレームの加算
		_bannerInfo.timer += update;
	}

	//バナーのテクスチャオフセット
	private void SetTexOffset( float ofs )
	{
		Vector3 pos = new Vector3(-c_bannerWidth + ofs, 0.0f, 0.0f);	
		_ae.SetLayerPosition( ConvLayerIdx((int)eLayer.pre), pos );

		pos = new Vector3( ofs, 0.0f, 0.0f );
		_ae.SetLayerPosition( ConvLayerIdx((int)eLayer.now), pos );

		pos = new Vector3( c_bannerWidth + ofs, 0.0f, 0.0f );
		_ae.SetLayerPosition( ConvLayerIdx((int)eLayer.next), pos );
	}

  /**
   * @breif オープン
   * @param time
   */
  public override void Open( float time = 0.0f ) 
  {
    base.Open( time );

    //バナー表示がなければ非表示
    if( _bannerInfo.texture == null ) {
      Hide( true );
    }
  }

  /**
	 * @breif 初期化
	 */
  protected override void Init()
	{
    //表示位置ごとに分割
    int i = 0;
    // Builds ten entries, the effect child and then the one page child repeated in slots 1–9, and
    // installs them before base.Init.
    CguiObject.sChild[] childInfo = new CguiObject.sChild[(int)eChild.pageNum + 1];
    childInfo[(int)eChild.effect] = _childInfo[(int)eChild.effect];

    for( ; i < (int)eChild.pageNum; ++i ) {
      childInfo[(int)eChild.beginPage + i] = _childInfo[(int)eChild.page];
    }

    
    SetChildInfoArray( childInfo );

    base.Init();

    _bannerInfo = new sBannerInfo();
		_bannerInfo.state = eBannerState.non;
		_bannerInfo.preState = eBannerState.non;		
	}

  /**
   * @breif 起動時実行関数
   */
  protected override void Run() {
    base.Run();
    float tm = Ctime.GetUpdate() * _animSpeed;
    if( _pause ) {
      tm = 0.0f;
    }

    //テクスチャ初期化
    if( ( _updateFlg & (int)eUpdateFlg.texture ) != 0 ) {
      InitBannerSetting();
      _updateFlg &= ~(int)eUpdateFlg.texture;
    }

    //バナー計算
    CalcBanner( tm );
  }
}
