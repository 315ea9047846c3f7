/*
 * Each frame, Run turns touches on iPhone and Android, or the left mouse button elsewhere, into
 * down, hold, cancel and release calls on registered ImtUIInteractable elements. A touch slot is
 * chosen by finger id and remembers the element it captured. RayTest casts a camera ray onto each
 * element's plane and keeps the nearest element whose HitTest accepts the point. Init must run
 * from Awake before Update, and elements must be added with AddElement before they can be hit.
 */
using System.Collections.Generic;
using prironor.cs;
using Vector3 = UnityEngine.Vector3;
using Vector2 = UnityEngine.Vector2;
using Color = UnityEngine.Color;
using Rect = UnityEngine.Rect;
using Ray = UnityEngine.Ray;
using Camera = UnityEngine.Camera;
using Plane = UnityEngine.Plane;
using Application = UnityEngine.Application;
using RuntimePlatform = UnityEngine.RuntimePlatform;
using Gizmos = UnityEngine.Gizmos;
using MonoBehaviour = UnityEngine.MonoBehaviour;
using Touch = UnityEngine.Touch;
using TouchPhase = UnityEngine.TouchPhase;
using Input = UnityEngine.Input;
using SerializeField = UnityEngine.SerializeField;
using ExecuteInEditMode = UnityEngine.ExecuteInEditMode;
using Debug = UnityEngine.Debug;

namespace prironor.ui
{
	/// <summary>
	/// ビューポートタッチ管理
	/// </summary>
	public class CmtUIEventSystem : MonoBehaviour
	{
		[SerializeField]
		protected bool m_enabled = true;

		[SerializeField]
		protected int m_maxTouches = 5;

		[SerializeField]
		protected bool m_drawTouches = true;

		[SerializeField]
		protected Camera m_camera;

		/// <summary>
		/// These are optional world-space rectangles; when set and non-empty, a point outside all
		/// of them cannot be hit.
		/// </summary>
		protected Rect[] m_rectArray;

		[SerializeField]
		protected bool m_dispGizmo;
		
		protected bool m_initialized;
		protected bool m_bUseTouch;

		// タッチ状態変数
		protected UITouch[] m_touch;

		// 処理要素リスト
		protected List<ImtUIInteractable> m_listInteractable;

		protected const int MAX_TOUCH_COUNT = 5;
		protected const int MAX_ELEMENTS = 100;

		protected const int DEFAULT_LIST_SIZE = 16;

		public CmtUIEventSystem()
		{
		}

		// プロパティ
		public Camera Camera
		{
			get
			{
				return m_camera;
			}
			set
			{
				m_camera = value;
			}
		}

		public bool Enabled
		{
			get
			{
				return m_enabled;
			}
			set
			{
				m_enabled = value;
			}
		}

		#region Unity method
		public void Awake()
		{
			Init();
		}

		public void OnDestroy()
		{
			Term();
		}

		public void Update()
		{
			Run();
		}
		#endregion

		// メソッド
		/// <summary>
		/// 初期化
		/// </summary>
		public void Init()
		{
			if ( m_initialized )
			{
				return;
			}

			Input.multiTouchEnabled = true;

			if ( m_camera == null )
			{
				m_camera = Camera.main;
			}

			m_touch = new UITouch[MAX_TOUCH_COUNT];
			for ( int i = 0; i < MAX_TOUCH_COUNT; ++i )
			{
				m_touch[i] = new UITouch();
			}

			// Only these two platforms read Input touches; every other platform, the editor
			// included, uses the mouse path on slot 0.
			if ( Application.platform == RuntimePlatform.IPhonePlayer ||
				Application.platform == RuntimePlatform.Android )
			{
				m_bUseTouch = true;
			}
			else
			{
				m_bUseTouch = false;
			}

			// 処理要素リスト
			m_listInteractable = new List<ImtUIInteractable>( DEFAULT_LIST_SIZE );

			m_initialized = true;

		}

		public void OnDrawGizmos()
		{
			if ( !m_drawTouches )
			{
				return;
			}
			if ( !m_initialized )
			{
				Init();
				return;
			}

			if ( m_touch == null )
			{
				return;
			}

			// タッチ位置からのRay 表示
			CmtGizmos.DefaultColor = Color.red;
			for ( int i = 0; i < MAX_TOUCH_COUNT; ++i )
			{
				// Only slots in use draw a ray, 1000 units long, from the camera through the touch
				// point.
				if ( m_touch[i].phase != eTouchPhase.None )
				{
					Ray ray = m_camera.ScreenPointToRay( m_touch[i].position );
					CmtGizmos.DrawRay( ray, 1000f );
				}
			}

			if ( !m_dispGizmo )
			{
				return;
			}

			// タッチ可能 rect 表示
			if ( m_rectArray != null )
			{
				for ( int i = 0; i < m_rectArray.Length; ++i )
				{
					Gizmos.DrawWireCube( m_rectArray[i].center, m_rectArray[i].size );
				}
			}
		}

		public void Term()
		{
			if ( !m_initialized )
			{
				return;
			}

			// Only the flag is reset; the touch slots and the element list are kept.
			m_initialized = false;
		}

		/// <summary>
		/// 動作実行
		/// </summary>
		public void Run()
		{
			if ( !m_enabled )
			{
				return;
			}

			if ( m_camera == null )
			{
				m_camera = Camera.main;
			}

			// タッチ可能数のカウント
			int touchCounter = 0;
			// Counts the slots that already hold an element, so that new captures this frame stop
			// at m_maxTouches.
			for ( int i = 0; i < MAX_TOUCH_COUNT; ++i )
			{
				if ( m_touch[i].element != null )
				{
					touchCounter++;
				}
			}
			UIHit hit = new UIHit();

			if ( m_bUseTouch )
			{
				// モバイル端末上
				// タッチ状態更新
				for ( int i = 0; i < MAX_TOUCH_COUNT; ++i )
				{
					// A slot that ended on the previous frame releases its element here, before
					// Update moves it from Ended to None, so OnTouchRelease arrives one frame
					// after the finger lifts.
					if ( m_touch[i].phase == eTouchPhase.Ended )
					{
						if ( m_touch[i].element != null )
						{
							m_touch[i].element.OnTouchRelease();
							m_touch[i].element = null;
						}
					}

					m_touch[i].Update();
				}

				int num = Input.touchCount;
				for ( int i = 0; i < num; ++i )
				{
					Touch t = Input.GetTouch( i );
					int id = t.fingerId;
					// Finger ids outside 0 to 4 have no slot and are ignored.
					if ( id < 0 || id >= MAX_TOUCH_COUNT )
					{
						continue;
					}
					m_touch[id].position = t.position;
					m_touch[id].fingerId = t.fingerId;

					switch ( t.phase )
					{
					case TouchPhase.Began:
						// タッチイベント開始

						m_touch[id].Begin();

						if ( touchCounter < m_maxTouches )
						{
							// タッチ判定
							hit = RayTest( m_touch[id].position );
							if ( hit.element != null )
							{
								// に入った
								m_touch[id].element = hit.element;

								touchCounter++;

								m_touch[id].element.OnTouchDown( m_touch[id], hit.vecPosRel );
							}
						}
						break;
					case TouchPhase.Ended:
					case TouchPhase.Canceled:
						// Only a touch in Began or Down is ended; the release to its element
						// happens at the start of the next Run.
						if ( m_touch[id].phase == eTouchPhase.Down ||
							m_touch[id].phase == eTouchPhase.Began )
						{
							m_touch[id].End();
						}
						break;
					case TouchPhase.Moved:
					case TouchPhase.Stationary:
						// A finger that slides onto an element is captured only if that element's
						// OnTouchHold returns true.
						if ( m_touch[id].element == null )
						{
							if ( touchCounter < m_maxTouches )
							{
								// 何も押していない状態なのに動いていたら
								// タッチ判定
								hit = RayTest( m_touch[id].position );
								if ( hit.element != null && hit.element.OnTouchHold( m_touch[id], hit.vecPosRel ) )
								{
									// に入った
									m_touch[id].element = hit.element;
									touchCounter++;
								}
							}
						}
						else
						{
							// 何かを押した状態だった
							hit = new UIHit();
							// Only the captured element is tested. A true result with a different
							// hit.element means the ray reached its plane but HitTest failed, and
							// the capture is dropped without a release call only if OnTouchCancel
							// returns true. A false result leaves the capture untouched this
							// frame.
							if ( RayTest( m_touch[id].element, m_touch[id].position, ref hit ) )
							{
								// Rayが当たっていた
								if ( hit.element != m_touch[id].element && m_touch[id].element.OnTouchCancel() )
								{
									// 変わってしまった
									m_touch[id].element = null;
								}
								else
								{
									m_touch[id].element.OnTouchHold( m_touch[id], hit.vecPosRel );
								}
							}
						}
						break;
					default:
						break;
					}
				}
			}
			else
			{
				// それ以外はマウスで
				// タッチ状態更新

				m_touch[0].position = Input.mousePosition;
				m_touch[0].fingerId = 0;

				if ( m_touch[0].phase == eTouchPhase.Ended )
				{
					if ( m_touch[0].element != null )
					{
						m_touch[0].element.OnTouchRelease();
						m_touch[0].element = null;
					}
				}

				m_touch[0].Update();

				// Mouse input drives slot 0 only and ignores m_maxTouches. The press frame is
				// handled by this branch alone, so hold checks start on the next frame.
				if ( Input.GetMouseButtonDown( 0 ) )
				{
					m_touch[0].Begin();
					hit = RayTest( m_touch[0].position );
					if ( hit.element != null )
					{
						m_touch[0].element = hit.element;
						m_touch[0].element.OnTouchDown( m_touch[0], hit.vecPosRel );

					}
				}
				else if ( Input.GetMouseButtonUp( 0 ) )
				{
					if ( m_touch[0].phase == eTouchPhase.Down ||
						m_touch[0].phase == eTouchPhase.Began )
					{
						m_touch[0].End();
					}
				}
				else if ( Input.GetMouseButton( 0 ) )
				{
					if ( m_touch[0].element == null )
					{
						hit = RayTest( m_touch[0].position );
						if ( hit.element != null && hit.element.OnTouchHold( m_touch[0], hit.vecPosRel ) )
						{
							m_touch[0].element = hit.element;
						}
					}
					else
					{
						// 何かを押した状態だった
						if ( RayTest( m_touch[0].element, m_touch[0].position, ref hit ) )
						{
							// Rayが当たっていた
							if ( hit.element != m_touch[0].element && m_touch[0].element.OnTouchCancel() )
							{
								// 変わってしまった
								m_touch[0].element = null;
							}
							else
							{
								m_touch[0].element.OnTouchHold( m_touch[0], hit.vecPosRel );
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// タッチ可能 Rect をセット
		/// </summary>
		public void SetRectArray( Rect[] rectArray )
		{
			m_rectArray = rectArray;
		}
		/// <summary>
		/// タッチ可能要素の登録
		/// </summary>
		public void AddElement( ImtUIInteractable interactable )
		{
			m_listInteractable.Add( interactable );
		}

		/// <summary>
		/// タッチ可能要素の登録解除
		/// </summary>
		public void RemoveElement( ImtUIInteractable interactable )
		{
			m_listInteractable.Remove( interactable );
		}

		public struct UIHit
		{
			public ImtUIInteractable element;
			public Vector3 vecPos;
			public Vector3 vecPosRel;
			public float dist;

			public UIHit( ImtUIInteractable element, Vector3 vecPos, Vector3 vecPosRel, float dist )
			{
				this.element = element;
				this.vecPos = vecPos;
				this.vecPosRel = vecPosRel;
				this.dist = dist;
			}
		}

		/// <summary>
		/// UI要素と screenPos とのRayTestをし、UIHitを返す
		/// UIHit.element == null の場合は当たっていない
		/// </summary>
		public UIHit RayTest( Vector2 screenPos )
		{
			// Scans every registered element with the same hit value, which ends up holding the
			// nearest accepted element, or no element if none passed HitTest.
			UIHit ret = new UIHit();

			for ( int i = 0; i < m_listInteractable.Count; ++i )
			{
				RayTest( m_listInteractable[i], screenPos, ref ret );
			}

			return ret;
		}

		/// <summary>
		/// element と screenPos のRatTestを行う
		/// </summary>
		public bool RayTest( ImtUIInteractable element, Vector2 screenPos, ref UIHit hit )
		{
			// Returns true when the ray reaches the element's plane in front of the camera, passes
			// the rect filter and is not behind a nearer accepted hit, even if HitTest then fails.
			// Run relies on this to tell a missed plane from a missed shape.
			if ( !element.Active || !element.Enabled )
			{
				return false;
			}

			// タッチポイントから Ray
			Ray r = m_camera.ScreenPointToRay( screenPos );

			// タッチRayとUI要素z軸との交差座標
			float dist;
			Plane p = element.Plane;
			bool b = p.Raycast( r, out dist );
			if ( !b )
			{
				// Rayがhitしなかった
				return false;
			}
			if ( dist < 0f )
			{
				// 裏だった
				return false;
			}
			// On a tie the earlier element is kept: if A is accepted at distance 5, B at 3
			// replaces it, but B at 5 does not.
			if ( hit.element != null && hit.dist <= dist )
			{
				// すでにより手前の要素があった
				return false;
			}

			// タッチ点の座標
			Vector3 position = r.GetPoint( dist );

			// element の (0,0)に対する相対位置
			Vector3 positionRel = element.Transform.InverseTransformPoint( position );

			// タッチ可能 rect でtest
			if ( m_rectArray != null && m_rectArray.Length > 0 )
			{
				bool isHit = false;
				for ( int i = 0; i < m_rectArray.Length; ++i )
				{
					// Rect.Contains uses only the x and y of the world point.
					if ( m_rectArray[i].Contains( position ) )
					{
						isHit = true;
						break;
					}
				}

				if ( !isHit )
				{
					return false;
				}
			}

			// ヒットテスト
			if ( element.HitTest( positionRel ) )
			{
				// This stores both the world point and the element-local point; the local one is
				// what HitTest checked and what the down and hold callbacks receive.
				hit = new UIHit( element, position, positionRel, dist );
			}
			else
			{
				// A failed HitTest records the point only while no element is held, so it never
				// replaces an accepted hit.
				if ( hit.element == null )
				{
					hit = new UIHit( null, position, positionRel, dist );
				}
			}

			return true;

		}

	}


	/// <summary>
	/// タッチ状態
	/// </summary>
	public class UITouch
	{
		public int fingerId;
		public ImtUIInteractable element;

		// 状態
		public eTouchPhase phase;
		public Vector2 position;

		public UITouch()
		{
		}

		public void Begin()
		{
			phase = eTouchPhase.Began;
		}

		/// <summary>
		/// Moves one step per Run: Began becomes Down and Ended becomes None, and other phases stay
		/// as they are.
		/// </summary>
		public void Update()
		{
			if ( phase == eTouchPhase.Began )
			{
				phase = eTouchPhase.Down;
			}
			else if ( phase == eTouchPhase.Ended )
			{
				phase = eTouchPhase.None;
			}
		}

		public void End()
		{
			phase = eTouchPhase.Ended;
		}
	}
}
