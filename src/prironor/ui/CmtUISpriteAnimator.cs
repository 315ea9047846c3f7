/*
 * Shows one sprite from an array on a SpriteRenderer, chosen by an index kept as a float. Update
 * floors m_spriteIndex and switches the sprite whenever it differs from the last shown index.
 */
using UnityEngine;

namespace prironor.ui
{
	[RequireComponent(typeof(SpriteRenderer))]
	public class CmtUISpriteAnimator : CmtUISprite
	{
#region Fields
		[SerializeField]
		protected Sprite[] m_sprite;
		[SerializeField]
		protected float m_spriteIndex = 0;
		protected int m_currentSpriteIndex = 0;

#endregion
#region Init and Update
		public override void Init()
		{
			if(m_initialized)
				return;
			
			base.Init();
			
			// sprite renderer
			if(m_spriteRenderer == null)
			{
				m_spriteRenderer = GetComponent<SpriteRenderer>();
			}
			
			// sprite
			if(m_sprite != null)
			{
				for(int i = 0; i < m_sprite.Length; i++)
				{
					if (m_sprite[i] == null)
						continue;
				}
			}
			
			m_initialized = true;		
		}
		
		/// <summary>
		/// A value of 2.7 shows sprite 2 and is stored back as 2, so it is not applied again on the
		/// next frame.
		/// </summary>
		public void Update()
		{
			if(m_spriteIndex != m_currentSpriteIndex)
			{
				SetSpriteIndex(Mathf.FloorToInt(m_spriteIndex));
			}
		}
#endregion
		
		
#region Setters
		public void SetSpriteRenderer(SpriteRenderer spriteRenderer)
		{
			m_spriteRenderer = spriteRenderer;
		}
		
		public SpriteRenderer GetSpriteRenderer()
		{
			return m_spriteRenderer;
		}
		
		public void SetSpriteArray(Sprite[] sprites)
		{
			m_sprite = sprites;
		}
		
		public void SetSpriteAtIndex(int idx, Sprite sprite)
		{
			m_sprite[idx] = sprite;
		}
		
		/// <summary>
		/// Initializes on first use. An index below zero or past the end of the array is logged and
		/// leaves the sprite and stored indices unchanged.
		/// </summary>
		public void SetSpriteIndex(int idx)
		{
			if(!m_initialized)
				Init();
			
			if(idx < 0)
			{
				Debug.LogWarning("Attempt to set sprite index to < 0: " + name);
				return;
			}
			if(idx >= m_sprite.Length)
			{
				Debug.LogWarning("Index out of range : " + idx + " " + name);
				return;
			}
			
			m_spriteRenderer.sprite = m_sprite[idx];
			m_spriteIndex = idx;
			m_currentSpriteIndex = idx;
		}
		#endregion
	}
}
