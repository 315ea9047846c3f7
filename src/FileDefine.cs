// システム系:定義
using UnityEngine;

// ファイル状態
public enum eFileState{
	/// <summary>
	/// -1 means no file request. Values from 0 on give the progress of a load.
	/// </summary>
	non		= -1,		// なし
	load	= 0,		// ロード中
	success,			// 成功
	failure,			// 失敗
};

// ファイルタイプ
public enum eFileType{
	non = -1,
	sprite = 0,
}

// パス
public enum ePath {
	data = 0,		// データ格納場所(web, bundle)		./Assets/_Resources/data
	cache,			// キャッシュ場所					./Assets/_Local/data/cache
	save,			// セーブ場所						./Assets/_Local/data/save
}
