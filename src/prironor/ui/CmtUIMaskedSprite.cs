/*
 * Drives a masking material. Init takes this object's renderer material and the mask sprite's
 * texture, then sends the mask texture, the mode and both texture sizes once. LateUpdate sends the
 * mask's and this sprite's world scale, rotation and relative offset every frame. Init needs play
 * mode, a renderer, a mask object and SpriteRenderers with sprites on both objects. When the
 * material or mask is missing, it logs a warning and clears m_initialized, so LateUpdate retries
 * Init every frame.
 */
using prironor.cs;
using MonoBehaviour = UnityEngine.MonoBehaviour;
using Debug = UnityEngine.Debug;
using Vector3 = UnityEngine.Vector3;
using Vector2 = UnityEngine.Vector2;
using Color = UnityEngine.Color;
using GameObject = UnityEngine.GameObject;
using Material = UnityEngine.Material;
using Shader = UnityEngine.Shader;
using SerializeField = UnityEngine.SerializeField;
using Texture2D = UnityEngine.Texture2D;
using SpriteRenderer = UnityEngine.SpriteRenderer;
using Transform = UnityEngine.Transform;


namespace prironor.ui
{
	/// <summary>
	/// マスク対応スプライト
	/// </summary>
	public class CmtUIMaskedSprite : CmtUIElementBase
	{

		#region Inspector 用

		[SerializeField]
		protected GameObject m_maskSprite;

		[SerializeField]
		protected eMaskMode m_maskMode = eMaskMode.ALPHA;

		[SerializeField]
		protected Vector3 m_maskScale = Vector3.one;

		[SerializeField]
		protected Vector3 m_maskOffset = Vector3.zero;

		[SerializeField]
		protected Vector3 m_maskRotation = Vector3.zero;


		[SerializeField]
		protected Vector3 m_spriteScale;

		#endregion

		/// <summary>
		/// This is the per-renderer material instance obtained through Renderer.material, so the
		/// property values set here affect only this object.
		/// </summary>
		protected Material m_maskedMaterial;
		protected int m_propTexId;
		protected int m_propOffsetId;
		protected int m_propMaskScaleId;
		protected int m_propMaskRotId;
		protected int m_propSpriteScaleId;
		protected int m_propSpriteTexSizeId;
		protected int m_propSpriteRotId;
		protected Transform m_maskTransform;

		protected Texture2D m_maskTex;
		protected Texture2D m_spriteTex;
		protected Vector2 m_maskTexSize;
		protected Vector2 m_spriteTexSize;
		protected Vector2 m_spriteTexSizeInv;
		protected Vector2 m_maskTexRatio;

		public CmtUIMaskedSprite()
		{
		}

		public GameObject MaskSprite
		{
			get
			{
				return m_maskSprite;
			}

			set
			{
				m_maskSprite = value;
			}
		}

		public Vector3 MaskScale
		{
			get
			{
				return m_maskScale;
			}

			set
			{
				m_maskScale = value;
			}
		}

		public Vector3 MaskOffset
		{
			get
			{
				return m_maskOffset;
			}

			set
			{
				m_maskOffset = value;
			}
		}

		public Vector3 MaskRotation
		{
			get
			{
				return m_maskRotation;
			}

			set
			{
				m_maskRotation = value;
			}
		}

		public Texture2D MaskTexture
		{
			get
			{
				return m_maskTex;
			}

			protected set
			{
				m_maskTex = value;
			}
		}

		public Texture2D SpriteTexture
		{
			get
			{
				return m_spriteTex;
			}

			protected set
			{
				m_spriteTex = value;
			}
		}

		public Vector3 SpriteScale
		{
			get
			{
				return m_spriteScale;
			}

			protected set
			{
				m_spriteScale = value;
			}
		}

		public Vector3 SpriteRot
		{
			get;
			set;
		}

		public eMaskMode MaskMode
		{
			get
			{
				return m_maskMode;
			}
			set
			{
				m_maskMode = value;
			}
		}

		#region methods

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Init()
		{
			if ( m_initialized )
			{
				return;
			}

			base.Init();

			// Outside play mode the material is never fetched, so in edit mode Init always stops
			// at the warning below.
			if ( UnityEngine.Application.isPlaying && GetComponent<UnityEngine.Renderer>() != null )
			{
				m_maskedMaterial = GetComponent<UnityEngine.Renderer>().material;
            }

			if ( m_maskedMaterial == null )
			{
				Debug.LogWarning( "No renderer/material : " + gameObject.name );
				// base.Init has already set the flag, so it is cleared here to mark the setup as
				// incomplete.
				m_initialized = false;
				return;
			}


			// IDs are looked up once for the values LateUpdate sends every frame; the once-only
			// values below are set by name.
			m_propOffsetId = Shader.PropertyToID( "_MaskOffset" );

			m_propMaskScaleId = Shader.PropertyToID( "_MaskScale" );
			m_propMaskRotId = Shader.PropertyToID( "_MaskRotation" );

			m_propSpriteScaleId = Shader.PropertyToID( "_SpriteScale" );

			m_propSpriteTexSizeId = Shader.PropertyToID( "_SpriteTexSize" );

			m_propSpriteRotId = Shader.PropertyToID( "_SpriteRotation" );

			if ( m_maskSprite != null )
			{
				m_maskTransform = m_maskSprite.transform;

				// Both objects need a SpriteRenderer with a sprite assigned, or these lines throw.
				m_maskTex = m_maskSprite.GetComponent<SpriteRenderer>().sprite.texture;
				m_spriteTex = GetComponent<SpriteRenderer>().sprite.texture;

				m_spriteTexSize = new Vector2( m_spriteTex.width, m_spriteTex.height );
				m_maskTexSize = new Vector2( m_maskTex.width, m_maskTex.height );

				// シェーダに合成マスク転送
				m_maskedMaterial.SetTexture( "_MaskTex", m_maskTex );
				m_maskedMaterial.SetInt( "_Mode", (int)m_maskMode );

				// シェーダに各サイズ転送
				m_maskedMaterial.SetVector( "_MaskTexSize", m_maskTexSize );
				m_maskedMaterial.SetVector( "_SpriteTexSize", m_spriteTexSize );
			}
			else
			{
				Debug.LogWarning( "No mask sprite : " + gameObject.name );
				m_initialized = false;
				return;
			}

		}



		public void LateUpdate()
		{
			// The frame on which Init succeeds sends no transform values; the first update follows
			// on the next LateUpdate.
			if ( !m_initialized )
			{
				Init();
				return;
			}

			if ( m_maskSprite == null )
			{
				return;
			}

			// シェーダに各値転送
			MaskScale = m_maskTransform.lossyScale;
			// This is the world-space offset from the mask to this sprite: a sprite at (2, 1, 0)
			// and a mask at (0, 1, 0) give (2, 0, 0).
			MaskOffset = m_transform.position - m_maskTransform.position;
			// Rotations are sent as Euler angles in degrees, and each Vector3 reaches the shader
			// with w set to 0.
			MaskRotation = m_maskTransform.eulerAngles;

			m_maskedMaterial.SetVector( m_propMaskScaleId, MaskScale );
			m_maskedMaterial.SetVector( m_propMaskRotId, MaskRotation );
			m_maskedMaterial.SetVector( m_propOffsetId, MaskOffset );

			SpriteScale = m_transform.lossyScale;
			SpriteRot = m_transform.eulerAngles;

			m_maskedMaterial.SetVector( m_propSpriteScaleId, SpriteScale );
			m_maskedMaterial.SetVector( m_propSpriteRotId, SpriteRot );

		}
		#endregion
	}
}
