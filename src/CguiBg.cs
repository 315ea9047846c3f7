/*
 * Draws a layered, scrolling stage background that cross-fades between numbered backgrounds.
 * Renderers form groups of three layers. The group whose index equals the integer part of the rate
 * modulo 2 shows the current background, and the other group shows the next one. SetMaterials, and
 * SetRate when the integer part changes, reassign materials and depths through UpdateMaterial.
 * Each frame Run scrolls texture offsets with the world camera, pulses layer scales, fades the
 * current group by the rate's fraction and eases a grey tint in or out over the fade time.
 */
using UnityEngine;

//==============================
// ステージ背景クラス
//==============================
public class CguiBg : CguiSprite
{
	// 子スプライト
    public enum eSprite
    {
        a01 = 0,
        a01_add,
        b01,
        a02,
        a02_add,
        b02,
		a03,
		a03_add,
		b03,
    };

	// マテリアル遷移用のカウント
	const int cCount = 3;

	float _rate;
	float _speed;
	float _scroll;

	/// <summary>
	/// Animation clock for the scale pulses, wrapped at 15 s in Run.
	/// </summary>
	float _time;

	bool _gray;
	/// <summary>
	/// Grey fade progress in seconds, which Run clamps between 0 and _fadeTime.
	/// </summary>
	float _grayTime;
	float _fadeTime;

	Material[] _materials = null;

	[SerializeField]
		Renderer[] _r = null;

	//-------

	// マテリアル反映
	public void SetMaterials( Material[] materials )
	{
		// マテリアル
		_materials = materials;

		// 変更
		UpdateMaterial();
	}

	//-----------
	// 外部制御関数
	//-----------

	// 背景番号反映
	public void SetRate( float rate )
	{
		// Materials are rebuilt only when the integer part changes: 1.9 to 2.0 rebuilds them,
		// while 2.0 to 2.7 does not.
		float old = _rate;
		_rate = rate;

		if ( ( int )old != ( int )rate )
		{
			// 更新
			UpdateMaterial();
		}
	}

	// フェードインアウトの設定
	public void SetFadeTime( float time ){
		// If grey had already fully faded in, progress jumps to the new length, so the background
		// stays fully grey instead of fading again.
		if(_gray && _grayTime >= _fadeTime)
		{
			_grayTime = time;
		}
		_fadeTime = time;

	}

	// 灰色にするかどうか
	public void SetGray( bool gray )
	{
		if ( _gray != gray )
		{
			_gray = gray;
		}
	}

	//--------

	// 背景アニメ変更
	void UpdateMaterial()
	{
		if ( _materials == null ) return;

		for ( int i = 0; i < _r.Length; i++ )
		{
			// 座標
			Vector3 pos = Vector3.zero;

			int rate = ( ( int )this._rate ) % 2; // 表示する組

			// マテリアルを参照
			var materialIdx = ( ( ( int )_rate ) * cCount );

			// 配置の決定
			int spriteIdx = 0;
			// A renderer in the shown group takes layer i % 3 of background floor(rate), and the
			// other group takes the same layer of the next background. Indices past the end fall
			// back to the last three materials. Example: rate 2.4, nine materials, i = 4 gives 6 +
			// 1 + 3 = 10, which becomes 9 - 3 + 1 = 7.
			if ( rate == ( i / cCount  ) )
			{
				materialIdx += ( i % cCount ) + 0;
			}
			else
			{
				materialIdx += ( i % cCount ) + cCount;
			}
			if ( _materials.Length <= materialIdx )
			{
				materialIdx = ( _materials.Length - cCount ) + ( i % cCount );
			}

			// 反映
			if ( rate == ( i / cCount  ) )
			{
				spriteIdx = ( rate * cCount ) + ( i % cCount );
				_r[spriteIdx].material = _materials[materialIdx];

				pos = _transform[spriteIdx].GetPosition();
				pos.z = -30.0f + 5.0f * ( i % cCount );
			}
			else
			{
				spriteIdx = ( ( 1 - rate ) * cCount ) + ( i % cCount );
				_r[spriteIdx].material = _materials[materialIdx];

				pos = _transform[spriteIdx].GetPosition();
				pos.z = -15.0f + 5.0f * ( i % cCount );
			}
			// The shown group sits at z -30 to -20 and the other group at -15 to -5, then layers 0
			// and 1 are lowered by 3500 and 600. For example, i = 1 in the shown group ends at
			// -625.
			if ( ( i % cCount ) == 0 ) pos.z -= 3500;
			else if ( ( i % cCount ) == 1 ) pos.z -= 600;

			_transform[spriteIdx].SetPosition( pos );
		}
	}

	//------------
	// システム用関数
	//------------

	protected override void Init()
	{
		base.Init();

		_rate = 0;
		_speed = 0.01f;
		_scroll = 0;
		_fadeTime = 0.0f;

		// transform取得
		if ( _r != null && _r.Length > 0 )
		{
			// メッシュオブジェクト分生成
			_transform = new Ctransform[_r.Length];
			for ( int i = 0; i < _r.Length; i++ )
			{
				// _transform[i] belongs to _r[i]; UpdateMaterial and Run index both arrays
				// together.
				_transform[i] = _r[i].gameObject.GetComponent<Ctransform>();
			}
		}
	}

	protected override void Run()
	{
		base.Run();

		// 時間加算
		var updateTime = Ctime.GetUpdate() * _animSpeed;
		if ( _pause ) updateTime = 0;

		// 画像のずれ
		Ccamera camera = CcameraManager.Instance.GetCamera( eCamera.world );
		float shiftX = -camera.GetWorldRateX() * 2.0f;
		float shiftY = -camera.GetWorldRateY() * 2.0f;
		
		// メッシュを動かす
		for ( int i = 0; i < _r.Length; i++ )
		{
			// スクロールの足し算
			var mat = _r[i].material;
			// The second group is offset by half a texture, and each layer scrolls in its own
			// direction and rate with its own sign on the camera shift.
			float scroll = _scroll + ( i / cCount ) * 0.5f;
			switch ( i % cCount )
			{
				case 0: mat.SetTextureOffset( "_MainTex", new Vector2( scroll * 2.0f - shiftX, scroll * 2.0f - shiftY ) ); break;
				case 1: mat.SetTextureOffset( "_MainTex", new Vector2( -scroll + shiftX, -scroll - shiftY ) ); break;
				case 2: mat.SetTextureOffset( "_MainTex", new Vector2( -shiftX, scroll * 4.0f - shiftY ) ); break;
			}
		}

		// スクロールの加算
		_scroll += _speed * updateTime;
		// Dropping the integer part keeps _scroll within 0 to 1.
		_scroll -= ( int )_scroll;

		// 時間加算
		_time += updateTime;
		// 15 is a multiple of both pulse periods (3 s and 5 s), so wrapping the clock causes no
		// jump.
		if ( _time >= 15.0f ) _time -= 15.0f;

		// 灰色処理
		if ( _grayTime > _fadeTime ) _grayTime = _fadeTime;
		else if ( _grayTime < 0.0f ) _grayTime = 0;
		float t = 0.0f;
		if ( _fadeTime > 0.0f )
		{
			// Full grey multiplies RGB by 1 - 0.8 = 0.2; with a fade time of 0, grey applies at
			// once.
			t = ( _grayTime / _fadeTime * 0.8f );
		}
		else if ( _gray )
		{
			t = 0.8f;
		}
		t = 1.0f - t;
		if ( _gray ) _grayTime += updateTime;
		else _grayTime -= updateTime;

		// カラー設定・アニメーション
		for ( int i = 0; i < _r.Length; i++ )
		{
			// integer rounds the rate up unless its fraction is below 0.01. When the rate is
			// whole, only the shown group stays active; 2.3 gives 3, so both groups draw for the
			// cross-fade.
			int integer = ( int )( _rate + 0.99f );
			int rate = ( ( int )this._rate ) % 2; // 表示する組

			int idx = 2 - ( i % cCount );
			if ( ( ( int )_rate == integer ) && ( rate != ( i / cCount ) ) )
			{
				// 終わったから非表示
				_transform[i].gameObject.SetActive( false );
				continue;
			}

			// 表示オブジェクト
			_transform[i].gameObject.SetActive( true );

			// 透過率、拡大縮小、移動量
			float alpha = 1.0f;
			if ( rate == ( i / cCount ) )
			{
				// The shown group fades out as the fraction grows, so rate 2.3 gives alpha 0.7.
				alpha = 1.0f + ( ( int )_rate - _rate );
				if ( alpha > 1.0f ) alpha = 1.0f;
				else if ( alpha < 0.0f ) alpha = 0.0f;
			}

			// アニメーション時間整数部分消
			float t1 = ( _time / 5.0f );
			if ( i % 3 == 0 ) t1 = ( _time / 3.0f );
			t1 = t1 - ( int )t1;
			// t1Sin starts at 0 and peaks mid-period, while t2Sin starts at 0.5.
			float t1Sin = ( Mathf.Sin( ( ( 2.0f * t1 ) - 0.5f ) * Mathf.PI ) + 1.0f ) / 2.0f;
			float t2Sin = ( Mathf.Sin( 2.0f * Mathf.PI * t1 ) + 1.0f ) / 2.0f;

			// 移動量計算 いま通常の画像基準サイズが640*1136
			float ma = 200.0f * idx;
			if ( ( i % 3 ) == 1 ) ma = 100.0f * idx;

			// Fading layers grow. At alpha 1, layer 0 (idx 2, margin 400) is 1040 by 1536 before
			// its pulse of up to 5%; at alpha 0 it is 1680 by 2672.
			float maxX = ( 2.0f - alpha ) * 640 + ma;
			float maxY = ( 2.0f - alpha ) * 1136 + ma;

			if ( ( i % 3 ) == 0 )
			{
				maxX *= 1.0f + 0.05f * t1Sin;
				maxY *= 1.0f + 0.05f * t2Sin;
			}
			else if ( ( i % 3 ) == 1 )
			{
				// Layer 1 is mirrored in X and dimmed by up to 80% when both sines peak together.
				maxX *=-1.0f;
				maxX *= 1.0f + 0.05f * t1Sin;
				maxY *= 1.0f + 0.05f * t2Sin;
				float temp = 1.0f - t1Sin * t2Sin * 0.8f;
				alpha *= temp;
			}

			// 大きさ反映
			_transform[i].SetScale( new Vector3( maxX, maxY, 1.0f ) );
			// Fully transparent layers are deactivated.
			_transform[i].gameObject.SetActive( alpha != 0.0f );

			// 透過率反映
			_r[i].material.color = new Color( 1.0f * t, 1.0f * t, 1.0f * t, alpha );
		}
	}
}
