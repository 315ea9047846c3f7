/// <summary>
/// Draws one tab from two sprite layers, frame and caption, each picked from _changeSprite by
/// eTexture index. For a nonzero count, SetAppvlNum shows the count badge and opens the tab; for
/// zero, it hides the badge and closes the tab. The open or close happens only once Begin has set
/// _check.
/// </summary>
public class CguiFriTab : CguiAe
{
	//ボタンスプライトテクスチャ
	public enum eTexture
	{
		waku_red = 0,
		waku_blue = 1,
		text_list = 2,
		text_appvl = 3,
		text_search = 4,
		num = 5,
	}

	enum eChild
	{
		appvlNum = 0,
		num = 1,
	}

	enum eLayer
	{
		waku = 0,
		text = 1,
		num = 2,
	}

	private bool _check;
	
	public CguiFriTab() { }
	
	protected override void Begin()
	{
		base.Begin();
		
		_check = true;
	}
	
	public void SetTabWin(eTexture tex)
	{
		_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.waku),_changeSprite[(int)tex]);
	}
	
	public void SetTabText(eTexture tex)
	{
		_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.text),_changeSprite[(int)tex]);
	}
	
	public void SetAppvlNum(int num)
	{
		CguiFriIcnNum numClass = _childInfo[(int)eChild.appvlNum].gui as CguiFriIcnNum;
		if(num != 0)
		{
			numClass.Hide(false);
			numClass.SetAppvlNum(num);
			if(_check == true)
			{
				Open(0);
			}
		}
		else
		{
			numClass.Hide(true);
			if(_check == true)
			{
				Close();
			}
		}
	}
}
