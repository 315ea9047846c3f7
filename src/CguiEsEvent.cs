using UnityEngine;

/// <summary>
/// イベント画面共通
/// </summary>
public class CguiEsEvent : CguiCoMnButton
{ // class CguiEsEvent
	// コンストラクタ
	public CguiEsEvent()
	{
	}

	// プロテクト関数

	/// <summary>
	/// ウィンドウ開放
	/// </summary>
	/// <param name="time"></param>
	public override void Open(float time = 0)
	{ // Open()
		base.Open(time);

		// Plays animation 3 of the first child every time the screen opens.
		_childInfo[0].gui.Play(3);
	}	// Open()
}	// class CguiEsEvent
