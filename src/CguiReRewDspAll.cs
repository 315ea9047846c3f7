/// <summary>
/// Runs the reward screen by showing the title, then the scrolling item set, then the
/// touch-to-continue prompt. A _wait counter stepped in Run moves through these in order. Open
/// hides every child and resets the counter, and IsEndAnim is true once the counter reaches 3.
/// AnimSkip jumps straight to the end. Item data calls pass through to the inner
/// CguiReRewPtDspItemSet, reached via GetClassDspItem.
/// </summary>
public class CguiReRewDspAll: CguiAe
{
	//子供アクセス用
	private enum eChild
	{
		touchNext = 0,
		title,
		dspItem,

		num,
	}

	/// <summary>
	/// 0 means title, 1 means items, 2 means prompt, and 3 or more means finished.
	/// </summary>
	int _wait;	//どこまで終わったかチェック用
	public CguiReRewDspAll()
	{
	}
	public void SetScrollPad(CbuttonCtrl pad)
	{
		GetClassDspItem().SetScrollPad(pad);
	}
	public bool IsTouchPad()
	{
		return GetClassDspItem().IsTouchPad();
	}
	//子供をアニメの最初の状態にして、アニメを最後まで飛ばす
	public void AnimSkip()
	{
		for( int i = 0; i < _childInfo.Length; i ++ )
		{
			// The prompt is not snapped here. It is opened normally below, so it plays its own
			// open animation.
			if ( (eChild)i == eChild.touchNext )
			{
				continue;
			}

			CguiAe child = _childInfo[i].gui as CguiAe;
			child.Hide( false );
			child.Play( child.GetOpenIndex(), false, (float)( child.GetAe().GetAnimFrame( child.GetOpenIndex() ) - 1 ), false );
		}
		//個別にあわせて実行
		CguiReRecDspTitle seqTitle = (CguiReRecDspTitle)_childInfo[ (int)eChild.title ].gui as CguiReRecDspTitle;
		seqTitle.AnimSkip();
		CguiReRewDspItemSet seqDspItem= (CguiReRewDspItemSet)_childInfo[ (int)eChild.dspItem ].gui as CguiReRewDspItemSet;
		seqDspItem.AnimSkip();
		
		_childInfo[ (int)eChild.touchNext ].gui.Open();
		// Setting 2 leaves the last step to Run, which reaches 3 on its next frame.
		_wait = 2;
	}
	public void InitSetObjectNum(int itemNum)
	{
		GetClassDspItem().InitSetObjectNum(itemNum);
	}
	public void SetItemInfo(
		int index, long masterId, bool virtue, CguiReRewIcnFirst.eType getType, int num, 
		UnityEngine.Sprite hide, UnityEngine.Sprite item, UnityEngine.Sprite sub, CguiCoIcnAll.eIconType itemType ,UnityEngine.Sprite elementTex , int lv , int starNum , UnityEngine.Sprite [] ruiIcon)
	{
		GetClassDspItem().SetItemInfo(
		index, masterId, virtue, getType, num,
			hide, item, sub, itemType, elementTex , lv , starNum , ruiIcon
		);
	}
	public bool IsEndAnim()
	{
		return ( _wait >= 3 );
	}
	private CguiReRewPtDspItemSet GetClassDspItem()
	{
		CguiReRewDspItemSet seqDspItem= (CguiReRewDspItemSet)_childInfo[ (int)eChild.dspItem ].gui as CguiReRewDspItemSet;
		//アイテム表示のクラスを返す
		return seqDspItem.GetClassDspItem();
	}
	//子供の表示状態をすべてoffにします
	private void OpenActiveSetting()
	{
		for ( int i = 0; i < (int)eChild.num; i++ )
		{
			_childInfo[ i ].gui.Hide( true );
		}
	}
	//表示されているいないをしらべる
	//表示されていなければ開始する
	private bool IfAction( eChild child )
	{
		//出てなかったならはいる
		bool isFirst = false;
		CguiAe child_id = _childInfo[ (int)child ].gui as CguiAe;
		//表示中かどうかチェックして取得
		bool IsAecontrol = child_id.GetAe().Visible;
		//初めてのはいるアニメーション
		if( IsAecontrol != true ){
			_childInfo[ (int)child ].gui.Hide ( false );
			//openする
			_childInfo[ (int)child ].gui.Open ( 0.0f );
			isFirst = true;
		}
		return isFirst;
	}
	private bool IsPlayEnd( eChild child )
	{
		// True when the child reports no animation playing.
		return ( ! _childInfo[ (int)child ].gui.IsPlaying( -1 ) );
	}
	//openになったら必ずする処理
	public override void Open( float time = 0.0f )
	{
		base.Open( time );
		_wait = 0;
		OpenActiveSetting();
	}
	//初期化
	protected override void Init()
	{
		//親の初期化
		base.Init();
		//進行順チェック用
		_wait = 0;
	}

	//開始
	protected override void Begin()
	{
		base.Begin();
		CguiReRecDspTitle seqTitle = (CguiReRecDspTitle)_childInfo[ (int)eChild.title ].gui as CguiReRecDspTitle;
		// Puts the title into reward state, which in CguiReRecPtDspTitle keeps only the reward
		// layer.
		seqTitle.SetSceneState( CguiReRecPtDspTitle.eSceneState.reward );
	}
	//毎フレーム更新
	//タイトル、アイテム、次へを順番に表示する
	protected	override	void Run()
	{
		base.Run();
		
		if ( ! IsEndAnim() )
		{
			if ( _wait == 0 )
			{
				IfAction( eChild.title );
				// The title step ends when its animation stops. The item step ends when the item
				// set reports its reveal has ended. The prompt step ends after one frame.
				if ( IsPlayEnd( eChild.title ) )
				{
					//タイトルのアニメーションが終わったら次へ
					_wait ++;
				}
			}
			else if ( _wait == 1 )
			{
				IfAction( eChild.dspItem );
				if ( GetClassDspItem().IsEndItemOpen() )
				{
					_wait ++;
				}
			}
			else if ( _wait == 2 )
			{
				IfAction( eChild.touchNext );
				_wait ++;
			}
		}
	}
}
