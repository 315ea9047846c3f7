/*
 * Shows enemy models one at a time for inspection. Setting sets up the cameras, caches every enemy
 * ID and selects the first entry after index 0 that CheckModel accepts. Run steps through that
 * list with wraparound; its cross case replaces the displayed object with the selected enemy. Each
 * Run call then reapplies the inspector radius, offset and scale to that object.
 */
using UnityEngine;
using System.Collections.Generic;

public class CviewerEnemy : CflowBase {
	private enum eState {
		non = -1,

		start,

		end
	}

	private eState _state;

	private int _enemyNo;

	/// <summary>
	/// Enemy IDs in data-table order; _enemyNo indexes this list, not the IDs themselves.
	/// </summary>
	private List<int> _enemyID;

	private int _loadID;

	private int _objectID;

	private int _captureNo;

	private int _captureSaveNo;

	[SerializeField]
	private Camera[] _camera;

	[SerializeField]
	private bool _target;

	[SerializeField]
	private float[] _radius;

	[SerializeField]
	private Vector3[] _offset;

	[SerializeField]
	private bool _hit = true;

	[SerializeField]
	private bool _gauge = true;

	[SerializeField]
	private float _bossScale = 2.0f;

	private void SetState(eState state) {
		_state = state;
	}

	private void Setting() {
		FadeIn(0.25f);

		CwtsCtrl.SetCamera3D(_camera[0]);
		CwtsCtrl.InitCamera2D(2);
		CwtsCtrl.SetCamera2D(0, _camera[1]);
		CwtsCtrl.SetCamera2D(1, _camera[2]);

		List<ZDS_TEnemyList> list = CdataTable.Instance.GetEnemyList();

		_enemyID = new List<int>();

		for (int i = 0; i < list.Count; i++) {
			_enemyID.Add(list[i].enemyID);
		}

		_enemyNo = 0;

		// Increments before testing, so index 0 is checked last: with 5 entries the order is 1, 2,
		// 3, 4, then 0.
		while (true) {
			if (++_enemyNo >= _enemyID.Count) {
				_enemyNo -= _enemyID.Count;
			}

			if (CheckModel(_enemyNo) == true) {
				break;
			}
		}

		_loadID = -1;
		_objectID = -1;

		_captureNo = 1;
		_captureSaveNo = 1;

		SetState(eState.start);
	}

	protected override void Init() {
		_flowMgr.AttachFlow(eFlowList.viewer, this);

		_state = eState.non;
	}

	protected override void Term() {
		_flowMgr.DetachFlow(eFlowList.viewer);
	}

	protected override void Begin() {
		Setting();
	}

	/// <summary>
	/// Accepts an entry whose data row exists and has a model; with _target off, rows that carry a
	/// material are rejected too.
	/// </summary>
	private bool CheckModel(int enemyNo) {
		bool ret = false;

		ZDS_TEnemyList data = CdataTable.Instance.GetEnemyList(_enemyID[enemyNo]);

		if (data != null) {
			if (data.model != null) {
				if (_target == true
				||  data.material == null) {
					ret = true;
				}
			}
		}

		return ret;
	}

	protected override void Run() {
		Cobject obj = CobjectManager.Instance.GetObject(_objectID);

		int stick = (int)CdebugMenu.eStick.non;

		switch (_state) {
		case eState.start:
			switch (stick) {
			// Steps back ten entries, wrapping by adding the count: with 25 entries, index 3
			// becomes -7 and then 18. It repeats until CheckModel accepts an entry.
			case (int)CdebugMenu.eStick.curUp:
				while (true) {
					if ((_enemyNo -= 10) < 0) {
						_enemyNo += _enemyID.Count;
					}

					if (CheckModel(_enemyNo) == true) {
						break;
					}
				}

				break;

			case (int)CdebugMenu.eStick.up:
				while (true) {
					if (--_enemyNo < 0) {
						_enemyNo += _enemyID.Count;
					}

					if (CheckModel(_enemyNo) == true) {
						break;
					}
				}

				break;

			case (int)CdebugMenu.eStick.cross:
				// Removes the previous enemy and closes the cost, status and marker displays
				// before the new enemy is created.
				if (_objectID != -1) {
					CobjectManager.Instance.DestroyObject(_objectID);

					CcostManager.Instance.CloseAll();
					CobjectStatus.Instance.CloseAll();
					CmarkerManager.Instance.CloseAll();

					_objectID = -1;
				}

				ZDS_TEnemyList enemyData = null;

				_loadID = _enemyID[_enemyNo];

				enemyData = CdataTable.Instance.GetEnemyList(_enemyID[_enemyNo]);

				if (enemyData != null) {
					CobjectManager.hit = _hit;
					CobjectManager.gauge = _gauge;

					string filepath = "game_"+enemyData.output;

					GameObject resource = Resources.Load<GameObject>(filepath);
					CgameObjectRes res = resource.GetComponent<CgameObjectRes>();

					CenemyParam prm = Cserver.CreateEnemyDummyParam(_enemyID[_enemyNo], 1);

					eEnemyType type;
					float scale = 1.0f;

					// The type comes from the output name. tar_ is tested before rare_, and only
					// the boss fallback is created at _bossScale instead of 1.0.
					if (enemyData.output.Contains("tar_") == true) {
						scale = 1.0f;
						type = eEnemyType.target;
					} else if (enemyData.output.Contains("rare_") == true) {
						scale = 1.0f;
						type = eEnemyType.rare;
					} else {
						scale = _bossScale;
						type = eEnemyType.boss;
					}

					Vector3[] position = new Vector3[]{Vector3.zero};
					int[] interval = new int[2];
					int[] parts = new int[]{};
					_objectID = CobjectManager.Instance.CreateBoss(ref prm, ref res, type, (int)eEnemyAction.wait, 0, 0.1f, position, scale, interval, Cenemy.eMoveType.order, parts, null, null, 0, -1, false);

					// Fetched again so that the block after the switch sizes the new object in
					// this same call.
					obj = CobjectManager.Instance.GetObject(_objectID);

					if (obj != null) {
						obj.SetActive(true);
					}
				}

				break;

			case (int)CdebugMenu.eStick.down:
				while (true) {
					if (++_enemyNo >= _enemyID.Count) {
						_enemyNo -= _enemyID.Count;
					}

					if (CheckModel(_enemyNo) == true) {
						break;
					}
				}

				break;

			case (int)CdebugMenu.eStick.curDown:
				while (true) {
					// Moves forward ten entries with wraparound: with 25 entries, index 20 becomes
					// 30 and then 5.
					if ((_enemyNo += 10) >= _enemyID.Count) {
						_enemyNo -= _enemyID.Count;
					}

					if (CheckModel(_enemyNo) == true) {
						break;
					}
				}

				break;
			}

			break;

		case eState.end:
			break;

		default:
			break;
		}

 		// Runs on every call while an object exists. The object receives copies of the inspector
 		// arrays, and _bossScale is applied whatever type was spawned.
 		if (obj != null) {
			if (_radius.Length > 0
			&&  _offset.Length > 0
			&&  _bossScale > 0.0f) {
				float[] radius = new float[_radius.Length];

				for (int i = 0; i < radius.Length; i++) {
					radius[i] = _radius[i];
				}

				Vector3[] offset = new Vector3[_offset.Length];

				for (int i = 0; i < offset.Length; i++) {
					offset[i] = _offset[i];
				}

				obj.SetRadius(radius);
				obj.SetRadiusOffset(offset);

				obj.SetScale(_bossScale);
			}
		}
	}

	protected override void CalcGui() {
		CmarkerManager.Instance.SetDraw(true);
	}
}
