/*
 * Fills and opens a display of six material icons, a character panel and two guardian-god
 * pictures, each held as a child GUI at a fixed index in _childInfo. Callers set sprites and text
 * through the Set methods, which cast the matching child and hand the value on. SetItemIcon also
 * records each icon in _itemIcon, which Init creates with every slot empty. Open uses that record
 * to hide every material slot that never got a sprite, and it starts the character child's open
 * animation near its end.
 */
using UnityEngine;

public class CguiTrCmnDspEffect : CguiAe
{
	//	子供IDリスト
	//上のIDに依存しているため注意！！！
	private enum eChild
	{
		/// <summary>
		/// Material slots are children 0 to 5. endItem and itemNum share the value 6 with chara, so
		/// the range check in SetItemIcon stops just before the character child.
		/// </summary>
		beginItem = 0,				//各素材の項目開始インデックス
		item01 = 0,					//素材１
		item02 = 1,					//素材２
		item03 = 2,					//素材３
		item04 = 3,					//素材４
		item05 = 4,					//素材５
		item06 = 5,					//素材６
		endItem = 6,				//各素材の項目終了インデックス
		itemNum = 6,				//各素材の項目数

		chara = 6,					//キャラ
		god01 = 7,					//守護神１
		god02 = 8,					//守護神２
		num					//子供の数
	}
	
	//	素材レイヤーIDリスト
	private enum eItemLayer
	{
		item01,					//素材１
		item02,					//素材２
		num,					//レイヤーの数
	}
	
	//	自身のレイヤーIDリスト
	private enum eLayer
	{
		effDummy,					//エフェクトダミー画像レイヤー
	}
	
	private Sprite[] _itemIcon;
	
	public void SetGodSprite(Sprite spr){
		// Both god children get the same sprite.
		CguiCoGodPic godA = (CguiCoGodPic)_childInfo[(int)(eChild.god01)].gui;
		godA.SetSprite(spr);
		godA = (CguiCoGodPic)_childInfo[(int)(eChild.god02)].gui;
		godA.SetSprite(spr);
	}
	
	public void SetCharaName(string name){
		CguiTrCmnPtDspChara charaA = (CguiTrCmnPtDspChara)_childInfo[(int)(eChild.chara)].gui;
		charaA.SetCharaName(name);
	}
	
	public void SetCharaElement(Sprite element){
		CguiTrCmnPtDspChara charaA = (CguiTrCmnPtDspChara)_childInfo[(int)(eChild.chara)].gui;
		charaA.SetElement(element);
	}
	
	public void SetCharaSprite(Sprite spr){
		CguiTrCmnPtDspChara charaA = (CguiTrCmnPtDspChara)_childInfo[(int)(eChild.chara)].gui;
		charaA.SetCharaSprite(spr);
	}
	
	public void SetCharaFrame(Sprite frame){
		CguiTrCmnPtDspChara charaA = (CguiTrCmnPtDspChara)_childInfo[(int)(eChild.chara)].gui;
		charaA.SetFrame(frame);
	}
	
	public void SetItemIcon(int index,Sprite spr,long itemID){
		
		// An index outside 0 to 5 is ignored, so 6 never reaches the character child.
		if( ( index < (int)(eChild.beginItem) ) 
		  ||( index >= (int)(eChild.endItem) ) ){
			return;
		}
		// Recorded here so Open can tell which slots have an icon.
		_itemIcon[index] = spr;
		CguiChangeSprite itemA = (CguiChangeSprite)_childInfo[index].gui;
		// The same sprite and item ID go to both layers of the slot.
		CmenuUtility.SettingTexOffsetItem( itemA.GetLayer((int)(eItemLayer.item01)),spr,(int)itemID,1.0f,1.0f );
		CmenuUtility.SettingTexOffsetItem( itemA.GetLayer((int)(eItemLayer.item02)),spr,(int)itemID,1.0f,1.0f );
	}

	public override void Open( float time = 0.0f ){
		base.Open(time);
		// Child 6 is eChild.chara. The start frame is one less than what GetAnimFrame reports for
		// the open animation, so it starts at that animation's end.
		CguiAe charaA = (CguiAe)_childInfo[6].gui;
		charaA.Play(charaA.GetOpenIndex(),false,(float)charaA.GetAe().GetAnimFrame(charaA.GetOpenIndex())-1,false);
		
		// _itemIcon keeps its values across Opens, so a slot set once stays visible until Init
		// creates a new array.
		for( int i = 0; i < (int)(eChild.itemNum); i++  ){
			//アイテムアイコンがt空の場合は表示をオフにする
			_childInfo[i].gui.Hide(_itemIcon[i]==null);
		}
	}
	
	protected override void Init(){
		base.Init();
		_itemIcon = new Sprite[(int)(eChild.itemNum)];
		for(int i = 0; i < _itemIcon.Length; i++){
			_itemIcon[i] = null;
		}
	}
}
