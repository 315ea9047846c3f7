/*
 * Base MonoBehaviour for UI elements: Awake calls the virtual Init, which caches the transform
 * once. Color, Scale and Position then read and write the stored color and that cached local
 * transform.
 */
using UnityEngine;

namespace prironor.ui
{
	/// <summary>
	/// UI 要素のインタフェース
	/// </summary>
	public class CmtUIElementBase : MonoBehaviour, ImtUIElement
	{
		[SerializeField]
		protected Color m_color = Color.white;

		protected Transform m_transform;
		protected bool m_initialized;

		protected Color m_currentColor;

		public CmtUIElementBase()
		{
		}

		// 以下プロパティ
		public virtual Color Color
		{
			get
			{
				return m_color;
			}
			set
			{
				SetColor( value );
			}
		}

		#region Transform
		/// <summary>
		/// Scale and Position use m_transform, which stays null until Init has run from Awake.
		/// </summary>
		public virtual Vector3 Scale
		{
			get
			{
				return m_transform.localScale;
			}
			set
			{
				m_transform.localScale = value;
			}
		}

		public virtual Vector3 Position
		{
			get
			{
				return m_transform.localPosition;
			}

			set
			{
				m_transform.localPosition = value;
			}
		}
		#endregion

		#region Unity Method
		public void Awake()
		{
			Init();
		}

		public void OnDestroy()
		{
			Term();
		}

		#endregion

		// 以下メソッド
		/// <summary>
		/// 初期化
		/// </summary>
		public virtual void Init()
		{
			if ( m_initialized )
			{
				return;
			}
			if ( m_transform == null )
			{
				m_transform = gameObject.transform;
			}
			m_initialized = true;
		}

		public virtual void Term()
		{}

		/// <summary>
		/// CmtUISprite overrides this to push the color to its renderers, calling this version
		/// first so the stored values stay in step.
		/// </summary>
		public virtual void SetColor( Color color )
		{
			m_color = color;
			m_currentColor = color;
		}
	}
}
