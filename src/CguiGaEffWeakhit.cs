using UnityEngine;

// ============================================================CLASS
/// <summary>
/// CguiGaEffWeakhit.cs
/// </summary>

public class CguiGaEffWeakhit : CguiAe
{
// CONST & STRUCT --------------------------------------

	const float cTime = 0.25f;  // 表示時間
	const float cRotMin = 15f;  // 回転の角度 最小
	const float cRotMax = 90f;  // 回転の角度 最大

	private float _rotZ;  // 回転角度


// MEMBER FUNCTION -----------------------------------

	// 表示開始
	public override void Open( float time = 0f )
	{
		base.Open( time );

		// ランダムに回転の角度と方向を決める
		if( UnityEngine.Random.Range(0,2) == 0 ) {
			_rotZ = UnityEngine.Random.Range( cRotMin, cRotMax );
		} else {
			// This gives an angle between -15 and -90, the mirror of the other branch.
			_rotZ = UnityEngine.Random.Range( -cRotMin, -cRotMax );
		}

		// 角度設定
		SetRotationZ( _rotZ );
		UpdateTransform();
	}
}
