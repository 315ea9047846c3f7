/*
 * An enemy icon that shows a boss portrait, a frame picked from three sprites, a drop-count number
 * and one rui sprite. Its button input is switched directly, with no flag set. SetBossIcon darkens
 * the whole icon and the boss layer when hide is true. Open turns off the type, kake and item_val
 * layers, so they are off after each open.
 */
using UnityEngine;

public class CguiCoIcnEnemy : CguiAe
{
    private enum eLayer
    {
        boss,
        frame,
        no,
        item_val,
        no_val,
        type,
        kake,
		rui,
    }

	private enum eChild{
		no,
		item,
	};
	private enum eFont{
		num,
	};

    public enum eFrame
    {
        silver,
        gold,
        rainbow,
    };
	/// <summary>
	/// Disabling also calls Clear on the controller before input is switched off.
	/// </summary>
	public void SetBtnEnable(bool enable){
		if(enable == false){
			_buttonCtrl.Clear();
		}
		_buttonCtrl.SetBtnEnable(enable);
	}

	/// <summary>
	/// アイテムアイコンのセット.
	/// </summary>
	public void SetItemIcon(Sprite sprite){
	}
	/// <summary>
	/// Bossアイコンのセット.
	/// </summary>
	public void SetBossIcon(Sprite sprite, bool hide=false, long id = 0){
		// The boss layer's texture offset comes from the enemy ID, which is narrowed from long to
		// int.
		CmenuUtility.SettingTexOffsetEnemy(_ae.GetLayer(ConvLayerIdx((int)eLayer.boss)), sprite, (int)id, 1, 1);
		if(hide == false){
			_ae.SetMasterColor(Color.white);
			_ae.SetLayerColor(ConvLayerIdx((int)eLayer.boss), new Color(1.0f,1.0f,1.0f));
		}else{
			// Hidden bosses get a master color of 0.4 gray and a boss-layer color of 0.3, so the
			// boss appears darker than the rest.
			_ae.SetMasterColor(new Color(0.4f,0.4f,0.4f));
			_ae.SetLayerColor(ConvLayerIdx((int)eLayer.boss), new Color(0.3f,0.3f,0.3f));
		}
	}

	/// <summary>
	/// ルイアイコンのセット.
	/// </summary>
	public void SetRuiIcon(Sprite[] ruiIcon){

		if(ruiIcon == null){
			return;
		}

		// Only the first sprite is used. An empty array clears the layer, while null leaves the
		// layer unchanged.
		if(ruiIcon.Length > 0){
			// ルイが1つ以上の場合.
			_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.rui), ruiIcon[0]);
		}else{
			// ルイが0の場合.
			_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.rui), null);
		}
	}

	/// <summary>
	/// フレームセット.
	/// </summary>
	public void SetFrame(eFrame frame){
		// _changeSprite is indexed in eFrame order (0 silver, 1 gold, 2 rainbow); a value outside
		// the enum leaves the sprite null.
		Sprite sprite = null;
		switch(frame){
			case eFrame.silver:   sprite = _changeSprite[(int)eFrame.silver]; break;
			case eFrame.gold:     sprite = _changeSprite[(int)eFrame.gold];	  break;
			case eFrame.rainbow:  sprite = _changeSprite[(int)eFrame.rainbow];break;
		}
		_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.frame),sprite);
	}
	/// <summary>
	/// ドロップ確率のセット
	/// </summary>
	public void SetNo(int no){//※ドロップ確率の毎回基本０は非表示
		CguiNumberBase gui = _childInfo[(int)eChild.no].gui as CguiNumberBase;
		gui.SetValue(no,0);
		// The no layer shifts left 17.6 for each digit past the first; for 125 that is
		// (3-1)*22*0.8 = 35.2.
		float ofsx = ((float)(no.ToString().Length-1))*22.0f*0.8f;
		_ae.SetLayerPosition(ConvLayerIdx((int)eLayer.no), new Vector3(-ofsx,0.0f));
		// A count of 0 or below hides both the layer and the number child.
		if(no > 0){
			_ae.SetLayerActive(ConvLayerIdx((int)eLayer.no), true);
			_childInfo[(int)eChild.no].gui.Hide(false);
		}else if(no <= 0){
			_ae.SetLayerActive(ConvLayerIdx((int)eLayer.no), false);
			_childInfo[(int)eChild.no].gui.Hide(true);
		}
	}
	/// <summary>
	/// 表示開始.
	/// </summary>
	public override void Open(float time=0.0f){
		// 基底クラス.
		base.Open(time);
		_ae.SetLayerActive(ConvLayerIdx((int)eLayer.type),false);
		_ae.SetLayerActive(ConvLayerIdx((int)eLayer.kake),false);
		_ae.SetLayerActive(ConvLayerIdx((int)eLayer.item_val),false);
	}

	/// <summary>
	/// 初期化後.
	/// </summary>
	protected override void Begin(){
		// 基底クラス.
		base.Begin();
	}
}
