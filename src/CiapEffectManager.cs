/*
 * Pools thirty CiapEffectObject sprites and launches bursts of them. Each sprite moves outward
 * from the origin and then flies to one of two fixed target points, along with an optional
 * particle effect and a sound. Setup must run once before Create does anything. Each Run advances
 * every pool slot, returns finished objects to the pool, and stops the sound once none is
 * animating. IsEnd reports what the latest Run found.
 */
using UnityEngine;

public class CiapEffectManager : CobjectPool
{
	//------------------------------------
	// Parameters
	private const int	ObjectMaxNum	= (30);
	/// <summary>
	/// Depth range passed to InitObjectPool; CreateEffect places each object at the depth of its
	/// slot.
	/// </summary>
	private const float	ObjectMinZ		= (-800.1f);
	private const float	ObjectMaxZ		= (-805.9f);
	private const float	ObjectRadiusMin	= (100.0f);
	private const float	ObjectRadiusMax	= (150.0f);
	private const float	ObjectScaleMin	= ( 0.6f );
	private const float	ObjectScaleMax	= ( 0.8f );
	private const float	ObjectOpenDelayMax	= ( 0.7f );
	private const float	ObjectShootDelayMax = ( 0.1f );

	private const float	EffectSoundDelay	= ( 0.0f );

	private const float	ParticleZ		= ( -850.0f );

	[SerializeField]
	private Cparticles _particlePrefab;


	private struct sEffect
	{
		public	CiapEffectObject	effectObj;
	};

	//------------------------------------
	// Variables
	private sEffect[]	_effect;

	bool	_initialized;
	/// <summary>
	/// Starts true and changes only in Run, so right after Create it still reads true until the
	/// next Run finds an active object.
	/// </summary>
	bool	_effectEnd;
	int		_effectSoundID;


	public void Setup()
	{
		if( _initialized ){ return; }
		
		for( int i = 0; i < ObjectMaxNum; i ++ ){
			CreateObject(i, 0, 0);
			var	iap= _obj[i].obj.GetComponent<CiapEffectObject>();
			iap.Setup();

			_effect[i].effectObj= iap;
			_obj[i].obj.SetActive(false);
		}

		_initialized = true;
	}

	public void Create(int count, bool purchaseView)
	{
		Vector3	occur = Vector3.zero;

		if( !_initialized ){ return; }		// 初期化されてない.

		if( count > ObjectMaxNum ){
			count = ObjectMaxNum;
		}

		Vector3	target;
		float	offs;

		// A single object gets zero spread. Larger bursts get an offset between 100 and 150,
		// scaled by Clerp.Lerp of count against the pool size.
		if( count <= 1 ){
			offs = 0f;
		}else{
			float	rate = Clerp.Lerp(count, ObjectMaxNum);
			offs = ObjectRadiusMin + ((ObjectRadiusMax - ObjectRadiusMin) * rate);
		}

		if ( purchaseView )
		{
			target = new Vector3(-138.0f, 425.0f, 0.0f);
		}
		else
		{
			target = new Vector3( 136.0f, 471.0f, 0.0f );
		}

		for( int i = 0; i < count; i ++ ){
			float	scale;
			float	openDelay;
			float	shootDelay;
			
			scale = Random.Range(ObjectScaleMin, ObjectScaleMax);
			// Delays grow evenly with the index. For count 10, object 5 opens after 5/10 × 0.7 =
			// 0.35 s and shoots after 0.05 s, while object 0 starts at once.
			openDelay = (i/(float)count)*ObjectOpenDelayMax;
			shootDelay = (i/(float)count)*ObjectShootDelayMax;
			
			CreateEffect(occur, offs, target, scale, openDelay, shootDelay);
		}

		// Create Aura Particles.
		if( _particlePrefab != null )
		{
			int particleID = CeffectManager.Instance.Play( _particlePrefab.gameObject, 0, 2, 0 );
			CeffectManager.Instance.SetParent( particleID, _world );
			CeffectManager.Instance.SetPosition(
				particleID,
				new Vector3( 0.0f, 0.0f, ParticleZ )
			);
		}

		// The returned id is kept so Run can stop this sound when the burst ends.
		_effectSoundID = ((CsoundManager)CsoundManagerCri.Instance).Play(68, true, 0f, 8, 0, 5);
	}


	//------------------------------------
	// Interlnal Functions.
	void CreateEffect(Vector3 occur, float offs, Vector3 target, float scale, float openDelay, float shootDelay)
	{
		// ActiveObject returns -1 when no slot is free, so a burst larger than the free slots is
		// cut short without notice.
		int objNo = ActiveObject(0);

		if( objNo == -1 ){
			return;	// エラー.
		}

		if( _effect[objNo].effectObj == null ){
			return;	// エラー.
		}

		// The outward offset comes from CgameUtility.VecRandomPos, given offs * 0.3 and offs.
		Vector3	openVec = CgameUtility.VecRandomPos(occur, offs * 0.3f, offs);

		// Start and target take this slot's own depth, so objects in one burst sit at different z
		// values.
		occur.z		= _obj[objNo].z;
		target.z	= _obj[objNo].z;

		_obj[objNo].obj.SetActive(true);
		_effect[objNo].effectObj.Open(occur,openVec,target,scale,openDelay,shootDelay);
	}

	/// <summary>
	/// Returns true only for a slot that is in use and still animating. A finished object is
	/// released and hidden.
	/// </summary>
	bool UpdateEffect(int objNo)
	{
		if( _effect[objNo].effectObj == null ){
			return(false);	// エラー.
		}
		if( _obj[objNo].active == false ){
			return(false);	// 使用してなかった.
		}

		_effect[objNo].effectObj.Run();

		if( _effect[objNo].effectObj.IsEnd() ){
			InactiveObject(objNo);
			_obj[objNo].obj.SetActive(false);
			return(false);
		}

		return(true);
	}


	//===============================================
	public bool IsEnd()
	{
		return(_effectEnd);
	}


	//------------------------------------
	// Override Functions.
	protected override void Init()
	{
		base.Init();

		// エフェクト用オブジェクト配置クラス初期化.
		InitObjectPool(ObjectMaxNum, ObjectMinZ, ObjectMaxZ, false, false);

		// 子エフェクト実体作成.
		_effect = new sEffect[ObjectMaxNum];
		_effectEnd = true;
		_effectSoundID = -1;
	}

	protected override void Term()
	{
		base.Term();

		_effect = null;
		DestroyAll();
	}

	protected override void Run()
	{
		bool	ret;
		bool	isEnd = true;
		
		base.Run();
		
		for( int i = 0; i < _obj.Length; i ++ ){
			ret = UpdateEffect(i);
			
			if( ret == true ){
				isEnd = false;
			}
		}

		// The sound stops, with a 0.2 s fade, only on the Run where the last object finishes.
		if( !_effectEnd && isEnd )
		{

			if( _effectSoundID != -1 )
			{
				CsoundManagerCri.Instance.Stop( _effectSoundID, 0.2f );
				_effectSoundID = -1;
			}
		}
		
		_effectEnd = isEnd;	// Save for IsEnd().
	}
}
