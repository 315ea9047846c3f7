/*
 * Shows one icon with up to three key marks centred in a row below it. Init enlarges the child
 * array to hold three key slots before base initialization runs. SetKeyNum shows and positions the
 * needed keys and hides the rest, and Open reapplies the last count.
 */
using UnityEngine;
using System.Collections.Generic;

public class CguiReIconSet : CguiAe
{
	private enum eChild
	{
		icon = 0,
		key,
		
		num,
	};

	/// <summary>
	/// Key slots sit at child indices 1 to 3, that is eChild.key plus 0 to 2.
	/// </summary>
	private const int cMAX_KEY = 3;
	private const float cKEY_WIDTH = 42f;

	private int _keyCnt = 0;

	//----------------------------------
	/// 初期化 //
	protected override void Init()
	{
		//箱を増やす
		List<CguiObject.sChild> childList = new List<CguiObject.sChild>();
		//必要な分ためる
		for (int ii = 0; ii < _childInfo.Length; ii++)
		{
			childList.Add (_childInfo [ii]);
		}
		//キーの最大分の領域を作る
		for (int ii = 0; ii < 2; ii++)
		{
			childList.Add (_childInfo [1]);
		}
		//入れ替え
		SetChildInfoArray (childList.ToArray());

		base.Init();
	}


    //----------------------------------
    // 開く //
    public override void Open(float time = 0f)
    {
        // 前部分.
        base.Open(0f);
		// Reapplies the stored key count, so the layout survives reopening.
		SetKeyNum (_keyCnt);
	}

	public void SetWaku(bool gold)
	{
		var icon = _childInfo [(int)eChild.icon].gui as CguiReExpIcon;
		icon.SetWaku (gold);
	}

	public void SetIcon(Sprite spr)
	{
		var icon = _childInfo [(int)eChild.icon].gui as CguiReExpIcon;
		icon.SetIcon (spr);
	}

	public void SetKeyCol(int col)
	{
		// All three key slots get the same colour, including hidden ones.
		for (int ii = 0; ii < cMAX_KEY; ii++) 
		{
			var icon = _childInfo [(int)eChild.key + ii].gui as CguiReExpKey;
			icon.SetKeyCol (col);
		}
	}

	public void SetKeyNum(int num)
	{
		_keyCnt = num;

		//枚数分横にすれ場表示する位置を計算
		Vector3 pos = new Vector3(-(cKEY_WIDTH / 2f)  * (num-1),0,0);
		//表示非表示
		for (int ii = 0; ii < cMAX_KEY;ii++) 
		{
			if (ii < num) 
			{
				//表示
				_childInfo [(int)eChild.key + ii].gui.Hide (false);
				//位置をずらす
				_childInfo [(int)eChild.key + ii].gui.SetPosition (pos);
				//次の位置
				pos.x += cKEY_WIDTH;
			}
			else
			{
				//非表示
				_childInfo [(int)eChild.key + ii].gui.Hide (true);
			}
		}
	}
}
