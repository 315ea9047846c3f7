using UnityEngine;

/// <summary>
/// カメラマネージャ
/// </summary>
public class CcameraManager : MonoBehaviour
{
	////////////////////////////////////////////////////////////////
	// メンバ変数
	////////////////////////////////////////////////////////////////

	// カメラマネージャ
	private static CcameraManager		_cameraMgr = null;				// カメラマネージャ

	// カメラ
	[SerializeField] private Ccamera[]			_camera;							// 背景・バトル

	////////////////////////////////////////////////////////////////
	// メンバ関数：マネージャ関連
	////////////////////////////////////////////////////////////////

	/// <summary>
	/// 取得：インスタンス
	/// </summary>
	/// <returns></returns>
	public static	CcameraManager	Instance
	{
		get
		{
			return _cameraMgr;
		}
	}
		
	/// <summary>
	/// 取得：カメラIDを指定して実体を呼び出すメソッド
	/// </summary>
	/// <param name="cameraNo"></param>
	/// <returns></returns>
	public Ccamera	GetCamera(eCamera cameraNo)
	{
		// The array is ordered by eCamera; both bg and battle must be set.
		return _camera[ (int)cameraNo ];
	}

	////////////////////////////////////////////////////////////////
	// メンバ関数
	////////////////////////////////////////////////////////////////

	/// <summary>
	/// カメラを揺らす
	/// </summary>
	/// <param name="height"></param>
	/// <param name="cycle"></param>
	/// <param name="time"></param>
	public void		Shake(float height, float cycle, float time)
	{
		// Both cameras shake together so the background and the battle stay aligned.
		_camera[ (int)eCamera.bg ].Shake(height, cycle, time);
		_camera[ (int)eCamera.battle ].Shake(height, cycle, time);
	}

	/// <summary>
	/// カメラをプレイヤーに寄る
	/// </summary>
	/// <param name="tpos"></param>
	/// <param name="time"></param>
	public void MoveTarget(Vector3 tpos, float time)
	{
		_camera[(int)eCamera.battle].MoveTarget(tpos, time);
	}

	public void ClearTarget(float time)
	{
		_camera[(int)eCamera.battle].ClearTarget(time);
	}

	/// <summary>
	/// カメラを移動する
	/// </summary>
	/// <param name="xx"></param>
	public void	MoveX( float xx)
	{
		_camera[ (int)eCamera.battle ].MoveX(xx);
	}

	public void MoveY(float yy)
	{
		_camera[(int)eCamera.battle].MoveY(yy);
	}

	/// <summary>
	/// ズーム（背景は白紙状態）
	/// </summary>
	/// <param name="cameraNo"></param>
	/// <param name="zoom"></param>
	public void SetZoom(eCamera cameraNo, float zoom)
	{
		_camera[ (int)cameraNo ].SetZoom(zoom);
	}

	/// <summary>
	/// 演出を一時停止する
	/// </summary>
	/// <param name="pause"></param>
	public void	SetPause(bool pause)
	{
		for(int i = 0; i < _camera.Length; i++)
		{
			_camera[ i ].SetPause(pause);
		}
	}

	/// <summary>
	/// 演出速度を設定
	/// </summary>
	/// <param name="speed"></param>
	public void SetSpeed(float speed)
	{
		for(int i = 0; i < _camera.Length; i++)
		{
			_camera[i].SetSpeed(speed);
		}

	}

	////////////////////////////////////////////////////////////////
	// メンバ関数
	////////////////////////////////////////////////////////////////

	/// <summary>
	/// Awake
	/// </summary>
	void Awake()
	{
		// 作成済みの場合
		if(_cameraMgr != null)
		{
			Debug.LogWarning("CcameraManagerは複数作成できません");
			return;
		}
		_cameraMgr		= this;
	}

	/// <summary>
	/// OnDestroy
	/// </summary>
	void OnDestroy ()
	{
		// インスタンスを解放
		if(_cameraMgr == this) _cameraMgr = null;
	}

	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start()
	{
		
	}

	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update()
	{
		
	}
}
