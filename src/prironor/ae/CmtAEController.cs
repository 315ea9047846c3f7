/*
 * A MonoBehaviour that plays animations decoded from TextAssets onto a fixed set of sprite
 * GameObjects. Awake runs Init, which decodes every asset and wraps each sprite in a CmtAELayer.
 * Play chooses an animation, sets the start position and rebuilds the parenting. Update turns
 * scaled elapsed time into a fractional frame position and wraps or stops it at the ends.
 * LateUpdate then pushes that frame's data to the layers and clears their change flags, so
 * playback needs a successful Init before Play.
 */
using UnityEngine;

namespace prironor.ae
{
	//! AEコントローラー
	public class CmtAEController : MonoBehaviour {
	
		#region PublicVars
	
		/// <summary>
		/// Each asset decodes into one animation, and its position in this array is the playNo
		/// passed to Play.
		/// </summary>
		[SerializeField] protected TextAsset[]	m_textAsset;
		[SerializeField] protected GameObject	m_root;				//!< ルート
		/// <summary>
		/// One GameObject per layer. The index values in the sprite data address this array and
		/// _layers in parallel.
		/// </summary>
		[SerializeField] protected GameObject[]	m_sprite;
		[SerializeField] protected float		m_timeScale = 1.0f;	//!< タイムスケール
		[SerializeField] protected bool			m_bUseAEOrigin = false;
		[SerializeField] protected bool			m_bLoop;
		[SerializeField] protected bool			m_bHideOnEnd;
		[SerializeField] protected bool			m_bIgnoreZPos = true;
		[SerializeField] protected bool			m_bTween;
		[SerializeField] protected bool			m_DeltaTime = true;

		public bool Loop			{ get { return m_bLoop; } set { m_bLoop = value; } }
		public bool UseAECoordinates {
			get { return m_bUseAEOrigin; }
			set { m_bUseAEOrigin = value; }
		}
		public bool HideOnEnd		{ get { return m_bHideOnEnd; } set { m_bHideOnEnd = value; } }
		public bool IgnoreZPos		{ get { return m_bIgnoreZPos; } set { m_bIgnoreZPos = value; } }
		public bool Tween			{ get { return m_bTween; } set { m_bTween = value; } }
		public bool DeltaTime{ get { return m_DeltaTime; } set { m_DeltaTime = value; } }
		public float PlaybackPos	{ get { return m_playbackPos; } }
		public float PlaybackTime	{ get { return m_timeElapsed; } }

		public bool		Visible { get { return m_bVisible; } }

		#endregion
		
		#region ProtectedVars
		// アニメデータ
		protected AEData[]			m_AEData;
		
		/// <summary>
		/// A single scratch record reused for every sprite in tween mode. Each layer copies its
		/// fields rather than keeping the reference.
		/// </summary>
		protected AEFrameData		m_AEFrameDataTweened;
		
		// 再生位置
		protected float				m_playbackPos;
		
		// 開始位置（逆再生を考慮するのに使用）
		protected float				m_playbackStart;
		
		/// <summary>
		/// Scaled seconds since Play. It goes negative while reversing and is shifted by one loop
		/// span on each wrap, keeping position = start + elapsed × frameRate.
		/// </summary>
		protected float				m_timeElapsed;
		protected int				m_playNo = -1;	//!< -1: nothing played yet, also before Init succeeds
		
		// 再生フラグ
		protected bool				m_bReverse;
		protected bool				m_bPlaying;
		protected bool				m_bPaused;
		
		protected bool				m_bInitialized;
		
		#endregion


		#region Layers
		protected CmtAELayer[]  					_layers;
		#endregion
		#region Visible
		protected bool m_bVisible = true;
		#endregion
		#region VisibleMasterColor
		protected Color  	_masterColor = Color.white;
		#endregion
		#region ParentLayer
		protected CmtAELayer	_parentLayer = null;
		#endregion
		

		
		void Awake()
		{
			Init();
		}
		
		public void Init( bool simple = true )
		{
			if (m_bInitialized) {
				return;
			}
						
			// Returning early leaves m_bInitialized false, so a later Init with assets and sprites
			// can still succeed.
			if (m_textAsset == null || m_textAsset.Length == 0) {
				if (Application.isPlaying) {
					Debug.LogWarning( "No AE Data : " + gameObject.name);
				}
				return;
			}
			
			if (m_sprite == null || m_sprite.Length == 0) {
				return;
			}

			// アニメデータ
			m_AEData = new AEData[m_textAsset.Length];
			for ( int i = 0; i < m_textAsset.Length; ++i ) {
				// テキストファイルを読み込む
				byte[] bytes = m_textAsset[i].bytes;
				m_AEData[i] = AEData.Deserialize(bytes, simple, m_bUseAEOrigin);
			}
			
			m_AEFrameDataTweened = new AEFrameData();

			_layers = new CmtAELayer[m_sprite.Length];
			for ( int i = 0; i < m_sprite.Length; ++i ) {
				_layers[i] = new CmtAELayer();
				_layers[i].Init(this, m_sprite[i]);
			}
			
			// 後処理
			// NOTE: ロードした時点での値が参照値となる
			for ( int i = 0; i < m_AEData.Length; ++i ) {
			
				// Each sprite's anchor and its animation's width and height go into the
				// composition of the layer its index names. When two animations share a layer
				// index, the last one loaded wins.
				if (m_AEData[i].spriteDataSimple != null) {
					for ( int j = 0; j < m_AEData[i].spriteDataSimple.Length; ++j ) {
						int index = m_AEData[i].spriteDataSimple[j].index;
						
						CmtAEComposition com = _layers[index].GetComposition();
						com.anchor = m_AEData[i].spriteDataSimple[j].anchor;
						com.size = new Vector3(m_AEData[i].width, m_AEData[i].height, 0.0f);
					}
				}
			}
			
			InvalidatePrevFrameData();

			m_bInitialized = true;
			m_playNo = -1;
		}
		
		/// <summary>
		/// Does nothing once an earlier Init has succeeded, because Init(false) returns at the
		/// m_bInitialized check.
		/// </summary>
		public void Init( TextAsset[] textAsset )
		{
			m_textAsset = textAsset;
			Init(false);
		}
		
		// Use this for initialization
		void Start () {
		}

		// Update is called once per frame
		void Update ()
		{
			// update playback pos
			if( m_bPlaying && !m_bPaused )
			{
				// 終了フレーム
				int endFrame = m_AEData[m_playNo].frameNum-1;

				// update elapsed time
				float sign = (m_bReverse) ? -1.0f : 1.0f;
				// A negative sign makes elapsed time run backwards in reverse play.
				float timeScale = m_timeScale * sign;
				float dt;
				// m_DeltaTime only chooses which Ctime call supplies the per-frame time step.
				if (m_DeltaTime) {
					dt = Ctime.GetUpdate();
				} else {
					dt = Ctime.GetUpdate2();
				}
				m_timeElapsed += dt * timeScale;

				// update playback position
				m_playbackPos = m_playbackStart + m_timeElapsed * m_AEData[m_playNo].frameRate;

				// endFrame
				if ( m_playbackPos <= 0.0f && m_bReverse ) {
					// Reverse wrap example: with 31 frames at 30 fps, starting at 30 and reaching
					// elapsed -1 s gives position 0. The wrap turns that into position 30 and
					// elapsed 0.
					if( m_bLoop ) {
						m_playbackPos += endFrame;
						m_timeElapsed += ((float)endFrame/m_AEData[m_playNo].frameRate);
					} else {
						m_playbackPos = 0.0f;
						Stop();
					}
				} else if ( m_playbackPos >= endFrame && !m_bReverse ) {
					// Forward wrap example: with endFrame 30 at 30 fps, elapsed 1.05 s gives
					// position 31.5. The wrap turns that into position 1.5 and elapsed 0.05 s.
					if( m_bLoop ) {
						m_playbackPos -= endFrame;
						m_timeElapsed -= ((float)endFrame/m_AEData[m_playNo].frameRate);
					} else {
						// Without looping, the position is pinned to the last frame and kept after
						// Stop, so LateUpdate goes on drawing that frame.
						m_playbackPos = endFrame;
						Stop();
					}
				}
			}
		}
		
		void LateUpdate()
		{
			// Runs after every Update, so sprites show this frame's position. Clearing the layer
			// flags afterwards makes each SetLayer call take effect once.
			UpdateSprites(m_playbackPos);
			ClearUpdateSprite();
		}
		#region SetupSprites
		public void SetRoot( GameObject root )
		{
			m_root = root;
		}

		public void InitSpriteArray(int num)
		{
			m_sprite = new GameObject[num];
		}
		
		public void SetSprite( int idx, GameObject sprite )
		{
			m_sprite[idx] = sprite;
		}
		
		public int GetSpriteCount()
		{
			return m_sprite.Length;
		}
		
		public GameObject GetSprite( int idx )
		{
			return m_sprite[idx];
		}
		
		/// <summary>
		/// Returns the first sprite whose GameObject name equals label, or null if none matches.
		/// Null entries are skipped.
		/// </summary>
		public GameObject GetSprite( string label )
		{
			int i;
			GameObject ret = null;
			for( i = 0; i < m_sprite.Length; i++ )
			{
				if (m_sprite[i] != null && label.Equals(m_sprite[i].name)) {
					ret = m_sprite[i];
					break;
				}
			}
			return ret;
		}
		
		/// <summary>
		/// Searches the spriteData arrays of all animations in order. It returns the source of the
		/// first entry whose label matches, or null. Animations without spriteData are skipped.
		/// </summary>
		public string GetCompositionName( string label )
		{
			int i, j;
			string ret = null;
			for( i = 0; i < m_AEData.Length; i++ )
			{
				if (m_AEData[i].spriteData != null) {
					for( j = 0; j < m_AEData[i].spriteData.Length; j++ )
					{
						if( m_AEData[i].spriteData[j].label.Equals(label) ){
							ret = m_AEData[i].spriteData[j].source;
							break;
						}
					}
					if (ret != null) {
						break;
					}
				}
			}
			return ret;
		}

		#endregion
		
		
		/// <summary>
		/// Needs a successful Init first, since it reads m_AEData and _layers. playNo must index
		/// m_AEData.
		/// </summary>
		public void Play( int playNo, bool loop, float startPos, float timeScale, bool reverse )
		{
			m_playNo = playNo;
			m_bPlaying = true;
			m_bPaused = false;
			m_timeScale = timeScale;
			m_bReverse = reverse;
			m_bLoop = loop;

			if(! reverse)
				m_playbackStart = startPos;
			else {
				// Reverse play counts the start from the end: with 31 frames, startPos 5 starts at
				// 25, and startPos 40 is clamped to 0.
				m_playbackStart = m_AEData[m_playNo].frameNum - 1.0f - startPos;
				if(m_playbackStart < 0.0f)
					m_playbackStart = 0.0f;
			}

			m_playbackPos = m_playbackStart;
			m_timeElapsed = 0.0f;
			
			InvalidatePrevFrameData();

			// Every layer this animation uses is first put under m_root, replacing earlier
			// parenting. The second pass then moves layers with a parent index under that layer's
			// object. This works in any order because all targets already exist.
			for( int i=0; i<m_AEData[m_playNo].spriteNum; i++ )
			{
				int idx = m_AEData[m_playNo].spriteDataSimple[i].index;
				_layers[idx].SetParent(m_root);
			}
			
			// 親子関係
			for( int i=0; i<m_AEData[m_playNo].spriteNum; i++ )
			{
				int idx = m_AEData[m_playNo].spriteDataSimple[i].index;
				int pidx = m_AEData[m_playNo].spriteDataSimple[i].parent;
				if (idx >= 0 && pidx >= 0) {
					_layers[idx].SetParent(_layers[pidx].obj);
				}
			}

			// Hiding and reshowing deactivates every sprite, then draws the start frame at once
			// with the caches cleared above. When not visible, nothing is drawn until
			// SetVisible(true).
			if(m_bVisible)
			{
				SetVisible(false);
				SetVisible(true);
			}
		}

		/// <summary>
		/// Leaves the playback position unchanged. The sprites are hidden only when HideOnEnd is
		/// set.
		/// </summary>
		public void Stop()
		{
			m_bPlaying = false;
			if (m_bHideOnEnd) {
				SetVisible(false);
			}
		}
		
		public void Pause( bool pause )
		{
			m_bPaused = pause;
		}
		
		public bool IsPlaying()
		{
			// Also reports false while this GameObject is inactive in the hierarchy, even if
			// playback has not been stopped.
			return m_bPlaying && gameObject.activeInHierarchy;
		}
		
		public void SetTimeScale( float timeScale )
		{
			m_timeScale = timeScale;
		}
		
		/// <summary>
		/// Acts only on a change of value. Hiding deactivates every sprite object. Showing redraws
		/// the current position, but only if something has been played.
		/// </summary>
		public void SetVisible( bool visible )
		{
			if(m_bVisible != visible)
			{
				m_bVisible = visible;

				if(m_sprite == null)
					return;

				if(!m_bVisible)
				{
					// disable all sprites
					for(int i=0; i<m_sprite.Length; i++)
					{
						if(m_sprite[i] != null)
							m_sprite[i].gameObject.SetActive(visible);
					}
				}
				else
				{
					// enable
					if(m_playNo != -1)
						UpdateSprites(m_playbackPos);
				}
			}
		}

		/// <summary>
		/// Marks colour dirty on every layer, so the next LateUpdate reapplies colour with the new
		/// master colour multiplied in.
		/// </summary>
		public void  		SetMasterColor(Color masterColor)
		{
			if (_masterColor == masterColor) {
				return;
			}
			_masterColor = masterColor;
			for (int i = 0; i < _layers.Length; ++i) {
				_layers[i].SetUpdateSprite( CmtAELayer.eUpdateSprite.color );
			}
		}
		
		public Color 		GetMasterColor()
		{
			return _masterColor;
		}
		
		public void				SetParentLayer( CmtAELayer parentLayer )
		{
			_parentLayer = parentLayer;
		}
		
		public CmtAELayer		GetParentLayer()
		{
			return _parentLayer;
		}
		
		public int				GetLayerCount()
		{
			int ret = 0;
			if (_layers != null) {
				ret = _layers.Length;
			}
			return ret;
		}
		
		/// <summary>
		/// Out-of-range numbers return null, so the SetLayer methods below silently ignore them.
		/// </summary>
		public CmtAELayer		GetLayer( int layerNo )
		{
			if ( layerNo < 0 || layerNo >= _layers.Length ) {
				return null;
			}
			return _layers[layerNo];
		}
		
		
		// レイアーの表示ON/OFF
		public void  SetLayerActive(int layerNo, bool active)
		{
			CmtAELayer layer = GetLayer(layerNo);
			if (layer != null) {
				layer.SetActive(active);
			}
		}
		
		// レイヤーの色を設定する
		public void  SetLayerColor(int layerNo, Color color)
		{
			CmtAELayer layer = GetLayer(layerNo);
			if (layer != null) {
				layer.SetColor(color);
			}
		}
		
		// レイヤーの変形情報を設定する
		public void  SetLayerPosition(int layerNo, Vector3 pos)
		{
			// Like the other SetLayer methods, this only stores the value in the layer and flags
			// it. The transform changes in the next LateUpdate.
			CmtAELayer layer = GetLayer(layerNo);
			if (layer != null) {
				layer.SetPosition(pos);
			}
		}
		
		
		public Vector3  GetLayerPosition(int layerNo)
		{
			Vector3 ret = Vector3.zero;
			CmtAELayer layer = GetLayer(layerNo);
			if (layer != null) {
				ret = layer.GetPosition();
			}
			return ret;
		}
		
		public void  SetLayerScale(int layerNo, Vector3 scale)
		{
			CmtAELayer layer = GetLayer(layerNo);
			if (layer != null) {
				layer.SetScale(scale);
			}
		}
		
		public void  SetLayerRot(int layerNo, float rot)
		{
			CmtAELayer layer = GetLayer(layerNo);
			if (layer != null) {
				layer.SetRot(rot);
			}
		}
		
		// レイヤーのスプライトを設定する
		public void		SetLayerSprite(int layerNo, Sprite sprite)
		{
			CmtAELayer layer = GetLayer(layerNo);
			if (layer != null) {
				layer.SetSprite(sprite);
			}
		}
		
		public void		SetLayerTexOffset(int layerNo, Vector2 offset)
		{
			CmtAELayer layer = GetLayer(layerNo);
			if (layer != null) {
				layer.SetTexOffset(offset);
			}
		}
		
		public void		SetLayerTexScale(int layerNo, Vector2 scale)
		{
			CmtAELayer layer = GetLayer(layerNo);
			if (layer != null) {
				layer.SetTexScale(scale);
			}
		}
		
		public Vector3  GetSpriteSize(int layerNo)
		{
			Vector3 ret = Vector3.zero;
			CmtAELayer layer = GetLayer(layerNo);
			if (layer != null) {
				ret = layer.GetSpriteSize();
			}
			return ret;
		}
		
		// アニメデータ数を取得する
		public int  GetAnimCount()
		{
			// Counts assigned assets, not decoded animations, so it can be nonzero before Init
			// succeeds.
			int ret = 0;
			if (m_textAsset != null) {
				ret = m_textAsset.Length;
			}
			return ret;
		}
		
		// 指定したアニメデータを取得する
		public TextAsset  GetAnimData(int animNo)
		{
			return m_textAsset[animNo];
		}
		
		/// <summary>
		/// Makes every layer rewrite all channels on its next update, instead of skipping values
		/// equal to the previous frame.
		/// </summary>
		public void  InvalidatePrevFrameData()
		{
			for ( int i = 0; i < _layers.Length; ++i ) {
				_layers[i].InvalidateFrameData();
			}
		}
		

		// 指定したアニメのフレーム数を取得する
		public int  GetAnimFrame(int animNo)
		{
			if (animNo < 0 || animNo >= m_AEData.Length) {
				return 0;
			}
			return m_AEData[animNo].frameNum;
		}
		
		/// <summary>
		/// Runs on every LateUpdate in both modes. Unchanged channels are skipped by each layer's
		/// comparison with its previous frame.
		/// </summary>
		protected void	UpdateSprites(float playbackPos)
		{
			if (m_playNo == -1 || !m_bVisible) {
				return;
			}
			
			int currFrame = Mathf.FloorToInt(playbackPos);
			currFrame = Mathf.Clamp(currFrame, 0, m_AEData[m_playNo].frameNum-1);
			
			// NOTE : tween		補間するなら、画面描画毎に呼ぶ
			// NOTE : !tween	補間なしなら、フレーム変更時のみ呼ぶ
			if ( m_bTween ) {
				// tween
				int nextFrame = Mathf.CeilToInt(playbackPos);
				nextFrame = Mathf.Clamp(nextFrame, 0, m_AEData[m_playNo].frameNum-1);

				// Example: position 12.25 gives frames 12 and 13 with tween 0.25. At position 30
				// of 31 frames, both frames are 30 and tween is 0.
				float tween = playbackPos - currFrame;
				
				for ( int i=0; i<m_AEData[m_playNo].spriteNum; i++ )
				{
					// Sprites are processed one at a time, and each layer copies the scratch
					// record before the next sprite overwrites it.
					AEFrameData.Tween(
						m_AEData[m_playNo].spriteDataSimple[i].frameData[currFrame],
						m_AEData[m_playNo].spriteDataSimple[i].frameData[nextFrame],
						tween,
						ref m_AEFrameDataTweened
					);
					
					UpdateSprite(ref m_AEData[m_playNo].spriteDataSimple[i], ref m_AEFrameDataTweened);
				}
			} else {
				// non-tween.
				for ( int i=0; i<m_AEData[m_playNo].spriteNum; i++ )
				{
					// Non-tween mode passes the stored keyframe itself, and the layer only reads
					// it.
					UpdateSprite(ref m_AEData[m_playNo].spriteDataSimple[i], ref m_AEData[m_playNo].spriteDataSimple[i].frameData[currFrame]);
				}
			}
		}
		
		protected void	UpdateSprite( ref AESpriteDataSimple spriteData, ref AEFrameData frameData )
		{
			int index = spriteData.index;
			if (_layers[index] != null) {
				_layers[index].UpdateSprite(ref spriteData, ref frameData);
			}
		}
		
		
		
		/// <summary>
		/// Returns while hidden or before any Play, so flags set meanwhile survive until the next
		/// drawn frame. Only layers used by the current animation are cleared.
		/// </summary>
		protected void  ClearUpdateSprite()
		{
			if(m_playNo == -1 || !m_bVisible)
				return;

			for ( int i=0; i<m_AEData[m_playNo].spriteNum; i++ )
			{
				int idx = m_AEData[m_playNo].spriteDataSimple[i].index;
				if (_layers[idx] != null) {
					_layers[idx].ClearUpdateSprite();
				}
			}
		}


	}
}
