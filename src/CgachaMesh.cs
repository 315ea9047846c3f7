/*
 * Pushes one texture, or one UV offset and tiling, onto every material of every renderer in
 * _meshTable. The shader property for each renderer is picked from _shaderProperties at the same
 * index. SetTextureAll and Clear write the same slots, so Clear empties exactly what SetTextureAll
 * filled; SetUV targets that same named property or "_MainTex".
 */
using UnityEngine;

public class CgachaMesh : MonoBehaviour
{
	[SerializeField]
	private MeshRenderer[] _meshTable;

	[SerializeField]
	private string[] _shaderProperties;

	/// <summary>
	/// テクスチャを全体に渡しす
	/// </summary>
	public void SetTextureAll( Texture tex )
	{
		for( int lp = 0; lp < _meshTable.Length ; lp++ )
		{
			// Renderer.materials yields this renderer's own material instances, so these edits
			// change only this object and not others sharing the material.
			for( int lp2 = 0 ; lp2 < _meshTable[lp].materials.Length ; lp2++ )
			{
				// e.g. with three renderers and properties {"_A"}, renderer 0 writes "_A" on all
				// its materials while renderers 1 and 2 fall back to mainTexture.
				if( _shaderProperties != null )
				{
					if( lp < _shaderProperties.Length &&  false == string.IsNullOrEmpty( _shaderProperties[ lp ] ) )
						_meshTable[lp].materials[lp2].SetTexture( _shaderProperties[ lp ] , tex );
					else
						_meshTable[lp].materials[lp2].mainTexture = tex;
				}
				else
					_meshTable[lp].materials[lp2].mainTexture = tex;
			}
		}
	}

	/// <summary>
	/// クリア
	/// </summary>
	public void Clear()
	{
		for( int lp = 0; lp < _meshTable.Length ; lp++ )
		{
			for( int lp2 = 0 ; lp2 < _meshTable[lp].materials.Length ; lp2++ )
			{
				if( _shaderProperties != null )
				{
					if( lp < _shaderProperties.Length && false == string.IsNullOrEmpty( _shaderProperties[ lp ] ) )
						_meshTable[lp].materials[lp2].SetTexture( _shaderProperties[ lp ] , null );
					else
						_meshTable[lp].materials[lp2].mainTexture = null;
				}
				else
					_meshTable[lp].materials[lp2].mainTexture = null;
			}
		}
	}

	/// <summary>
	/// UVセット
	/// </summary>
	public void SetUV( Vector2 offset , Vector2 tiling )
	{
		for( int lp = 0; lp < _meshTable.Length ; lp++ )
		{
			for( int lp2 = 0 ; lp2 < _meshTable[lp].materials.Length ; lp2++ )
			{
				// With no property table at all, SetUV leaves every material unchanged, unlike the
				// two texture methods.
				if( _shaderProperties != null )
				{
					// As in SetTextureAll, a missing or empty property name for this renderer falls
					// back to the material's main texture slot.
					string prop = ( lp < _shaderProperties.Length && false == string.IsNullOrEmpty( _shaderProperties[ lp ] ) ) ? _shaderProperties[ lp ] : "_MainTex";
					_meshTable[lp].materials[lp2].SetTextureOffset( prop, offset );
					_meshTable[lp].materials[lp2].SetTextureScale( prop , tiling );
				}
			}
		}
	}
}
