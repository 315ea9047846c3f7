/*
 * Creates and destroys three persistent CriWare setup objects, the library initializer, the error
 * handler and Atom, from prefabs under Resources/system, and keeps them in static fields.
 * Initialize instantiates each prefab, renames it and marks it DontDestroyOnLoad so it survives
 * scene changes. Dispose destroys them in the reverse order and clears the fields. AtomInstance is
 * null before Initialize and after Dispose.
 */
using UnityEngine;

/*==========================================================================*/
/*!
/*@brief	CriWare APIラッパークラス
/**/
/*==========================================================================*/
public class CcriApi {
	//-------------------------
	//--- メンバ変数		---
	//-------------------------
	private static CriAtom					_criAtom;
	private static CriWareErrorHandler		_criWareErrorHandler;
	private static CriWareInitializer		_criWareInitializer;



	/*==========================================================================*/
	/*!
	 *	@brief	初期化処理
	 */
	/*==========================================================================*/
	public static void Initialize() {
		//--- CRIライブラリイニシャライザリソースロード
		GameObject obj = Object.Instantiate( Resources.Load("system/CriWareLibraryInitializer") ) as GameObject;
		// The initializer is created first so the library is set up before the error handler and
		// Atom objects.
		if(obj != null) {
			_criWareInitializer = obj.GetComponent<CriWareInitializer>();
			_criWareInitializer.gameObject.name = "CriWareLibraryInitializer";
			// Kept across scene loads; only Dispose removes it.
			Object.DontDestroyOnLoad(_criWareInitializer.gameObject);
		}

		//--- CRIエラーハンドラリソースロード
		obj = Object.Instantiate( Resources.Load("system/CriWareErrorHandler") ) as GameObject;
		if(obj != null) {
			_criWareErrorHandler = obj.GetComponent<CriWareErrorHandler>();
			_criWareErrorHandler.gameObject.name = "CriWareErrorHandler";
			Object.DontDestroyOnLoad(_criWareErrorHandler.gameObject);
		}

		//--- CRIアトムリソースロード
		obj = Object.Instantiate( Resources.Load("system/CriAtom") ) as GameObject;
		if(obj != null) {
			_criAtom = obj.GetComponent<CriAtom>();
			_criAtom.gameObject.name = "CriAtom";
			Object.DontDestroyOnLoad(_criAtom.gameObject);
		}
	}

	/*==========================================================================*/
	/*!
	 *	@brief	後処理
	 */
	/*==========================================================================*/
	public static void Dispose() {
		//--- CRIアトムリソースアンロード
		if(null != _criAtom) {
			//--- CRIマナーでは、DestroyImmediate()は使用しないように
			Object.Destroy(_criAtom.gameObject);
			// Destroy defers removal to the end of the frame, while the field is cleared at once
			// so AtomInstance returns null right away.
			_criAtom = null;
		}

		//--- CRIエラーハンドラリソースアンロード
		if(null != _criWareErrorHandler) {
			//--- CRIマナーでは、DestroyImmediate()は使用しないように
			Object.Destroy(_criWareErrorHandler.gameObject);
			_criWareErrorHandler = null;
		}

		//--- CRIライブラリイニシャライザリソースアンロード
		if(null != _criWareInitializer) {
			//--- CRIマナーでは、DestroyImmediate()は使用しないように
			Object.Destroy(_criWareInitializer.gameObject);
			_criWareInitializer = null;
		}
	}

	/*==========================================================================*/
	/*!
	 *	@brief	CRI Atomオブジェクトを取得する
	 *	@retval	CRI Atomオブジェクト
	 */
	/*==========================================================================*/
	public static CriAtom AtomInstance {
		// Returns the Atom component created by Initialize, or null when it was not created or has
		// been disposed.
		get { return(_criAtom); }
	}
}
