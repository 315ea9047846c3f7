/*
 * Lists the skill prefabs whose names start with SKILL_GUA and logs each one with its index. Run
 * moves _fileNo through that list with wraparound, and the cross case destroys the current skill
 * GUI.
 */
using UnityEngine;
using System.IO;

public class CviewerSkill : CflowBase {
	private enum eState {
		non = -1,

		start,

		end
	}

	private eState _state;

	private int _fileNo;

	private FileInfo[] _fileInfo;

	private CguiSkill _skillGui;

	private void SetState(eState state) {
		_state = state;
	}

	private void Setting() {
		FadeIn(0.25f);

		_fileNo = 0;

		DirectoryInfo directory = new DirectoryInfo(Application.dataPath+"/soraumi/prefabs/skill");

		// Only names matching SKILL_GUA*.prefab are listed, so other skill prefabs are left out of
		// the index.
		_fileInfo = directory.GetFiles("SKILL_GUA*.prefab");

		string info = string.Empty;

		for (int i = 0; i < _fileInfo.Length; i++) {
			info += "["+i+"]"+_fileInfo[i].Name+"\n";
		}

		Debug.Log(info);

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

	protected override void Run() {
		int stick = (int)CdebugMenu.eStick.non;

		switch (_state) {
		case eState.start:
			switch (stick) {
			case (int)CdebugMenu.eStick.curUp:
				// Back ten with wraparound: with 30 files, index 4 becomes -6 and then 24.
				if ((_fileNo -= 10) < 0) {
					_fileNo += _fileInfo.Length;
				}

				break;

			case (int)CdebugMenu.eStick.up:
				if (--_fileNo < 0) {
					_fileNo += _fileInfo.Length;
				}

				break;

			case (int)CdebugMenu.eStick.cross:
				// Destroys the GUI's game object and clears the reference.
				if (_skillGui != null) {
					Destroy(_skillGui.gameObject);
					_skillGui = null;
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
