/*
 * Lists the emitter prefabs on disk and logs each one with its index, then creates a god object
 * from dummy parameters as a fixed subject. Run moves _fileNo through that file list with
 * wraparound, and the left and right cases destroy the current emitter.
 */
using UnityEngine;
using System.IO;

public class CviewerShot : CflowBase {
	private enum eState {
		non = -1,

		start,

		end
	}

	private eState _state;

	private int _fileNo;

	private FileInfo[] _fileInfo;

	private CshotEmitter _emitter;


	private int _objectID;

	[SerializeField]
	private CgameObjectRes _godRes;
	/// <summary>
	/// Created with 100 of 100 in Init. Setting passes it to CreateGod, so Init must have run
	/// first.
	/// </summary>
	private Cvalue _commonHp;

	[SerializeField]
	private Camera[] _camera;

	[SerializeField]
	private GameObject _target;

	private void SetState(eState state) {
		_state = state;
	}

	private void Setting() {
		FadeIn(0.25f);

		CwtsCtrl.SetCamera3D(_camera[0]);
		CwtsCtrl.InitCamera2D(2);
		CwtsCtrl.SetCamera2D(0, _camera[1]);
		CwtsCtrl.SetCamera2D(1, _camera[2]);

		_fileNo = 0;

		// Reads from the project's data folder on disk, so the list depends on that folder's
		// contents.
		DirectoryInfo directory = new DirectoryInfo(Application.dataPath+"/soraumi/prefabs/emitter");

		_fileInfo = directory.GetFiles("*.prefab");

		string info = string.Empty;

		for (int i = 0; i < _fileInfo.Length; i++) {
			info += "["+i+"]"+_fileInfo[i].Name+"\n";
		}

		Debug.Log(info);

		CgodParam godParam = Cserver.CreateGodDummyParam(1001, 1);
		CcharaParam charaParam = Cserver.CreateCharaDummyParam(1001, 1);
		CelementRes elementRes = null;
		// God ID 1001 at level 1. The object is placed 150 units below the origin and held in its
		// wait state.
		_objectID = CobjectManager.Instance.CreateGod(0, -1, ref godParam, ref charaParam, ref _godRes, ref elementRes, null, _commonHp, 0);

		Cgod obj = CobjectManager.Instance.GetObject(_objectID) as Cgod;

		if (obj != null) {
			obj.SetPosition(new Vector3(0.0f, -150.0f, 0.0f));

			obj.Wait();
		}

		SetState(eState.start);
	}

	protected override void Init() {
		_flowMgr.AttachFlow(eFlowList.viewer, this);

		_state = eState.non;

		_commonHp = new Cvalue();
		_commonHp.SetNow(100);
		_commonHp.SetMax(100);
	}

	protected override void Term() {
		_flowMgr.DetachFlow(eFlowList.viewer);
	}

	protected override void Begin() {
		Setting();
	}

	protected override void Run() {
		Cgod obj = CobjectManager.Instance.GetObject(_objectID) as Cgod;

		// With no god object, Run exits and nothing in the file index changes.
		if (obj == null) {
			return;
		}

		int stick = (int)CdebugMenu.eStick.non;

		switch (_state) {
		case eState.start:
			switch (stick) {
			case (int)CdebugMenu.eStick.curUp:
				// Back ten with wraparound: with 30 files, index 2 becomes -8 and then 22.
				if ((_fileNo -= 10) < 0) {
					_fileNo += _fileInfo.Length;
				}

				break;

			case (int)CdebugMenu.eStick.up:
				if (--_fileNo < 0) {
					_fileNo += _fileInfo.Length;
				}

				break;

			case (int)CdebugMenu.eStick.left:
			case (int)CdebugMenu.eStick.right:
				if (_emitter != null) {
					Destroy(_emitter.gameObject);
					_emitter = null;
				}

				break;

			case (int)CdebugMenu.eStick.down:
				if (++_fileNo >= _fileInfo.Length) {
					_fileNo -= _fileInfo.Length;
				}

				break;

			case (int)CdebugMenu.eStick.curDown:
				if ((_fileNo += 10) >= _fileInfo.Length) {
					_fileNo -= _fileInfo.Length;
				}

				break;
			}

			break;

		case eState.end:
			break;

		default:
			break;
		}
	}

	protected override void CalcGui() {
	}
}
