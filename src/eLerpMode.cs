// 演算系>LERP:定義
public enum eLerpMode{
	/// <summary>
	/// -1 means no interpolation mode is set.
	/// </summary>
	non = -1,
	linear = 0,		// そのまま
	add,			// 加算
	sub,			// 減算

}
