using UnityEngine;


// ============================================================CLASS
/// <summary>
/// CguiGaDir.cs
/// </summary>

public class CguiGaDir : CguiScaling
{
// CONST & STRUCT --------------------------------------


// MEMBER VARIABLE -----------------------------------


// MEMBER FUNCTION -----------------------------------


	// 表示するタイプのセット(プレイヤーのレベルとかで変わる)
	public virtual void  SetType( CguiGaArrow.eType type )
	{
	}

	// ラインの割合
	public virtual void  SetRate( float rate )
	{
	}

	// 回転
	public virtual void  SetRotation( float rotate )
	{
	}
}
