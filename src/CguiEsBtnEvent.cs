using UnityEngine;

/// <summary>
/// イベント画面下部ボタン
/// </summary>
public class CguiEsBtnEvent : CguiAe
{ // class CguiEsBtnEvent
	// コンストラクタ
	public CguiEsBtnEvent() { }



	/// <summary>
	/// Overridden with an empty body so that this widget does nothing while waiting.
	/// </summary>
	public override void Wait() {}
}	// class CguiEsBtnEvent
