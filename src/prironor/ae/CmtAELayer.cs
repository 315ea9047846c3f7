/*
 * Wraps one sprite GameObject for the controller and combines three inputs: per-frame animation
 * data, overrides set through the controller (active, colour, position offset, scale factor,
 * rotation offset, sprite, UV), and the parent layer's composition when the controller has one.
 * Each setter records a change in the _updateSprite bitmask. UpdateSprite rewrites a channel only
 * when it is flagged, when it differs from the copy kept in _frameDataPrev, or when there is no
 * previous frame. The controller clears the mask after each drawn frame.
 */
using UnityEngine;
using prironor.ui;

namespace prironor.ae {
    //!	AfterEffect レイヤークラス
    public class CmtAELayer
    {
        CmtAEController		_ctrl = null;
        GameObject			_obj = null;
        /// <summary>
        /// Copy of the last frame applied. Null means no previous frame, so every channel is
        /// written on the next update.
        /// </summary>
        AEFrameData			_frameDataPrev = null;
        
        CmtUISpriteAnimator	_spriteAnimator = null;
        SpriteRenderer		_spriteRenderer = null;
        
        bool				_active = true;
        Color				_color = Color.white;
        Vector3				_pos = Vector3.zero;
        Vector3				_scale = Vector3.one;
        float				_rot = 0.0f;
        Sprite				_sprite = null;
        sUV					_uv = new sUV();
        
        float				_screenWidth = 0.0f;
        float				_screenHeight = 0.0f;
        
        #region Composition
        CmtAEComposition	_composition = null;
        #endregion
        
        #region UpdateSprite
        /// <summary>
        /// OR of eUpdateSprite bits set by the setters since the controller last cleared them.
        /// </summary>
        int					_updateSprite = 0;
        /// <summary>
        /// Bit flags. The layer's own mask uses them, and so does the composition's updateSprite,
        /// where the colour bit tells child controllers to recolour.
        /// </summary>
        public enum eUpdateSprite {
            active	= 1<<0,
            color	= 1<<1,
            pos		= 1<<2,
            scale	= 1<<3,
            rot		= 1<<4,
            sprite	= 1<<5,
            uvoffs	= 1<<6,
            uvscale	= 1<<7,
        }

        private struct sUV
        {
            public Vector2			offset;
            public Vector2			scale;
        }
        #endregion
        
        public GameObject obj { get { return _obj; } }
        
        /// <summary>
        /// Clearing the previous frame makes the next UpdateSprite treat every channel as changed
        /// and rewrite the transform, colour, sprite and texture offset. The controller calls this
        /// on Init and on every Play.
        /// </summary>
        public void			InvalidateFrameData()
        {
            _frameDataPrev = null;
        }
        
        public void			ClearUpdateSprite()
        {
            _updateSprite = 0;
        }
        
        public void			SetUpdateSprite(eUpdateSprite updateSprite)
        {
            _updateSprite |= (int)updateSprite;
        }


        public void		SetActive(bool active)
        {
            // Setting an equal value does not raise the flag. The other setters behave the same
            // way.
            if (_active == active) {
                return;
            }
            _active = active;
            _updateSprite |= (int)eUpdateSprite.active;
        }

        public void		SetColor(Color color)
        {
            if (_color == color) {
                return;
            }
            _color = color;
            _updateSprite |= (int)eUpdateSprite.color;
        }
        
        public void		SetPosition(Vector3 pos)
        {
            if (_pos == pos) {
                return;
            }
            _pos = pos;
            _updateSprite |= (int)eUpdateSprite.pos;
        }
        
        public Vector3	GetPosition()
        {
            return _pos;
        }
        
        public void		SetScale(Vector3 scale)
        {
            if (_scale == scale) {
                return;
            }
            _scale = scale;
            _updateSprite |= (int)eUpdateSprite.scale;
        }
        
        public void		SetRot(float rot)
        {
            if (_rot == rot) {
                return;
            }
            _rot = rot;
            _updateSprite |= (int)eUpdateSprite.rot;
        }
        
        public void		SetSprite(Sprite sprite)
        {
            if (_sprite == sprite) {
                return;
            }
            _sprite = sprite;
            _updateSprite |= (int)eUpdateSprite.sprite;
        }
        
        public void		SetTexOffset(Vector2 offset)
        {
            if (_uv.offset == offset) {
                return;
            }
			_uv.offset = offset;
            _updateSprite |= (int)eUpdateSprite.uvoffs;
        }
        
        public void		SetTexScale(Vector2 scale)
        {
            if (_uv.scale == scale) {
                return;
            }
            _uv.scale = scale;
            _updateSprite |= (int)eUpdateSprite.uvscale;
        }

        /// <summary>
        /// Keeps the world position. zz becomes the new local z minus the position offset, so
        /// IgnoreZPos positions, which add the offset back, land at the current z.
        /// </summary>
        public void		SetParent(GameObject obj)
        {
	        _obj.transform.SetParent(obj.transform, true);
	        _composition.zz = _obj.transform.localPosition.z - _pos.z;
        }
        
        /// <summary>
        /// Returns the current sprite's bounds size, or zero when the object has no SpriteRenderer.
        /// </summary>
        public Vector3		GetSpriteSize()
        {
            if(_spriteRenderer == null)
            {
                return Vector3.zero;
            } 
			return _spriteRenderer.sprite.bounds.size;
        }
		
		public CmtAEComposition  GetComposition()
		{
			return _composition;
		}
		
		public GameObject GetObject()
		{
			return _obj;
		}
        
        /// <summary>
        /// The composition is created only when obj is non-null, and UpdateSprite and SetParent use
        /// it without a check.
        /// </summary>
        public void			Init( CmtAEController ctrl, GameObject obj )
        {
            _frameDataPrev = null;
            
            _ctrl = ctrl;

            _obj = obj;
            
            if (_obj != null) {
                _spriteAnimator = _obj.GetComponent<CmtUISpriteAnimator>();
               if (_spriteAnimator != null) {
                   _spriteAnimator.Init();
               }
                
                _spriteRenderer = _obj.GetComponent<SpriteRenderer>();
                if (_spriteRenderer != null) {
                    // The renderer's initial sprite is kept, so it can be reassigned whenever the
                    // sprite channel is rewritten.
                    _sprite = _spriteRenderer.sprite;
                }

				_composition = new CmtAEComposition();
				
				_composition.transform = _obj.transform;
				_composition.anchor = Vector3.zero;
				_composition.color = Color.white;
				_composition.size = Vector3.zero;
				_composition.zz = _obj.transform.localPosition.z;
            }
            
            _uv = new sUV();
            _uv.offset = Vector2.zero;
            _uv.scale = Vector2.one;

        }
        
        public void			Term()
        {
        }

        public void			UpdateSprite( ref AESpriteDataSimple spriteData, ref AEFrameData frameData )
        {
			// Reset on every call and set again only if this call recolours. A child controller
			// whose parent layer is this one reapplies its colour when it sees the bit.
			_composition.updateSprite = 0;
			
			CmtAELayer parentLayer = _ctrl.GetParentLayer();
			CmtAEComposition parentComposition = null;
			if (parentLayer != null) {
				parentComposition = parentLayer.GetComposition();
			}
			
			// Active state is written on every call: shown only when the frame is enabled and the
			// override allows it.
			_obj.SetActive(frameData.enabled && _active);
			
			bool isSetting = false;

			// sprite
			if (_frameDataPrev == null || (_updateSprite & (int)eUpdateSprite.sprite) != 0 || _frameDataPrev.index != frameData.index) {
				// The sprite is reapplied on the first frame, on a SetSprite change, or when the
				// frame's sprite index changes.
				isSetting = true;
			}
			if (isSetting) {
			    if (_spriteAnimator != null) {
			        _spriteAnimator.SetSpriteIndex(frameData.index);
			    }
			   if (_spriteRenderer != null) {
			       _spriteRenderer.sprite = _sprite;
			   }
			}
			
			// scale
			Vector3 scale = frameData.scale;
			isSetting = false;
			if (_frameDataPrev == null || (_updateSprite & (int)eUpdateSprite.scale) != 0) {
				isSetting = true;
			} else if ((_frameDataPrev.scale - scale).sqrMagnitude != 0.0f) {
				isSetting = true;
			}
			if (isSetting) {
				// Frame scale is multiplied by the override per axis, and the current z scale is
				// kept. For example, (2,1) with override (0.5,3) gives (1,3).
				_composition.transform.localScale = new Vector3(scale.x * _scale.x, scale.y * _scale.y, _composition.transform.localScale.z);
			}
			


            // rotation
            float rot = frameData.rotation;
            isSetting = false;
            if (_frameDataPrev == null||(_updateSprite & (int)eUpdateSprite.rot) != 0) {
                isSetting = true;
            } else if (_frameDataPrev.rotation != rot) {
                isSetting = true;
            }
            if (isSetting) {
                // Angles are negated and the override is added to the frame value first. For
                // example, rotation 30 with override 10 gives z = -40.
                Vector3 euler = new Vector3(0.0f, 0.0f, -rot-_rot);
                _composition.transform.localEulerAngles = euler;
            }
            


			// position
			Vector3 pos = frameData.position;
			isSetting = false;
			if (_frameDataPrev == null||(_updateSprite & (int)eUpdateSprite.pos) != 0) {
				isSetting = true;
			} else if ((_frameDataPrev.position - pos).sqrMagnitude != 0.0f) {
				isSetting = true;
			}
			if (isSetting) {
			
				// parent root
				if (spriteData.parent == -1 && parentComposition != null) {
					// Layers with no parent in the animation are shifted by the parent
					// composition's anchor minus half its size. Anchor (0,0) with size (200,100)
					// moves the layer by (+100,+50).
					pos.x -= parentComposition.anchor.x - parentComposition.size.x * 0.5f;
					pos.y -= parentComposition.anchor.y - parentComposition.size.y * 0.5f;
				}
				
				Vector3 endPos;
				// Y is flipped. IgnoreZPos replaces the frame z with the stored zz, and the
				// position override is then added.
				if (_ctrl.IgnoreZPos ) {
					// カメラ正面にそろえる
					endPos = new Vector3(pos.x, -pos.y, _composition.zz);
				} else {
					endPos = new Vector3(pos.x, -pos.y, pos.z);
				}
				_composition.transform.localPosition = endPos + _pos;
			}




			// color
			Color color = frameData.color;
			isSetting = false;
			// Colour is also redone when the parent composition recoloured this frame, because the
			// parent colour is multiplied in.
			if (_frameDataPrev == null||(_updateSprite & (int)eUpdateSprite.color) != 0 || (parentComposition != null && (parentComposition.updateSprite & (int)eUpdateSprite.color) != 0)) {
				isSetting = true;
			} else if (((Vector4)(_frameDataPrev.color - color)).sqrMagnitude > 0.0f) {
				isSetting = true;
			}	
			if (isSetting) {
				// Multiplication is per channel: frame colour × master colour × layer override,
				// then × parent colour.
				color *= _ctrl.GetMasterColor() * _color;
				if (parentComposition != null) {
					color *= parentComposition.color;
				}
				if (_spriteRenderer != null) {
					_spriteRenderer.color = color;
				}
				_composition.color = color;
				_composition.updateSprite |= (int)eUpdateSprite.color;
			}
			
			
			

            // texoffs
			isSetting = false;
            // The first frame after Init or Play always writes the offset, so a zero offset
            // replaces one left on the material by the previous run.
            if ((_updateSprite & (int)eUpdateSprite.uvoffs) != 0) {
                isSetting = true;
			} else if (_frameDataPrev == null) {
				isSetting = true;
			} else if ((_frameDataPrev.offset - frameData.offset).sqrMagnitude != 0.0f) {
				isSetting = true;
			}
			if (isSetting) {
			   if (_spriteRenderer != null) {
			       _spriteRenderer.material.SetTextureOffset("_MainTex", frameData.offset + _uv.offset );
			   }
			}


            // texscale
            isSetting = false;
            // Texture scale is written only when SetTexScale flagged a change, not on the first
            // frame after Init or Play.
            if ((_updateSprite & (int)eUpdateSprite.uvscale) != 0) {
                isSetting = true;
			}
			if (isSetting) {
			    if (_spriteRenderer != null) {
			        _spriteRenderer.material.SetTextureScale("_MainTex",  _uv.scale);
			    }
			}


			// A copy is kept, not the reference: in tween mode the controller passes the same
			// reused m_AEFrameDataTweened object each time.
			if (_frameDataPrev == null) {
				_frameDataPrev = new AEFrameData();
			}
			// Only the fields compared above are copied. frameIdx and enabled are not kept.
			_frameDataPrev.index = frameData.index;
			_frameDataPrev.scale = frameData.scale;
			_frameDataPrev.rotation = frameData.rotation;
			_frameDataPrev.position = frameData.position;
			_frameDataPrev.color = frameData.color;
			_frameDataPrev.offset = frameData.offset;
		}
    }
}
