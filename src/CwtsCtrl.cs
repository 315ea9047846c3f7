using UnityEngine;

public class CwtsCtrl : MonoBehaviour {

	/// 2D screens registered with SetCamera2D: min is the lower one (0).
	public enum eLayer {
		min = 0,
	}

	//-------------------------
	//--- メンバ変数		---
	//-------------------------
	private	static Camera		_cam3D;
	private	static Camera[]		_cam2D;

	/*==========================================================================*/
	/*!
	 *	@brief	コンストラクタ
	 */
	/*==========================================================================*/
	public CwtsCtrl() {
	}

	/*==========================================================================*/
	/*!
	 *	@brief	3DのCameraを登録する
	 *	@param	cam3D			3DのCamera
	 */
	/*==========================================================================*/
	public static void SetCamera3D(Camera cam3D) {
		_cam3D = cam3D;
	}

	/*==========================================================================*/
	/*!
	 *	@brief	2D画面のCamera登録領域を初期化する
	 *	@param	cameraCount		2Dカメラの数
	 */
	/*==========================================================================*/
	public static void InitCamera2D(int cameraCount) {
		// Every slot starts empty, and a slot must be filled by SetCamera2D before it is used in
		// any conversion.
		_cam2D = new Camera[cameraCount];
		for(int i=0; i<_cam2D.Length; i++) {
			_cam2D[i] = null;
		}
	}

	/*==========================================================================*/
	/*!
	 *	@brief	2D画面のCameraを登録する
	 *	@param	cameraNo		登録するカメラのID
	 *	@param	cam2D			2Dのカメラ
	 */
	/*==========================================================================*/
	public static void SetCamera2D(int cameraNo, Camera cam2D) {
		// cameraNo must lie below the count passed to InitCamera2D.
		_cam2D[cameraNo] = cam2D;
	}



	//----------------------------------------------------------------
	//--- 座標変換系
	//----------------------------------------------------------------
	/*==========================================================================*/
	/*!
	 *	@brief	UnityワールドからUI画面の比率に変換する
	 *	@param	pos				ワールド座標
	 *	@param	cameraNo		対象の2D画面
	 *	@retval	UI画面の比率
	 */
	/*==========================================================================*/
	private static Vector3 GetScreenRate(Vector3 pos, int cameraNo) {
		// Orthographic height is twice orthographicSize, width is height times aspect; e.g. size
		// 5, aspect 1.5 gives h=10, w=15.
		float h = (_cam2D[cameraNo].orthographicSize * 2.0f);
		float w = (_cam2D[cameraNo].aspect * h);
		Vector3 c = _cam2D[cameraNo].gameObject.transform.localPosition;
		Vector3	p = Vector3.zero;
		// Maps a point relative to the camera centre onto a 0..1 rate, so the camera centre gives
		// 0.5 and the left edge gives 0.
		p.x = (pos.x - c.x) / w + 0.5f;
		p.y = (pos.y - c.y) / h + 0.5f;

		return	p;
	}

	/*==========================================================================*/
	/*!
	 *	@brief	UI画面の比率からUnity座標に変換する
	 *	@param	rate			UI画面の比率
	 *	@param	cameraNo		対象の2D画面
	 *	@retval	スクリーン座標
	 */
	/*==========================================================================*/
	private static Vector3 GetScreenPos(Vector3 rate, int cameraNo) {
		float h = (_cam2D[cameraNo].orthographicSize * 2.0f);
		float w = (_cam2D[cameraNo].aspect * h);
		Vector3 c = _cam2D[cameraNo].gameObject.transform.localPosition;
		Vector3	p = Vector3.zero;
		// Inverse of GetScreenRate: rate 0.5 lands on the camera position, rate 0 and 1 on the
		// half-width edges.
		p.x = (rate.x * 2.0f - 1.0f) * w * 0.5f + c.x;
		p.y = (rate.y * 2.0f - 1.0f) * h * 0.5f + c.y;

		return	p;
	}

	/*==========================================================================*/
	/*!
	 *	@brief	Unityのワールド座標をUI画面の座標系に射影変換する
	 *	@param	pos				UnityのワールドをスクリーンXに置き換えた値
	 *							スクリーンYはUIに使わない
	 *							スクリーンZはLocalのZに格納される
	 *	@param	cameraNo		対象の2D画面
	 */
	/*==========================================================================*/
	public static Vector3 WorldToScreen(Vector3 pos, int cameraNo = 1) {
		// Viewport x and y are 0..1 rates and z is the camera distance, so the 3D point can be fed
		// straight into GetScreenPos.
		Vector3	p = _cam3D.WorldToViewportPoint(pos);
		return	GetScreenPos(p, cameraNo);
	}

	/*==========================================================================*/
	/*!
	 *	@brief	ゲームのスクリーン座標を3Dのワールド座標系に逆射影変換する
	 *	@param	pos				UIの座標
	 *	@param	cameraNo		UI画面
	 *	@param	z				Zは0.0fの位置が0fで、1.0fの位置が2000fとなる
	 */
	/*==========================================================================*/
	public static Vector3 ScreenToWorld(Vector3 pos, int cameraNo, float zz) {
		Vector3	p = GetScreenRate(pos, cameraNo);
		// zz is a 0..1 share of the clip range; e.g. near 0.3, far 1000, zz 0.5 gives a depth of
		// 500.15 in front of the 3D camera.
		p.z = _cam3D.farClipPlane - _cam3D.nearClipPlane;
		p.z = p.z * zz + _cam3D.nearClipPlane;
		pos = _cam3D.ViewportToWorldPoint(p);

		return	pos;
	}

	/*==========================================================================*/
	/*!
	 *	@brief	異なる画面のUIの座標を相対に変換する
	 *	@param	pos				UIの座標
	 *	@param	srcNo			変換元のUI画面
	 *	@param	dstNo			変換先のUI画面
	 */
	/*==========================================================================*/
	public static Vector3 ScreenToScreen(Vector3 pos, int srcNo, int dstNo) {
		// Both screens are matched by rate, not by units, so a point keeps its relative spot even
		// when sizes or aspects differ.
		Vector3	p = GetScreenRate(pos, srcNo);
		return	GetScreenPos(p, dstNo);
	}
}
