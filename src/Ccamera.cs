/*
 * Holds a base position and a separately interpolated offset for one camera. Each Run applies a
 * one-frame pan, wraps x and resets y, then writes the position and the offset plus shake. It also
 * defines a fixed rectangular area around the camera, set by UpdateArea when Begin runs. The four
 * corners of that area form a perimeter used for point lookups, inside tests and the
 * CollArea-based move and reflect helpers. SetZoom changes the orthographic size, which only
 * reaches the screen extents used by OnScreen on the next UpdateArea.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class Ccamera : Ctransform
{
	////////////////////////////////////////////////////////////////
	// 定義
	////////////////////////////////////////////////////////////////

	private struct sPoint
	{
		/// <summary>
		/// Corner relative to the camera.
		/// </summary>
		public Vector3		pos;
		/// <summary>
		/// Share of the perimeter taken by the edge from this corner to the next.
		/// </summary>
		public float		rate;
	}

	private struct sShake
	{
		public bool			enable;
		public float		time;
		public float		timeMax;
		public float		height;
		public float		cycle;
	}

	////////////////////////////////////////////////////////////////
	// 定数
	////////////////////////////////////////////////////////////////

	private const float	cOrthographicMin = 568.0f;
	/// <summary>
	/// SetZoom maps zoom 0 to size 568 and zoom 1 to 400, so a larger zoom value shows less.
	/// </summary>
	private const float	cOrthographicMax = 400;
	private const float cTargetOffset = 100f;		// 追従対象オフセット

	////////////////////////////////////////////////////////////////
	// メンバ変数
	////////////////////////////////////////////////////////////////

	[SerializeField] private bool	_areaDraw;					// カメラエリアの可視化

	private Camera			_camera;							// カメラ
	private sPoint[]		_point;								// 撮像エリア

	private Vector3[]		_area;								// 撮像エリア
	private float			_width;								// 横幅
	private float			_height;							// 縦幅

	private sShake			_shake;								// 揺れ演出

	private bool			_pause;
	private float			_speed;

	private float			_zoom;
	/// <summary>
	/// Base position after panning and wrapping; the follow offset and shake are kept out of it.
	/// </summary>
	private Vector3			_pos;
	/// <summary>
	/// Pan for one frame only; Run adds it and then clears it.
	/// </summary>
	private Vector3			_move;								// パン
	/// <summary>
	/// Offset interpolated through _lo and written with SetOffsetXY, so wrapping never changes it.
	/// </summary>
	private Vector3			_offs;								// 演出クラス用
	private sLerp<Vector3>	_lo;								// 追加オフセット


	////////////////////////////////////////////////////////////////
	// メンバ変数：コリジョン関連
	////////////////////////////////////////////////////////////////

	protected Ccollision.Csegment	_seg1;
	protected Ccollision.Csegment	_seg2;

	// CNTにはループ式の表示座標補正がある
	// カメラエリアを囲っているテクスチャはその計算で補完されているため
	// 画面端でスクロール反転する物理計算を行うと意図しない反射・スクロール反転をする

	/// <summary>
	/// 取得：ワールド補正値
	/// </summary>
	public float	GetWorldRateX()
	{
		float result = 640.0f;
		// Simplifies to (x + offset x) / 640: at 320 this gives 0.5.
		return (_pos.x + _offs.x - (result * 0.5f) + 320) / result;
	}

	/// <summary>
	/// 取得：ワールド補正値
	/// </summary>
	public float	GetWorldRateY()
	{
		float result = cOrthographicMin * 2f;
		// Simplifies to (y + offset y) / 1136.
		return (_pos.y + _offs.y - (result * 0.5f) + cOrthographicMin) / result;
	}

	////////////////////////////////////////////////////////////////
	// メンバ関数
	////////////////////////////////////////////////////////////////

	/// <summary>
	/// 演出を一時停止する
	/// </summary>
	/// <param name="pause"></param>
	public void	SetPause(bool pause)
	{
		_pause = pause;
	}

	/// <summary>
	/// 演出速度を設定
	/// </summary>
	public void	SetSpeed(float speed)
	{
		_speed	= speed;
	}

	/// <summary>
	/// 追従
	/// </summary>
	/// <param name="tpos"></param>
	public void	MoveTarget(Vector3 tpos, float time)
	{
		// Target offset is the gap to the target, lowered by 100. With _pos at zero, target
		// (100,300) interpolates the offset toward (100,200) over time.
		Vector3		ofs = tpos - _pos;
		ofs.y -= cTargetOffset;
		Clerp.PlayLerp<Vector3>(ref _lo, _offs, ofs, time, 0.0f, eLerpMode.sub, false);
	}

	/// <summary>
	/// 追従解除
	/// </summary>
	/// <param name="time"></param>
	public void ClearTarget(float time)
	{
		Vector3 zeroOfs = Vector3.zero;
		// Interpolates the offset back to zero from its current value.
		Clerp.PlayLerp<Vector3>(ref _lo, _offs, zeroOfs, time, 0.0f, eLerpMode.sub, false);
	}

	/// <summary>
	/// 指定Noのポイントを取得する
	/// </summary>
	/// <param name="pointNo"></param>
	/// <returns></returns>
	public Vector3	GetPoint(int pointNo, float scale)
	{
		Vector3		result = Vector3.zero;

		if(_point != null && pointNo >= 0 && pointNo < _point.Length)
		{
			// Scales the corner around the camera and then moves it to world space; an invalid
			// index gives Vector3.zero.
			result = _point[ pointNo ].pos * scale + _pos;
		}
		return result;
	}

	/// <summary>
	/// ズーム
	/// </summary>
	/// <param name="zoom"></param>
	public void SetZoom(float zoom)
	{
		// zoom 0.5 gives -(168)(0.5) + 568 = 484.
		_camera.orthographicSize = -(cOrthographicMin - cOrthographicMax) * zoom + cOrthographicMin;
	}

	/// <summary>
	/// カメラエリアを取得する
	/// </summary>
	/// <returns></returns>
	public void GetArea(out Vector3 min, out Vector3 max, float length)
	{
		// _area[0] is the max corner and _area[1] the min corner. Both shrink by length, so length
		// 20 gives min (-295,-280) and max (295,430), relative to the camera.
		max = _area[0];
		min = _area[1];
		min.x += length;
		min.y += length;
		max.x -= length;
		max.y -= length;
	}

	/// <summary>
	/// 撮像エリアを更新
	/// </summary>
	public void	UpdateArea()
	{
		// A 9:16 width: size 568 gives height 1136 and width 639. Only OnScreen reads these.
		_height	= _camera.orthographicSize * 2.0f;
		_width	= _height * 9.0f / 16.0f;

		// A fixed 630 x 750 area, independent of the orthographic size.
		_area[0]	= new Vector3(315.0f, 450.0f, 0.0f);
		_area[1]	= new Vector3(-315.0f, -300.0f, 0.0f);


		// Corners run top-right, top-left, bottom-left, bottom-right, so edge i goes from corner i
		// to corner i+1.
		_point[ 0 ].pos.x = _area[ 0 ].x;
		_point[ 0 ].pos.y = _area[ 0 ].y;

		_point[ 1 ].pos.x = _area[ 1 ].x;
		_point[ 1 ].pos.y = _area[ 0 ].y;

		_point[ 2 ].pos.x = _area[ 1 ].x;
		_point[ 2 ].pos.y = _area[ 1 ].y;

		_point[ 3 ].pos.x = _area[ 0 ].x;
		_point[ 3 ].pos.y = _area[ 1 ].y;
		int		i;

		float	total = 0.0f;
		// Perimeter 630+750+630+750 = 2760, giving rates of about 0.228 for horizontal edges and
		// 0.272 for vertical ones.
		for(i = 0; i < 4; i++)
		{
			total += Vector3.Distance(_point[(i + 1) % 4].pos, _point[ i ].pos);
		}

		for(i = 0; i < 4; i++)
		{
			_point[ i ].rate = Vector3.Distance(_point[(i + 1) % 4].pos, _point[ i ].pos) / total;
		}
	}

	/// <summary>
	/// 指定割合の撮像エリアの座標を取得する
	/// </summary>
	/// <param name="rate"></param>
	/// <param name="pos"></param>
	public int	GetAreaPoint(float rate, out Vector3 pos)
	{
		// Walks the perimeter by fraction. For 0.3, subtracting 0.228 leaves 0.072, which falls on
		// edge 1 at 0.264 of its length, about (-315, 252). It returns -1 and zero when rate is
		// not below the total.
		int	result = -1;

		pos = Vector3.zero;
		for(int i = 0; i < 4; i++)
		{
			if(rate < _point[ i ].rate)
			{
				rate /= _point[ i ].rate;
				result = i;
				Vector3	v = _point[(i + 1) % 4].pos - _point[ i ].pos;
				pos = _point[ i ].pos + v * rate;
				break;
			}
			rate -= _point[ i ].rate;
		}
		return result;
	}

	/// <summary>
	/// 撮像エリアの座標を取得する
	/// </summary>
	/// <param name="wallNo"></param>
	/// <param name="rate"></param>
	/// <returns></returns>
	public Vector3	GetAreaPoint(int wallNo, float rate)
	{
		Vector3	pos = Vector3.zero;

		// wallNo must be 0..3; rate 0..1 runs along that edge, relative to the camera.
		Vector3	v = _point[(wallNo + 1) % 4].pos - _point[ wallNo ].pos;
		pos = _point[ wallNo ].pos + v * rate;

		return pos;
	}

	/// <summary>
	/// 指定した座標が画面内に存在するかをチェックする
	/// </summary>
	/// <param name="pos"></param>
	/// <param name="radius"></param>
	/// <param name="multi"></param>
	/// <returns></returns>
	public bool	OnScreen(Vector3 pos, float radius, float multi = 1.0f)
	{
		// とりあえず円
		float width = _width * 0.5f * multi + radius * 2;
		// The half-extent is scaled by multi and widened by twice the radius, then tested as a box
		// around _pos.
		float height = _height * 0.5f * multi + radius * 2;

		pos -= _pos;

		if (pos.y >= -height && pos.y <= height && pos.x >= -width && pos.x <= width)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 指定した座標がエリア内に存在するかをチェックする
	/// </summary>
	/// <param name="pos"></param>
	/// <param name="radius"></param>
	/// <returns></returns>
	public bool OnArea(Vector3 pos, float radius)
	{
		// Tests against the fixed area rectangle around _pos.
		pos -= _pos;

		if (pos.y >= _area[1].y && pos.y <= _area[0].y && pos.x >= _area[1].x && pos.x <= _area[0].x)
		{
			return true;
		}
		return false;
	}


	/// <summary>
	/// カメラを揺らす
	/// </summary>
	/// <param name="height"></param>
	/// <param name="cycle"></param>
	/// <param name="time"></param>
	public void	Shake(float height, float cycle, float time)
	{
		// A non-positive time is ignored.
		if(time <= 0){ return; }
		_shake.enable	= true;
		_shake.time		= 0.0f;
		_shake.timeMax	= time;
		_shake.height	= height;
		// Stored as cycle times time, which Run uses as the number of sine periods over the whole
		// shake.
		_shake.cycle	= cycle * time;
	}

	/// <summary>
	/// カメラ位置を固定座標へ移動する
	/// </summary>
	/// <param name="pos"></param>
	public void	SetPos(Vector3 pos)
	{
		// Moves at once, with no wrapping or pan.
		_pos = pos;
		SetPositionXY(_pos);
		UpdateTransform();
	}
	/// <summary>
	/// カメラ位置を横方向へ一定値動かす
	/// </summary>
	public void MoveX(float xx)
	{
		// Overwrites rather than adds, so only the last call before Run applies.
		_move.x = xx;
	}

	/// <summary>
	/// カメラ位置を縦方向へ一定値動かす
	/// </summary>
	public void MoveY(float yy)
	{
		_move.y = yy;
	}
	/// <summary>
	/// カメラエリアとの当たり判定を行い、カメラエリアがそれ以上進む要素があれば移動する
	/// </summary>
	/// <param name="start"></param>
	/// <param name="end"></param>
	/// <param name="hit"></param>
	/// <param name="radius"></param>
	/// <param name="scale"></param>
	/// <returns></returns>
	public int CollAreaMove(ref Vector3 start, ref Vector3 end, out Vector3 hit, float radius, float scale)
	{
		Vector3		wall;
		// On a hit, the overshoot component along wall is cut down to 0.01 while the rest of the
		// motion from start to end is kept.
		int			no = CollArea(ref start, ref end, out hit, out wall, radius, scale);
		if(no != -1)
		{
			Vector3		out_v = end - hit;
			out_v.z = 0;
			float		d = Vector3.Dot(out_v, wall);
			out_v = wall * (d - 0.01f);
			end = end - out_v;
		}
		return no;
	}

	/// <summary>
	/// カメラエリアとの当たり判定を行い、カメラエリアがそれ以上進む要素があれば反射する
	/// </summary>
	/// <param name="start"></param>
	/// <param name="end"></param>
	/// <param name="dir"></param>
	/// <param name="hit"></param>
	/// <param name="radius"></param>
	/// <param name="scale"></param>
	/// <returns></returns>
	public int CollAreaReflect(ref Vector3 start, ref Vector3 end, ref Vector3 dir, out Vector3 hit, float radius, float scale)
	{
		Vector3		wall;
		int			no = CollArea(ref start, ref end, out hit, out wall, radius, scale);
		if(no != -1)
		{
			// Reflects the whole travel vector and normalizes it into dir; end is snapped to the
			// hit's x and y and keeps its z.
			Vector3		out_v = end - start;
			out_v.z = 0;
			dir = CgameUtility.VecReflect(out_v, wall).normalized;

			// ループしてるかもしれないが、加速・移動計算を切りたいので
			end.x = hit.x;
			end.y = hit.y;
		}
		return no;
	}

	///////////////////////////////////////////
	///                                     ///
	///                                     ///
	///            　オーバーライドイベント           ///
	///                                     ///
	///                                     ///
	///////////////////////////////////////////

	/// <summary>
	/// 初期設定
	/// </summary>
	protected override void	Init()
	{
		// 親クラス
		base.Init();

		// Four corners, filled by UpdateArea.
		_point			= new sPoint[ 4 ];
		for(int i = 0; i < _point.Length; i++)
		{
			_point[ i ].pos			= Vector3.zero;
			_point[ i ].rate		= 0.0f;
		}

		_area			= new Vector3[ 2 ];
		for(int i = 0; i < _area.Length; i++)
		{
			_area[ i ]				= Vector3.zero;
		}

		_lo				= new sLerp<Vector3>();
		// A non mode means Run leaves _offs alone until MoveTarget or ClearTarget starts an
		// interpolation.
		_lo.mode		= eLerpMode.non;

		// カメラ設定
		_camera				= this.gameObject.GetComponent<Camera>();

		_move				= Vector3.zero;

		// コリジョン初期化
		_seg1	= new Ccollision.Csegment();
		_seg2	= new Ccollision.Csegment();

		_pause			= false;
		// Normal speed, not paused.
		_speed			= 1.0f;
	}

	/// <summary>
	/// 終端処理
	/// </summary>
	protected override void	Term()
	{
		// 親クラス
		base.Term();

		_seg1	= null;
		_seg2	= null;

	}

	/// <summary>
	/// 開始
	/// </summary>
	protected override void	Begin()
	{
		// 親クラス
		base.Begin();

		// カメラ情報を反映
		UpdateArea();
	}

	/// <summary>
	/// 更新
	/// </summary>
	protected override void	Run()
	{
		// 親クラス
		base.Run();
			

		// Scaled by _speed and zero while paused, which freezes both the offset interpolation and
		// the shake timer.
		float	update = Ctime.GetUpdate() * _speed;

		if(_pause){ update = 0.0f; }
		if (_lo.mode != eLerpMode.non)
		{
			_offs = Clerp.CalcMove(ref _lo, update);
		}

		Vector3		shake = Vector3.zero;

		// do/while(false) lets break skip the shake when it is off.
		do
		{
			// 振動
			if(! _shake.enable){ break; }

			float	rate = Clerp.Lerp(_shake.time, _shake.timeMax);

			// A sine of _shake.cycle periods whose amplitude decays with (1 - progress), applied
			// to y only.
			rate = Mathf.Sin(Mathf.PI * 2.0f * rate * _shake.cycle) * (1.0f - rate) * _shake.height;

			shake.y += rate;

			// Checked before time advances, so the frame that passes timeMax still applies a shake
			// value.
			if(_shake.time > _shake.timeMax){ _shake.enable = false; }

			_shake.time += update;
		} while(false);

		do
		{
			// パン
			_pos += _move;

			// 一画面分の可動域
			if (_pos.x - 320.0f > 320.0f)
			{
				_pos.x -= 640.0f;
			}
			else if (_pos.x - 320.0f < -320.0f)
			{
				_pos.x += 640.0f;
			}

			// A positive y is set to 0 and, in the branch below, a negative y is too, so the base
			// y ends every Run at 0.
			if (_pos.y + cOrthographicMin > cOrthographicMin)
			{
				_pos.y = 0;
			}

			else if (_pos.y - cOrthographicMin < -cOrthographicMin)
			{
				_pos.y = -0;
			}

			SetPositionXY(_pos);
		} while(false);

		// Offset and shake are applied apart from the base position.
		SetOffsetXY(_offs + shake);
		// Clears the pan so MoveX and MoveY act for one frame only.
		_move = Vector3.zero;
		UpdateTransform();
	}
}
