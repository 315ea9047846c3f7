// 描画系>イメージ:定義
using UnityEngine;

/// <summary>
/// num sits after wave, so it counts the fade kinds.
/// </summary>
public enum eFadeGui{
	non = -1,
	fade = 0,
	wave,

	num,
};

public enum eFadeType{
	all = 0,
	part
};
