/*
 * Shows a boss model inside layer 0. SetBossID stores an asset file ID and a hide flag, and Run
 * builds the model from that asset on the first frame the asset can be loaded, tinting it dark
 * when hidden. DestroyModel removes the model, so a later Run builds it again.
 */
using System;
using UnityEngine;

public class CguiBsModel : CguiAe
{
	[Serializable]
	private enum eLayer
	{
		dummy = 0
	}

	private int _fileID;

	private bool _hide;

	private CmodelCtrl _model;

	private Sprite _sp;

	public Sprite Name
	{
		get
		{
			return _sp;
		}
	}

	public override void Wait()
	{
	}

	public override void Select()
	{
	}

	public override void Fix()
	{
	}

	public void SetBossID(int ID, bool hide)
	{
		_fileID = ID;
		_hide = hide;
	}

	public void SetBig(bool big)
	{
		if (big)
		{
			_ae.SetLayerScale(ConvLayerIdx(0), new Vector3(1.5f, 1.5f));
		}
		else
		{
			_ae.SetLayerScale(ConvLayerIdx(0), Vector3.one);
		}
	}

	public void DestroyModel()
	{
		// After DestroyImmediate, Unity's overloaded equality treats _model as null, so the next
		// Run with a nonzero _fileID loads the model again.
		if (!(_model == null))
		{
			UnityEngine.Object.DestroyImmediate(_model.gameObject);
			_sp = null;
		}
	}

	protected override void Run()
	{
		base.Run();
		// The model is built only once, and an ID of zero means there is nothing to show. If the
		// asset is not available yet, _model stays null and the next Run tries again.
		if (!(_model == null) || _fileID == 0)
		{
			return;
		}
		GameObject gameObject = CresourceManager.Instance.GetAsset(_fileID) as GameObject;
		if (!(gameObject != null))
		{
			return;
		}
		CmenuEnemyRes component = gameObject.GetComponent<CmenuEnemyRes>();
		_model = UnityEngine.Object.Instantiate(component.model);
		_model.SetScaleXY(new Vector3(420f, 420f));
		_sp = component.name;
		if (component.motion != null)
		{
			_model.SetAnimController(component.motion);
		}
		if (component.material != null)
		{
			_model.SetMaterial(component.material);
		}
		if (_hide)
		{
			_model.SetColor(new Color(0.1f, 0.1f, 0.1f, 1f));
		}
		_model.gameObject.transform.SetParent(_ae.GetLayer(ConvLayerIdx(0)).GetObject().transform, false);
		_model.SetPosition(new Vector3(0f, 0f, -5f));
		Play(0, 0f);
	}
}
