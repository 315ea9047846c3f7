/*
 * Draws debug buttons that load, play, stop and unload sounds through two back ends:
 * CsoundPoolAndroid by handle and CsoundManager by index. Awake marks every _res slot with -1,
 * Start initializes both back ends, and OnDestroy unloads loaded handles before shutting both
 * down. GetSoundFilePath copies each clip's wav from streaming assets into the temp cache and
 * loads it from there.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class CsoundTest : MonoBehaviour {
	private struct sRes {
		public int playNo;
		public int resNo;
	}
	private string[] _debugMenu = new string[] {
		"Play",
		"Stop",
		"Load",
		"Unload",
		"Play",
		"Stop",
	};
	[SerializeField]
	private AudioClip[] _audioClip;
	/// <summary>
	/// One slot per clip: resNo is the pool handle and playNo the last play id, with -1 marking
	/// empty.
	/// </summary>
	private sRes[] _res;

	private IEnumerator GetSoundFilePath() {
		for ( int ii = 0; ii < _audioClip.Length; ii++ ) {
			string streamingPath = Application.streamingAssetsPath + "/" + _audioClip[ii].name + ".wav";

			WWW www = new WWW( streamingPath );
			yield return www;

			string cachePath = Application.temporaryCachePath + "/" + _audioClip[ii].name + ".wav";

			File.WriteAllBytes( cachePath, www.bytes );

			Debug.Log( cachePath );

			_res[ii].resNo = CsoundPoolAndroid.Load( cachePath );
		}
	}

	// Use this for initialization
	void Awake() {
		if ( null != _audioClip && 0 < _audioClip.Length ) {
			_res = new sRes[_audioClip.Length];

			for ( int i = 0; i < _res.Length; i++ ) {
				_res[i].resNo = -1;
				_res[i].playNo = -1;
			}
		}
	}
	void Start() {
		CsoundManager.Initialize( "system/soundMgr" );
		CsoundManager.Instance.AddResources( (int)CsoundManager.eResSheet.SE, _audioClip );

		CsoundPoolAndroid.Init( 32 );
	}

	void OnDestroy() {
		if ( null != _res ) {
			for ( int i = 0; i < _res.Length; i++ ) {
				if ( -1 != _res[i].resNo ) {
					CsoundPoolAndroid.Unload( _res[i].resNo );
				}
			}

			_res = null;
		}

		CsoundPoolAndroid.Term();

		CsoundManager.Instance.RemoveResources( (int)CsoundManager.eResSheet.SE, _audioClip );
	}

	void Update() {
	}

	void OnGUI() {
		int i;

		// サイズ
		float width = Screen.width * 0.2f;
		float height = Screen.height * 0.1f;

		float xofs = 0.0f;
		float yofs = 0.0f;
		int btnIdx = -1;

		// 表示
		for ( i = 0; i < _debugMenu.Length; i++ ) {
			if ( _debugMenu.Length >= 2 ) {
				// i/4 picks the column and i%4 the row, so buttons 0 to 3 form the first column
				// and 4 and 5 the second.
				xofs = (Screen.width * 0.25f) * ( i / 4 );
				yofs = (Screen.height * 0.1f) * (i % 4);
			}

			float labelOfs = Screen.width * 0.05f;

			// 項目表示
			GUIStyle s = "button";
			s.fontSize = (int)(height/3.0f);
			// Leaving the loop on the first clicked button leaves the remaining buttons undrawn
			// for this pass.
			if ( GUI.Button( new Rect( xofs+labelOfs, Screen.height * 0.15f + yofs, width, height ), _debugMenu[i], s ) ) {
				btnIdx = i;
				break;
			}
		}

		switch ( btnIdx ) {
			case 0:
				// Play and Stop act only on the first clip, and Play needs that clip loaded first.
				if ( _res[0].resNo != -1 ) {
					_res[0].playNo = CsoundPoolAndroid.Play( _res[0].resNo, false );
					Debug.Log( _res[0].playNo );
				}
				break;
			case 1:
				if ( _res[0].playNo != -1 ) {
					CsoundPoolAndroid.Stop( _res[0].playNo );
				}
				break;
			case 2:
				for ( i = 0; i < _audioClip.Length; i++ ) {
					if ( _res[i].resNo == -1 ) {
						string name = _audioClip[i].name.ToLower();
						// Loads from the raw resources by lowercase clip name and skips slots
						// already loaded; Unload resets slots to -1 so this can load them again.
						_res[i].resNo = CsoundPoolAndroid.LoadResource( "raw", name );
					}
				}
				break;
			case 3:
				for ( i = 0; i < _audioClip.Length; i++ ) {
					if ( _res[i].resNo != -1 ) {
						CsoundPoolAndroid.Unload( _res[i].resNo );
						_res[i].resNo = -1;
					}
				}
				break;
			case 4:
				_res[0].playNo = CsoundManager.Instance.Play( 0, false );
				break;
			case 5:
				if ( _res[0].playNo != -1 ) {
					CsoundManager.Instance.Stop( _res[0].playNo );
				}
				break;
		}
	}
}
