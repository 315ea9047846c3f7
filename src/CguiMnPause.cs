/*
 * Keeps a closing pause menu visible for 0.5 s: Close resets a timer that Run advances only in the
 * close state, and IsCloseEnd reports the end once the timer reaches 0.5.
 */
using UnityEngine;

//==============================
// ポーズメニュークラス
//==============================
public class CguiMnPause : CguiObject
{
	float _time;

	//---

	public override void Close()
	{
		_time = 0;

		base.Close();
	}

	//---

	protected override bool IsCloseEnd()
	{
		// 完全に終わっていなければ非表示しない
		if ( _time >= 0.5f ) return true;
		return false;
	}

	protected override void Init()
	{
		base.Init();

		_time = 0;
	}

	protected override void Run()
	{
		base.Run();

		// 時間加算
		float updateTime = Ctime.GetUpdate();
		if ( _pause ) updateTime = 0;

		if ( _guiState == eGuiState.close )
		{
			_time += updateTime;
		}
	}
}
