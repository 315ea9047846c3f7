/*
 * Draws a background that scrolls in depth, using pooled GUIs. Six layers sit 1000 units apart in
 * depth and shift as _depth changes. Each layer is opened when its z enters (-1000, 3000], is
 * scaled, tinted and faded from z, and is closed when it leaves. Scattered objects spawn at random
 * world positions once per scaled second. Fixed backgrounds are placed once by Setting. The
 * setters for world size, scales, color, fixed positions and depth must be called before Setting
 * and Run read them.
 */
using UnityEngine;

/// <summary>
/// 背景マネージャ
/// </summary>
public class CbgManager : CguiPool
{
	/// <summary>
	/// 種類
	/// </summary>
	public enum eType
	{
		/// <summary>
		/// bg01..bg03 are 0..2 with bgNum 3, obj is 3, fixedBg01 is 4, fixedBgNum is 1 and num is
		/// 5.
		/// </summary>
		bgBegin = 0,	bg01 = bgBegin,	bg02,	bg03,	bgEnd,		bgNum = bgEnd - bgBegin,
		obj = bgEnd,
		fixedBgBegin = obj + 1, fixedBg01 = fixedBgBegin, fixedBgEnd, fixedBgNum = fixedBgEnd - fixedBgBegin,
		num = fixedBgEnd,
	}

	/// <summary>
	/// 発生関連
	/// </summary>
	private struct sOccur
	{
		/// <summary>
		/// Time since the last scattered-object spawn; one spawns when it reaches timeMax.
		/// </summary>
		public float	time;					// 時間
		public float	timeMax;				// 時間（最大）
	}

	/// <summary>
	/// 背景
	/// </summary>
	private struct sBg
	{
		/// <summary>
		/// Index into _lot of the active layer, or -1 while the layer is closed.
		/// </summary>
		public int	bgNo;						// 背景No
		public int	guiNo;						// 使用中GUI
		public float speed;						// アニメーション速度
	}

	////////////////////////////////////////////////////////////////
	// メンバ変数
	////////////////////////////////////////////////////////////////

	// 背景マネージャ
	private static CbgManager	_bgMgr = null;					// 背景マネージャ
	private float				_worldWidth;					// ワールドサイズ
	private float				_worldHeight;
	/// <summary>
	/// Three scale keys used by Run for near, middle and far, read at indices 0, 1 and 2.
	/// </summary>
	private float[]				_bgScale;
	private Vector3[]			_fixedBgPos;
	[SerializeField] private Color _bgColor;						// 背景色

	// 発生設定
	private sOccur				_occur;							// 発生
	private float				_depth;							// 奥行き
	/// <summary>
	/// Layer order; Init fills it as [0,2,4,1,3,5].
	/// </summary>
	private int[]				_lot;							// 抽選用

	// 背景
	private sBg[]				_bg;							// 背景


	////////////////////////////////////////////////////////////////
	// メンバ関数：マネージャ関連
	////////////////////////////////////////////////////////////////

	/// <summary>
	/// 取得：インスタンス
	/// </summary>
	/// <returns></returns>
	public static CbgManager	Instance
	{
		get
		{
			return _bgMgr;
		}
	}

	/// <summary>
	/// 設定：ワールドサイズ
	/// </summary>
	/// <param name="worldWidth"></param>
	public void	SetWorldWidth(float worldWidth)
	{
		_worldWidth = worldWidth;
	}

	/// <summary>
	/// 設定：ワールドサイズ
	/// </summary>
	/// <param name="worldHeight"></param>
	public void	SetWorldHeight(float worldHeight)
	{
		_worldHeight = worldHeight;
	}

	/// <summary>
	/// スケール設定
	/// </summary>
	/// <param name="bgScale"></param>
	public void SetBgScale(float[] bgScale)
	{
		_bgScale = bgScale;
	}

	/// <summary>
	/// 色設定
	/// </summary>
	/// <param name="bgColor"></param>
	public void SetBgColor(Color bgColor)
	{
		_bgColor = bgColor;
	}

	/// <summary>
	/// 位置指定配置設定
	/// </summary>
	/// <param name="positions"></param>
	public void SetFixedBgPos(Vector3[] positions)
	{
		_fixedBgPos = positions;
	}

	/// <summary>
	/// 奥行き設定
	/// </summary>
	/// <param name="depth"></param>
	public void SetDepth(float depth)
	{
		_depth = depth;
	}

	/// <summary>
	/// セッティング
	/// </summary>
	public void	Setting()
	{
		// Creates two GUIs per background type, 16 scattered objects and each fixed background
		// that has a resource. That is up to 23 objects, matching the pool size in Init.
		int				objectNo = 0;

		// 背景
		for(int i = (int)eType.bgBegin; i < (int)eType.bgEnd; i++)
		{
			CreateObject(objectNo, i, i); objectNo++;
			CreateObject(objectNo, i, i); objectNo++;
		}

		// 散在オブジェクト
		for(int i = 0; i < 16; i++)
		{
			CreateObject(objectNo, (int)eType.obj, (int)eType.obj); objectNo++;
		}

		// 固定背景配置分
		for(int i = 0; i < (int)eType.fixedBgNum; ++i)
		{
			// A fixed background is created only when its resource type is registered in the
			// pool's dictionary.
			if(_dic.ContainsKey((int)eType.fixedBgBegin + i))
			{
				CreateObject(objectNo, (int)eType.fixedBgBegin + i, (int)eType.fixedBgBegin + i); objectNo++;	// 固定・特定位置用
				
				int		activeObjNo = ActiveObject((int)eType.fixedBgBegin + i);
				if(activeObjNo != -1)
				{
					// Needs _fixedBgPos set beforehand with at least fixedBgNum entries.
					_gui[ activeObjNo ].SetPosition(_fixedBgPos[i]);
					_gui[ activeObjNo ].UpdateTransform();
					Open(activeObjNo, false);
				}
			}
		}
	}

	/// <summary>
	/// 演出速度を設定
	/// </summary>
	/// <param name="speed"></param>
	public override void	SetSpeed(float speed)
	{
		// Only stores the value; Run applies it to time and to layer animation speed.
		_speed	= speed;
	}

	/// <summary>
	/// 初期設定
	/// </summary>
	protected override void	Init()
	{
		// 作成済みの場合
		if(_bgMgr != null)
		{
			Debug.LogWarning("CbgManagerは複数作成できません");
			return;
		}
		_bgMgr		= this;

		// 親クラス
		base.Init();

		int	bgNum = 6;		// StageBackgroundが要素数
		// 16 scattered objects + 6 layer GUIs + 1 fixed background = 23 slots.
		InitObjectPool(16 + bgNum + 1, -500, -500, false, false);	// 余分にプールを確保しておく

		// 発生初期設定
		int		i;
		_occur			= new sOccur();
		_lot			= new int[ bgNum ];
		
		int	index = 0;
		// Even indices first, then odd ones, giving [0,2,4,1,3,5]. After the >>1 in Run, the
		// layers use types 0,1,2,0,1,2.
		for(i = 0; i < _lot.Length; i++)
		{
			if(i % 2 == 0)
			{
				_lot[index] = i;
				++index;
			}
		}
		
		for(i = 0; i < _lot.Length; i++)
		{
			if (i % 2 != 0)
			{
				_lot[ index ] = i;
				++index;
			}
		}

		// 背景初期設定
		_bg			= new sBg[ bgNum ];
		for(i = 0; i < _bg.Length; i++)
		{
			_bg[ i ]			= new sBg();
			_bg[ i ].guiNo		= -1;
			_bg[ i ].bgNo		= -1;
			_bg[ i ].speed		= 1;
		}
	}

	/// <summary>
	/// 終端処理
	/// </summary>
	protected override void	Term()
	{
		// インスタンスを解放
		if(_bgMgr == this) _bgMgr = null;

		// 親クラス
		base.Term();
	}

	/// <summary>
	/// 更新
	/// </summary>
	protected override void	Run()
	{
		// 親クラス
		base.Run();

		float		update = Ctime.GetUpdate() * _speed;

		if(_pause){ update = 0.0f; }

		// 発生チェック
		if(update > 0.0f && _occur.time >= _occur.timeMax)
		{
			int		objectNo = ActiveObject((int)eType.obj);
			if(objectNo != -1)
			{
				Vector3	min = new Vector3(-_worldWidth * 0.5f, -_worldHeight * 0.5f, 0.0f);
				Vector3	max = new Vector3(_worldWidth * 0.5f, _worldHeight * 0.5f, 0.0f);
				Vector3	pos = CgameUtility.GetRandomPos(min, max, 30);
				// Keeps the pool object's own z so draw order is unchanged.
				pos.z = _obj[ objectNo ].z;

				_gui[ objectNo ].SetPosition(pos);
				_gui[ objectNo ].UpdateTransform();
				Open(objectNo, false);
			}
			_occur.time		= 0.0f;
			_occur.timeMax	= 1.0f;
		}

		// 背景
		for(int i = 0; i < _bg.Length; i++)
		{
			// 位置
			float	z = 1000.0f * i - _depth;
			float	zz = 1000 * (_bg.Length + 1);
			if(z < -1000.0f)
			{
				// Moves a layer that has passed behind the view to the far side; for example z =
				// -1500 becomes -1500 + 7000 - 1000 = 4500.
				z = z - (((int)((z + 1000.0f) / zz) - 1) * zz) - 1000.0f;
			}
			
			// 範囲内なら発生
			if(z > -1000 && z <= 3000)
			{
				// 出現
				if(_bg[ i ].guiNo == -1)
				{
					// Shifting by one maps layer order 0,1 to bg01, 2,3 to bg02 and 4,5 to bg03,
					// so each type uses at most its two GUIs.
					int			activeObjNo = ActiveObject(_lot[ i ] >> 1);
					if(activeObjNo != -1)
					{
						_bg[ i ].guiNo		= activeObjNo;
						_bg[ i ].bgNo		= _lot[ i ];
						// A random animation speed per appearance, so layers of the same type do
						// not animate in step.
						_bg[ i ].speed		= Random.Range(0.8f, 1.2f);

						Open(_bg[ i ].guiNo, false);
					}
				}

				// 表示更新
				int		guiNo = _bg[ i ].guiNo;
				if(guiNo != -1)
				{
					Vector3	pos = Vector3.zero;
					// z of 0 maps to display z -500 and z of 3000 maps to -200.
					pos.z = (z / 10.0f) - 500.0f;
					_gui[ guiNo ].SetPosition(pos);
					_gui[ guiNo ].SetAnimSpeed(_bg[ i ].speed * _speed);

					// rate is 1 at z 0, 0 at z 2000 and above, and 1.5 at z -1000. Below 1 the
					// scale runs from key 0 to key 1; above 1 the factor (rate-1)/0.5 runs from
					// key 1 to key 2.
					float	rate = 1.0f - ((float)z / (1000.0f * 2.0f));
					if(rate < 0){ rate = 0; }
					float	scale = 1.0f;
					if(rate < 1.0f)
					{
						scale = Clerp.LerpFloat(_bgScale[0], _bgScale[1], rate);
					}
					else
					{
						float factor = rate - 1.0f;
						factor /= 0.5f;
						scale = Clerp.LerpFloat(_bgScale[1], _bgScale[2], factor);
					}

					_gui[ guiNo ].SetScale(new Vector3(scale, scale, 1.0f));

					Color currentC = new Color(_bgColor.r, _bgColor.g, _bgColor.b, 0.8f);
					Color targetC = new Color(_bgColor.r, _bgColor.g, _bgColor.b, 0.3f);
					// Color.Lerp clamps t, so far layers get alpha 0.8, layers at z 0 or nearer
					// get 0.3, and values in between are interpolated.
					Color c = Color.Lerp(currentC, targetC, rate);

					CguiGaBg		gui = _gui[ guiNo ] as CguiGaBg;
					gui.SetColor(c);

					rate = 1.0f;
					// The master alpha stays at 1 for z in [0, 2000) and falls off by Clerp.Lerp
					// over the 1000 units beyond either end.
					if (z >= 2000.0f) rate = 1.0f - Clerp.Lerp(z - 2000.0f, 1000.0f);
					else if (z < 0.0f) rate = 1.0f - Clerp.Lerp(-z, 1000.0f);
					gui.SetMasterColor(new Color(1.0f, 1.0f, 1.0f, rate));
				}
			}
			else if(_bg[ i ].guiNo != -1)
			{
				// Leaving the visible range returns the GUI to the pool so it can be reused on
				// re-entry.
				Close(_bg[ i ].guiNo, false);
				_bg[ i ].guiNo = -1;
				_bg[ i ].bgNo = -1;
			}
		}

		_occur.time		+= update;
	}
}
