/*
 * Category button of the type menu: SetTexture copies one of its swappable sprites onto both title
 * layers. Open shows the button, reapplies the update icon and resets its local position. Fix
 * shifts it 20 units along -z, and Close is skipped while the play number is 2.
 */
using UnityEngine;
using elrinex.entity;
using Live2D.Cubism.Rendering;
using Live2D.Cubism.Rendering.Masking;

/// <summary>
/// シナリオボタン
/// </summary>
public class CguiEvsSceBtn : CguiAe {


	public enum eTexture{
		main,	// メイン
		chara,	// キャラ
		eve,	// イベント

		num,
	}
	private enum eLayer{
		title1,
		title2,
		
		num,
	}	
	
	private enum eChild{
		icon_update,
		
		num,
	}	
	
	
	private bool _update;
	
	/// <summary>
	/// tex indexes _changeSprite, and the same sprite goes to every title layer.
	/// </summary>
	public void SetTexture(eTexture tex){
		// アニメに任せていると本を開いた時の感じが悪いので、この実装になった。
		for (int i = 0; i < (int)eLayer.num; i++) {
			_ae.SetLayerSprite(ConvLayerIdx(i), _changeSprite[(int)tex]);
		}
	}
	
	/// <summary>
	/// オープン
	/// </summary>
	public override void Open(float time)
	{
		base.Open(time);
		Hide(false);
		// Reapplies the stored flag so the update icon matches it after each Open.
		SetUpdate(_update);
		gameObject.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// 終了
	/// </summary>
	public override void Close()
	{
		if(GetPlayNo() != 2){
			base.Close();
		}
	}
	
	/// <summary>
	/// 実行
	/// </summary>
	protected override void Run()
	{
		base.Run();
	}
	
	/// <summary>
	/// 固定状態
	/// </summary>
	public override void Fix() {
		base.Fix();
		
		Vector3 pos = gameObject.transform.localPosition;
		// Each Fix lowers z by another 20; Open sets the position back to zero.
		pos.z -= 20f;
		gameObject.transform.localPosition = pos;
	}

	/// <summary>
	/// Stores the flag and shows the update icon only while it is true.
	/// </summary>
	public void SetUpdate(bool flg) {
		_update = flg;
		_childInfo[(int)eChild.icon_update].gui.Hide(!_update);
	}
}
