using UnityEngine;

/// <summary>
/// A character reaction: its motions (each with a face and a body motion, lip sync and a lottery
/// rate for a state), one voice per motion, the touch pads that start states and the display
/// scale. A state value indexes an 8-slot pad table, so states are 0 to 7.
/// </summary>
public class CmotionRes : MonoBehaviour
{
	public enum eState
	{
		defaultt	= 0,	// 待機
		move		= 1,	// 移動
		greet		= 2,	// 挨拶
		motivation	= 3,	// やる気
		hand		= 7,	// 手タッチ
	}

	[System.Serializable]
	public class CmotionInfo
	{
		public eState		state;
		public int			rate;		// 抽選の重み
		public TextAsset	faceMot;
		public TextAsset	bodyMot;
		public string		mouthForm;	// 口パク
		public float		mouthSpeed;
		public float[]		mouthTime;
	}

	[System.Serializable]
	public class CpadInfo
	{
		public CbuttonCtrl	pad;
		public eState		state;
	}

	[SerializeField] private CmotionInfo[]			_motionInfo;
	[SerializeField] private CsoundResourcesCri		_sound;		// motion順のボイス
	[SerializeField] private CpadInfo[]				_padInfo;
	[SerializeField] private Vector3				_scale = Vector3.one;

	public CmotionInfo[] GetMotionInfo()
	{
		return _motionInfo;
	}

	public int GetMotInfoCount()
	{
		return (_motionInfo != null) ? _motionInfo.Length : 0;
	}

	public CpadInfo[] GetPadInfo()
	{
		return _padInfo;
	}

	public int GetPadInfoCount()
	{
		return (_padInfo != null) ? _padInfo.Length : 0;
	}

	public Vector3 GetScale()
	{
		return _scale;
	}

	// null when the motion has no voice
	public CsoundResourcesCri.Cres GetSoundRes(int motionNo)
	{
		if(_sound == null || _sound.res == null || motionNo < 0 || motionNo >= _sound.res.Length) {
			return null;
		}
		return _sound.res[motionNo];
	}
}
