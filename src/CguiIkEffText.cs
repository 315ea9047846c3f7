/*
 * Effect text that shows a three-digit number by giving each of three meshes a digit texture. Each
 * texture is set through a per-mesh shader property name. Close clears the textures from every
 * material of every mesh, so a reopened effect starts without leftover images.
 */
using mtTween;
using prironor.ae;

using UnityEngine;

public class CguiIkEffText : CguiObject {
	//-------------
	// 初期値のみ	
	//-------------
	private static readonly string[] cInitAnim = {
		"ikesu_ef_text01",			// ef
	};

	private enum eMesh {
		num0 = 0,
		num1,
		num2,
		dai,
		go,
		ikesu,
		to,
		tatsu,
	};
	

	/// <summary>
	/// _number holds one texture per digit value, indexed 0 to 9. _shaderProperties gives each
	/// mesh's texture property name, in eMesh order.
	/// </summary>
	[SerializeField]private Texture[]		_number;
	[SerializeField]private MeshRenderer[]	_meshTable;
	[SerializeField]private string[]		_shaderProperties;
	
	//-------------------------------------------------------------------------
	//
	//! 数値セット
	//
	//-------------------------------------------------------------------------
	public void SetNumber(int num) {
		// The ones, tens and hundreds digits go to num0, num1 and num2, so 398 gives 8, 9 and 3.
		// The hundreds digit is not reduced modulo 10, so num must stay below 1000.
		_meshTable[(int)eMesh.num0].material.SetTexture(_shaderProperties[(int)eMesh.num0], _number[num % 10]);
		_meshTable[(int)eMesh.num1].material.SetTexture(_shaderProperties[(int)eMesh.num1], _number[(num / 10) % 10]);
		_meshTable[(int)eMesh.num2].material.SetTexture(_shaderProperties[(int)eMesh.num2], _number[num / 100]);
	}
	
	public void SetIkesu(Texture dai,Texture go,Texture ikesu) {
	}
	
	public void SetMoji(Texture to,Texture tatsu) {
	}

	//-------------------------------------------------------------------------
	//
	//! オーバーライド
	//
	//-------------------------------------------------------------------------
	public override void Close() {
		base.Close();
		ClearTex();	//点滅とか戻らない用
	}

	//-------------------------------------------------------------------------
	//
	//! テクスチャ消え無いので
	//
	//-------------------------------------------------------------------------
	public void ClearTex() {
		for(int j = 0; j < _meshTable.Length; j++) {
			for(int i = 0; i < _meshTable[j].materials.Length; i++) {
				if(_shaderProperties != null) {
					// A mesh with a non-empty property name has that texture cleared; otherwise
					// the material's main texture is cleared.
					if(j < _shaderProperties.Length && string.IsNullOrEmpty(_shaderProperties[j]) == false) {
						_meshTable[j].materials[i].SetTexture(_shaderProperties[j], null);
					} else {
						_meshTable[j].materials[i].mainTexture = null;
					}
				} else {
					_meshTable[j].materials[i].mainTexture = null;
				}
			}
		}
	}
	
	//-------------------------------------------------------------------------
	//
	//! オーバーライド
	//
	//-------------------------------------------------------------------------
	protected override void Init() {
		base.Init();
		_animator.InitAnimation(cInitAnim);
	}
	//-------------------------------------------------------------------------
	//
	//! オーバーライド
	//
	//-------------------------------------------------------------------------
	protected override void Begin() {
		base.Begin();
		
		// The effect starts out showing 398.
		SetNumber(398);
	}
}
