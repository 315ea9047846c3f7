/*
 * A UI element that copies its color onto a SpriteRenderer and a UI Image found on
 * m_rendererObject, which defaults to its own GameObject. Because the class runs in edit mode,
 * Init applies the stored color when the component wakes, in the editor as well as in play mode.
 */
using prironor.cs;
using MonoBehaviour = UnityEngine.MonoBehaviour;
using Debug = UnityEngine.Debug;
using Vector3 = UnityEngine.Vector3;
using Color = UnityEngine.Color;
using GameObject = UnityEngine.GameObject;
using ExecuteInEditMode = UnityEngine.ExecuteInEditMode;
using SerializeField = UnityEngine.SerializeField;
using SpriteRenderer = UnityEngine.SpriteRenderer;
using Image = UnityEngine.UI.Image;

namespace prironor.ui
{
	[ExecuteInEditMode]
	public class CmtUISprite : CmtUIElementBase
	{
		[SerializeField]
		protected GameObject m_rendererObject;

		protected SpriteRenderer m_spriteRenderer;

		protected Image m_uiImage;

		public CmtUISprite()
		{
		}

		public override void Init()
		{
			if ( m_initialized )
			{
				return;
			}

			base.Init();

			if ( m_rendererObject == null )
			{
				m_rendererObject = gameObject;
			}

			// Either component may be absent. Each one found gets the stored color at once, and
			// SetColor later updates whichever ones were found.
			if ( m_spriteRenderer == null )
			{
				m_spriteRenderer = m_rendererObject.GetComponent<SpriteRenderer>();
				if ( m_spriteRenderer != null )
				{
					m_spriteRenderer.color = Color;
				}
			}

			if ( m_uiImage == null )
			{
				m_uiImage = m_rendererObject.GetComponent<Image>();

				if ( m_uiImage != null )
				{
					m_uiImage.color = Color;
				}
			}
		}

		public override void SetColor( Color color )
		{
			base.SetColor( color );

			if ( m_spriteRenderer != null )
			{
				m_spriteRenderer.color = color;
			}
			if ( m_uiImage != null )
			{
				m_uiImage.color = color;
			}
		}

	}
}
