/*
 * Builds one list button from several parts. Font objects hold the number, title and two condition
 * lines. AE layers hold six element icons, frame, stamp, mode and rui mark. Child animations cover
 * the key, info, new icon, campaign, and the boss icon in looping or waiting form. Setters change
 * layers or children at once and also record _hide flags, which Open re-applies. GetPlayBack
 * methods read animation positions that callers pass back through SetKeyAnim, SetBossAnim or
 * SetBossInfo to keep several buttons in step. SetLock switches between the locked and normal
 * layouts and gates the key animation.
 */
using mtTween;
using prironor.ae;

using UnityEngine;

//===========================================================================
//
//! ボタン
//
//===========================================================================
public class CguiIkBtnIkesu : CguiCoMnButton {
	private enum eChild {
		key = 0,
		info,
		new_icon,
		campaign,
		boss_loop,
		boss_wait,
	}
	
	private enum eFont {
		num = 0,
		title,
		terms1,
		terms2,
	}

	/// <summary>
	/// Element layers take indices 0 to 5, so an element index is used directly as a layer index;
	/// frame follows at 6.
	/// </summary>
	private enum eLayer {
		element_begin	= 0,
		element_end		= 5,
		frame,
		stamp,
		frame2,
		mode,
		terms1,
		terms2,
		rui
	}

	/// Area silhouette state (CbossStatus phase) whose boss icon is drawn dark: 0, not yet revealed.
	public enum eBossIcon {
		small	= 0,
	}

   	public enum eStamp {
		non		= -1, 
		start	= 0,
		parfect,
		clear,
	}
	
	/// <summary>
	/// mode and solo share the value 3, so SetMode adds the mode to that index: mode 0 picks solo
	/// and 1 picks multi. start, parfect and clear match the eStamp values, which SetStamp uses as
	/// indices.
	/// </summary>
	private enum eTex {
		start	= 0,
		parfect,
		clear,
		mode,
		solo	= 3,
		multi,
		limit,
		solo_limit,
		multi_limit,
	}

	private Sprite		_normal;
	private Sprite		_lock;

	private const int 	cElementNum = 6;
	/// <summary>
	/// Visibility wanted for each child, applied by Open; Init sets the defaults.
	/// </summary>
	private bool		_hideInfo;
	private bool		_hideNew;
	private bool		_hideCampaign;
	private bool		_hideBoss;
	private bool		_hideKey;

	/// <summary>
	/// _playInfo records that the info animation is running, so SetBossInfo won't restart it and
	/// SetBossAnim leaves boss_loop alone. _playKey is set while locked and enables SetKeyAnim.
	/// </summary>
	private bool		_playInfo;
	private bool		_playKey;

	public CguiIkBtnIkesu() {

	}

	/// <summary>
	/// Fills font objects 2 and 3, the two condition lines. Missing entries become empty text, and
	/// extras are ignored.
	/// </summary>
	public void SetTerms(params string[] terms) {
        for(int i = 0; i < 2; i++) {
			string txt = string.Empty;
			if(i < terms.Length) {
				txt = terms[i];
			}
			CfontObject fontObj = _fontCtrl.GetFontObject(2 + i);
			fontObj.SetText(txt);
		}
	}

	public void SetBoardSprite(Sprite sp1, Sprite sp2) {
		_normal = sp1;
		_lock = sp2;
	}

	/// <summary>
	/// Also toggles both boss icon children, which have buttons of their own.
	/// </summary>
	public void SetBtnEnable(bool enable) {
		_buttonCtrl.SetBtnEnable(enable);
		_childInfo[(int)eChild.boss_loop].gui.GetButtonCtrl().SetBtnEnable(enable);
		_childInfo[(int)eChild.boss_wait].gui.GetButtonCtrl().SetBtnEnable(enable);
	}
	
	public float GetPlayBackPosInfo() {
		CguiAe info  = (CguiAe)_childInfo[(int)eChild.info].gui;
		CmtAEController ae = (CmtAEController)info.GetAe();
		return ae.PlaybackPos;
	}

	public float GetPlayBackPosKey() {
		CguiAe key  = (CguiAe)_childInfo[(int)eChild.key].gui;
		CmtAEController ae = (CmtAEController)key.GetAe();
		return ae.PlaybackPos;
	}

	public float GetPlayBackPosBoss() {
		CguiAe boss  = (CguiAe)_childInfo[(int)eChild.boss_loop].gui;
		CmtAEController ae = (CmtAEController)boss.GetAe();
		return ae.PlaybackPos;
	}

	/// <summary>
	/// With isInfo, the info animation starts once at backPos and the waiting boss replaces the
	/// looping one. Without it, the info hides and the looping boss plays again.
	/// </summary>
	public void SetBossInfo(bool isInfo, float backPos) {
		CguiAe boss  = (CguiAe)_childInfo[(int)eChild.info].gui;
		if(isInfo) {
			if(!_playInfo) {
				boss.Hide(false);
				boss.Play(0, true, backPos);
				_playInfo = true;
			}

			_childInfo[(int)eChild.boss_loop].gui.Hide(true);
			_childInfo[(int)eChild.boss_wait].gui.Hide(false);
			_childInfo[(int)eChild.boss_wait].gui.Play(1);
		} else {
			boss.Hide(true);
			_playInfo = false;
			_childInfo[(int)eChild.boss_wait].gui.Hide(true);
			_childInfo[(int)eChild.boss_loop].gui.Hide(false);
			_childInfo[(int)eChild.boss_loop].gui.Play(0);
		}

		_hideInfo = !isInfo;
	}

	/// <summary>
	/// The icon is shown only when the entry is new and unlocked.
	/// </summary>
	public void SetNewIcon(bool isNew, bool isLock) {
		CguiAe ni = (CguiAe)_childInfo[(int)eChild.new_icon].gui;
		if(isNew && isLock == false) {
			ni.Hide(false);
			ni.Open();
		} else {
			ni.Hide(true);
		}

		_hideNew = !isNew;
	}

	public void SetCampaign(bool isCampaign, Sprite sp) {
		CguiIkCampaign campaign = (CguiIkCampaign)_childInfo[(int)eChild.campaign].gui;
		if(isCampaign) {
			campaign.Hide(false);
			campaign.Play(0);
		} else {
			campaign.Hide(true);
		}
		_hideCampaign = !isCampaign;
	}

	/// <summary>
	/// -1 means no campaign. Only the flag changes, so visibility follows at the next Open.
	/// </summary>
	public void SetCampaign(int campaignType, int value) {
		_hideCampaign = (campaignType == -1);		// 無しのときは非表示
	}
	
	/// <summary>
	/// A negative mode hides the mode layer.
	/// </summary>
	public void SetMode(int mode) {
		bool active = (mode >= 0);
		_ae.SetLayerActive(ConvLayerIdx((int)eLayer.mode), active);
		if(active) {
			_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.mode), _changeSprite[(int)eTex.mode + mode]);
		}
	}

	public void SetBossIcon(Sprite sp, bool view) {
		 CguiIkIcnBoss boss_wait = (CguiIkIcnBoss)_childInfo[(int)eChild.boss_wait].gui;
		 boss_wait.SetSprite(sp,view);
		 CguiIkIcnBoss boss_loop = (CguiIkIcnBoss)_childInfo[(int)eChild.boss_loop].gui;
		 boss_loop.SetSprite(sp,view);
	}

	
	//-------------------------------------------------------------------------
	//
	//! 三四のマーク
	//
	//-------------------------------------------------------------------------
	public void SetRuiIcon(Sprite sp) {
		_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.rui), sp);
	}

	public void SetElement(int[] element) {
	}

	/// <summary>
	/// idx is both the element index and the layer index (0 to 5); a null sprite hides the layer.
	/// </summary>
	public void SetElement(int idx, Sprite sp) {
		if(sp != null) {
			_ae.SetLayerActive(ConvLayerIdx(idx), true);
			_ae.SetLayerSprite(ConvLayerIdx(idx), sp);
		} else {
			_ae.SetLayerActive(ConvLayerIdx(idx), false);
		}
	}

	public void SetElementHide() {
		for(int i = 0; i < cElementNum; i++) {
			_ae.SetLayerActive(ConvLayerIdx(i), false);
		}
	}

	//-------------------------------------------------------------------------
	//
	//! ロック状態にする
	//
	//-------------------------------------------------------------------------
	public void SetLock(bool isLock) {
		// Locked layout: lock frame, boss icons hidden and unpressable, key shown, stamp and
		// second frame off, title cleared.
		if(isLock) {
			_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.frame), _lock);
			_hideBoss = true;
			int[] element = {-1, -1, -1, -1, -1, -1};
			SetElement(element);
			CguiIkIcnBoss boss_loop = (CguiIkIcnBoss)_childInfo[(int)eChild.boss_loop].gui;
			boss_loop.Hide(true);
			boss_loop.GetButtonCtrl().SetBtnEnable(false);
			CguiIkIcnBoss boss_wait = (CguiIkIcnBoss)_childInfo[(int)eChild.boss_wait].gui;
			boss_wait.Hide(true);
			boss_wait.GetButtonCtrl().SetBtnEnable(false);
			_childInfo[(int)eChild.key].gui.Hide(false);
			SetStamp(eStamp.non);
			_ae.SetLayerActive(ConvLayerIdx((int)eLayer.frame2), false);
			CfontObject fontObj = _fontCtrl.GetFontObject((int)eFont.title);
			fontObj.SetText(string.Empty);
		} else {
			// Unlocking re-enables the boss buttons but leaves their visibility to the next Open,
			// and leaves the title to SetTitle.
			_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.frame), _normal);
			_hideBoss = false;
			CguiIkIcnBoss boss_loop = (CguiIkIcnBoss)_childInfo[(int)eChild.boss_loop].gui;
			boss_loop.GetButtonCtrl().SetBtnEnable(true);
			CguiIkIcnBoss boss_wait = (CguiIkIcnBoss)_childInfo[(int)eChild.boss_wait].gui;
			boss_wait.GetButtonCtrl().SetBtnEnable(true);
			_childInfo[(int)eChild.key].gui.Hide(true);
			_ae.SetLayerActive(ConvLayerIdx((int)eLayer.frame2), true);
		}
		
		// The two condition layers show only while locked.
		_ae.SetLayerActive(ConvLayerIdx((int)eLayer.terms1), isLock);
		_ae.SetLayerActive(ConvLayerIdx((int)eLayer.terms2), isLock);
		_hideKey = !isLock;
		_playKey = isLock;
	}
	
	public void SetTitle(string title) {
		CfontObject fontObj = _fontCtrl.GetFontObject((int)eFont.title);
		fontObj.SetText(title);
		float fontSize = 30.0f;
		Vector2 ofs = new Vector2(2,2);
		// Titles of 13 or more characters shrink so that size times length stays 360. For example,
		// 18 characters give size 20 and a shadow offset of 2 * 12 / 18, about 1.33. At 12
		// characters, 360 / 12 equals the default 30.
		if(title.Length >= 13) {
			fontSize  = 360.0f / title.Length;
			ofs = ofs * 12 / title.Length;
		}
		fontObj.SetFontSize(fontSize); 
		fontObj.SetShadowOffset(ofs); 
		fontObj.SetOutlineOffset(ofs); 
	}

	public void SetStamp(eStamp stamp) {
		if(stamp == eStamp.non) {
			_ae.SetLayerActive(ConvLayerIdx((int)eLayer.stamp), false);
		} else {
			 _ae.SetLayerActive(ConvLayerIdx((int)eLayer.stamp), true);
			 // The eStamp value indexes _changeSprite directly.
			 _ae.SetLayerSprite(ConvLayerIdx((int)eLayer.stamp), _changeSprite[(int)stamp]);
		}
	}

	public void SetIkesuNumber(int val) {
		CfontObject fontObj = _fontCtrl.GetFontObject((int)eFont.num);
		if(fontObj != null) {
			string str = "第";
			// The number is zero-padded to four digits between fixed prefix and suffix text; 7
			// becomes 0007.
			str += string.Format("{0:0000}", val);
			str += "号イケス";
        	fontObj.SetAnchor(eFontAnchor.ml);
        	fontObj.SetFontSize(20);
			fontObj.SetText(str);
		}
	}

	public void SetIkesuName(string name) {
		// Writes the same font object as SetIkesuNumber, so whichever runs last is shown.
		CfontObject fontObj = _fontCtrl.GetFontObject((int)eFont.num);
		if(fontObj != null) {
        	fontObj.SetAnchor(eFontAnchor.ml);
        	fontObj.SetFontSize(20);
			fontObj.SetText(name);
		}
	}

	public void SetTime(int time) {
	}

	/// <summary>
	/// Does nothing unless SetLock(true) enabled the key animation.
	/// </summary>
	public void SetKeyAnim(float playBackPos) {
		if(_playKey) {
			_childInfo[(int)eChild.key].gui.Play(0, true, playBackPos);
		}
	}
	
	/// <summary>
	/// Skipped while the info animation is showing, since boss_loop is hidden then.
	/// </summary>
	public void SetBossAnim(float playBackPos) {
		if(!_playInfo) {
			_childInfo[(int)eChild.boss_loop].gui.Play(0, true, playBackPos);
		}
	}

	/// <summary>
	/// Applies the visibility recorded by the setters after the base Open.
	/// </summary>
	public override void Open(float time = 0) {
		base.Open(time);
		
		CguiAe info  = (CguiAe)_childInfo[(int)eChild.info].gui;
		info.Hide(_hideInfo);
		CguiAe ni = (CguiAe)_childInfo[(int)eChild.new_icon].gui;
		ni.Hide(_hideNew);
		CguiAe campaign = (CguiAe)_childInfo[(int)eChild.campaign].gui;
		campaign.Hide(_hideCampaign);
		
		CguiAe boss_loop = (CguiAe)_childInfo[(int)eChild.boss_loop].gui;
		boss_loop.Hide(_hideBoss);
		CguiAe boss_wait = (CguiAe)_childInfo[(int)eChild.boss_wait].gui;
		boss_wait.Hide(_hideBoss);
		_childInfo[(int)eChild.key].gui.Hide(_hideKey);
	}
	
	//-------------------------------------------------------------------------
	//
	//! オーバーライド
	//
	//-------------------------------------------------------------------------
	protected override void Init() {
		base.Init();
		_hideBoss = false;
		_hideCampaign = true;
		_hideInfo = false;
		_hideNew = false;
		_hideKey = false;
	}
	//-------------------------------------------------------------------------
	//
	//! オーバーライド
	//
	//-------------------------------------------------------------------------
	protected override void Begin() {
		base.Begin();
		// The title and both condition lines share the same outline and shadow styling; the
		// condition lines use size 18.
		CfontObject fontObj = _fontCtrl.GetFontObject((int)eFont.title);
		fontObj.SetAnchor(eFontAnchor.ml);
      	fontObj.SetOutline(true);
      	fontObj.SetOutlineColor(new Color(0xb9/255.0f, 0x00/255.0f, 0xdb/255.0f));
      	fontObj.SetShadow(true);
      	fontObj.SetShadowColor(new Color(0, 0, 0.5f, 0.5f));

		fontObj = _fontCtrl.GetFontObject((int)eFont.terms1);
		fontObj.SetAnchor(eFontAnchor.ml);
      	fontObj.SetOutline(true);
      	fontObj.SetOutlineColor(new Color(0xb9/255.0f, 0x00/255.0f, 0xdb/255.0f));
      	fontObj.SetShadow(true);
      	fontObj.SetShadowColor(new Color(0, 0, 0.5f, 0.5f));
		fontObj.SetFontSize(18);

		fontObj = _fontCtrl.GetFontObject((int)eFont.terms2);
		fontObj.SetAnchor(eFontAnchor.ml);
      	fontObj.SetOutline(true);
      	fontObj.SetOutlineColor(new Color(0xb9/255.0f, 0x00/255.0f, 0xdb/255.0f));
      	fontObj.SetShadow(true);
      	fontObj.SetShadowColor(new Color(0, 0, 0.5f, 0.5f));
		fontObj.SetFontSize(18);
		
		// Element layers start hidden until SetElement supplies sprites.
		for(int i = 0; i < cElementNum; i++) {
			_ae.SetLayerActive(ConvLayerIdx(i), false);
		}
	}
}
