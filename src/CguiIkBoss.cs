/*
 * Shows a boss detail panel made of a back button and a CguiGtBossAll child, which receives the
 * name, gold rates, element icons and a 3D model. Element icons are re-read from the loader on
 * every Run. The model is instantiated from its resource on the first Run in which the asset is
 * available. SetElement(int, int[]) must be called before Run, which reads _element unguarded, and
 * SetBlack must be called before the model is built.
 */
using mtTween;
using UnityEngine;

public class CguiIkBoss : CguiAe {
	private enum eChild {
		back = 0,
		boss,
	}


	private int			_fileID;
	private int			_ikesuIdx;
	private int[]		_element;
	private bool		_black;
	private CmodelCtrl	_model;

	public CguiIkBoss() {

	}

	public void SetModel(CmodelCtrl ctrl) {
		CguiGtBossAll all = (CguiGtBossAll)_childInfo[(int)eChild.boss].gui;
		all.SetModel(ctrl);
	}
	
	public void SetModelID(int fileID) {
		_fileID = fileID;
	}
	
	public void SetBlack(bool black) {
		_black =black;
	}

	/// <summary>
	/// Unity compares a destroyed object equal to null, so with _fileID cleared, Run builds no new
	/// model until SetModelID supplies another id.
	/// </summary>
	public void Unload() {
		if(_model != null) {
			GameObject.DestroyImmediate(_model.gameObject);
		}
		if(_fileID != 0) {
			CresourceManager.Instance.Unload(_fileID);
			_fileID = 0;
		}
	}
	
	public void SetElement(int ikesuIdx, int[] element) {
		_ikesuIdx = ikesuIdx;
		_element = element;
	}
	
	public void SetElement(int idx, Sprite sp) {
		CguiGtBossAll all = (CguiGtBossAll)_childInfo[(int)eChild.boss].gui;
		all.SetElement(idx, sp);
	}
	
	public void SetName(string str) {
		CguiGtBossAll all = (CguiGtBossAll)_childInfo[(int)eChild.boss].gui;
		all.SetName(str);
	}
	
	public void SetGoldRate(float[] goldRate) {
		CguiGtBossAll all = (CguiGtBossAll)_childInfo[(int)eChild.boss].gui;
		all.SetGoldRate(goldRate);
	}

	public override void Open(float time = 0) {
		base.Open(time);
		_childInfo[(int)eChild.back].gui.Hide(true);
	}

	//-------------------------------------------------------------------------
	//
	//! オーバーライド
	//
	//-------------------------------------------------------------------------
	protected override void Begin() {
		base.Begin();
		
		// back is the only button, registered with id 0.
		_menuCtrl.InitSetBtnNum(1);
		_menuCtrl.SetBtnInfo(0, _childInfo[(int)eChild.back].gui.GetButtonCtrl(), (int)eChild.back);
	}
	//-------------------------------------------------------------------------
	//
	//! オーバーライド
	//
	//-------------------------------------------------------------------------
	protected override void Run() {
		base.Run();
		
		CguiGtBossAll all = (CguiGtBossAll)_childInfo[(int)eChild.boss].gui;

		// Each entry that is not -1 takes asset i + 1 from the _ikesuIdx set. For example, {3, -1}
		// fills slot 0 with asset 1 and clears slot 1.
		for(int i = 0; i < _element.Length; i++) {
			if(_element[i] != -1) {
				Sprite sp = (Sprite)CloadManager.Instance.GetAsset(_ikesuIdx, i + 1);
				all.SetElement(i, sp);
			} else {
				all.SetElement(i, null);
			}
		}
		if(_model == null && _fileID != 0) {
			GameObject o = (GameObject)CresourceManager.Instance.GetAsset(_fileID);
			if(o != null) {
				CmenuEnemyRes bossRes = (CmenuEnemyRes) o.GetComponent<CmenuEnemyRes>();
				_model = (CmodelCtrl)Instantiate(bossRes.model);
				_model.SetScaleXY(new Vector3(350.0f, 350.0f));
				if(bossRes.motion != null) {
					_model.SetAnimController(bossRes.motion);
				}
				if(bossRes.material != null) {
					_model.SetMaterial(bossRes.material);
				}
				// The tint is applied only at creation, so later SetBlack calls don't change an
				// existing model.
				if(_black) {
					_model.SetColor(new Color(0.1f, 0.1f, 0.1f, 1));
				}
				SetModel(_model);
			}
		}
	}

}
